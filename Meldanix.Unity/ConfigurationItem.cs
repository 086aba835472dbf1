namespace Meldanix.Unity
{
    /// <summary>Represents a configuration item.</summary>
    internal class ConfigurationItem
    {
        #region Constructors

        /// <summary>
        /// Initialize a new instance of the <see cref="ConfigurationItem"/> class.
        /// </summary>
        public ConfigurationItem()
        {
            this.Name = ConfigurationItem.UnknownName;
            this.Value = ConfigurationItem.UnknownValue;
        }

        /// <summary>
        /// Initialize a new instance of the <see cref="ConfigurationItem"/> class using the
        /// specified parameters.
        /// </summary>
        private ConfigurationItem( Builder builder )
        {
            // An empty or null name becomes UnknownName, so such items share one key in a
            // collection.
            this.Name = string.IsNullOrEmpty( builder.Name )
                ? ConfigurationItem.UnknownName
                : builder.Name;
            // A null value becomes the empty string, so Value is never null.
            this.Value = builder.Value ?? ConfigurationItem.UnknownValue;
        }

        #endregion

        #region Constants

        /// <summary>Represents an unknown name.</summary>
        public const string UnknownName = "<unknown>";
        /// <summary>Represents an unknown value.</summary>
        public const string UnknownValue = "";

        #endregion

        #region Creator Class

        /// <summary>Helper class to build ConfigurationItem objects.</summary>
        public class Builder
        {
            public string Name { get; set; }

            public string Value { get; set; }

            public ConfigurationItem Build()
            {
                return new ConfigurationItem( this );
            }
        }

        #endregion

        #region Properties

        /// <summary>Gets the name.</summary>
        /// <value>The name.</value>
        public string Name { get; }

        /// <summary>Gets the value.</summary>
        /// <value>The value.</value>
        public string Value { get; }

        #endregion
    }
}
