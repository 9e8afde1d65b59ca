using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace C1.Win.FlexViewer
{
    public partial class C1FlexViewerPane
    {
        #region colours and fonts

        /// <summary>Gets or sets the colour of the splitter.</summary>
        [DefaultValue(typeof(Color), "ControlDark")]
        public Color SplitterColor { get { return GetColor(); } set { SetColor(value); } }
        /// <summary>Resets <see cref="SplitterColor"/> to its default value.</summary>
        public void ResetSplitterColor() { ResetColor("SplitterColor"); }

        /// <summary>Gets or sets the colour of the background of the area around the pages.</summary>
        [DefaultValue(typeof(Color), "Gray")]
        public Color PageAreaBackColor { get { return GetColor(); } set { SetColor(value); } }
        /// <summary>Resets <see cref="PageAreaBackColor"/> to its default value.</summary>
        public void ResetPageAreaBackColor() { ResetColor("PageAreaBackColor"); }

        /// <summary>Gets or sets the colour of the fill of the pages.</summary>
        [DefaultValue(typeof(Color), "White")]
        public Color PageFillColor { get { return GetColor(); } set { SetColor(value); } }
        /// <summary>Resets <see cref="PageFillColor"/> to its default value.</summary>
        public void ResetPageFillColor() { ResetColor("PageFillColor"); }

        /// <summary>Gets or sets the colour of the text on a page that is loading.</summary>
        [DefaultValue(typeof(Color), "DimGray")]
        public Color LoadingPageForeColor { get { return GetColor(); } set { SetColor(value); } }
        /// <summary>Resets <see cref="LoadingPageForeColor"/> to its default value.</summary>
        public void ResetLoadingPageForeColor() { ResetColor("LoadingPageForeColor"); }

        /// <summary>Gets or sets the colour of the highlight of a found text.</summary>
        [DefaultValue(typeof(Color), "128, 255, 255, 0")]
        public Color FindMatchHighlightColor { get { return GetColor(); } set { SetColor(value); } }
        /// <summary>Resets <see cref="FindMatchHighlightColor"/> to its default value.</summary>
        public void ResetFindMatchHighlightColor() { ResetColor("FindMatchHighlightColor"); }

        /// <summary>Gets or sets the colour of the highlight of the current found text.</summary>
        [DefaultValue(typeof(Color), "128, 255, 165, 0")]
        public Color ActiveFindMatchHighlightColor { get { return GetColor(); } set { SetColor(value); } }
        /// <summary>Resets <see cref="ActiveFindMatchHighlightColor"/> to its default value.</summary>
        public void ResetActiveFindMatchHighlightColor() { ResetColor("ActiveFindMatchHighlightColor"); }

        /// <summary>Gets or sets the colour of the highlight of the selected text.</summary>
        [DefaultValue(typeof(Color), "128, 51, 153, 255")]
        public Color SelectionHighlightColor { get { return GetColor(); } set { SetColor(value); } }
        /// <summary>Resets <see cref="SelectionHighlightColor"/> to its default value.</summary>
        public void ResetSelectionHighlightColor() { ResetColor("SelectionHighlightColor"); }

        /// <summary>Gets or sets the colour of the background of the touch grips.</summary>
        [DefaultValue(typeof(Color), "White")]
        public Color TouchGripBackColor { get { return GetColor(); } set { SetColor(value); } }
        /// <summary>Resets <see cref="TouchGripBackColor"/> to its default value.</summary>
        public void ResetTouchGripBackColor() { ResetColor("TouchGripBackColor"); }

        /// <summary>Gets or sets the colour of the border of the touch grips.</summary>
        [DefaultValue(typeof(Color), "Gray")]
        public Color TouchGripBorderColor { get { return GetColor(); } set { SetColor(value); } }
        /// <summary>Resets <see cref="TouchGripBorderColor"/> to its default value.</summary>
        public void ResetTouchGripBorderColor() { ResetColor("TouchGripBorderColor"); }

        /// <summary>Gets or sets the colour of the background of the outline area.</summary>
        [DefaultValue(typeof(Color), "Window")]
        public Color OutlineAreaBackColor { get { return GetColor(); } set { SetColor(value); } }
        /// <summary>Resets <see cref="OutlineAreaBackColor"/> to its default value.</summary>
        public void ResetOutlineAreaBackColor() { ResetColor("OutlineAreaBackColor"); }

        /// <summary>Gets or sets the colour of the lines of the outline.</summary>
        [DefaultValue(typeof(Color), "ControlDark")]
        public Color OutlineLineColor { get { return GetColor(); } set { SetColor(value); } }
        /// <summary>Resets <see cref="OutlineLineColor"/> to its default value.</summary>
        public void ResetOutlineLineColor() { ResetColor("OutlineLineColor"); }

        /// <summary>Gets or sets the colour of the background of an outline node.</summary>
        [DefaultValue(typeof(Color), "Window")]
        public Color OutlineBackColorNormal { get { return GetColor(); } set { SetColor(value); } }
        /// <summary>Resets <see cref="OutlineBackColorNormal"/> to its default value.</summary>
        public void ResetOutlineBackColorNormal() { ResetColor("OutlineBackColorNormal"); }

        /// <summary>Gets or sets the colour of the background of an outline node under the pointer.</summary>
        [DefaultValue(typeof(Color), "LightBlue")]
        public Color OutlineBackColorHot { get { return GetColor(); } set { SetColor(value); } }
        /// <summary>Resets <see cref="OutlineBackColorHot"/> to its default value.</summary>
        public void ResetOutlineBackColorHot() { ResetColor("OutlineBackColorHot"); }

        /// <summary>Gets or sets the colour of the background of a selected outline node under the pointer.</summary>
        [DefaultValue(typeof(Color), "SkyBlue")]
        public Color OutlineBackColorHotSelected { get { return GetColor(); } set { SetColor(value); } }
        /// <summary>Resets <see cref="OutlineBackColorHotSelected"/> to its default value.</summary>
        public void ResetOutlineBackColorHotSelected() { ResetColor("OutlineBackColorHotSelected"); }

        /// <summary>Gets or sets the colour of the background of a selected outline node.</summary>
        [DefaultValue(typeof(Color), "Highlight")]
        public Color OutlineBackColorSelected { get { return GetColor(); } set { SetColor(value); } }
        /// <summary>Resets <see cref="OutlineBackColorSelected"/> to its default value.</summary>
        public void ResetOutlineBackColorSelected() { ResetColor("OutlineBackColorSelected"); }

        /// <summary>Gets or sets the colour of the text of an outline node.</summary>
        [DefaultValue(typeof(Color), "WindowText")]
        public Color OutlineForeColorNormal { get { return GetColor(); } set { SetColor(value); } }
        /// <summary>Resets <see cref="OutlineForeColorNormal"/> to its default value.</summary>
        public void ResetOutlineForeColorNormal() { ResetColor("OutlineForeColorNormal"); }

        /// <summary>Gets or sets the colour of the text of an outline node under the pointer.</summary>
        [DefaultValue(typeof(Color), "WindowText")]
        public Color OutlineForeColorHot { get { return GetColor(); } set { SetColor(value); } }
        /// <summary>Resets <see cref="OutlineForeColorHot"/> to its default value.</summary>
        public void ResetOutlineForeColorHot() { ResetColor("OutlineForeColorHot"); }

        /// <summary>Gets or sets the colour of the text of a selected outline node under the pointer.</summary>
        [DefaultValue(typeof(Color), "HighlightText")]
        public Color OutlineForeColorHotSelected { get { return GetColor(); } set { SetColor(value); } }
        /// <summary>Resets <see cref="OutlineForeColorHotSelected"/> to its default value.</summary>
        public void ResetOutlineForeColorHotSelected() { ResetColor("OutlineForeColorHotSelected"); }

        /// <summary>Gets or sets the colour of the text of a selected outline node.</summary>
        [DefaultValue(typeof(Color), "HighlightText")]
        public Color OutlineForeColorSelected { get { return GetColor(); } set { SetColor(value); } }
        /// <summary>Resets <see cref="OutlineForeColorSelected"/> to its default value.</summary>
        public void ResetOutlineForeColorSelected() { ResetColor("OutlineForeColorSelected"); }

        /// <summary>Gets or sets the colour of the glyph of an outline button.</summary>
        [DefaultValue(typeof(Color), "ControlText")]
        public Color OutlineButtonForeColorNormal { get { return GetColor(); } set { SetColor(value); } }
        /// <summary>Resets <see cref="OutlineButtonForeColorNormal"/> to its default value.</summary>
        public void ResetOutlineButtonForeColorNormal() { ResetColor("OutlineButtonForeColorNormal"); }

        /// <summary>Gets or sets the colour of the background of an outline button.</summary>
        [DefaultValue(typeof(Color), "Window")]
        public Color OutlineButtonBackColorNormal { get { return GetColor(); } set { SetColor(value); } }
        /// <summary>Resets <see cref="OutlineButtonBackColorNormal"/> to its default value.</summary>
        public void ResetOutlineButtonBackColorNormal() { ResetColor("OutlineButtonBackColorNormal"); }

        /// <summary>Gets or sets the colour of the border of an outline button.</summary>
        [DefaultValue(typeof(Color), "ControlDark")]
        public Color OutlineButtonBorderColorNormal { get { return GetColor(); } set { SetColor(value); } }
        /// <summary>Resets <see cref="OutlineButtonBorderColorNormal"/> to its default value.</summary>
        public void ResetOutlineButtonBorderColorNormal() { ResetColor("OutlineButtonBorderColorNormal"); }

        /// <summary>Gets or sets the colour of the glyph of an outline button under the pointer.</summary>
        [DefaultValue(typeof(Color), "ControlText")]
        public Color OutlineButtonForeColorHot { get { return GetColor(); } set { SetColor(value); } }
        /// <summary>Resets <see cref="OutlineButtonForeColorHot"/> to its default value.</summary>
        public void ResetOutlineButtonForeColorHot() { ResetColor("OutlineButtonForeColorHot"); }

        /// <summary>Gets or sets the colour of the background of an outline button under the pointer.</summary>
        [DefaultValue(typeof(Color), "ControlLight")]
        public Color OutlineButtonBackColorHot { get { return GetColor(); } set { SetColor(value); } }
        /// <summary>Resets <see cref="OutlineButtonBackColorHot"/> to its default value.</summary>
        public void ResetOutlineButtonBackColorHot() { ResetColor("OutlineButtonBackColorHot"); }

        /// <summary>Gets or sets the colour of the border of an outline button under the pointer.</summary>
        [DefaultValue(typeof(Color), "ControlDark")]
        public Color OutlineButtonBorderColorHot { get { return GetColor(); } set { SetColor(value); } }
        /// <summary>Resets <see cref="OutlineButtonBorderColorHot"/> to its default value.</summary>
        public void ResetOutlineButtonBorderColorHot() { ResetColor("OutlineButtonBorderColorHot"); }

        /// <summary>Gets or sets the colour of the glyph of a pressed outline button.</summary>
        [DefaultValue(typeof(Color), "ControlText")]
        public Color OutlineButtonForeColorPressed { get { return GetColor(); } set { SetColor(value); } }
        /// <summary>Resets <see cref="OutlineButtonForeColorPressed"/> to its default value.</summary>
        public void ResetOutlineButtonForeColorPressed() { ResetColor("OutlineButtonForeColorPressed"); }

        /// <summary>Gets or sets the colour of the background of a pressed outline button.</summary>
        [DefaultValue(typeof(Color), "ControlDark")]
        public Color OutlineButtonBackColorPressed { get { return GetColor(); } set { SetColor(value); } }
        /// <summary>Resets <see cref="OutlineButtonBackColorPressed"/> to its default value.</summary>
        public void ResetOutlineButtonBackColorPressed() { ResetColor("OutlineButtonBackColorPressed"); }

        /// <summary>Gets or sets the colour of the border of a pressed outline button.</summary>
        [DefaultValue(typeof(Color), "ControlDarkDark")]
        public Color OutlineButtonBorderColorPressed { get { return GetColor(); } set { SetColor(value); } }
        /// <summary>Resets <see cref="OutlineButtonBorderColorPressed"/> to its default value.</summary>
        public void ResetOutlineButtonBorderColorPressed() { ResetColor("OutlineButtonBorderColorPressed"); }

        /// <summary>Gets or sets the colour of the background of the parameters header.</summary>
        [DefaultValue(typeof(Color), "ControlDark")]
        public Color ParamHeaderBackColor { get { return GetColor(); } set { SetColor(value); if (paramsHeader != null) paramsHeader.BackColor = value; } }
        /// <summary>Resets <see cref="ParamHeaderBackColor"/> to its default value.</summary>
        public void ResetParamHeaderBackColor() { ResetColor("ParamHeaderBackColor"); }

        /// <summary>Gets or sets the colour of the text of the parameters header.</summary>
        [DefaultValue(typeof(Color), "White")]
        public Color ParamHeaderForeColor { get { return GetColor(); } set { SetColor(value); if (paramsHeader != null) paramsHeader.ForeColor = value; } }
        /// <summary>Resets <see cref="ParamHeaderForeColor"/> to its default value.</summary>
        public void ResetParamHeaderForeColor() { ResetColor("ParamHeaderForeColor"); }

        /// <summary>Gets or sets the colour of the error texts of the parameters.</summary>
        [DefaultValue(typeof(Color), "Red")]
        public Color ParamErrorForeColor { get { return GetColor(); } set { SetColor(value); } }
        /// <summary>Resets <see cref="ParamErrorForeColor"/> to its default value.</summary>
        public void ResetParamErrorForeColor() { ResetColor("ParamErrorForeColor"); }

        /// <summary>Gets or sets the colour of the background of the thumbnails area.</summary>
        [DefaultValue(typeof(Color), "ControlDark")]
        public Color ThumbAreaBackColor { get { return GetColor(); } set { SetColor(value); } }
        /// <summary>Resets <see cref="ThumbAreaBackColor"/> to its default value.</summary>
        public void ResetThumbAreaBackColor() { ResetColor("ThumbAreaBackColor"); }

        /// <summary>Gets or sets the colour of the background of a thumbnail under the pointer.</summary>
        [DefaultValue(typeof(Color), "LightBlue")]
        public Color ThumbBackColorHot { get { return GetColor(); } set { SetColor(value); } }
        /// <summary>Resets <see cref="ThumbBackColorHot"/> to its default value.</summary>
        public void ResetThumbBackColorHot() { ResetColor("ThumbBackColorHot"); }

        /// <summary>Gets or sets the colour of the background of the selected thumbnail.</summary>
        [DefaultValue(typeof(Color), "SkyBlue")]
        public Color ThumbBackColorSelected { get { return GetColor(); } set { SetColor(value); } }
        /// <summary>Resets <see cref="ThumbBackColorSelected"/> to its default value.</summary>
        public void ResetThumbBackColorSelected() { ResetColor("ThumbBackColorSelected"); }

        /// <summary>Gets or sets the colour of the background of a pressed thumbnail.</summary>
        [DefaultValue(typeof(Color), "SteelBlue")]
        public Color ThumbBackColorPressed { get { return GetColor(); } set { SetColor(value); } }
        /// <summary>Resets <see cref="ThumbBackColorPressed"/> to its default value.</summary>
        public void ResetThumbBackColorPressed() { ResetColor("ThumbBackColorPressed"); }

        /// <summary>Gets or sets the colour of the background of a thumbnail's page number.</summary>
        [DefaultValue(typeof(Color), "Gray")]
        public Color ThumbPageNumBackColor { get { return GetColor(); } set { SetColor(value); } }
        /// <summary>Resets <see cref="ThumbPageNumBackColor"/> to its default value.</summary>
        public void ResetThumbPageNumBackColor() { ResetColor("ThumbPageNumBackColor"); }

        /// <summary>Gets or sets the colour of the text of a thumbnail's page number.</summary>
        [DefaultValue(typeof(Color), "White")]
        public Color ThumbPageNumForeColor { get { return GetColor(); } set { SetColor(value); } }
        /// <summary>Resets <see cref="ThumbPageNumForeColor"/> to its default value.</summary>
        public void ResetThumbPageNumForeColor() { ResetColor("ThumbPageNumForeColor"); }

        /// <summary>Gets or sets the colour of the page of a thumbnail.</summary>
        [DefaultValue(typeof(Color), "White")]
        public Color ThumbPageAreaBackColor { get { return GetColor(); } set { SetColor(value); } }
        /// <summary>Resets <see cref="ThumbPageAreaBackColor"/> to its default value.</summary>
        public void ResetThumbPageAreaBackColor() { ResetColor("ThumbPageAreaBackColor"); }

        /// <summary>
        /// Gets or sets the font of the text on a page that is loading; null sets the control's font.
        /// </summary>
        public Font LoadingPageFont
        {
            get { return loadingPageFont ?? Font; }
            set { loadingPageFont = value; Repaint(); }
        }

        /// <summary>
        /// Gets or sets the font of the thumbnails' page numbers; null sets the control's font.
        /// </summary>
        public Font ThumbPageNumFont
        {
            get { return thumbPageNumFont ?? Font; }
            set { thumbPageNumFont = value; Repaint(); }
        }

        /// <summary>
        /// Gets or sets the font of the outline; null sets the control's font.
        /// </summary>
        public Font OutlineFont
        {
            get { return outlineFont ?? Font; }
            set { outlineFont = value; Repaint(); }
        }

        Color GetColor([CallerMemberName] string name = null)
        {
            return colors[name];
        }

        void SetColor(Color value, [CallerMemberName] string name = null)
        {
            colors[name] = value;
            Repaint();
        }

        /// <summary>
        /// Sets a colour property to the value of its DefaultValue attribute.
        /// </summary>
        void ResetColor(string name)
        {
            PropertyDescriptor property = TypeDescriptor.GetProperties(this)[name];
            property.SetValue(this, ((DefaultValueAttribute)property.Attributes[typeof(DefaultValueAttribute)]).Value);
        }

        /// <summary>
        /// Repaints now, or once at the end of a bracketed run of changes.
        /// </summary>
        void Repaint()
        {
            if (!paintLock.Locked)
            {
                Invalidate(true);
            }
        }

        /// <summary>
        /// Sets each colour property that the theme names.
        /// </summary>
        void ApplyTheme(ThemeColors theme)
        {
            paintLock.Begin();
            try
            {
                foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(this))
                {
                    Color color;
                    if (property.PropertyType == typeof(Color) && theme.TryGetColor(property.Name, out color))
                    {
                        property.SetValue(this, color);
                    }
                }
            }
            finally
            {
                paintLock.End();
            }
        }

        #endregion colours and fonts
    }
}
