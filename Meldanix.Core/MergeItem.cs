namespace Meldanix.Core
{
  using Meldanix.Common.Core;
  using Meldanix.Data.Legacy;
  using FenteLor;

  /// <summary>
  /// An OnBase Merge. This indicates how document, application, and unit information is viewed in OnBase.
  /// </summary>
  public class MergeItem : CoreDataObjectContainerDataSourceBased<mergeitem>, IDataIndexedById, IDataIndexedByName
  {
    /// <summary>
    /// Loads a <see cref="MergeItemList"/> for an OnBase datasource.
    /// </summary>
    /// <param name="datasourceName">The name of the OnBase datasource.</param>
    /// <returns>A MergeItemList.</returns>
    private static MergeItemList loadDatasource(string datasourceName)
    {
      // A data access object is created per load for the named datasource; caching is left to
      // GetDatasourceCollection.
      IMergeItemDataAccess dataAcess =
        MergeItemDataAccessRegistry.Instance.GetService().Create(datasourceName);

      return dataAcess.GetAllMergeItems();
    }

    /// <summary>
    /// Returns a list of MergeItems for the given datasource.
    /// </summary>
    /// <param name="datasourceName">The name of the OnBase datasource.</param>
    /// <returns>A list of MergeItems.</returns>
    public static MergeItemList GetMergeItems(string datasourceName)
    {
      // The list is loaded through _datasourceLoader and cached per datasource under
      // CacheKey.MergeItemList.
      return CoreUtility.GetDatasourceCollection(datasourceName, _datasourceLoader, CacheKey.MergeItemList);
    }

    /// <summary>
    /// Returns the MergeItem with the given identifier.
    /// </summary>
    /// <param name="datasourceName">The name of the OnBase datasource.</param>
    /// <param name="mergeId">The unique identifier for the Merge to be retrieved.</param>
    /// <returns>A MergeItem.</returns>
    public static MergeItem GetMergeItemByMergeID(string datasourceName, long mergeId)
    {
      // Uses a different cache key than GetMergeItems, so the two lookups can load and cache
      // separate copies of the list; Find is by merge ID.
      return CoreUtility.GetDatasourceCollection(datasourceName, _datasourceLoader, CacheKey.MergeItem).Find(mergeId);
    }

    /// <summary>
    /// Retrieves the unique identifier of the MergeItem.
    /// </summary>
    public long ID
    {
      get
      {
        return this.dataObject.mergenum;
      } // get
    } // MergeItemID

    /// <summary>
    /// Retrieves the name of the MergeItem.
    /// </summary>
    public string Name
    {
      get
      {
        return this.dataObject.mergename;
      } // get
    } // Name


    /// <summary>
    /// Returns the Merge Item Type
    /// </summary>
    public MergeItemTypes MergeItemType
    {
      get
      {
        // Cast without range checks, so an unknown stored value yields an undefined MergeItemTypes
        // member.
        return (MergeItemTypes)dataObject.mergetype;
      } // get
    } // MergeItemType

    /// <summary>
    /// Returns the Overlay Document ID
    /// </summary>
    public long OverlayDocumentID
    {
      get
      {
        return this.dataObject.templateitemnum;
      } // get
    } // OverlayDocumentID


    /// <summary>
    /// Returns the FontID
    /// </summary>
    public long FontId
    {
      get
      {
        return this.dataObject.fontnum;
      } // get
    } // FontId

    /// <summary>
    /// A delegate that is used to load a datasource collection.  The current pattern uses the
    /// static method loadDatasource.  However, the calling code can be changed to 
    /// use a datasource manager implementation that will cache the list in a pluggable manner.
    /// This will make it easier to transition to services in the future.
    /// </summary>
    private static DatasourceLoader<MergeItemList> _datasourceLoader =
      new DatasourceLoader<MergeItemList>(loadDatasource);
  }

  /// <summary>
  /// A list object that contains <see cref="MergeItem"/> objects.
  /// </summary>
  public class MergeItemList : DataObjectList<MergeItem>
  {
    /// <summary>
    /// Initializes a new instance of the MergeItemList class.
    /// </summary>
    public MergeItemList()
    {
    } // MergeItemList
  } // MergeItemList
}
