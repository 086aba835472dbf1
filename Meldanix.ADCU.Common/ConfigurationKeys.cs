namespace Meldanix.ADCU.Common
{
	/// <summary>
	/// Base class providing the configuration key strings
	/// </summary>
	public class ConfigurationKeys
	{
		protected ConfigurationKeys()
		{
		}

		/// <summary>
		/// Key of the connection string of a data source
		/// </summary>
		/// <param name="dataSourceName">the data source name</param>
		public string ConnectionString(string dataSourceName)
		{
			Guard.StringIsNotNullOrEmpty(dataSourceName, nameof(dataSourceName));

			return "ConnectionStrings:" + dataSourceName + ":ConnectionString";
		}

		/// <summary>
		/// Key of the connection strings section
		/// </summary>
		public string ConnectionStrings()
		{
			return "ConnectionStrings";
		}

		/// <summary>
		/// Key of the provider name of a data source
		/// </summary>
		/// <param name="dataSourceName">the data source name</param>
		public string ProviderName(string dataSourceName)
		{
			Guard.StringIsNotNullOrEmpty(dataSourceName, nameof(dataSourceName));

			return "ConnectionStrings:" + dataSourceName + ":providername";
		}

		/// <summary>
		/// Key of the data source name
		/// </summary>
		public string DataSourceName()
		{
			return "datasource";
		}

		/// <summary>
		/// Key of the minimum level of the console log
		/// </summary>
		public string SetConsoleLogToVerbose()
		{
			return "Meldanix.Logging:Routes:Console-Traces:minimum-level";
		}
	}
}
