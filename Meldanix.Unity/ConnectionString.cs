namespace Meldanix.Unity
{
    /// <summary>Represents a connection string.</summary>
    internal class ConnectionString
    {
        #region Constructors

        /// <summary>
        /// Initialize a new instance of the <see cref="ConnectionString"/> class.
        /// </summary>
        public ConnectionString()
        {
            // Parameterless instances have type Unknown, which GetConnection rejects.
            _type = ConnectionStringType.Unknown;
            Name = ConnectionString.UnknownName;
            Value = ConnectionString.UnknownValue;
        }

        /// <summary>
        /// Initialize a new instance of the <see cref="ConnectionString"/> class using the
        /// specified parameters.
        /// </summary>
        private ConnectionString(Builder builder)
        {
            _type = builder.Type;
            // Null or empty names fall back to UnknownName, which GetConnection also uses for a
            // null name.
            Name = string.IsNullOrEmpty( builder.Name )
                ? UnknownName
                : builder.Name;
            // A null value becomes the empty string, so Value is never null.
            Value = builder.Value ?? UnknownValue;
        }

        #endregion

        #region Constants

        /// <summary>Represents an unknown connection name.</summary>
        public const string UnknownName = "<unknown>";
        /// <summary>Represents an unknown connection value.</summary>
        public const string UnknownValue = "";

        #endregion

        #region Creator Class

        /// <summary>Helper class to build ConnectionString objects.</summary>
        public class Builder
        {
            public string Name { get; set; }

            public ConnectionStringType Type { get; set; }

            public string Value { get; set; }

            public ConnectionString Build()
            {
                return new ConnectionString( this );
            }
        }

        #endregion

        #region Properties

        private readonly ConnectionStringType _type;

        /// <summary>Gets the name.</summary>
        /// <value>The name.</value>
        public string Name { get; }

        /// <summary>Gets the type.</summary>
        /// <value>The type.</value>
        public ConnectionStringType Type => _type;

        /// <summary>Gets the value.</summary>
        /// <value>The value.</value>
        public string Value { get; }

        #endregion
    }
}
