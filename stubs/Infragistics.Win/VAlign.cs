// Stand-in for the control library's VAlign (base assembly), written from its callers.
namespace Infragistics.Win
{
    /// <summary>
    /// Vertical alignment; Default means unset.
    /// </summary>
    public enum VAlign
    {
        Default,
        Middle,
        Bottom
    }
}
