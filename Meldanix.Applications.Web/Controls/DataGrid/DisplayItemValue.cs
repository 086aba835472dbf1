namespace Meldanix.Applications.Web.Controls.DataGrid
{
    /// <summary>
    /// One cell's value in a <see cref="QueryResult"/>.
    /// </summary>
    public class DisplayItemValue
    {
        public object Value { get; set; }
    }
}
