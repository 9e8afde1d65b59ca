// Stand-in for the theming library's shared types (C1.Win.C1Themes.Shared): a theme as a set of named colours.
using System.Collections.Generic;
using System.Drawing;

namespace C1.Win.C1Themes.Shared
{
    /// <summary>A control that applies a theme; a null theme resets it.</summary>
    public interface IC1ThemeControl
    {
        void ThemeChanged(object theme);
    }

    public class C1Theme
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public C1Theme(string name) { Name = name; }
        public string Name { get; }
        public void SetColor(string name, Color color) { colors[name] = color; }
        public bool TryGetColor(string name, out Color color) { return colors.TryGetValue(name, out color); }
    }
}
