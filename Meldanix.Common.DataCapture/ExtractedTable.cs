namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// A line item table extracted from a document.
    /// </summary>
    public class ExtractedTable
    {
        /// <summary>
        /// Index of the recognized page the table was found on.
        /// </summary>
        public long PageFound { get; set; }

        /// <summary>
        /// The table's layout as a line item table definition, for a page of the given resolution.
        /// </summary>
        public ParsedLineItemTable GetLineItemTableDefinition(double xDpi, double yDpi, string name)
        {
            return new ParsedLineItemTable();
        }
    }
}
