using Meldanix.Data.DataProvider.DatabaseManagement;
using System.Configuration;

namespace Meldanix.Data.Mock
{
    /// <summary>
    /// This Database Context is ONLY to be used when setting up Local DB databases mimicking OnBase.
    /// </summary>
    public sealed class LocalDBContext : DatabaseContext
    {
        /// <summary>
        /// Use to get a DateTimeOffset form an existing LDB. Use this method when direct calls to SQL in C# unit tests e.g. The code within the Disposable using statement retrieves the database time 
        ///   and compares it to date_created value in the new row created in the Unit Test.
        /// </summary>
        /// <example>
        /// This sample shows how to use the GetDatabaseDateTimeOffset to compare the database time with the date of a created row.
        /// <code>
        /// <![CDATA[                
        ///     database_time = context.GetDatabaseDateTimeOffset();// get database time from LDB
        ///     client_date_created = context.Query(select(col("date_created").As("date_created")).From(table("DBInfo")));
        ///     Assert.Equal(database_time, client_date_created.GetRequiredValue<DateTimeOffset>("date_created"));
        /// ]]>
        /// </code>
        /// </example>
        /// <param name="dataSourceName">Data source name in the config file.</param>
        public LocalDBContext(string dataSourceName)
            : base(dataSourceName)
        {
        }

        /// <summary>
        /// Builds database properties straight from the connection string. With no options,
        /// IsOnBase defaults to true and the OnBase database options are left at their defaults.
        /// </summary>
        public LocalDBContext(ConnectionStringSettings connectionString, LocalDBSetupOptions options = null)
            : base(connectionString)
        {
            var databaseProviderFactory =
                Database.DatabasePropertiesCache.GetDatabaseProviderFactory(
                    Utils.DataProviderHandler.GetDatabaseProvider(connectionString));

            DatabasePropertiesProvider databasePropertiesProvider =
                databaseProviderFactory.CreateDatabasePropertiesProvider(
                    connectionString,
                    new LoggingContext(Logger));

            // The options?.IsOnBase ?? true fallback matches the LocalDBSetupOptions default, so
            // passing null behaves like the OnBase case.
            DatabaseProperties = Database.DatabasePropertiesCache.CreateProvidersDatabaseProperties(
                connectionString,
                databaseProviderFactory,
                databasePropertiesProvider,
                options?.IsOnBase ?? true, 
                convertToOnBaseOptions(options).OnBaseDatabaseOptions);
        }

        /// <summary>
        /// Translates the Unicode and 64-bit settings into OnBaseDatabaseOptions flags. For null
        /// input, the options are left as DatabaseContextOptions initializes them.
        /// </summary>
        static private Database.DatabaseContextOptions convertToOnBaseOptions(LocalDBSetupOptions localOptions)
        {
            var context = new Database.DatabaseContextOptions();
            if (localOptions != null)
            {
                // Start from no flags so that only the requested features are enabled; for
                // example, Unicode=false with Use64BitIntegers=true gives just
                // Support_64_bit_Integers.
                OnBaseDatabaseOptions options = 0;
                if (localOptions.Unicode)
                {
                    options |= OnBaseDatabaseOptions.Support_Unicode;
                }
                if (localOptions.Use64BitIntegers)
                {
                    options |= OnBaseDatabaseOptions.Support_64_bit_Integers;
                }
                context.OnBaseDatabaseOptions = options;
            }

            return context;
        }

        public override System.DateTimeOffset GetDatabaseDateTimeOffset()
        {
            // Reads the current time from the database server through its management services, not
            // from the local clock.
            return DatabaseProperties.CreateDatabaseManagementProvider().CreateDatabaseServices(new DataProvider.DatabaseManagement.ExecutionContext(this))
                .GetDatabaseTime();
        }
    }

    /// <summary>
    /// To be used when setting up a database with <see cref="LocalDBContext"/>.
    /// Indicates additional options for database tables setup in Local DB other than the required mock OnBase default settings.
    /// </summary>
    public sealed class LocalDBSetupOptions
    {
        /// <summary>
        /// If this value is set to <c>true</c> database columns will need to support Unicode. 
        /// For example, if you set it to <c>false</c> all the varchar datatypes will not support unicode. 
        /// </summary>
        public bool Unicode { get; set; }

        /// <summary>
        /// If this value is set to <c>true</c> database columns will need to support 64-bit integers.
        /// </summary>
        public bool Use64BitIntegers { get; set; }

        /// <summary>
        /// Not public; the constructor taking these options uses it to decide whether the database
        /// is treated as OnBase.
        /// </summary>
        internal bool IsOnBase { get; set; } = true; 

        /// <summary>
        /// Sets <see cref="Unicode"/> to the default value of <c>false</c>,
        ///     and <see cref="Use64BitIntegers"/> to the default value of <c>true</c>.
        /// </summary>     
        public LocalDBSetupOptions()
        {
            Unicode = false;
            Use64BitIntegers = true;            
        }

    }
}
