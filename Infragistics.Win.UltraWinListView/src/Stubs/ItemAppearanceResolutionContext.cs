// Stand-in for the control library's list view: the part of an item an appearance is resolved for, written from the appearance manager.
namespace Infragistics.Win.UltraWinListView
{
    /// <summary>
    /// The part of an item an appearance is resolved for.
    /// </summary>
    internal enum ItemAppearanceResolutionContext
    {
        ItemArea,
        Image,
        TextArea,
        EmbeddableEditor
    }
}
