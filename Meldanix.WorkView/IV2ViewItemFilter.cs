using FenteLor;
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView
{
    /// <summary>
    /// This interface represents a WorkView v2 view item filter
    /// </summary>
    public interface IV2ViewItemFilter : IViewItemFilter, IV2ViewItem, IDataObjectContainer<rmviewitem>
    {
        /// <summary>
        /// Whether the filter item saves on its own and whether its grouping can be toggled.
        /// </summary>
        bool IsAutoSave { get; }
        bool IsToggleGrouping { get; }
        /// <summary>
        /// Default sort; SortColumn picks the column to sort on.
        /// </summary>
        SortType SortOrder { get; }
        int SortColumn { get; }
    }

}
