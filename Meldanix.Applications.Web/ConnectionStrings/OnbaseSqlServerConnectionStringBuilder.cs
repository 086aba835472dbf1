/*
 * Builds SQL Server connection strings. An existing string is parsed with
 * SqlConnectionStringBuilder into data source, database, credentials, the Integrated Security flag
 * and leftover options; new strings are written from those parts in one of four formats, chosen by
 * whether integrated security is on and whether there are options. Data source, database, user and
 * password go through quoteValue, and each result carries a display copy with the password masked.
 */
using System.Data.SqlClient;

namespace Meldanix.Applications.Web.ConnectionStrings
{
  /// <summary>
  /// API for managing sql server connection strings that the website uses
  /// </summary>
  public class OnbaseSqlServerConnectionStringBuilder : OnbaseConnectionStringBuilder
  {

    public OnbaseSqlServerConnectionStringBuilder(string dataSourceName) : base(dataSourceName)
    {
      this.providerName = "System.Data.SqlClient";
    }

    /// <summary>
    /// Throws ArgumentException from SqlConnectionStringBuilder when the stored string has an
    /// unknown keyword.
    /// </summary>
    public OnbaseSqlServerConnectionStringBuilder(OnbaseConnectionString connectionString)
      : this(connectionString.Settings.Name)
    {

      SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(connectionString.Settings.ConnectionString);
      DataSource = builder.DataSource;
      Database = builder.InitialCatalog;
      UserId = builder.UserID;
      Password = builder.Password;
      IntegratedSecurity = builder.IntegratedSecurity;
      // Options are the input minus its data source, database, user, password and Integrated
      // Security=True parts.
      AdditionalOptions = parseOptions(connectionString.Settings.ConnectionString);
    }

    public override OnbaseConnectionString CreateConnectionString()
    {
      return CreateConnectionString(this.DataSource, this.Database, this.IntegratedSecurity, this.UserId, this.Password, this.AdditionalOptions);
    }

    public override OnbaseConnectionString CreateConnectionString(string dataSource, string database, bool integratedSecurity, string userId, string password, string additionalOptions)
    {
      OnbaseConnectionString newConnection;
      // Whitespace-only options are treated as none, which also skips validation.
      if (string.IsNullOrWhiteSpace(additionalOptions))
      {
        newConnection = createConnectionString(dataSource, database, integratedSecurity, userId, password);
      }
      else
      {
        newConnection = createConnectionString(dataSource, database, integratedSecurity, userId, password, additionalOptions);
      }
      return newConnection;
    }

    private OnbaseConnectionString createIntegratedSecurityConnectionString(string dataSource, string database, string additionalOptions)
    {
      // For srv, db and options Encrypt=True this gives Data Source=srv; database=db;Integrated
      // Security=True; Encrypt=True, and the display text is the same string.
      string format = @"Data Source={0}; database={1};Integrated Security=True; {2}";
      format = string.Format(format, quoteValue(dataSource), quoteValue(database), additionalOptions);

      // Throws ArgumentException "Invalid Connection String" if SqlConnectionStringBuilder rejects
      // the joined text.
      validateConnectionStringOptions(format);

      return new OnbaseConnectionString(this.Name, this.providerName, format, format, additionalOptions);
    }
    private OnbaseConnectionString createIntegratedSecurityConnectionString(string dataSource, string database)
    {
      string format = @"Data Source={0}; database={1};Integrated Security=True";
      format = string.Format(format, quoteValue(dataSource), quoteValue(database));
      return new OnbaseConnectionString(this.Name, this.providerName, format, format);
    }

    private OnbaseConnectionString createConnectionString(string dataSource, string database, bool integratedSecurity, string userId, string password, string additionalOptions)
    {
      OnbaseConnectionString standardConnection;
      if (integratedSecurity)
      {
        standardConnection = createIntegratedSecurityConnectionString(dataSource, database, additionalOptions);
      }
      else
      {
        string format = @"Data Source={0}; database={1};User Id ={2}; Password={3}; {4}";
        // A value holding ; = or a quote is wrapped in double quotes, so a password a;b becomes
        // Password="a;b" and stays one value.
        string connString = string.Format(format, quoteValue(dataSource), quoteValue(database), quoteValue(userId), quoteValue(password), additionalOptions);

        // Checked before the display copy is made, so a rejected string throws before any result
        // exists.
        validateConnectionStringOptions(connString);

        string unprotectedString = string.Format(format, quoteValue(dataSource), quoteValue(database), quoteValue(userId), "******", additionalOptions);
        standardConnection = new OnbaseConnectionString(this.Name, this.providerName, connString, unprotectedString, additionalOptions);
      }
      return standardConnection;
    }

    private OnbaseConnectionString createConnectionString(string dataSource, string database, bool integratedSecurity, string userId, string password)
    {
      OnbaseConnectionString standardConnection;
      if (integratedSecurity)
      {
        standardConnection = createIntegratedSecurityConnectionString(dataSource, database);
      }
      else
      {
        // Not validated; every key here comes from the fixed format.
        string format = @"Data Source={0}; database={1}; User Id ={2}; Password={3}";
        string connString = string.Format(format, quoteValue(dataSource), quoteValue(database), quoteValue(userId), quoteValue(password));
        string unprotectedString = string.Format(format, quoteValue(dataSource), quoteValue(database), quoteValue(userId), "******");

        standardConnection = new OnbaseConnectionString(this.Name, this.providerName, connString, unprotectedString);
      }
      return standardConnection;
    }

    /// <summary>
    /// Unlike the Oracle builder, this overload does not store the parsed parts on the builder; it
    /// only returns the rebuilt string.
    /// </summary>
    public override OnbaseConnectionString CreateConnectionString(string connString)
    {
      SqlConnectionStringBuilder connectionString = new SqlConnectionStringBuilder(connString);
      string options = parseOptions(connString);
      return CreateConnectionString(connectionString.DataSource, connectionString.InitialCatalog, connectionString.IntegratedSecurity, connectionString.UserID, connectionString.Password, options);
    }
  }
}
