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
  /// Manages access to the UNITYCONFIGITEM database table.
  /// </summary>
  internal class ConfigurationItemDataAccess
  {
    /// <summary>
    /// The DatabaseContext used to access the database associated with this ConfigurationItemDataAccess.
    /// </summary>
    private readonly DatabaseContext _databaseContext;

    /// <summary>
    /// Initializes a new instance of the <see cref="ConfigurationItemDataAccess"/> class using the specified DatabaseContext.
    /// </summary>
    /// <param name="context">The DatabaseContext to use.</param>
    /// <exception cref="ArgumentNullException"><paramref name="context"/> was null.</exception>
    /// <exception cref="ArgumentNullException">The DatabaseContext name was null or empty.</exception>
    public ConfigurationItemDataAccess(DatabaseContext context)
    {
      // Both checks run in the constructor, so every method can rely on a context whose data
      // source name is not null or empty.
      _databaseContext = context ?? throw new ArgumentNullException(nameof(context));
      if (StringUtils.IsNullOrEmpty(context.DataSourceName))
      {
        // The parameter name passed here is the composite "context.DataSourceName", so the
        // exception points at the property rather than at the argument.
        throw new ArgumentNullException($"{nameof(context)}.DataSourceName");
      }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ConfigurationItemDataAccess"/> class for the database
    /// associated with the given datasource name.
    /// </summary>
    /// <param name="dataSourceName">The database's associated data source name.</param>
    /// <exception cref="ArgumentNullException"><paramref name="dataSourceName"/> was null.</exception>
    public ConfigurationItemDataAccess(string dataSourceName)
    {
      // Only null is rejected here; an empty name is passed straight to the DatabaseContext
      // constructor.
      if (dataSourceName == null)
      {
        throw new ArgumentNullException(nameof(dataSourceName));
      }
      // This instance creates its own context, bound to the named data source.
      _databaseContext = new DatabaseContext(dataSourceName);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ConfigurationItemDataAccess"/> class using the specified session.
    /// </summary>
    /// <param name="session">The session to use.</param>
    /// <exception cref="ArgumentNullException"><paramref name="session"/> was null.</exception>
    public ConfigurationItemDataAccess(Session session)
    {
      if (session == null)
      {
        throw new ArgumentNullException(nameof(session));
      }
      // Only the session's data source name is used; nothing else from the session is kept.
      _databaseContext = new DatabaseContext(session.DataSourceName);
    }

    /// <summary>
    /// The query objects are static and shared by all instances. Each Value placeholder is filled,
    /// in order, by the arguments passed to Execute.
    /// </summary>
    private static readonly IQuery GetConfigurationItemsInScope =
      Select.From<unityconfigitem>()
            .Where
            .Column(unityconfigitem.Columns.UNITYHANDLERNUM).Equals.Value
            .EndQuery;

    private static readonly IQuery GetConfigurationItemById =
      Select.From<unityconfigitem>()
            .Where
            .Column(unityconfigitem.Columns.UNITYCONFIGNUM).Equals.Value
            .EndQuery;

    /// <summary>
    /// The arguments must be passed as name first, then scope, to match the order of the two Value
    /// placeholders.
    /// </summary>
    private static readonly IQuery GetConfigurationItemByName =
      Select.From<unityconfigitem>()
            .Where
              .Column(unityconfigitem.Columns.UNITYCONFIGNAME).Equals.Value
            .And
            .Column(unityconfigitem.Columns.UNITYHANDLERNUM).Equals.Value
            .EndQuery;

    private static readonly IQuery GetConfigurationItems =
      Select.From<unityconfigitem>()
            .EndQuery;

    /// <summary>
    /// Gets a list of an of all UnityConfigurationItems with project scope names.
    /// </summary>
    /// <returns>A list of all the unity configuration items.</returns>
    public IList<UnityConfigurationItem> GetAllConfigurationItemsWithScopeName()
    {
      // The left outer join keeps items whose scope number has no project row, such as global
      // items. The project name is read from the joined unityprojectinfo data object.
      IQuery query = Select.Columns(unityconfigitem.Columns.All, unityprojectinfo.Columns.UNITYPROJECTNAME)
                           .From<unityconfigitem>()
                           .LeftOuterJoin<unityprojectinfo>()
                           .On
                           .Column(unityconfigitem.Columns.UNITYHANDLERNUM)
                           .Equals
                           .Column(unityprojectinfo.Columns.UNITYPROJECTNUM)
                           .EndQuery;

      IList<UnityConfigurationItem> ret = new List<UnityConfigurationItem>();

      // Each value is decrypted in place while the rows are read, so the returned items never hold
      // ciphertext.
      foreach (AggregateDataObject ado in _databaseContext.Execute(query))
      {
        // Each aggregate row carries one data object per joined table, and each is read out by its
        // type.
        unityconfigitem configurationItem = ado.GetDataObject<unityconfigitem>();
        this.DecryptConfigurationItem(configurationItem);
        unityprojectinfo unityScriptProject = ado.GetDataObject<unityprojectinfo>();

        // This constructor overload also takes the project name, so the item carries its scope
        // name alongside its own fields.
        ret.Add(new UnityConfigurationItem(configurationItem, unityScriptProject.unityprojectname));
      }

      return ret;
    }

    /// <summary>
    /// Gets a list of UnityConfigurationItems associated with the specified script assembly.
    /// </summary>
    /// <param name="assemblyID">The unity assembly ID.</param>
    /// <returns>The list of UnityConfigurationItems associated with the specified script assembly.</returns>
    public IList<UnityConfigurationItem> GetConfigurationItemsForScriptAssembly(long assemblyID)
    {
      // The inner join on project number returns only items whose scope is a project that has a
      // version row for the given assembly. Global items are not in this result unless such a row
      // exists.
      IQuery query = Select.Columns(unityconfigitem.Columns.All)
                           .From<unityconfigitem>()
                           .InnerJoin<unityprojectver>()
                           .On
                           .Column(unityprojectver.Columns.UNITYPROJECTNUM)
                           .Equals
                           .Column(unityconfigitem.Columns.UNITYHANDLERNUM)
                           .Where
                           .Column(unityprojectver.Columns.UNITYASSEMBLYNUM)
                           .Equals
                           .Value
                           .EndQuery;

      IList<UnityConfigurationItem> ret = new List<UnityConfigurationItem>();
      // The assembly ID fills the single Value placeholder in the WHERE clause.
      IEnumerable<AggregateDataObject> queryResult = _databaseContext.Execute(query, assemblyID);
      // The helper appends to the list that is passed in. An empty result therefore returns an
      // empty list, never null.
      ConfigItemListBuilder(ret, queryResult);

      return ret;
    }

    /// <summary>
    /// Gets a list of all UnityConfigurationItems.
    /// </summary>
    /// <returns>
    /// A list of all UnityConfigurationItems.
    /// </returns>
    public IList<UnityConfigurationItem> GetAllConfigurationItems()
    {
      IList<UnityConfigurationItem> ret = new List<UnityConfigurationItem>();
      // There is no filter, so every row in the table is read and decrypted.
      IEnumerable<AggregateDataObject> queryResult = _databaseContext.Execute(GetConfigurationItems);
      ConfigItemListBuilder(ret, queryResult);

      return ret;
    }

    /// <summary>
    /// Gets a list of all UnityConfigurationItems with the given ScopeID.
    /// </summary>
    /// <param name="scopeId">The scope ID.</param>
    /// <returns>
    /// The requested UnityConfigurationItems.
    /// </returns>
    public IList<UnityConfigurationItem> GetConfigurationItemsByScopeId(long scopeId)
    {
      IList<UnityConfigurationItem> result = new List<UnityConfigurationItem>();
      // The scope ID is matched against UNITYHANDLERNUM, which is the column that holds an item's
      // scope.
      IEnumerable<AggregateDataObject> queryResult = _databaseContext.Execute(GetConfigurationItemsInScope, scopeId);
      ConfigItemListBuilder(result, queryResult);

      return result;
    }

    /// <summary>
    /// Fetches a list of all UnityConfigurationItems with ScopeID ItemScope.GlobalScopeId.
    /// </summary>
    /// <returns>Fetches a list of all UnityConfigurationItems which are global.</returns>
    public IList<UnityConfigurationItem> GetGlobalConfigurationItems()
    {
      // Global items are simply the items stored under the scope ID ItemScope.GlobalScopeId.
      return this.GetConfigurationItemsByScopeId(ItemScope.GlobalScopeId);
    }

    /// <summary>
    /// Gets a UnityConfigurationItem by Configuration Item Number.
    /// </summary>
    /// <param name="id">The ID from UNITYCONFIGITEM.</param>
    /// <returns>The requested UnityConfigurationItem.</returns>
    public UnityConfigurationItem GetConfigurationItem(long id)
    {
      // SingleOrDefault returns null when no row matches and throws when more than one row does.
      // The caller then receives null for a missing ID.
      AggregateDataObject ado = _databaseContext.Execute(GetConfigurationItemById, id)?.SingleOrDefault();

      if (ado != null)
      {
        unityconfigitem configurationItem = ado.GetDataObject<unityconfigitem>();
        this.DecryptConfigurationItem(configurationItem);
        return new UnityConfigurationItem(configurationItem);
      }

      return null;
    }

    /// <summary>
    /// Gets a UnityConfigurationItem by Configuration Item name.
    /// </summary>
    /// <param name="name">The Configuration Item name from UNITYCONFIGITEM.</param>
    /// <param name="scopeId">The Configuration Item scope ID.</param>
    /// <returns>The requested UnityConfigurationItem.</returns>
    public UnityConfigurationItem GetConfigurationItem(string name, long scopeId)
    {
      // Name and scope must together identify at most one row, or SingleOrDefault throws.
      AggregateDataObject ado = _databaseContext.Execute(GetConfigurationItemByName, name, scopeId)?.SingleOrDefault();

      if (ado != null)
      {
        unityconfigitem configurationItem = ado.GetDataObject<unityconfigitem>();
        // The item's value is replaced by the decrypted text before it is wrapped.
        this.DecryptConfigurationItem(configurationItem);
        return new UnityConfigurationItem(configurationItem);
      }

      return null;
    }

    /// <summary>
    /// Creates the ConfigurationItem.
    /// </summary>
    /// <param name="scopeId">The scope ID.</param>
    /// <param name="name">The name.</param>
    /// <param name="value">The value.</param>
    /// <param name="description">The description.</param>
    /// <param name="isMasked">If true, configuration item will be masked</param>
    public void CreateConfigurationItem(long scopeId, string name, string value, string description, bool isMasked)
    {
      // Encryption runs first, so a null value throws ArgumentNullException before any row is
      // built or any transaction is opened.
      var cryptoProperties = this.CreateCryptoProperties(value);

      var dataObject = new unityconfigitem
      {
        unityhandlernum = scopeId,
        unityconfigname = name,
        unityconfigvalue = cryptoProperties.EncryptedValue,
        unityconfigdesc = description,
        ismasked = (long)(isMasked ? 1 : 0),
        cryptotype = (long)cryptoProperties.AlgorithmID,
        initvectordata = cryptoProperties.Entropy
      };

      // The insert and the commit share one transaction. If Insert throws, Commit is never reached
      // and the using block disposes the uncommitted transaction.
      using (DatabaseTransaction transaction = _databaseContext.BeginTransaction())
      {
        _databaseContext.Insert(dataObject);
        transaction.Commit();
      }
    }

    /// <summary>
    /// Deletes the ConfigurationItem by Id
    /// </summary>
    /// <param name="id">The id of the ConfigurationItem to delete.</param>
    public void DeleteConfigurationItem(long id)
    {
      // A missing ID makes the delete a silent no-op; nothing is thrown.
      AggregateDataObject ado = _databaseContext.Execute(GetConfigurationItemById, id).SingleOrDefault();
      if (ado == null)
      {
        return;
      }

      // The row that was just read is the one passed to Delete.
      unityconfigitem dataObject = ado.GetDataObject<unityconfigitem>();
      using (DatabaseTransaction transaction = _databaseContext.BeginTransaction())
      {
        _databaseContext.Delete(dataObject);
        transaction.Commit();
      }
    }

    /// <summary>
    /// Updates the ConfigurationItem with the given Id
    /// </summary>
    /// <param name="id">The Id of the ConfigurationItem to update.</param>
    /// <param name="scopeId">The scope ID.</param>
    /// <param name="name">The name.</param>
    /// <param name="value">The value.</param>
    /// <param name="description">The description.</param>
    /// <param name="isMasked">If true, configuration item will be masked.</param>
    public void UpdateConfigurationItem(
      long id,
      long scopeId,
      string name,
      string value,
      string description,
      bool isMasked)
    {
      // As with delete, an unknown ID returns without changing anything or throwing.
      AggregateDataObject ado = _databaseContext.Execute(GetConfigurationItemById, id).SingleOrDefault();
      if (ado == null)
      {
        return;
      }

      // The value is encrypted again on every update. The algorithm ID and entropy are rewritten
      // along with the ciphertext, so all three columns stay consistent with each other.
      var cryptoProperties = CreateCryptoProperties(value);

      // The existing row is modified in place and then written back with Update.
      unityconfigitem dataObject = ado.GetDataObject<unityconfigitem>();
      dataObject.unityhandlernum = scopeId;
      dataObject.unityconfigname = name;
      dataObject.unityconfigvalue = cryptoProperties.EncryptedValue;
      dataObject.unityconfigdesc = description;
      dataObject.ismasked = (long)(isMasked ? 1 : 0);
      dataObject.cryptotype = (long)cryptoProperties.AlgorithmID;
      dataObject.initvectordata = cryptoProperties.Entropy;
      using (DatabaseTransaction transaction = _databaseContext.BeginTransaction())
      {
        _databaseContext.Update(dataObject);
        transaction.Commit();
      }
    }

    /// <summary>Builds a list of unity config items from an AggregateDataObject</summary>
    /// <param name="ret">List to be filled.</param>
    /// <param name="AdoResults">Aggregate Data Object.</param>
    private void ConfigItemListBuilder(IList<UnityConfigurationItem> ret, IEnumerable<AggregateDataObject> AdoResults)
    {
      // Rows are decrypted in the order the query returns them.
      foreach (AggregateDataObject ado in AdoResults)
      {
        unityconfigitem configurationItem = ado.GetDataObject<unityconfigitem>();
        this.DecryptConfigurationItem(configurationItem);
        ret.Add(new UnityConfigurationItem(configurationItem));
      }
    }

    /// <summary>
    /// Creates the CryptoProperty type used for encrypting a configuration item value
    /// </summary>
    /// <param name="configItemValue">Configuration item value</param> 
    /// <returns>cryptoproperties object</returns>
    /// <exception cref="ArgumentNullException">Thrown when the configuration item value is null</exception>
    private CryptoProperties CreateCryptoProperties(string configItemValue)
    {
      // The data source name is passed to the encryptor, so a value encrypted here is decrypted
      // using the same data source name.
      string dataSource = _databaseContext.DataSourceName;

      if (configItemValue == null)
      {
        // This ArgumentNullException overload takes the parameter name first. As written, the
        // message text becomes the parameter name and nameof(configItemValue) becomes the message.
        throw new ArgumentNullException("Failed to create the CryptoProperties Object. Check the Value.", nameof(configItemValue));
      }

      // The result holds the ciphertext, the algorithm ID and the entropy, and all three are
      // stored on the row.
      return UnityEncryptor.EncryptUnityScriptConfigValue(configItemValue, dataSource);
    }

    /// <summary>
    /// Gets the config item value then Decrypts the Config Item Value and returns the config item
    /// </summary>
    /// <param name="configurationItem">The configuration item.</param>
    /// <returns>Decrypted config item</returns>
    private unityconfigitem DecryptConfigurationItem(unityconfigitem configurationItem)
    {
      // A null item is returned unchanged as null instead of throwing.
      if (configurationItem == null)
      {
        return null;
      }

      // The stored algorithm ID and entropy are read from the row, so a row is decrypted with
      // whatever settings it was saved with.
      var cryptoProperties = new CryptoProperties()
      {
        AlgorithmID = configurationItem.cryptotype,
        EncryptedValue = configurationItem.unityconfigvalue,
        Entropy = configurationItem.initvectordata,
      };

      // The encrypted field is overwritten with plaintext on the same object. If that object is
      // later passed to Update without encrypting it again, plaintext would be written back.
      configurationItem.unityconfigvalue = UnityDecryptor.DecryptUnityScriptConfigValue(cryptoProperties, _databaseContext.DataSourceName);
      return configurationItem;
    }
  }
}
