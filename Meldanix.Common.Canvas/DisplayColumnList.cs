using Meldanix.Types;

namespace Meldanix.Common.Canvas
{
    /// <summary>
    /// The columns of a list the client shows, in display order.
    /// </summary>
    public class DisplayColumnList : ElementList
    {
        /// <summary>
        /// Adds the column and returns this list, so that calls can be chained.
        /// </summary>
        public DisplayColumnList AddDisplayColumn(DisplayColumn column)
        {
            Add(column);
            return this;
        }
    }
}
