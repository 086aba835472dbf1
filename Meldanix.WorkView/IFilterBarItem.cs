namespace Meldanix.WorkView
{
    /// <summary>
    /// Represents a way by which to access a filter.
    /// </summary>
    public interface IFilterBarItem : ICoreObjectIndexed, ICoreObjectIndexedById, ICoreObjectIndexedByName, INameLocalized, IDataObjectContainer<FenteLor.rmfilterbaritem>
    {
        #region Public Properties
        /// <summary>
        /// The ID of the FilterBar with which this is associated.
        /// </summary>
        long FilterBarID { get; set; }

        /// <summary>
        /// The ID of the IFilter associated with this item.
        /// </summary>
        long FilterID { get; set; }

        /// <summary>
        /// Raw option bits; the meaning of Description depends on these.
        /// </summary>
        long Flags { get; }
        /// <summary>
        /// The name of the FilterBarItem.
        /// Default value is prompt to be shown in the application for this filter bar item presentation.
        /// The name not to be displayed to endusers and will not be localized.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Order of this item within its bar.
        /// </summary>
        long SequenceID { get; set; }
        /// <summary>
        /// Owner of a user-defined item.
        /// </summary>
        long UserNum { get; set; }

        /// <summary>
        /// Description of how the filter applies to the object.
        /// 
        /// Used with System-Ignore_Case or User Defined based on the value set in the
        /// Flags.
        /// </summary>
        string Description { get; }
        #endregion // Public Properties

        #region Public Methods
        /// <summary>
        /// Resolves the linked filter and bar through the session, so results depend on the
        /// caller's data source and rights.
        /// </summary>
        IFilter GetFilter(ISession session);
        IFilterBar GetFilterBar(ISession session);
        /// <summary>
        /// Takes no session, unlike GetFilter and GetFilterBar.
        /// </summary>
        ICoreObjectList<IFilterBarSubFilter> GetSubFilters();
        #endregion // Public Methods
    }
}
