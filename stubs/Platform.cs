// Stand-in for the WIC, DXGI print-target and COM-stream wrappers (C1.Util.DX.WIC, .DXGI, .Storage): plain, never reached on Mono.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace C1.Util.DX.WIC
{
    public class ImagingFactory : IDisposable
    {
        public void Dispose() { }
    }
}

namespace C1.Util.DX.Storage
{
    /// <summary>A COM stream; here a handle to a managed stream.</summary>
    public class ComStream : IDisposable
    {
        GCHandle handle;
        public ComStream(IntPtr stream) { handle = GCHandle.FromIntPtr(stream); }
        public void Dispose() { if (handle.IsAllocated) handle.Free(); }
    }

    /// <summary>Exposes a .NET stream to native code.</summary>
    public class ComStreamProxy : IDisposable
    {
        internal Stream Stream;
        public ComStreamProxy(Stream stream) { Stream = stream; }
        public void Dispose() { Stream = null; }
    }

    public static class ComStreamShadow
    {
        public static IntPtr ToIntPtr(ComStreamProxy proxy) { return GCHandle.ToIntPtr(GCHandle.Alloc(proxy)); }
    }
}

namespace C1.Util.DX.DXGI
{
    using C1.Util.DX.Storage;

    public class PrintDocumentPackageTarget : IDisposable
    {
        /// <summary>The Microsoft XPS package target type, the only one this target writes.</summary>
        static readonly Guid MsXps = new Guid("9cae40a8-ded1-41c9-a9fd-d735ef33aeda");
        GCHandle self;
        internal PrintDocumentPackageTarget() { self = GCHandle.Alloc(this); }
        public IntPtr NativePointer { get { return GCHandle.ToIntPtr(self); } }
        public Guid[] GetPackageTargetTypes() { return new[] { MsXps }; }
        public void Dispose() { if (self.IsAllocated) self.Free(); }
    }

    public class PrintDocumentPackageTargetFactory : IDisposable
    {
        public static PrintDocumentPackageTargetFactory Create() { return new PrintDocumentPackageTargetFactory(); }

        public PrintDocumentPackageTarget CreateDocumentPackageTargetForPrintJob(string printerName, string jobName, IntPtr outputStream, ComStream printTicket)
        {
            return new PrintDocumentPackageTarget();
        }

        public void Dispose() { }
    }
}
