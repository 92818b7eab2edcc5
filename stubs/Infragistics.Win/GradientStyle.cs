// Stand-in for the control library's GradientStyle (base assembly), written from its callers.
namespace Infragistics.Win
{
    /// <summary>
    /// How a background gradient is drawn; Default means unset.
    /// </summary>
    public enum GradientStyle
    {
        Default,
        None
    }
}
