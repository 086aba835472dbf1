namespace Meldanix.Canvas.Automation
{
    /// <summary>
    /// A keyword value to search by, with its operator and its connector to the next keyword.
    /// </summary>
    public class KeywordConstraint
    {
        public enum OperatorValue
        {
            Equal,
            GreaterThan,
            GreaterThanEqual,
            LessThan,
            LessThanEqual,
            Like,
            NotEqual
        }

        public enum ConnectorValue
        {
            And,
            Or,
            Xor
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
