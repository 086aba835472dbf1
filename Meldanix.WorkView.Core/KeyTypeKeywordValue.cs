using Meldanix.WorkView.Providers;

namespace Meldanix.WorkView.Core
{
    /// <summary>
    /// Keytype keyword value.
    /// </summary>
    public class KeyTypeKeywordValue : IKeyTypeKeywordValue
    {
        /// <summary>
        /// Creation method
        /// </summary>
        /// <param name="dataAddress">Data address</param>
        /// <param name="op">Operator (see wvOperator)</param>
        /// <param name="value">Value</param>
        /// <param name="keytypenum">Keytype number</param>
        public KeyTypeKeywordValue(string dataAddress, wvOperator op, string value, long keytypenum)
        {
            // No validation is done here. Any address, including null, is stored as given, and its
            // format only matters to consumers.
            DataAddress = dataAddress;
            Operator = op;
            Value = value;
            KeyTypeNum = keytypenum;
        }

        /// <summary>
        /// Data address, such as "156" for an attribute, or additional fields:
        /// "M" + menu entry ID
        /// "Q" + query ID
        /// "R" + query ID + "." + report entry ID
        /// "llC" + LOB config ID + "." + custom field name (from LOB configuration)
        /// </summary>
        public string DataAddress { get; set; }

        /// <summary>
        /// Which operator to use for this value.
        /// </summary>
        public wvOperator Operator { get; set; }

        /// <summary>
        /// Keyword search value.
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// Keytype number this keyword value applies to.
        /// </summary>
        public long KeyTypeNum { get; set; }
    }
}
