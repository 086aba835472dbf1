namespace Meldanix.Controls.Web.UniversalListControl.Configuration
{
    /// <summary>
    /// Directs the list how to handle rows selection.
    /// </summary>
    public enum RowSelection
    {
        /// <summary>
        /// Rows can not be selected.  Any selected properties will be ignored.
        /// </summary>
        None,

        /// <summary>
        /// Single row selection.
        /// </summary>
        Single,

        /// <summary>
        /// Multiple row selection. 
        /// </summary>
        Multiple
    }

}
