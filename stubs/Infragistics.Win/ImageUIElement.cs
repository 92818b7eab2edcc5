// Stand-in for the control library's ImageUIElement (base assembly), written from its callers.
using System.Drawing.Imaging;

namespace Infragistics.Win
{
    /// <summary>
    /// An element that shows an image, with the colour maps applied when it is drawn.
    /// </summary>
    public class ImageUIElement : UIElement
    {
        public ImageUIElement(UIElement parent)
            : base(parent)
        {
        }

        public ColorMap[] ColorMaps { get; set; }
    }
}
