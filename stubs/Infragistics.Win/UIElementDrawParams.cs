// Stand-in for the control library's UIElementDrawParams (base assembly), written from its callers.
namespace Infragistics.Win
{
    /// <summary>
    /// What a UIElement's drawing overrides are handed; the stand-in draws nothing, so it holds
    /// nothing.
    /// </summary>
    public struct UIElementDrawParams
    {
    }
}
