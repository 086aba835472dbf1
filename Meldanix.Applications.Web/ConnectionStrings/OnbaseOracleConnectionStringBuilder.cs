/*
 * Builds Oracle connection strings by parsing existing strings with SqlConnectionStringBuilder, so
 * only keywords SqlClient accepts can be read, and writing Data Source, User Id and Password back
 * out. Operating-system login is stored as User Id / rather than an Integrated Security flag, and
 * the database name is read but never written. Each result carries a display copy with the
 * password shown as asterisks.
 */
using System;
using System.Data.SqlClient;

namespace Meldanix.Applications.Web.ConnectionStrings
{
  /// <summary>
  /// API for managing oracle connection strings that the website uses
  /// </summary>
  public class OnbaseOracleConnectionStringBuilder : OnbaseConnectionStringBuilder
  {
    public OnbaseOracleConnectionStringBuilder(string dataSourceName)
      : base(dataSourceName)
    {
      providerName = "Oracle.ManagedDataAccess.Client";
    }

    /// <summary>
    /// Throws ArgumentException from SqlConnectionStringBuilder when the stored string holds a
    /// keyword it does not know.
    /// </summary>
    public OnbaseOracleConnectionStringBuilder(OnbaseConnectionString onbaseConnectionString)
      : this(onbaseConnectionString.Settings.Name)
    {
      SqlConnectionStringBuilder connectionStringSettings = new SqlConnectionStringBuilder(onbaseConnectionString.Settings.ConnectionString);
      DataSource = connectionStringSettings.DataSource;
      Database = connectionStringSettings.InitialCatalog;
      UserId = connectionStringSettings.UserID;
      Password = connectionStringSettings.Password;

      DataSource = connectionStringSettings.DataSource;

      // Strips the data source, database, user, password and Integrated Security=True parts; for
      // Data Source=orcl; User Id=app; Password=x; Pooling=false this leaves " Pooling=false".
      AdditionalOptions = parseOptions(onbaseConnectionString.Settings.ConnectionString);
      // UserID is an empty string when the key is absent, so CompareTo always has a value; User
      // Id= / is read as "/" and sets the flag.
      IntegratedSecurity = connectionStringSettings.UserID.CompareTo("/") == 0;
    }

    public override OnbaseConnectionString CreateConnectionString()
    {
      return CreateConnectionString(DataSource, Database, IntegratedSecurity, UserId, Password, AdditionalOptions);
    }

    /// <summary>
    /// Sets this builder's properties from the string before rebuilding, so a later call to the
    /// no-argument overload gives the same result.
    /// </summary>
    public override OnbaseConnectionString CreateConnectionString(string connString)
    {
      SqlConnectionStringBuilder connectionString = new SqlConnectionStringBuilder(connString);
      DataSource = connectionString.DataSource;
      Database = connectionString.InitialCatalog;
      UserId = connectionString.UserID;
      Password = connectionString.Password;
      AdditionalOptions = parseOptions(connString);
      IntegratedSecurity = connectionString.UserID.CompareTo("/") == 0;
      return CreateConnectionString(DataSource, Database, IntegratedSecurity, UserId, Password, AdditionalOptions);
    }

    public override OnbaseConnectionString CreateConnectionString(string dataSource, string database, bool integratedSecurity, string userId, string password, string additionalOptions)
    {
      OnbaseConnectionString newConnection;
      // Blank or whitespace options take the shorter format, which is not validated.
      if (string.IsNullOrWhiteSpace(additionalOptions))
      {
        newConnection = createConnectionString(dataSource, integratedSecurity, userId, password);
      }
      else
      {
        newConnection = createConnectionString(dataSource, integratedSecurity, userId, password, additionalOptions);
      }
      return newConnection;
    }
    
    private OnbaseConnectionString createIntegratedSecurityConnectionString(string dataSource)
    {
      // The display text equals the connection string here because there is no password to hide.
      string format = string.Format("Data Source={0}; User Id= /", dataSource);

      return new OnbaseConnectionString(Name, providerName, format, format);
    }

    private OnbaseConnectionString createIntegratedSecurityConnectionString(string dataSource, string additionalOptions)
    {
      string format = string.Format("Data Source={0}; User Id= /; {1}", dataSource, additionalOptions);

      // Checks the joined string with SqlConnectionStringBuilder and throws ArgumentException
      // "Invalid Connection String" on an unknown keyword or bad syntax.
      validateConnectionStringOptions(format);

      return new OnbaseConnectionString(Name, providerName, format, format, additionalOptions);
    }

    private OnbaseConnectionString createConnectionString(string dataSource, bool integratedSecurity, string userId, string password, string additionalOptions)
    {
      OnbaseConnectionString standardConnection;
      if (integratedSecurity)
      {
        standardConnection = createIntegratedSecurityConnectionString(dataSource, additionalOptions);
      }
      else
      {
        string format = @"Data Source={0}; User Id ={1}; Password={2}; {3}";
        // User and password are wrapped by quoteValue, so a password a;b is written as
        // Password="a;b"; the data source is inserted unquoted.
        string connString = string.Format(format, dataSource, quoteValue(userId), quoteValue(password), additionalOptions);
        // Same text with the password replaced by six asterisks, for display.
        string unprotectedString = string.Format(format, dataSource, quoteValue(userId), "******", additionalOptions);

        validateConnectionStringOptions(connString);

        standardConnection = new OnbaseConnectionString(Name, providerName, connString, unprotectedString, additionalOptions);
      }
      return standardConnection;
    }

    private OnbaseConnectionString createConnectionString(string dataSource, bool intgratedSecurity, string userId, string password)
    {
      OnbaseConnectionString standardConnection;
      if (intgratedSecurity)
      {
        standardConnection = createIntegratedSecurityConnectionString(dataSource);
      }
      else
      {
        string format = @"Data Source={0}; User Id ={1}; Password={2}";
        string connString = string.Format(format, dataSource, quoteValue(userId), quoteValue(password));
        string unprotectedString = string.Format(format, dataSource, quoteValue(userId), "******");

        standardConnection = new OnbaseConnectionString(Name, providerName, connString, unprotectedString);
      }
      return standardConnection;
    }

  }
}
