namespace Meldanix.WorkView
{
    /// <summary>
    /// One constraint a caller hands in for a dotted address: its value, operator, connector and grouping.
    /// </summary>
    public class ConstraintModel
    {
        public string DottedAddress { get; set; }

        public string Value { get; set; }

        public wvOperator Operator { get; set; }

        public wvConnector Connector { get; set; }

        public wvGrouping Grouping { get; set; }
    }
}
