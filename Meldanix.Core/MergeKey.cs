namespace Meldanix.Core
{
  using System;
  using Meldanix.Common.Core.Keywords;
  using Meldanix.Common.Core;
  using Meldanix.Data.Legacy;
  using FenteLor;

  /// <summary>
  /// An OnBase Merge Key. MergeKeys join a KeywordType with
  /// a Merge and indicate the position where the value of that
  /// KeywordType is to be displayed.
  /// </summary>
  public class MergeKey : CoreDataObjectContainerDataSourceBased<mergekeys>
  {
    /// <summary>
    /// Loads a <see cref="MergeKeyList"/> for an OnBase datasource.
    /// </summary>
    /// <param name="datasourceName">The name of the OnBase datasource.</param>
    /// <returns>A <see cref="MergeKeyList"/>.</returns>
    private static MergeKeyList loadDatasource(string datasourceName)
    {
      // Creates a data access object for the datasource each time the cache needs to load the
      // list.
      Data.IMergeKeysDataAccess da =
        Data.MergeKeysDataAccessRegistry.Instance.GetService().Create(datasourceName);

      return da.GetAllMergeKeys();
    }

    /// <summary>
    /// Returns a list of MergeKeys for the given datasource.
    /// </summary>
    /// <param name="datasourceName">The name of the OnBase datasource.</param>
    /// <returns>A list of MergeKeys.</returns>
    public static MergeKeyList GetMergeKeys(string datasourceName)
    {
      // Returns every merge key of the datasource; callers filter by MergeID to get one merge's
      // keys.
      return CoreUtility.GetDatasourceCollection(datasourceName, _datasourceLoader, CacheKey.MergeKeyList);
    }

    /// <summary>A delegate that is used to load a datasource collection.</summary>
    private static DatasourceLoader<MergeKeyList> _datasourceLoader =
      new DatasourceLoader<MergeKeyList>(loadDatasource);


    /// <summary>
    /// The Default Constructor for object <see cref="MergeKey"/>.  It is marked 
    /// as obsolete to prohibit its use because this class is immutable and the usage
    /// of this empty constructor would not make any sense.
    /// </summary>
    [Obsolete("Do not use.", true)]
    public MergeKey()
    {
    } // MergeKey



    #region public properties

    /// <summary>
    /// Gets the KeywordType associated with this Merge Key
    /// </summary>
    public KeywordType KeywordType
    { // KeywordType

      get
      { // get

        // Stays null for barcode keys, so callers must check for null before using the keyword
        // type.
        KeywordType keywordType = null;

        // Must do this only a non-barcode Merge Key
        if (this.MergeKeyType != MergeKeyTypes.Barcode)
        {
          // Looked up on every get rather than stored, so each access goes through
          // KeywordType.FromID.
          keywordType = KeywordType.FromID(this.DataSourceName, this.dataObject.keynum);
        } // if

        return keywordType;
      } // get

    } // KeywordType


    // MergeKeyType
    /// <summary>
    /// Gets the value that indicates the type of MergeKey
    /// </summary>
    public MergeKeyTypes MergeKeyType
    { // MergeKeyType
      get
      {
        // Cast without validation; an unknown stored value gives an unnamed MergeKeyTypes value.
        return (MergeKeyTypes)this.dataObject.keykeytype;
      }
    } // MergeKeyType


    /// <summary>
    /// Gets the value that indicates the Keyword Type associated with this Merge Key
    /// </summary>
    public long KeywordTypeID
    {
      get
      {
        return this.dataObject.keynum;
      } // get
    } // KeywordTypeID


    /// <summary>
    /// Gets the value that indicates the unique identifier for the Merge Item associated with
    /// this Merge Key.
    /// </summary>
    public long MergeID
    { // get
      get
      {
        return this.dataObject.mergenum;
      } // get
    } // MergeID


    /// <summary>
    /// Gets the value that indicates the top location of the merge key anchor.
    /// </summary>
    public long Top
    {// Top
      get { return this.dataObject.locationy; }
    } // Top


    /// <summary>
    /// Gets the value that indicates the left location of the merge key anchor.
    /// </summary>
    public long Left
    {// Left
      get { return this.dataObject.locationx; }
    } // Left


    /// <summary>
    /// Gets the value that indicates the width of the merge key anchor.
    /// </summary>
    public long Width
    {// Width
      get { return this.dataObject.width; }
    } // Width


    /// <summary>
    /// Gets the value that indicates the height of the merge key anchor.
    /// </summary>
    public long Height
    {// Height
      get { return this.dataObject.height; }
    } // Height
    #endregion public properties


  } // MergeKey
} // Meldanix.Core
