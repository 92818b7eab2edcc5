// Stand-in for the control library's AppearancePropFlags (base assembly), written from its callers.
using System;

namespace Infragistics.Win
{
    /// <summary>
    /// One bit per appearance property. The values are chosen so that the fixed masks of the list
    /// view's appearance manager hold what they say: BackColor and BackGradientStyle are background
    /// bits; ForeColor, ForegroundAlpha, the text alignments, TextTrimming and the font bits are
    /// foreground bits; BorderColor is a border bit; Image and its alignments are image bits, which
    /// the control's appearance never supplies; of these only ForeColor, ForegroundAlpha,
    /// TextTrimming and the font bits apply at the control level.
    /// </summary>
    [Flags]
    public enum AppearancePropFlags : long
    {
        BackColor = 0x1L,
        ForeColor = 0x2L,
        BorderColor = 0x4L,
        ForegroundAlpha = 0x10L,
        TextHAlign = 0x20L,
        Image = 0x40L,
        ImageHAlign = 0x80L,
        ImageVAlign = 0x100L,
        TextVAlign = 0x20000L,
        FontBold = 0x80000L,
        BackGradientStyle = 0x100000L,
        FontUnderline = 0x200000L,
        TextTrimming = 0x20000000L
    }
}
