using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Solutions
{
    /// <summary>
    /// Data presenter component. Its Allow flags switch individual grid actions on or off.
    /// </summary>
    public interface IDataPresenter : IComponent, ICoreObjectIndexedById, IDataSourceContainer, IValueDataSourceContainer, IResizable, IStyledComponent
    {
        /// <summary>
        /// Display name as configured.
        /// </summary>
        string DisplayName { get; }

        /// <summary>
        /// Display name localized for the user.
        /// </summary>
        string DisplayNameLocalized { get; }

        /// <summary>
        /// Help text as configured.
        /// </summary>
        string HelpText { get; }

        /// <summary>
        /// Help text localized for the user.
        /// </summary>
        string HelpTextLocalized { get; }

        /// <summary>
        /// Tab order position.
        /// </summary>
        long TabIndex { get; }

        /// <summary>
        /// Whether the label is shown.
        /// </summary>
        bool IsLabelVisible { get; }

        /// <summary>
        /// Whether row numbers are shown.
        /// </summary>
        bool IsRowNumbersVisible { get; }

        /// <summary>
        /// Whether the presenter is constrained to its parent.
        /// </summary>
        bool IsConstrainedToParent { get; }

        /// <summary>
        /// Whether data loads without user action.
        /// </summary>
        bool IsDataLoadedByDefault { get; }

        /// <summary>
        /// Whether edit mode starts on.
        /// </summary>
        bool IsEditOnByDefault { get; }

        /// <summary>
        /// Gets a value indicating whether when the window loads, the associated object will be automatically saved.
        /// </summary>
        /// <value>
        /// If <see langword="true" />, when the window loads, the associated object will be automatically saved.
        /// Otherwise, <see langword="false" />.
        /// </value>
        bool IsAutoSaveParent { get; }

        /// <summary>
        /// Allows creating objects.
        /// </summary>
        bool AllowCreate { get; }

        /// <summary>
        /// Allows adding existing objects.
        /// </summary>
        bool AllowAddExisting { get; }

        /// <summary>
        /// Allows deleting objects.
        /// </summary>
        bool AllowDelete { get; }

        /// <summary>
        /// Allows editing.
        /// </summary>
        bool AllowEdit { get; }

        /// <summary>
        /// Allows opening in a new window.
        /// </summary>
        bool AllowDisplayInNewWindow { get; }

        /// <summary>
        /// Allows printing.
        /// </summary>
        bool AllowPrint { get; }

        /// <summary>
        /// Allows refreshing.
        /// </summary>
        bool AllowRefresh { get; }

        /// <summary>
        /// Allows exporting data to Excel.
        /// </summary>
        bool AllowExportDataToExcel { get; }

        /// <summary>
        /// Allows selecting all rows.
        /// </summary>
        bool AllowSelectAll { get; }

        /// <summary>
        /// Allows full screen.
        /// </summary>
        bool AllowFullScreen { get; }

        /// <summary>
        /// Allows filtering.
        /// </summary>
        bool AllowFiltering { get; }

        /// <summary>
        /// Allows detaching.
        /// </summary>
        bool AllowDetach { get; }

        /// <summary>
        /// Allows user overrides.
        /// </summary>
        bool AllowUserOverrides { get; }

        /// <summary>
        /// Allows retrieving all rows.
        /// </summary>
        bool AllowRetrieveAll { get; }

        /// <summary>
        /// Whether the association is between objects of the same class.
        /// </summary>
        bool IsSameClassAssociation { get; }

        /// <summary>
        /// Data address of the linked side.
        /// </summary>
        string LinkedDataAddress { get; }

        /// <summary>
        /// Data address of the source side.
        /// </summary>
        string SourceDataAddress { get; }

        /// <summary>
        /// Raw behavior flag bits.
        /// </summary>
        long BehaviorFlags { get; }
    }
}
