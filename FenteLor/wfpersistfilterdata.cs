using System;
using Meldanix.ADCU;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
  /// <summary>
  /// Generated data object model for wfpersistfilterdata.
  /// </summary>
  [Serializable()]
  public sealed class wfpersistfilterdata : DataObject
  {
    private static string _tableName;
    private long _postdataid;
    /// <summary>
    /// Defaults to the library default string, so postdata is never null on a new object.
    /// </summary>
    private string _postdata = Default.ONBASE_DEFAULT_STRING;
    
    /// <summary>
    /// Built when the type initializes. Columns depends on it, so the column constants are valid
    /// only after this runs.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();

    /// <summary>
    /// Retrieves the table definition of this object
    /// </summary>
    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }
    
    /// <summary>
    /// Property for postdataid
    /// </summary>
    public long postdataid
    {
      get
      {
        return _postdataid;
      }
      set
      {
        setFieldIfDifferent(ref _postdataid, value, Columns.POSTDATAID.Name);
      }
    }

    /// <summary>
    /// Property for postdata
    /// </summary>
    public string postdata
    {
      get
      {
        return _postdata;
      }
      set
      {
        setFieldIfDifferent(ref _postdata, value, Columns.POSTDATA.Name);
      }
    }

    /// <summary>
    /// Returns the table name
    /// </summary>
    public static string TableName
    {
      get
      {
        if(_tableName == null)
        {
          _tableName = typeof(wfpersistfilterdata).Name;
        }
        return _tableName;
      }
    }

    /// <summary>
    /// Maps the fields to the columns for the wfpersistfilterdata type.
    /// </summary>
    protected override sealed void InitializeColumns(DatabaseColumnBuilder builder)
    {
      builder.SetMapAction ((objectMapper) =>
        {
          objectMapper.MapColumn (ref _postdataid, Columns.POSTDATAID);
          objectMapper.MapColumn (ref _postdata, Columns.POSTDATA);
        });
    }

    /// <summary>
    /// This method will set the MaxnumKey for the object
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
      // Zero means no key yet. A nonzero postdataid set by the caller is kept, so callers can
      // supply their own key and a second call does not draw a new one.
      if ( this.postdataid == 0 )
      {
          // Draws from the legacy key sequence named PostDataID. wfpersistfilter.postdataid holds
          // this same value when a filter points at its data row.
          this.postdataid = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.PostDataID);
      }
    }

    /// <summary>
    /// This is overridden because the object doesn't use non standard Keying
    /// </summary>
    public override bool UseNonStandardKeyGeneration
    {
      get
      {
        return false;
      }
    }    
    internal static TableDefinition initTableDef()
    {
      ColumnDefinition[] columns = new ColumnDefinition[2] 
        {
          new ColumnDefinition ("postdataid", DataType.INTEGER) 
          {
            // postdataid is the primary key and the only column with a nonzero MaxNumKey, matching
            // the column SetMaxnumKey fills.
            Property = "_postdataid",
            IsPrimary = true,
            IsIdentity = false,
            MaxNumKey = 1389,
          },
          new ColumnDefinition ("postdata", DataType.String, 2147483647) 
          {
            Property = "_postdata",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0		
          }
        }; // Columns
      // The unique index repeats the primary key column, so duplicate postdataid values are
      // rejected at the index as well.
      IndexDefinition[] indexes = new IndexDefinition[1] 
        {
          new IndexDefinition ("wfpersistfilterdata1", new ColumnDefinition[] { columns[0] }, DbSpace.Default)
          {
            IsUnique = true
          }
        };
      return new TableDefinition ("wfpersistfilterdata", columns, indexes, DbSpace.Default, typeof(wfpersistfilterdata), "dranerel");
    } // initTableDef()
    /// <summary>
    /// Convenience class representing the table columns
    /// </summary>
    public static class Columns
    {
      /// <summary>
      /// The POSTDATAID column
      /// </summary>
      public static readonly IntegerColumn POSTDATAID = DatabaseColumn.Create<IntegerColumn>("postdataid", _tableDef);
      /// <summary>
      /// The POSTDATA column
      /// </summary>
      public static readonly VarcharColumn POSTDATA = DatabaseColumn.Create<VarcharColumn>("postdata", _tableDef);
      /// <summary>
      /// An array of all columns in the table.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(POSTDATAID, POSTDATA);
    }
    /// <summary>
    /// Convenience class representing the table columns
    /// </summary>
    public static class  ColumnNames
    {
      /// <summary>
      /// The POSTDATAID column
      /// </summary>
      public const string POSTDATAID = "postdataid";
      /// <summary>
      /// The POSTDATA column
      /// </summary>
      public const string POSTDATA = "postdata";
    }
  } // wfpersistfilterdata class
} // namespace FenteLor
