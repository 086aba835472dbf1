using System;
using System.Data.Common;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Data.SqlClient;

namespace Meldanix.Unity
{
    /// <summary>Helper class used to manage configuration settings.</summary>
    public sealed class ConfigurationManager
    {
        #region Fields

        private readonly ConfigurationItemCollection _configurationItems;
        private readonly ConnectionStringCollection _connectionStrings;

        #endregion

        #region Constructors

        internal ConfigurationManager(
            ConfigurationItemCollection configurationItems,
            ConnectionStringCollection connectionStrings )
        {
            _configurationItems = configurationItems;
            _connectionStrings = connectionStrings;
        }

        #endregion

        #region Properties

        /// <summary>Gets the configuration value with the given key.</summary>
        /// <value>The value for the given key, or <b>null</b> if the key was not found.</value>
        public string this[string key]
        {
            get
            {
                if( !TryGetValue( key, out string value ) )
                {
                    return null;
                }

                return value;
            }
        }

        internal ConfigurationItemCollection ScopedConfigurationItems { get; set; }

        internal ConnectionStringCollection ScopedConnectionStrings { get; set; }

        #endregion

        #region Methods

        /// <summary>Gets the specified connection.</summary>
        /// <param name="name">The name.</param>
        /// <returns>The database connection.</returns>
        public DbConnection GetConnection( string name )
        {
            // A scoped connection string with the same name takes precedence over the shared one;
            // a null name is looked up as UnknownName.
            ConnectionString connectionString =
                ScopedConnectionStrings?.Find( name ?? ConnectionString.UnknownName )
                ?? _connectionStrings.Find( name ?? ConnectionString.UnknownName );
            if( null == connectionString )
            {
                return null;
            }

            switch( connectionString.Type )
            {
            case ConnectionStringType.Odbc:
                return new OdbcConnection( connectionString.Value );
            case ConnectionStringType.Sql:
                return new SqlConnection( connectionString.Value );
            case ConnectionStringType.OleDb:
                return new OleDbConnection( connectionString.Value );
            // Unknown and any other type cannot be opened and throw rather than returning null.
            default:
                throw ArgumentExceptions.Custom(
                    "connectionString",
                    $"Unrecognized connection type: {connectionString.Type}" );
            }
        }

        /// <summary>
        /// Gets the configuration value with the given key.
        /// </summary>
        /// <param name="key">The configuration setting key to search for.</param>
        /// <param name="value">The value for the given key.</param>
        /// <returns><b>true</b> if the given key is found; otherwise <b>false</b>.</returns>
        public bool TryGetValue( string key, out string value )
        {
            // A scoped value wins; a scoped miss falls through to the shared items.
            if( TryGetValueFromScopedConfigurationItems( key, out value ) )
            {
                return value != null;
            }

            // A null key becomes the empty string, since the dictionary lookup would throw on
            // null.
            key = key ?? string.Empty;
            // A stored item's Value is never null, so a found key always yields true.
            value = _configurationItems.Contains( key )
                ? _configurationItems.Find( key ).Value
                : null;

            return value != null;
        }

        private bool TryGetValueFromScopedConfigurationItems( string key, out string value )
        {
            key = key ?? string.Empty;
            value = ScopedConfigurationItems?.Find( key )?.Value;

            return value != null;
        }

        #endregion
    }
}
