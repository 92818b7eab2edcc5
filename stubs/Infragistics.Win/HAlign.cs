// Stand-in for the control library's HAlign (base assembly), written from its callers.
namespace Infragistics.Win
{
    /// <summary>
    /// Horizontal alignment; Default means unset.
    /// </summary>
    public enum HAlign
    {
        Default,
        Left,
        Center
    }
}
