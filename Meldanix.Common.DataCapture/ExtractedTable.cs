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
    }
}
