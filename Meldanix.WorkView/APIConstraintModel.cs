namespace Meldanix.WorkView
{
    /// <summary>
    /// A constraint handed in through the API (a query keyword): the dotted address it applies to,
    /// its value, operator, connector and grouping.
    /// </summary>
    public class APIConstraintModel
    {
        public string DottedAddress { get; set; }

        public string Value { get; set; }

        public wvOperator Operator { get; set; }

        public wvConnector Connector { get; set; }

        public wvGrouping Grouping { get; set; }
    }
}
