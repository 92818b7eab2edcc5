// Stand-in for the control library's Alpha (base assembly), written from its callers.
namespace Infragistics.Win
{
    /// <summary>
    /// How transparent a part is drawn; Default means unset.
    /// </summary>
    public enum Alpha
    {
        Default,
        Opaque
    }
}
