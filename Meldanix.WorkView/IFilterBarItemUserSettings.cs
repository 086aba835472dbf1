namespace Meldanix.WorkView
{
    /// <summary>
    /// Per-user settings for one filter bar item. Each row ties one user (UserNum) to one item
    /// (FilterbaritemID). Only Flags can be changed after loading.
    /// </summary>
    public interface IFilterBarItemUserSettings : IDataObjectContainer<FenteLor.rmfilterbaritemusersettings>
    {
        #region Public Properties
        /// <summary>
        /// ID of the associated filter bar item.
        /// </summary>
        long FilterbaritemID { get; }

        /// <summary>
        /// Option flags
        /// </summary>
        FilterBarItemUserSettingsFlags Flags { get; set; }

        /// <summary>
        /// ID of the filterbaritemusersettings entry.
        /// </summary>
        long ID { get; }

        /// <summary>
        /// User's number.
        /// </summary>
        long UserNum { get; }
        #endregion // Public Properties
    }
}
