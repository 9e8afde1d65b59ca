using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;

namespace C1.Win.FlexViewer
{
    /// <summary>
    /// A description attribute with a localization key.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    internal sealed class C1DescriptionAttribute : DescriptionAttribute
    {
        internal C1DescriptionAttribute(string key, string text) : base(text)
        {
            Key = key;
        }

        internal string Key { get; private set; }
    }

    /// <summary>
    /// Expands an object in a property grid, listing its properties in declaration order.
    /// </summary>
    internal class UnsortedExpandableConverter : ExpandableObjectConverter
    {
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            return TypeDescriptor.GetProperties(value, attributes).Sort(value.GetType().GetProperties().Select(p => p.Name).ToArray());
        }
    }

    internal static class ResourceLoader
    {
        /// <summary>
        /// Opens a resource embedded in this assembly, named relative to the assembly's root namespace.
        /// </summary>
        internal static Stream LoadStream(string name)
        {
            return typeof(ResourceLoader).Assembly.GetManifestResourceStream("C1.Win.FlexViewer." + name);
        }
    }

    internal static class Utils
    {
        /// <summary>
        /// Paper sizes are in hundredths of an inch and may be rounded differently by a printer
        /// driver, so sizes within one hundredth on each side are the same.
        /// </summary>
        internal static bool SamePaperSizes(SizeF a, SizeF b)
        {
            return Math.Abs(a.Width - b.Width) <= 1 && Math.Abs(a.Height - b.Height) <= 1;
        }
    }
}
