namespace Meldanix.Canvas.Automation
{
    /// <summary>
    /// A keyword value to search by, with its operator and its connector to the next keyword.
    /// </summary>
    public class KeywordConstraint
    {
        // The numbers are those of Meldanix.Unity's KeywordOperator and KeywordRelation, which
        // the custom query action sends for the same values.
        public enum OperatorValue
        {
            Equal = 0,
            LessThan = 1,
            GreaterThan = 2,
            LessThanEqual = 3,
            GreaterThanEqual = 4,
            NotEqual = 5,
            Like = 6
        }

        public enum ConnectorValue
        {
            And = 0,
            Or = 1,
            Xor = 2
        }

        public KeywordConstraint(long id, string value)
        {
            Id = id;
            Value = value;
        }

        public long Id { get; private set; }

        public string Value { get; private set; }

        public OperatorValue Operator { get; set; }

        public ConnectorValue Connector { get; set; }

        public long CurrencyFormatID { get; set; }
    }
}
