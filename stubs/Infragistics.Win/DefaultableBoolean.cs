// Stand-in for the control library's DefaultableBoolean (base assembly), written from its callers.
namespace Infragistics.Win
{
    /// <summary>
    /// A boolean that may be left unset, so a later appearance can supply it.
    /// </summary>
    public enum DefaultableBoolean
    {
        Default,
        True,
        False
    }
}
