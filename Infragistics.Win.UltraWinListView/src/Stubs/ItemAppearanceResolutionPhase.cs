// Stand-in for the control library's list view: the appearance resolution phases, written from the appearance manager.
namespace Infragistics.Win.UltraWinListView
{
    /// <summary>
    /// The sources an item appearance is resolved from.
    /// </summary>
    internal enum ItemAppearanceResolutionPhase
    {
        HotTracking,
        Active,
        Selected,
        SubItemIndividual,
        ItemIndividual,
        Column,
        SubItemGeneral,
        ItemGeneral,
        Control,
        Final
    }
}
