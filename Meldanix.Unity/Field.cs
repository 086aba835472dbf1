namespace Meldanix.Unity
{
    /// <summary>
    /// This class represents a single Search Field. Think of a row in the Field Criteria Grid on a Query Search.
    /// </summary>
    public sealed class Field : IIndexedByName
    {
        /// <summary>
        /// The raw value of this field as it appears to the user.
        /// </summary>
        public string Value { get; internal set; }

        /// <summary>
        /// The name of the field as inserted with the SetFieldName method.
        /// </summary>
        public string Name { get; internal set; }

        internal Field(string name, string value)
        {
            Name = name;
            Value = value;
        }
    }
}
