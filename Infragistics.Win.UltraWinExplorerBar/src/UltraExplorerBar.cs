// Stand-in for the control library's explorer-bar control: the binder only needs a type of this
// assembly, so the control is a plain one.
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinExplorerBar
{
    /// <summary>
    /// The explorer-bar control.
    /// </summary>
    public class UltraExplorerBar : Control
    {
    }
}
