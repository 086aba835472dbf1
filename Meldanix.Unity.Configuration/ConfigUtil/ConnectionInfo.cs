/*
 * A connection entry holding an id, a connection type, a name, a connection string, a description
 * and a scope. The setters for the connection string and the description reject values longer than
 * limits read from the AppSettings at each assignment. The constructor stores whatever it is given
 * without checking.
 */
using System;
using System.ComponentModel;
using Meldanix.Unity.Common.Properties;

namespace Meldanix.Unity.Configuration.ConfigUtil
{
  public class ConnectionInfo
  {
    private AppSettings _appSettings;
    private long _id;
    private ConnectionTypeEnum _connectionType;
    private string _connectionName;
    private string _connectionString;
    private string _connectionDescription;

    public ConnectionInfo(AppSettings appSettings, long id, 
      ConnectionTypeEnum connectionType, string connectionName, 
      string connectionString, string connectionDescription,
      long scopeId, string scopeName)
    {
      _appSettings = appSettings;
      _id = id;
      _connectionType = connectionType;
      _connectionName = connectionName;
      _connectionString = connectionString;
      _connectionDescription = connectionDescription;
      this.Scope = new Scope(scopeId, scopeName);
    }

    public Scope Scope { get; set; }

    public virtual string ConnectionString
    {
      get { return _connectionString; }
      set
      {
        // Null or empty strings are always accepted. Only a non-empty string longer than
        // ConnectionStringValueLength throws, and the old value stays.
        if (!string.IsNullOrEmpty(value) && 
          (value.Length > this._appSettings.ConnectionStringValueLength))
        {
          throw new ArgumentException(Resources.STR_CONNECTIONINFO_CONNECTIONSTRING_VALUEEXCEPTION);
        }
        _connectionString = value;
      }
    }

    public virtual string ConnectionDescription
    {
      get { return _connectionDescription; }
      set
      {
        // Checked against the separate ConnectionStringDescriptionLength limit, not the one for
        // the connection string.
        if (!string.IsNullOrEmpty(value) && 
          (value.Length > this._appSettings.ConnectionStringDescriptionLength))
        {
          throw new ArgumentException(Resources.STR_CONNECTIONINFO_CONNECTIONDESCRIPTION_VALUEEXCEPTION);
        }
        _connectionDescription = value;
      }
    }

    /// <summary>
    /// Not validated, so any enum value is stored, including a number outside the named members.
    /// </summary>
    public virtual ConnectionTypeEnum ConnectionType
    {
      get { return _connectionType; }
      set { _connectionType = value; }
    }

    /// <summary>
    /// Browsable(false) hides the name from property grids.
    /// </summary>
    [Browsable(false)]
    public string ConnectionName
    {
      get { return _connectionName; }
      set { _connectionName = value; }
    }

    public long Id
    {
      get { return _id; }
      set { _id = value; }
    }
  }
}
