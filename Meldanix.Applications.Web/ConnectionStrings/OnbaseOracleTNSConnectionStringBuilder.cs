/*
 * Extends the Oracle builder for data sources written as a TNS description. Four regular
 * expressions read protocol, host, port and service name out of the description;
 * CreateConnectionString() either builds a new single-address description from the Protocol, Host,
 * Port and Database properties or rewrites those values inside the stored one, then hands it to
 * the Oracle builder as the data source.
 */
using System;
using System.Data.SqlClient;
using System.Text.RegularExpressions;

namespace Meldanix.Applications.Web.ConnectionStrings
{
	public class OnbaseOracleTNSConnectionStringBuilder : OnbaseOracleConnectionStringBuilder
	{
		/// <summary>
		/// Group 1 is greedy, so on one line the match ends at the last PROTOCOL=; group 2 is the
		/// value up to the next ")".
		/// </summary>
		private static string protocolRegex = @"(.*PROTOCOL\s*=)(\s*[^)]*)";
		private static string hostRegex = @"(.*HOST\s*=)(\s*[^)]*)";
		private static string portRegex = @"(.*PORT\s*=)(\s*[^)]*)";
		private static string databaseRegex = @"(.*SERVICE_NAME\s*=)(\s*[^)]*)";

		private static string tnsFormat = @"(DESCRIPTION=(ADDRESS=(PROTOCOL={0})(HOST={1})(PORT={2}))(CONNECT_DATA=(SERVICE_NAME={3})))";

		private string TNSConnectionString;

		public OnbaseOracleTNSConnectionStringBuilder(string dataSourceName)
			: base(dataSourceName)
		{

		}

		/// <summary>
		/// Reads the TNS description parts (protocol, host, port, service name) when the data source is a TNS description.
		/// </summary>
		public OnbaseOracleTNSConnectionStringBuilder(OnbaseConnectionString onbaseConnectionString)
			: base(onbaseConnectionString)
		{
			SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(onbaseConnectionString.Settings.ConnectionString);

			Database = builder.InitialCatalog;
			UserId = builder.UserID;
			Password = builder.Password;
			DataSource = builder.DataSource;

			AdditionalOptions = parseOptions(onbaseConnectionString.Settings.ConnectionString);

			// When the data source is a description, its parts fill Protocol, Host, Port and
			// Database, replacing the database read above.
			if (IsDataSourceTNS(builder.DataSource))
			{
				TNSConnectionString = builder.DataSource;
				setOracleTNSSettings();
			}
			else
			{
				DataSource = builder.DataSource;
			}
			IntegratedSecurity = builder.UserID.CompareTo("/") == 0;
		}

		public override OnbaseConnectionString CreateConnectionString()
		{
			return createTNSConnectionString();
		}

		private OnbaseConnectionString createTNSConnectionString()
		{
			createTCPTNS();
			// The database argument is null because the Oracle builder never writes it.
			return CreateConnectionString(TNSConnectionString, null, IntegratedSecurity, UserId, Password, AdditionalOptions);
		}

		private void createTCPTNS()
		{
			if (string.IsNullOrEmpty(TNSConnectionString))
			{
				// With Protocol TCP, Host db1, Port 1521 and Database svc this gives
				// (DESCRIPTION=(ADDRESS=(PROTOCOL=TCP)(HOST=db1)(PORT=1521))(CONNECT_DATA=(SERVICE_NAME=svc))).
				TNSConnectionString = string.Format(tnsFormat, Protocol, Host, Port, Database);
			}
			else
			{
				updateTNSConnectionString();
			}
		}

		/// <summary>
		/// Retains parts of a TNS that was not specified using the UI.
		/// For example, if additional servers where specified for failover servers, or other parameters.
		/// Those parameters are retained.
		/// </summary>
		private void updateTNSConnectionString()
		{
			// Only the last occurrence on a line is rewritten: with two addresses HOST=a and
			// HOST=b and Host c, HOST=a stays and HOST=b becomes c.
			TNSConnectionString = replaceValues(TNSConnectionString, protocolRegex, Protocol);
			TNSConnectionString = replaceValues(TNSConnectionString, hostRegex, Host);
			TNSConnectionString = replaceValues(TNSConnectionString, portRegex, Port.ToString());
			TNSConnectionString = replaceValues(TNSConnectionString, databaseRegex, Database);
		}

		private string replaceValues(string datasource, string regex, string value)
		{
			return Regex.Replace(datasource, regex, (r) => (r.Groups[1]?.ToString() + value), RegexOptions.IgnoreCase);
		}

		private void setOracleTNSSettings()
		{
			tryGetTNSpart(TNSConnectionString, protocolRegex, out string protocol);
			tryGetTNSpart(TNSConnectionString, hostRegex, out string host);
			tryGetTNSpart(TNSConnectionString, portRegex, out string portStr);
			tryGetTNSpart(TNSConnectionString, databaseRegex, out string database);
			// A port that does not parse becomes 0.
			int.TryParse(portStr, out int port);

			Protocol = protocol;
			Host = host;
			Port = port;
			Database = database;
		}

		public static bool IsDataSourceTNS(string dataSource)
		{
			// All four parts must be present and non-blank; checking stops at the first missing
			// one.
			return tryGetTNSpart(dataSource, protocolRegex, out string protoMatch) && tryGetTNSpart(dataSource, hostRegex, out string hostMatch) && tryGetTNSpart(dataSource, portRegex, out string portMatch) && tryGetTNSpart(dataSource, databaseRegex, out string dbMatch);
		}

		private static bool tryGetTNSpart(string dataSource, string regex, out string s)
		{
			// Reading is case-sensitive here, while replaceValues ignores case; no match gives an
			// empty group and so false.
			Match match = Regex.Match(dataSource, regex);
			s = match.Groups[2].Value.Trim();
			return !string.IsNullOrEmpty(s);
		}
	}
}
