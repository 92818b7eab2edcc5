// Stand-in for the control library's TextTrimming (base assembly), written from its callers.
namespace Infragistics.Win
{
    /// <summary>
    /// How text that does not fit is cut; Default means unset.
    /// </summary>
    public enum TextTrimming
    {
        Default,
        Character
    }
}
