// Stand-in for the DirectWrite wrapper (C1.Util.DX.DirectWrite): text formats and layouts over GDI+ fonts.
using System;
using System.Drawing;

namespace C1.Util.DX.DirectWrite
{
    public enum FontWeight { Regular = 400, Bold = 700 }
    public enum FontStyle { Normal, Italic }
    public enum FontStretch { Normal = 5 }
    public enum TextAlignment { Leading, Center, Trailing }
    public enum ParagraphAlignment { Near, Center, Far }
    public enum ReadingDirection { LeftToRight, RightToLeft }

    /// <summary>A set of fonts to look names up in; null means the system fonts.</summary>
    public class FontCollection
    {
    }

    public class Factory : IDisposable
    {
        /// <summary>The font size is in DIPs.</summary>
        public TextFormat CreateTextFormat(string familyName, FontCollection fontCollection, FontWeight weight, FontStyle style, FontStretch stretch, float fontSize, string localeName)
        {
            // The font collection, stretch and locale name are ignored here, and the family is
            // looked up among the installed fonts, unlike DirectWrite, which matches the family in
            // the given collection and uses stretch and locale when matching and shaping.
            System.Drawing.FontStyle gdiStyle = (weight == FontWeight.Bold ? System.Drawing.FontStyle.Bold : 0) | (style == FontStyle.Italic ? System.Drawing.FontStyle.Italic : 0);
            return new TextFormat(new Font(familyName, fontSize, gdiStyle, GraphicsUnit.World));
        }

        public void Dispose() { }
    }

    public class TextFormat : IDisposable
    {
        internal readonly Font Font;
        internal TextFormat(Font font) { Font = font; }
        public void Dispose() { Font.Dispose(); }
    }

    public class TextLayout1 : IDisposable
    {
        internal string Text;
        internal Font Font;
        internal float MaxWidth, MaxHeight;
        internal StringFormat StringFormat = new StringFormat();

        public static TextLayout1 Create(Factory factory, string text, TextFormat format, float maxWidth, float maxHeight)
        {
            return new TextLayout1 { Text = text, Font = (Font)format.Font.Clone(), MaxWidth = maxWidth, MaxHeight = maxHeight };
        }

        public void SetTextAlignment(TextAlignment alignment) { StringFormat.Alignment = (StringAlignment)alignment; }

        public void SetParagraphAlignment(ParagraphAlignment alignment) { StringFormat.LineAlignment = (StringAlignment)alignment; }

        public void SetReadingDirection(ReadingDirection direction)
        {
            StringFormat.FormatFlags = direction == ReadingDirection.RightToLeft ? StringFormatFlags.DirectionRightToLeft : 0;
        }

        public void Dispose()
        {
            StringFormat.Dispose();
            Font.Dispose();
        }
    }
}
