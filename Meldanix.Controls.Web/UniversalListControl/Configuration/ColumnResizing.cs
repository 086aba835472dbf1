namespace Meldanix.Controls.Web.UniversalListControl.Configuration
{
    /// <summary>
    /// Column resizing options.
    /// </summary>
    public enum ColumnResizing
    {
        /// <summary>
        /// Fixed (not resizeable) columns widths.
        /// </summary>
        Fixed,

        /// <summary>
        /// Resizable column widths.
        /// </summary>
        Resizeable
    }
    
}
