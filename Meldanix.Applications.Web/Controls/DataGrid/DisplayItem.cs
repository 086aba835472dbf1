using Meldanix.Keywords;

namespace Meldanix.Applications.Web.Controls.DataGrid
{
    /// <summary>
    /// One column of a grid built by <see cref="DataSourceService"/>: its header's string
    /// resource, its key, its width and the kind of data it shows.
    /// </summary>
    public class DisplayItem
    {
        public DisplayItem(string headerResourceKey, string key, int width, KeywordDataType dataType, bool useLongDateFormat)
        {
            HeaderResourceKey = headerResourceKey;
            Key = key;
            Width = width;
            DataType = dataType;
            UseLongDateFormat = useLongDateFormat;
        }

        public string HeaderResourceKey { get; set; }

        public string Key { get; set; }

        /// <summary>
        /// Pixels, or percent of the grid when the contract uses percentage widths.
        /// </summary>
        public int Width { get; set; }

        public KeywordDataType DataType { get; set; }

        /// <summary>
        /// A date-time column shows the long date.
        /// </summary>
        public bool UseLongDateFormat { get; set; }
    }
}
