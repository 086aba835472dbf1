namespace Meldanix.Core.Unity
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using Meldanix;
  using Meldanix.Core.Security.CryptoFactory;
  using Meldanix.Data;
  using Meldanix.Data.StaticQuery;
  using FenteLor;

  /// <summary>
  /// Manages access to the UNITYCONNINFO database table.
  /// </summary>
  internal class ConnectionInfoDataAccess
  {
    /// <summary>
    /// The DatabaseContext used to access the database associated with this ConnectionInfoDataAccess.
    /// </summary>
    private readonly DatabaseContext _databaseContext;

    /// <summary>
    /// Initializes a new instance of the <see cref="ConnectionInfoDataAccess"/> class using the specified DatabaseContext.
    /// </summary>
    /// <param name="context">The DatabaseContext to use.</param>
    /// <exception cref="ArgumentNullException"><paramref name="context"/> was null.</exception>
    /// <exception cref="ArgumentNullException">The DatabaseContext name was null or empty.</exception>
    public ConnectionInfoDataAccess(DatabaseContext context)
    {
      // Both checks run in the constructor, so every method can rely on a context whose data
      // source name is not null or empty.
      _databaseContext = context ?? throw new ArgumentNullException(nameof(context));
      if (StringUtils.IsNullOrEmpty(context.DataSourceName))
      {
        // The parameter name passed here is the composite "context.DataSourceName", so the
        // exception points at the property.
        throw new ArgumentNullException($"{nameof(context)}.DataSourceName");
      }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ConnectionInfoDataAccess"/> class for the database
    /// associated with the given datasource name.
    /// </summary>
    /// <param name="dataSourceName">The database's associated data source name.</param>
    /// <exception cref="ArgumentNullException"><paramref name="dataSourceName"/> was null.</exception>
    public ConnectionInfoDataAccess(string dataSourceName)
    {
      // Only null is rejected here; an empty name is passed straight to the DatabaseContext
      // constructor.
      if (dataSourceName == null)
      {
        throw new ArgumentNullException(nameof(dataSourceName));
      }
      _databaseContext = new DatabaseContext(dataSourceName);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ConnectionInfoDataAccess"/> class using the specified session.
    /// </summary>
    /// <param name="session">The session to use.</param>
    /// <exception cref="ArgumentNullException"><paramref name="session"/> was null.</exception>
    public ConnectionInfoDataAccess(Session session)
    {
      if (session == null)
      {
        throw new ArgumentNullException(nameof(session));
      }
      // Only the session's data source name is used.
      _databaseContext = new DatabaseContext(session.DataSourceName);
    }

    /// <summary>
    /// The query objects are static and shared. Each Value placeholder is filled, in order, by the
    /// arguments passed to Execute. In this table the scope is held in SCOPENUM.
    /// </summary>
    private static readonly IQuery GetConnectionInfosInScope =
      Select.From<unityconninfo>()
            .Where
            .Column(unityconninfo.Columns.SCOPENUM).Equals.Value
            .EndQuery;

    private static readonly IQuery GetConnectionInfoById =
      Select.From<unityconninfo>()
            .Where
            .Column(unityconninfo.Columns.UNITYCONNNUM).Equals.Value
            .EndQuery;

    /// <summary>
    /// The arguments must be passed as name first, then scope, to match the placeholder order.
    /// </summary>
    private static readonly IQuery GetConnectionInfoByName =
      Select.From<unityconninfo>()
            .Where
              .Column(unityconninfo.Columns.UNITYCONNNAME).Equals.Value
            .And
            .Column(unityconninfo.Columns.SCOPENUM).Equals.Value
            .EndQuery;

    private static readonly IQuery GetConnectionInfos =
      Select.From<unityconninfo>()
            .EndQuery;

    /// <summary>
    /// Gets a list of an of all UnityConnectionInfos with project scope names.
    /// </summary>
    /// <returns>A list of all the unity connection infos.</returns>
    public IList<UnityConnectionInfo> GetAllConnectionInfosWithScopeName()
    {
      // The left outer join keeps connections whose scope has no project row. The project name
      // comes from the joined unityprojectinfo object.
      IQuery query = Select.Columns(unityconninfo.Columns.All, unityprojectinfo.Columns.UNITYPROJECTNAME)
                           .From<unityconninfo>()
                           .LeftOuterJoin<unityprojectinfo>()
                           .On
                           .Column(unityconninfo.Columns.SCOPENUM)
                           .Equals
                           .Column(unityprojectinfo.Columns.UNITYPROJECTNUM)
                           .EndQuery;

      IList<UnityConnectionInfo> ret = new List<UnityConnectionInfo>();

      // Each connection string is decrypted in place while the rows are read.
      foreach (AggregateDataObject ado in _databaseContext.Execute(query))
      {
        unityconninfo connectionInfo = ado.GetDataObject<unityconninfo>();
        this.DecryptConnectionString(connectionInfo);
        unityprojectinfo unityScriptProject = ado.GetDataObject<unityprojectinfo>();

        ret.Add(new UnityConnectionInfo(connectionInfo, unityScriptProject.unityprojectname));
      }

      return ret;
    }

    /// <summary>
    /// Gets a list of UnityConnectionInfos associated with the specified script assembly.
    /// </summary>
    /// <param name="assemblyID">The unity assembly ID.</param>
    /// <returns>The list of UnityConnectionInfos associated with the specified script assembly.</returns>
    public IList<UnityConnectionInfo> GetConnectionInfosForScriptAssembly(long assemblyID)
    {
      // Only connections scoped to a project that has a version row for the given assembly are
      // returned. The join goes through SCOPENUM.
      IQuery query = Select.Columns(unityconninfo.Columns.All)
                           .From<unityconninfo>()
                           .InnerJoin<unityprojectver>()
                           .On
                           .Column(unityprojectver.Columns.UNITYPROJECTNUM)
                           .Equals
                           .Column(unityconninfo.Columns.SCOPENUM)
                           .Where
                           .Column(unityprojectver.Columns.UNITYASSEMBLYNUM)
                           .Equals
                           .Value
                           .EndQuery;

      IList<UnityConnectionInfo> ret = new List<UnityConnectionInfo>();
      // The assembly ID fills the single Value placeholder.
      IEnumerable<AggregateDataObject> queryResult = _databaseContext.Execute(query, assemblyID);
      // Rows are appended to the list that is passed in, so an empty result returns an empty list
      // rather than null.
      ConnInfoListBuilder(ret, queryResult);

      return ret;
    }

    /// <summary>
    /// Gets a list of all UnityConnectionInfos.
    /// </summary>
    /// <returns>
    /// A list of all UnityConnectionInfos.
    /// </returns>
    public IList<UnityConnectionInfo> GetAllConnectionInfos()
    {
      IList<UnityConnectionInfo> ret = new List<UnityConnectionInfo>();
      // There is no filter, so every row is read and decrypted.
      IEnumerable<AggregateDataObject> queryResult = _databaseContext.Execute(GetConnectionInfos);
      ConnInfoListBuilder(ret, queryResult);

      return ret;
    }

    /// <summary>
    /// Gets a list of all UnityConnectionInfos with the given ScopeID.
    /// </summary>
    /// <param name="scopeId">The scope ID.</param>
    /// <returns>
    /// The requested UnityConnectionInfos.
    /// </returns>
    public IList<UnityConnectionInfo> GetConnectionInfosByScopeId(long scopeId)
    {
      IList<UnityConnectionInfo> result = new List<UnityConnectionInfo>();
      // The scope ID is matched against SCOPENUM.
      IEnumerable<AggregateDataObject> queryResult = _databaseContext.Execute(GetConnectionInfosInScope, scopeId);
      ConnInfoListBuilder(result, queryResult);

      return result;
    }

    /// <summary>
    /// Fetches a list of all UnityConnectionInfos with ScopeID ItemScope.GlobalScopeId.
    /// </summary>
    /// <returns>Fetches a list of all UnityConnectionInfos which are global.</returns>
    public IList<UnityConnectionInfo> GetGlobalConnectionInfos()
    {
      // Global connections are the rows stored under ItemScope.GlobalScopeId.
      return this.GetConnectionInfosByScopeId(ItemScope.GlobalScopeId);
    }

    /// <summary>
    /// Gets a UnityConnectionInfo by Connection Info Number.
    /// </summary>
    /// <param name="id">The ID from UNITYCONNINFO.</param>
    /// <returns>The requested UnityConnectionInfo.</returns>
    public UnityConnectionInfo GetConnectionInfo(long id)
    {
      // SingleOrDefault returns null when no row matches and throws when more than one does.
      AggregateDataObject ado = _databaseContext.Execute(GetConnectionInfoById, id)?.SingleOrDefault();

      if (ado != null)
      {
        unityconninfo connectionInfo = ado.GetDataObject<unityconninfo>();
        this.DecryptConnectionString(connectionInfo);
        return new UnityConnectionInfo(connectionInfo);
      }

      return null;
    }

    /// <summary>
    /// Gets a UnityConnectionInfo by Connection Info name.
    /// </summary>
    /// <param name="name">The Connection Info name from UNITYCONNINFO.</param>
    /// <param name="scopeId">The Connection Info scope ID.</param>
    /// <returns>The requested UnityConnectionInfo.</returns>
    public UnityConnectionInfo GetConnectionInfo(string name, long scopeId)
    {
      // Name and scope must together match at most one row, or SingleOrDefault throws.
      AggregateDataObject ado = _databaseContext.Execute(GetConnectionInfoByName, name, scopeId)?.SingleOrDefault();

      if (ado != null)
      {
        unityconninfo connectionInfo = ado.GetDataObject<unityconninfo>();
        this.DecryptConnectionString(connectionInfo);
        return new UnityConnectionInfo(connectionInfo);
      }

      return null;
    }

    /// <summary>
    /// Creates the ConnectionInfo.
    /// </summary>
    /// <param name="connectionName">Name of the connection.</param>
    /// <param name="connectionType">Type of the connection.</param>
    /// <param name="connectionString">The connection string.</param>
    /// <param name="connectionDescription">The connection description.</param>
    /// <param name="scopeId">The scope ID.</param>
    public void CreateConnectionInfo(
      string connectionName,
      UnityConnectionInfo.ConnectionTypeEnum connectionType,
      string connectionString,
      string connectionDescription,
      long scopeId)
    {
      // Validation and encryption happen first. A null string, or one longer than 255 characters,
      // throws before anything is written.
      var cryptoProperties = this.CreateCryptoProperties(connectionString);

      var dataObject = new unityconninfo
      {
        unityconnname = connectionName,
        unityconntype = (long)connectionType,
        unityconnstring = cryptoProperties.EncryptedValue,
        unityconndesc = connectionDescription,
        scopenum = scopeId,
        cryptotype = (long)cryptoProperties.AlgorithmID,
        initvectordata = cryptoProperties.Entropy
      };

      // The insert and the commit share one transaction. If Insert throws, Commit is skipped and
      // the transaction is disposed uncommitted.
      using (DatabaseTransaction transaction = _databaseContext.BeginTransaction())
      {
        _databaseContext.Insert(dataObject);
        transaction.Commit();
      }
    }

    /// <summary>
    /// Deletes the ConnectionInfo by Id
    /// </summary>
    /// <param name="id">The id of the ConnectionInfo to delete.</param>
    public void DeleteConnectionInfo(long id)
    {
      // A missing ID makes the delete a silent no-op.
      AggregateDataObject ado = _databaseContext.Execute(GetConnectionInfoById, id).SingleOrDefault();
      if (ado == null)
      {
        return;
      }

      unityconninfo dataObject = ado.GetDataObject<unityconninfo>();
      using (DatabaseTransaction transaction = _databaseContext.BeginTransaction())
      {
        _databaseContext.Delete(dataObject);
        transaction.Commit();
      }
    }

    /// <summary>
    /// Updates the ConnectionInfo with the given Id
    /// </summary>
    /// <param name="id">The Id of the ConnectionInfo to update.</param>
    /// <param name="connectionName">Name of the connection.</param>
    /// <param name="connectionType">Type of the connection.</param>
    /// <param name="connectionString">The connection string.</param>
    /// <param name="connectionDescription">The connection description.</param>
    /// <param name="scopeId">The scope ID.</param>
    public void UpdateConnectionInfo(
      long id,
      string connectionName,
      UnityConnectionInfo.ConnectionTypeEnum connectionType,
      string connectionString,
      string connectionDescription,
      long scopeId)
    {
      // An unknown ID returns without changing anything or throwing.
      AggregateDataObject ado = _databaseContext.Execute(GetConnectionInfoById, id).SingleOrDefault();
      if (ado == null)
      {
        return;
      }

      // The string is validated and encrypted before any field is changed, so a rejected string
      // leaves the row untouched.
      var cryptoProperties = CreateCryptoProperties(connectionString);

      // The fetched row is updated in place. The ciphertext, algorithm ID and entropy are replaced
      // together so they stay consistent.
      unityconninfo dataObject = ado.GetDataObject<unityconninfo>();
      dataObject.unityconnname = connectionName;
      dataObject.unityconntype = (long)connectionType;
      dataObject.unityconnstring = cryptoProperties.EncryptedValue;
      dataObject.unityconndesc = connectionDescription;
      dataObject.scopenum = scopeId;
      dataObject.cryptotype = (long)cryptoProperties.AlgorithmID;
      dataObject.initvectordata = cryptoProperties.Entropy;
      using (DatabaseTransaction transaction = _databaseContext.BeginTransaction())
      {
        _databaseContext.Update(dataObject);
        transaction.Commit();
      }
    }

    /// <summary>Builds a list of unity conn info from an AggregateDataObject</summary>
    /// <param name="ret">List to be filled.</param>
    /// <param name="AdoResults">Aggregate Data Object.</param>
    private void ConnInfoListBuilder(IList<UnityConnectionInfo> ret, IEnumerable<AggregateDataObject> AdoResults)
    {
      // Rows are decrypted in the order the query returns them.
      foreach (AggregateDataObject ado in AdoResults)
      {
        unityconninfo connectionInfo = ado.GetDataObject<unityconninfo>();
        this.DecryptConnectionString(connectionInfo);
        ret.Add(new UnityConnectionInfo(connectionInfo));
      }
    }

    /// <summary>
    /// Creates the CryptoProperty type used for encrypting a Connection Info Connection String
    /// </summary>
    /// <param name="connInfoString">Connection Info Connection String</param> 
    /// <returns>cryptoproperties object</returns>
    /// <exception cref="ArgumentNullException">Thrown when the connection info string is null</exception>
    /// <exception cref="InvalidOperationException">Thrown when the connection info string length is greater than 255 characters</exception>
    private CryptoProperties CreateCryptoProperties(string connInfoString)
    {
      // The data source name is used by both the encryptor and the decryptor.
      string dataSource = _databaseContext.DataSourceName;

      if (connInfoString == null)
      {
        // This ArgumentNullException overload takes the parameter name first. As written, the
        // message and the parameter name are swapped.
        throw new ArgumentNullException("Failed to create the CryptoProperties Object. Check the Connection String.", nameof(connInfoString));
      }

      // The limit counts characters of the plaintext before encryption. A string of exactly 255
      // characters is accepted; one of 256 characters throws.
      if (connInfoString.Length > 255)
      {
        throw new InvalidOperationException("Failed to create the CryptoProperties Object. Connection String length greater than 255 characters.");
      }

      // Rationale for 255 character limit is that config item values have a character limit of 4000 characters, and ConnectionInfo class uses a 2 byte wide data type 
      // to store the character array, resulting in a max character limit of 255.
      return UnityEncryptor.EncryptUnityScriptConfigValue(connInfoString, dataSource);
      
    }

    /// <summary>
    /// Gets the config item value then Decrypts the Config Item Value and returns the config item
    /// </summary>
    /// <param name="connectionInfo">The connection info.</param>
    /// <returns>Decryted config item</returns>
    private unityconninfo DecryptConnectionString(unityconninfo connectionInfo)
    {
      // A null row is returned as null instead of throwing.
      if (connectionInfo == null)
      {
        return null;
      }

      // The stored algorithm ID and entropy are read from the row, so each row is decrypted with
      // whatever settings it was saved with.
      var cryptoProperties = new CryptoProperties()
      {
        AlgorithmID = connectionInfo.cryptotype,
        EncryptedValue = connectionInfo.unityconnstring,
        Entropy = connectionInfo.initvectordata
      };

      // The connection string field is overwritten with plaintext on the same object that was read
      // from the database.
      connectionInfo.unityconnstring = UnityDecryptor.DecryptUnityScriptConfigValue(cryptoProperties, _databaseContext.DataSourceName);
      return connectionInfo;
    }
  }
}
