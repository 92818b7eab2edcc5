// Stand-in for the control library's AppearanceData (base assembly), written from its callers.
using System.Drawing;

namespace Infragistics.Win
{
    /// <summary>
    /// The resolved values of an appearance; a property is set when it holds other than its empty
    /// value (Color.Empty, null or Default).
    /// </summary>
    public struct AppearanceData
    {
        public Color BackColor;
        public Color ForeColor;
        public Color BorderColor;
        public FontData FontData;
        public Alpha ForegroundAlpha;
        public Image Image;
        public HAlign ImageHAlign;
        public VAlign ImageVAlign;
        public HAlign TextHAlign;
        public VAlign TextVAlign;
        public TextTrimming TextTrimming;
        public GradientStyle BackGradientStyle;

        /// <summary>
        /// Whether any of the given properties is set.
        /// </summary>
        public bool HasPropertyBeenSet(AppearancePropFlags props)
        {
            AppearancePropFlags set = 0;
            set |= this.BackColor.IsEmpty ? 0 : AppearancePropFlags.BackColor;
            set |= this.ForeColor.IsEmpty ? 0 : AppearancePropFlags.ForeColor;
            set |= this.BorderColor.IsEmpty ? 0 : AppearancePropFlags.BorderColor;
            set |= this.FontData.Bold == DefaultableBoolean.Default ? 0 : AppearancePropFlags.FontBold;
            set |= this.FontData.Underline == DefaultableBoolean.Default ? 0 : AppearancePropFlags.FontUnderline;
            set |= this.ForegroundAlpha == Alpha.Default ? 0 : AppearancePropFlags.ForegroundAlpha;
            set |= this.Image == null ? 0 : AppearancePropFlags.Image;
            set |= this.ImageHAlign == HAlign.Default ? 0 : AppearancePropFlags.ImageHAlign;
            set |= this.ImageVAlign == VAlign.Default ? 0 : AppearancePropFlags.ImageVAlign;
            set |= this.TextHAlign == HAlign.Default ? 0 : AppearancePropFlags.TextHAlign;
            set |= this.TextVAlign == VAlign.Default ? 0 : AppearancePropFlags.TextVAlign;
            set |= this.TextTrimming == TextTrimming.Default ? 0 : AppearancePropFlags.TextTrimming;
            set |= this.BackGradientStyle == GradientStyle.Default ? 0 : AppearancePropFlags.BackGradientStyle;
            return (set & props) != 0;
        }
    }
}
