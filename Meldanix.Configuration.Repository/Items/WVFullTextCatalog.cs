/*
 * Wraps an hscatalog data object as a repository item for a full-text catalog. It exposes the
 * catalog's index path, handler and provider types, the user groups linked to it through the
 * relationship manager, and its rmfulltextattribute records as WVFullTextCatalogAttribute
 * wrappers. The CreateAsync overloads allocate an ID, build the record, obtain the item from
 * RepositoryItemFactory, register it and queue a create command. Changes to an existing catalog
 * queue an update command, and serialization adds the data objects, user group IDs and two change
 * flags. The flags and the cached attribute list are cleared on refresh and after a repository
 * save, when each attribute record's class, catalog and data-address references are rewritten to
 * their updated database values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.FullText;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository.Items.Helpers;
using FenteLor;

namespace Meldanix.Configuration.Repository.Items
{
  [RepositoryItem(RepositoryItemType.FullTextCatalog)]
  public class WVFullTextCatalog : RepositoryItem<hscatalog>
  {
    /// <summary>
    /// Marking the constructor obsolete as an error makes any direct call fail to compile, so
    /// callers go through RepositoryItemFactory.CreateAsync; the base receives the ID and name
    /// columns plus the four static accessors defined at the end of the class.
    /// </summary>
    [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
    public WVFullTextCatalog(
      Repository repository,
      RepositoryItemType itemType,
      RepositoryItemData itemData)
      : base(repository, itemType, itemData, hscatalog.Columns.HSCATALOGNUM,
             hscatalog.Columns.HSCATALOGNAME,
             fnGetID,
             fnSetID,
             fnGetName,
             fnSetName)
    {
    }

    /// <summary>
    /// Property-change event arguments are built once as static fields and reused each time the
    /// bound property changes.
    /// </summary>
    public class BindingEventArgs : RepositoryItemBindingEventArgs
    {
      public static readonly PropertyChangedEventArgs IndexPath =
        PropertyHelper.CreateEventArg<WVFullTextCatalog, string>(o => o.IndexPath);
      public static readonly PropertyChangedEventArgs UserGroups =
        PropertyHelper.CreateEventArg<WVFullTextCatalog, IEnumerable<UserGroup>>(o => o.UserGroups);
    }

    #region Properties

    public string IndexPath
    {
      [DebuggerStepThrough]
      get { return dataObject.catalogpath; }
      set
      {
        // The old and new paths are compared ordinally, so a change in letter case alone counts as
        // a different value.
        SetDataObjectProperty(dataObject.catalogpath,
                              value,
                              StringComparison.Ordinal,
                              v => dataObject.catalogpath = v,
                              BindingEventArgs.IndexPath);
      }
    }

    /// <summary>
    /// The stored long is cast straight to the enum; catalogs made by CreateAsync store 1 in both
    /// handlertype and dataproviders.
    /// </summary>
    public HandlerType CatalogHandlerType
    {
      [System.Diagnostics.DebuggerStepThrough]
      get { return (HandlerType)dataObject.handlertype; }
    }

    public ProviderType CatalogDataProviderType
    {
      [System.Diagnostics.DebuggerStepThrough]
      get { return (ProviderType)dataObject.dataproviders; }
    }

    public IEnumerable<UserGroup> UserGroups
    {
      // Blocks the calling thread on the async lookup and cannot be cancelled; async callers
      // should use GetUserGroupsAsync instead.
      get { return AsyncUtils.RunSynchronously(() => GetUserGroupsAsync(CancellationToken.None)); }
    }

    public Task<IEnumerable<UserGroup>> GetUserGroupsAsync(CancellationToken cancellation)
    {
      // User groups are not stored in the data object but as children under the
      // FullTextCatalog.UserGroup relationship key, so each read goes to the relationship manager.
      return Repository.RelationshipManager
                       .GetChildrenAsync<UserGroup>(this, RelationshipKeys.WorkView.FullTextCatalog.UserGroup, cancellation);
    }

    public IEnumerable<WVFullTextCatalogAttribute> Attributes
    {
      get
      {
        // Double-checked locking on dgx builds the list once from the rmfulltextattribute data
        // objects; later reads return the same list until a refresh, a save or SetAttributesAsync
        // sets the field back to null.
        if (_attributeList == null)
          lock (dgx)
            if (_attributeList == null)
              _attributeList = new List<WVFullTextCatalogAttribute>(
                GetDataObjects<rmfulltextattribute>()
                  .Select(o => new WVFullTextCatalogAttribute(Repository, o))
                );

        return _attributeList;
      }
    }

    private List<WVFullTextCatalogAttribute> _attributeList;
    /// <summary>
    /// Set when SetUserGroupsAsync changes any relationship and sent as UserGroupsChanged in
    /// serialized commands; cleared on refresh and after save.
    /// </summary>
    private bool _userGroupsChanged;
    /// <summary>
    /// Set by SetAttributesAsync and sent as AttributesChanged; cleared on refresh and after save.
    /// </summary>
    private bool _attributesChanged;

    #endregion Properties

    #region Static Member Accessors

    public static WVFullTextCatalog FromID(Repository repository, ItemID id)
    {
      WVFullTextCatalog catalog;
      // Returns null instead of throwing when the repository has no matching item.
      return repository.TryGetRepositoryItem(id, out catalog) ? catalog : null;
    }

    #endregion Static Member Accessors


    #region Modifying Properties

    public async Task SetUserGroupsAsync([NotNull] IEnumerable<UserGroup> userGroupList, CancellationToken cancellation)
    {
      UserGroup[] addedList, removedList;
      // Diffs the current groups against the requested list, for example current {A, B} and
      // requested {B, C} give removed {A} and added {C}.
      RepositoryUtils.GetAddedAndRemovedItems(await GetUserGroupsAsync(cancellation), userGroupList, out addedList, out removedList);

      bool modified = false;

      foreach (var remove in removedList)
      {
        await Repository.RelationshipManager.RemoveChildAsync(this, remove, RelationshipKeys.WorkView.FullTextCatalog.UserGroup, cancellation);
        modified = true;
      }

      foreach (var add in addedList)
      {
        // The modified flag is set for every attempted add, whatever TryAddChildAsync reports.
        await Repository.RelationshipManager.TryAddChildAsync(this, add, RelationshipKeys.WorkView.FullTextCatalog.UserGroup, cancellation);
        modified = true;
      }
      
      // When the requested list matches the current one, no flag is set and no update is raised.
      if (modified)
      {
        _userGroupsChanged = true;
        await OnModifiedAsync(ChangeType.Unknown, null, cancellation);
      }
    }

    public async Task SetAttributesAsync(IEnumerable<WVFullTextCatalogAttribute> list, CancellationToken cancellation)
    {
      // Replaces all attribute records wholesale instead of diffing them, and clears the cache
      // first so the next Attributes read rebuilds from the new records.
      _attributeList = null;      // Don't use cached data
      RemoveDataObjectsOfType<rmfulltextattribute>();
      AddDataObjects(list.Select(o => o.dataObject));

      await OnModifiedAsync(ChangeType.Unknown, null, cancellation);
      _attributesChanged = true;
    }

    #endregion Modifying Properties



    #region Repository Item Overrides

    protected internal override void RefreshDataObjectImpl([NotNull] RepositoryItemData itemData)
    {
      // The base refresh runs first, then local cache and change flags are reset, since they
      // describe data that was just replaced.
      base.RefreshDataObjectImpl(itemData);

      _attributeList = null;      // Don't use cached data
      _userGroupsChanged = false;
      _attributesChanged = false;
    }

    protected override async Task OnRepositorySavedOverrideAsync([NotNull] PostRepositorySaveContext postSaveCtx)
    {
      _userGroupsChanged = false;
      _attributesChanged = false;
      _attributeList = null;      // Don't use cached data

      // Saving can assign new database IDs, so every attribute record's stored references are
      // mapped to their updated values.
      foreach (rmfulltextattribute dbObject in GetDataObjects<rmfulltextattribute>())
      {
        // Folder or document class
        dbObject.classid = await GetUpdatedDatabaseIDAsync(RepositoryItemType.WVClass, dbObject.classid);

        // This catalog
        dbObject.catalogid = await GetUpdatedDatabaseIDAsync(RepositoryItemType.FullTextCatalog, dbObject.catalogid);

        // Data address component
        dbObject.dataaddress = await GetUpdatedDataAddressAsync(dbObject.dataaddress);
      }
    }

    #endregion Repository Item Overrides



    #region Static member changes

    public static async Task<WVFullTextCatalog> CreateAsync([NotNull] Repository repository, /* Args: */ [NotNull] String name, CancellationToken cancellation)
    {
      var dbObject = new hscatalog
      {
        hscatalognum = repository.AllocateNewID(RepositoryItemType.FullTextCatalog),
        hscatalogname = name,
        handlertype = 1L,
        dataproviders = 1L,
      };

      var itemData = new RepositoryItemData();
      itemData.AddDataObject(dbObject);

      var catalog = await RepositoryItemFactory.CreateAsync<WVFullTextCatalog>(repository, RepositoryItemType.FullTextCatalog, itemData, cancellation);

      // Order matters: the item is marked created, then registered with the repository, then its
      // create command is queued.
      catalog.OnCreated();
      await repository.AddRepositoryItemAsync(catalog);
      await catalog.AddCreateItemRepositoryCommandAsync();

      return catalog;
    }

    public static async Task<WVFullTextCatalog> CreateAsync(
      [NotNull] Repository repository,
      [NotNull] String name,
      [NotNull] String indexPath,
      [NotNull] IEnumerable<UserGroup> userGroups,
      [NotNull] IEnumerable<WVFullTextCatalogAttribute> attrList,
      CancellationToken cancellation)
    {
      var dbObject = new hscatalog
      {
        hscatalognum = repository.AllocateNewID(RepositoryItemType.FullTextCatalog),
        hscatalogname = name,
        handlertype = 1L,
        dataproviders = 1L,
      };

      var itemData = new RepositoryItemData();
      itemData.AddDataObject(dbObject);

      var catalog = await RepositoryItemFactory.CreateAsync<WVFullTextCatalog>(repository, RepositoryItemType.FullTextCatalog, itemData, cancellation);

      catalog.OnCreated();
      // Index path, user groups and attributes are applied before the item is added to the
      // repository and its create command is queued.
      catalog.IndexPath = indexPath;
      await catalog.SetUserGroupsAsync(userGroups, cancellation).ConfigureAwait(false);

      // attrList is enumerated twice, here and inside SetAttributesAsync, so it must yield the
      // same objects both times for the catalogid assignment to reach the stored records.
      foreach (WVFullTextCatalogAttribute i in attrList)
        i.dataObject.catalogid = dbObject.hscatalognum;

      await catalog.SetAttributesAsync(attrList, cancellation).ConfigureAwait(false);
      await repository.AddRepositoryItemAsync(catalog);
      await catalog.AddCreateItemRepositoryCommandAsync();

      return catalog;
    }
    #endregion Static member changes


    #region Edit member changes

      /// <summary>
      /// Captures the current user groups, removes the catalog from the repository, applies the
      /// captured list through SetUserGroupsAsync once per group, and then adds the catalog back.
      /// </summary>
      public static async Task RefreshAsync([NotNull] WVFullTextCatalog catalog, CancellationToken cancellation)
      {
        Repository repository = catalog.Repository;
        IEnumerable<UserGroup> userGroups = await catalog.GetUserGroupsAsync(cancellation);
        await repository.RemoveRepositoryItemAsync(catalog);

        // assign user groups
        foreach (UserGroup ug in userGroups)
        {
          await catalog.SetUserGroupsAsync(userGroups, cancellation);
        }

        await repository.AddRepositoryItemAsync(catalog);
      }
      #endregion Edit member changes


      #region Delete member changes

      /// <summary>
      /// The item leaves the repository before its delete command is queued.
      /// </summary>
      public static async Task DeleteAsync([NotNull] WVFullTextCatalog catalog)
      {
        await catalog.Repository.RemoveRepositoryItemAsync(catalog);
        await catalog.AddDeleteItemRepositoryCommandAsync();
      }

    #endregion Delete member changes

    /// <summary>
    /// Every change to an existing catalog, whatever its type or property, queues an update
    /// command.
    /// </summary>
    protected override Task OnModifiedExistingItemOverrideAsync(ChangeType changeType, String propertyName, CancellationToken cancellation)
    {
      return AddUpdateItemRepositoryCommandAsync();
    }


    #region Utility functions

    protected override async Task<Boolean> CommandSerializeOverrideAsync([NotNull] ClientRepositoryCommandData command, CancellationToken cancellation)
    {
      // Store Data Objects

      await command.AddDataObjectsAsync(this);
      IEnumerable<UserGroup> ugObjects = await GetUserGroupsAsync(cancellation);
      // User groups are sent as an array of Int64 IDs read fresh from the relationship manager,
      // not from the cached state.
      command.SetProperty("UserGroups", ugObjects.Select(o => Utility.GetItemIDAsInt64PropertyValue(o.ID)).ToArray());
      command.SetProperty("UserGroupsChanged", _userGroupsChanged);

      command.SetProperty("AttributesChanged", _attributesChanged);

      return true;
    }

    /// <summary>
    /// Each non-null attribute contributes the WVClass named by its classid and the class
    /// attributes its data address resolves to; an attribute whose class is not found adds nothing,
    /// and repeated classes are not de-duplicated.
    /// </summary>
    protected override async Task<IEnumerable<ItemID>> GetDependenciesOverrideAsync(CancellationToken cancellation)
    {
      var dependencies = new List<ItemID>();

      foreach (WVFullTextCatalogAttribute catalogAttrib in Attributes)
      {
        if (catalogAttrib != null)
        {
          WVClass wvClass = await WVClass
                              .FromIDAsync(Repository,
                                      new ItemID(RepositoryItemType.WVClass,
                                                 catalogAttrib.dataObject.classid),
                                      cancellation)
                              .ConfigureAwait(false);
          
          if (wvClass != null)
          {
            dependencies.Add(wvClass.ID);
            var refs = await wvClass
                          .GetAttributesForDataAddressAsync(RepositoryUtils
                            .ConvertStringToDataAddress(catalogAttrib.dataObject.dataaddress, false),
                                                            cancellation)
                          .ConfigureAwait(false);
            // References without a resolved Attribute are skipped.
            if (refs.Length > 0)
              dependencies.AddRange(refs
                                    .Where((o) => o.Attribute != null)
                                    .Select((o) => o.Attribute.ID));
          }
        }
      }
      return dependencies;
    }

    /// <summary>
    /// Accessors handed to the base constructor so it can read and write the hscatalognum and
    /// hscatalogname columns.
    /// </summary>
    private static readonly Func<hscatalog, long> fnGetID = o => o.hscatalognum;
    private static readonly Action<hscatalog, Int64> fnSetID = (o, v) => o.hscatalognum = v;
    private static readonly Func<hscatalog, String> fnGetName = o => o.hscatalogname;
    private static readonly Action<hscatalog, String> fnSetName = (o, v) => o.hscatalogname = v;

    #endregion Utility functions
  }


  /// <summary>
  /// Exposes one rmfulltextattribute record through dataObject; the wrapper holds only that record.
  /// </summary>
  public class WVFullTextCatalogAttribute
  {
    public WVFullTextCatalogAttribute([NotNull] Repository repository, rmfulltextattribute dbObject)
    {
      _dataObject = dbObject;
    }

    private rmfulltextattribute _dataObject;
    public rmfulltextattribute dataObject
    {
      get { return _dataObject; }
    }
  }
}
