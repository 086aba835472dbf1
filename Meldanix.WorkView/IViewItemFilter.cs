/*
 * Filter view item: the ID of the filter it shows, plus read-only switches for the features the
 * item turns on, from association and toolbar actions such as export, print and refresh to inline
 * edit, delete and full screen.
 */
namespace Meldanix.WorkView
{
    public partial interface IViewItemFilter : IViewItem, ICoreObjectIndexedById
    {
        long FilterID { get; }
        bool IsConstrainToParent { get; }
        bool IsAutoLoadResults { get; }
        bool IsAssociation { get; }
        bool IsAdvancedAssociation { get; }
        bool IsToggleFiltering { get; }
        bool IsExportToExcel { get; }
        bool IsPrint { get; }
        bool IsRefresh { get; }
        bool IsCreate { get; }
        bool IsAddToList { get; }
        bool IsRemoveFromList { get; }
        bool IsDisplayNewWindow { get; }
        bool IsUserOverrides { get; }
        bool IsEnableEditOnLoad { get; }
        bool IsDetachRelationship { get; }
        long AddListFilterId { get; }
        bool IsInlineEdit { get; }
        bool IsDelete { get; }
        bool IsFullScreen { get; }
        bool IsRetrieveAllResults { get; }
        bool AllowToggleRowNumbers { get; }
        bool DisableSelectAllCheckBox { get; }
        bool Resizable { get; }
        bool IsSameClassAssociation { get; }
        string SourceDottedAddress { get; }
        string LinkedDottedAddress { get; }
        /// <summary>
        /// A FilterOption value held apart from the plain Flags number inherited from IViewItem.
        /// </summary>
        FilterOption ViewItemFilterFlags { get; }
        /// <summary>
        /// Each IViewItemFilterColumn in this list carries its own view item ID, filter ID, data
        /// address, name and option flags.
        /// </summary>
        ICoreObjectList<IViewItemFilterColumn> EditableColList { get; }
    }
}
