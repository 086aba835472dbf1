namespace Meldanix.Common.DataCapture
{
    public class ClaimTableLearnedData
    {
        /// <summary>
        /// The claim table's layout as the user marked it.
        /// </summary>
        public ParsedLineItemTable TableDefinition { get; set; }
    }
}
