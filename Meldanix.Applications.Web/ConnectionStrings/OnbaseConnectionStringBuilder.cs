using System;
using System.Data.SqlClient;
using System.Text.RegularExpressions;

namespace Meldanix.Applications.Web.ConnectionStrings
{
	/// <summary>
	/// Shared base for provider-specific builders that split a connection string into fields and
	/// rebuild it.
	/// </summary>
	public abstract class OnbaseConnectionStringBuilder
	{
		public string Name { get; set; }
		public string DataSource { get; set; }
		public string Database { get; set; }
		public bool IntegratedSecurity { get; set; }
		public string UserId { get; set; }
		public string Password { get; set; }
		public string AdditionalOptions { get; set; }

		public string Host { get; set; }
		public string Protocol { get; set; }
		public int Port { get; set; }

		protected string providerName;

		/// <summary>
		/// Each pattern also removes trailing semicolons so that no empty segments are left behind.
		/// A value in quotes is taken whole, with any semicolons it holds.
		/// </summary>
		private string dataSourcePattern = @"\s*Data Source\s*=\s*(""(""""|[^""])*""|'(''|[^'])*'|[^;]*);*";
		private string databasePattern = @"\s*database\s*=\s*(""(""""|[^""])*""|'(''|[^'])*'|[^;]*);*";
		private string userIdPattern = @"\s*User Id\s*=\s*(""(""""|[^""])*""|'(''|[^'])*'|[^;]*);*";
		private string passwordPattern = @"\s*Password\s*=\s*(""(""""|[^""])*""|'(''|[^'])*'|[^;]*);*";
		/// <summary>
		/// Removes only the value True; "Integrated Security=SSPI" or "=False" stays among the
		/// options.
		/// </summary>
		private string integratedSecurityPattern = @"\s*Integrated Security\s*=\s*True;*";

		public OnbaseConnectionStringBuilder(string dataSourceName)
		{
			Name = dataSourceName;
		}

		public abstract OnbaseConnectionString CreateConnectionString();
		public abstract OnbaseConnectionString CreateConnectionString(string connectionString);
		public abstract OnbaseConnectionString CreateConnectionString(string dataSource, string database, bool integratedSecurity, string userId, string password, string additionalOptions);

		/// <summary>
		/// Whatever remains after the known keys are removed counts as user-supplied additional
		/// options.
		/// </summary>
		protected string parseOptions(string connString)
		{
			string options = string.Empty;
			options = extractIfExists(connString, dataSourcePattern);
			options = extractIfExists(options, databasePattern);
			options = extractIfExists(options, userIdPattern);
			options = extractIfExists(options, passwordPattern);
			options = extractIfExists(options, integratedSecurityPattern);
			return options;
		}
		protected string extractIfExists(string connStr, string pattern)
		{
			// Matching ignores case; every occurrence of the key is removed.
			return Regex.Replace(connStr, pattern, string.Empty, RegexOptions.IgnoreCase);
		}

		/// <summary>
		/// Uses the ConnectionString class to check if given a valid set of connection string options
		/// </summary>
		protected void validateConnectionStringOptions(string connString)
		{
			try
			{
				SqlConnectionStringBuilder test = new SqlConnectionStringBuilder(connString);
			}
			catch (ArgumentException)
			{
				// The original parser message is replaced by a generic one.
				throw new ArgumentException("Invalid Connection String");
			}
		}

		/// <summary>
		/// A value holding a semicolon, an equals sign or a quote is written in double quotes, with
		/// its double quotes doubled, so that it stays one value of the connection string.
		/// </summary>
		protected static string quoteValue(string value)
		{
			if (value == null || value.IndexOfAny(new[] { ';', '=', '"', '\'' }) < 0)
			{
				return value;
			}
			return "\"" + value.Replace("\"", "\"\"") + "\"";
		}
	}
}
