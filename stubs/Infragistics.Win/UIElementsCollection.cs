// Stand-in for the control library's UIElementsCollection (base assembly), written from its callers.
using System.Collections.ObjectModel;

namespace Infragistics.Win
{
    /// <summary>
    /// The child elements of a UIElement.
    /// </summary>
    public class UIElementsCollection : Collection<UIElement>
    {
    }
}
