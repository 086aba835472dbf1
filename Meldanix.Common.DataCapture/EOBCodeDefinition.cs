namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// A code found on an EOB claim line (its abbreviation as printed) with the definition the EOB gives for it.
    /// </summary>
    public class EOBCodeDefinition
    {
        /// <summary>
        /// The stored code's item number, set once its row is inserted.
        /// </summary>
        public long CodeItemNum { get; set; }

        public string Code { get; set; }

        public string CodeDefinition { get; set; }

        /// <summary>
        /// The kind of code it was classified as, stored by its number in the codetype column.
        /// </summary>
        public long ClassifiedCodeType { get; set; }
    }
}
