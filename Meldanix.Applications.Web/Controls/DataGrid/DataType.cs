namespace Meldanix.Applications.Web.Controls.DataGrid
{
    /// <summary>
    /// Specifies how an object field should be displayed/sorted in a column of a DataGrid (EndlessScrollDataGrid)
    /// </summary>
    public enum DataType
    {
        /// <summary>
        /// Based on client resource type 'number', shown with palination icons on data field headers by default
        /// </summary>
        Number,
        /// <summary>
        /// Based on client resources type 'text', shown with palination icons on data field headers by default
        /// </summary>
        String,
        /// <summary>
        /// Based on client resources type 'boolean', shown as per render type checkbox or text value, with palination icons on data field headers by default
        /// </summary>
        Bool,
        /// <summary>
        /// Based on client resources type 'date', shown with palination icons on data field headers by default
        /// </summary>
        Date,
        /// <summary>
        /// Based on client resources type 'object', each item will be enumerated from the list, with palination icons on data field headers by default
        /// </summary>
        Object
    }
}
