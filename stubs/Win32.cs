// Stand-in for the Windows API wrapper (C1.Util.Win.Win32): the called calls, done with the runtime's own memory; the print-ticket calls are not available off Windows.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace C1.Util.Win
{
    public static class Win32
    {
        const int E_NOTIMPL = unchecked((int)0x80004001);

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct DEVMODE
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string dmDeviceName;
            public short dmSpecVersion, dmDriverVersion, dmSize, dmDriverExtra;
            public int dmFields;
            public short dmOrientation, dmPaperSize, dmPaperLength, dmPaperWidth, dmScale, dmCopies, dmDefaultSource, dmPrintQuality;
            public short dmColor, dmDuplex, dmYResolution;
        }

        public static bool IsWin11()
        {
            return Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Build >= 22000;
        }

        /// <summary>Memory from the runtime's global heap does not move, so its handle is its address.</summary>
        public static IntPtr GlobalLock(IntPtr hMem) { return hMem; }

        public static bool GlobalUnlock(IntPtr hMem) { return true; }

        public static IntPtr GlobalFree(IntPtr hMem)
        {
            Marshal.FreeHGlobal(hMem);
            return IntPtr.Zero;
        }

        /// <summary>Creates a memory stream; the handle is what ComStream takes.</summary>
        public static int CreateStreamOnHGlobal(IntPtr hGlobal, bool deleteOnRelease, ref IntPtr stream)
        {
            stream = GCHandle.ToIntPtr(GCHandle.Alloc(new MemoryStream()));
            return 0;
        }

        public static int PTOpenProvider(string printerName, int version, ref IntPtr provider) { return E_NOTIMPL; }

        public static int PTConvertDevModeToPrintTicket(IntPtr provider, int devModeSize, IntPtr devMode, int scope, IntPtr printTicket) { return E_NOTIMPL; }

        public static int PTCloseProvider(IntPtr provider) { return 0; }
    }
}
