/*
 * Maps one row of the rcmtwfinsettings table onto an object with twelve columns: an integer
 * primary key, a five-character text column and ten further integer columns, each exposed as a
 * long property. A static table definition, built once by initTableDef, is shared by every
 * instance and is also the source for the typed Columns objects. InitializeColumns uses those
 * Columns objects to bind each private field to its column. Property setters pass changes through
 * setFieldIfDifferent with the column's name. SetMaxnumKey fills in the primary key from a key
 * generator only while it is still zero.
 */
using System;
using Meldanix.Data;
using FenteLor;
namespace FenteLor
{
  /// <summary>
  /// Marked serializable, so standard .NET serialization can write instances; all per-object state
  /// is in the private instance fields below, and the table metadata is static and shared.
  /// </summary>
  [System.SerializableAttribute()]
  public sealed class rcmtwfinsettings : Meldanix.Data.DataObject
  {
  
    #region Properties
    /// <summary>
    /// Backing field for the primary key; it starts at 0, which SetMaxnumKey treats as "no key
    /// assigned yet".
    /// </summary>
    private long _rcmtwfinsetnum;
    public long rcmtwfinsetnum
    {
      get
      {
        return _rcmtwfinsetnum;
      }
      set
      {
        
        		// Every setter in this class passes its field by reference together with a name
        		// string instead of assigning directly; keep that string identical to the column
        		// name used in initTableDef and ColumnNames when renaming a column.
        		setFieldIfDifferent( ref _rcmtwfinsetnum, value, "rcmtwfinsetnum" );
      }
    }
      
    /// <summary>
    /// The only string column and the only field with an initial value other than 0: it starts at
    /// the shared default string rather than null, and the table definition limits it to five
    /// characters.
    /// </summary>
    private string _arbatchnoprefix = Common.Default.ONBASE_DEFAULT_STRING;
    public string arbatchnoprefix
    {
      get
      {
        return _arbatchnoprefix;
      }
      set
      {
        
        		setFieldIfDifferent( ref _arbatchnoprefix, value, "arbatchnoprefix" );
      }
    }
      
    /// <summary>
    /// Like every other integer column here, held as a long in memory while declared as
    /// DataType.Integer in the table definition.
    /// </summary>
    private long _fintypemasternum;
    public long fintypemasternum
    {
      get
      {
        return _fintypemasternum;
      }
      set
      {
        
        		setFieldIfDifferent( ref _fintypemasternum, value, "fintypemasternum" );
      }
    }
      
    private long _rcmzerobatchamount;
    public long rcmzerobatchamount
    {
      get
      {
        return _rcmzerobatchamount;
      }
      set
      {
        
        		setFieldIfDifferent( ref _rcmzerobatchamount, value, "rcmzerobatchamount" );
      }
    }
      
    private long _rcmeobcount;
    public long rcmeobcount
    {
      get
      {
        return _rcmeobcount;
      }
      set
      {
        
        		setFieldIfDifferent( ref _rcmeobcount, value, "rcmeobcount" );
      }
    }
      
    private long _rcmenumlockboxdate;
    public long rcmenumlockboxdate
    {
      get
      {
        return _rcmenumlockboxdate;
      }
      set
      {
        
        		setFieldIfDifferent( ref _rcmenumlockboxdate, value, "rcmenumlockboxdate" );
      }
    }
      
    private long _rcmenumprocessdate;
    public long rcmenumprocessdate
    {
      get
      {
        return _rcmenumprocessdate;
      }
      set
      {
        
        		setFieldIfDifferent( ref _rcmenumprocessdate, value, "rcmenumprocessdate" );
      }
    }
      
    private long _rcmrangelockboxdate;
    public long rcmrangelockboxdate
    {
      get
      {
        return _rcmrangelockboxdate;
      }
      set
      {
        
        		setFieldIfDifferent( ref _rcmrangelockboxdate, value, "rcmrangelockboxdate" );
      }
    }
      
    private long _rcmrangeprocessdate;
    public long rcmrangeprocessdate
    {
      get
      {
        return _rcmrangeprocessdate;
      }
      set
      {
        
        		setFieldIfDifferent( ref _rcmrangeprocessdate, value, "rcmrangeprocessdate" );
      }
    }
      
    private long _rcmfacilityfromlockbox;
    public long rcmfacilityfromlockbox
    {
      get
      {
        return _rcmfacilityfromlockbox;
      }
      set
      {
        
        		setFieldIfDifferent( ref _rcmfacilityfromlockbox, value, "rcmfacilityfromlockbox" );
      }
    }
      
    private long _rcmcoversheetchecksum;
    public long rcmcoversheetchecksum
    {
      get
      {
        return _rcmcoversheetchecksum;
      }
      set
      {
        
        		setFieldIfDifferent( ref _rcmcoversheetchecksum, value, "rcmcoversheetchecksum" );
      }
    }
      

    /// <summary>
    /// Last mapped column; adding a column means changing the property, InitializeColumns,
    /// initTableDef, Columns, Columns.All and ColumnNames together, keeping the same order in each.
    /// </summary>
    private long _rcmenabledetails;
    public long rcmenabledetails
    {
      get
      {
        return _rcmenabledetails;
      }
      set
      {
        
        		setFieldIfDifferent( ref _rcmenabledetails, value, "rcmenabledetails" );
      }
    }
    #endregion

    #region Static members
    /// <summary>
    /// Built once by the type initializer and returned by GetTableDefinition for every instance;
    /// the Columns initializers read it through a static field access, which forces this
    /// initializer to run first, so the definition exists before any column object is created.
    /// </summary>
    [System.NonSerializedAttribute()]
    private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

    private static string _tableName;

    public static string TableName
    {
      // Computed lazily from the type's own name and cached, giving the same text as the table
      // name passed to initTableDef; two threads reading it first at the same moment may both
      // compute it, but they store the same string.
      get { return _tableName ?? (_tableName = typeof(FenteLor.rcmtwfinsettings).Name); }
    }

    protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // Pairs each private field, passed by reference, with its typed column from Columns; the
      // fields themselves are handed over, not the properties, so setFieldIfDifferent is not part
      // of this binding.
      builder.SetMapAction(objectMapper =>
      {
        objectMapper.MapColumn(ref _rcmtwfinsetnum, FenteLor.rcmtwfinsettings.Columns.RCMTWFINSETNUM);
        objectMapper.MapColumn(ref _arbatchnoprefix, FenteLor.rcmtwfinsettings.Columns.ARBATCHNOPREFIX);
        objectMapper.MapColumn(ref _fintypemasternum, FenteLor.rcmtwfinsettings.Columns.FINTYPEMASTERNUM);
        objectMapper.MapColumn(ref _rcmzerobatchamount, FenteLor.rcmtwfinsettings.Columns.RCMZEROBATCHAMOUNT);
        objectMapper.MapColumn(ref _rcmeobcount, FenteLor.rcmtwfinsettings.Columns.RCMEOBCOUNT);
        objectMapper.MapColumn(ref _rcmenumlockboxdate, FenteLor.rcmtwfinsettings.Columns.RCMENUMLOCKBOXDATE);
        objectMapper.MapColumn(ref _rcmenumprocessdate, FenteLor.rcmtwfinsettings.Columns.RCMENUMPROCESSDATE);
        objectMapper.MapColumn(ref _rcmrangelockboxdate, FenteLor.rcmtwfinsettings.Columns.RCMRANGELOCKBOXDATE);
        objectMapper.MapColumn(ref _rcmrangeprocessdate, FenteLor.rcmtwfinsettings.Columns.RCMRANGEPROCESSDATE);
        objectMapper.MapColumn(ref _rcmfacilityfromlockbox, FenteLor.rcmtwfinsettings.Columns.RCMFACILITYFROMLOCKBOX);
        objectMapper.MapColumn(ref _rcmcoversheetchecksum, FenteLor.rcmtwfinsettings.Columns.RCMCOVERSHEETCHECKSUM);
        objectMapper.MapColumn(ref _rcmenabledetails, FenteLor.rcmtwfinsettings.Columns.RCMENABLEDETAILS);
      });
    }

    /// <inheritdoc/>
    public override void SetMaxnumKey(string dataSourceName)
    {
      // Zero means unassigned: a new object whose key is still 0 gets one from GenerateLegacyKey
      // for the given data source, while an object already holding, say, 42 keeps 42, so repeated
      // calls change nothing once a key is set. The new key goes through the property setter.
      if( rcmtwfinsetnum == 0 )
      {
        rcmtwfinsetnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementSettings);
      }
    }

    /// <inheritdoc/>
    public override bool UseNonStandardKeyGeneration => false;

    internal static Meldanix.Data.TableDefinition initTableDef()
    {
      // Column order here matches InitializeColumns, Columns.All and ColumnNames, and each
      // Property string names its private backing field exactly, so renaming a field means
      // updating its string too. Only the key column is primary, and it alone has a non-zero
      // MaxNumKey. It is not an identity column, which fits with SetMaxnumKey supplying its value
      // in code. No indexes are declared.
      Meldanix.Data.TableDefinition tbl = 
        new Meldanix.Data.TableDefinition("rcmtwfinsettings",
        new Meldanix.Data.ColumnDefinition[] 
        {
          new Meldanix.Data.ColumnDefinition("rcmtwfinsetnum", Meldanix.Data.DataType.Integer)
          {
            Property = "_rcmtwfinsetnum" ,
            IsPrimary = true,
            IsIdentity =  false,
            MaxNumKey = 1057
          }, 
          new Meldanix.Data.ColumnDefinition("arbatchnoprefix", Meldanix.Data.DataType.Char, 5)
          {
            Property = "_arbatchnoprefix" ,
            IsPrimary = false,
            IsIdentity =  false,
            MaxNumKey = 0
          }, 
          new Meldanix.Data.ColumnDefinition("fintypemasternum", Meldanix.Data.DataType.Integer)
          {
            Property = "_fintypemasternum" ,
            IsPrimary = false,
            IsIdentity =  false,
            MaxNumKey = 0
          }, 
          new Meldanix.Data.ColumnDefinition("rcmzerobatchamount", Meldanix.Data.DataType.Integer)
          {
            Property = "_rcmzerobatchamount" ,
            IsPrimary = false,
            IsIdentity =  false,
            MaxNumKey = 0
          }, 
          new Meldanix.Data.ColumnDefinition("rcmeobcount", Meldanix.Data.DataType.Integer)
          {
            Property = "_rcmeobcount" ,
            IsPrimary = false,
            IsIdentity =  false,
            MaxNumKey = 0
          }, 
          new Meldanix.Data.ColumnDefinition("rcmenumlockboxdate", Meldanix.Data.DataType.Integer)
          {
            Property = "_rcmenumlockboxdate" ,
            IsPrimary = false,
            IsIdentity =  false,
            MaxNumKey = 0
          }, 
          new Meldanix.Data.ColumnDefinition("rcmenumprocessdate", Meldanix.Data.DataType.Integer)
          {
            Property = "_rcmenumprocessdate" ,
            IsPrimary = false,
            IsIdentity =  false,
            MaxNumKey = 0
          }, 
          new Meldanix.Data.ColumnDefinition("rcmrangelockboxdate", Meldanix.Data.DataType.Integer)
          {
            Property = "_rcmrangelockboxdate" ,
            IsPrimary = false,
            IsIdentity =  false,
            MaxNumKey = 0
          }, 
          new Meldanix.Data.ColumnDefinition("rcmrangeprocessdate", Meldanix.Data.DataType.Integer)
          {
            Property = "_rcmrangeprocessdate" ,
            IsPrimary = false,
            IsIdentity =  false,
            MaxNumKey = 0
          }, 
          new Meldanix.Data.ColumnDefinition("rcmfacilityfromlockbox", Meldanix.Data.DataType.Integer)
          {
            Property = "_rcmfacilityfromlockbox" ,
            IsPrimary = false,
            IsIdentity =  false,
            MaxNumKey = 0
          }, 
          new Meldanix.Data.ColumnDefinition("rcmcoversheetchecksum", Meldanix.Data.DataType.Integer)
          {
            Property = "_rcmcoversheetchecksum" ,
            IsPrimary = false,
            IsIdentity =  false,
            MaxNumKey = 0
          }, 
          new Meldanix.Data.ColumnDefinition("rcmenabledetails", Meldanix.Data.DataType.Integer)
          {
            Property = "_rcmenabledetails" ,
            IsPrimary = false,
            IsIdentity =  false,
            MaxNumKey = 0
          }, 
        },
        new Meldanix.Data.IndexDefinition[] 
        {
        },
        Meldanix.Data.DbSpace.Table,
        typeof(FenteLor.rcmtwfinsettings),
        "dranerel");
      return tbl;
    }
      
    /// <summary>
    /// Typed column objects created by name from the shared table definition; InitializeColumns
    /// binds fields to these, so each name must match a column in initTableDef.
    /// </summary>
    public static class Columns
    {
      public readonly static Meldanix.Data.IntegerColumn RCMTWFINSETNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rcmtwfinsetnum", _tableDef);
      public readonly static Meldanix.Data.CharColumn ARBATCHNOPREFIX = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("arbatchnoprefix", _tableDef);
      public readonly static Meldanix.Data.IntegerColumn FINTYPEMASTERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("fintypemasternum", _tableDef);
      public readonly static Meldanix.Data.IntegerColumn RCMZEROBATCHAMOUNT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rcmzerobatchamount", _tableDef);
      public readonly static Meldanix.Data.IntegerColumn RCMEOBCOUNT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rcmeobcount", _tableDef);
      public readonly static Meldanix.Data.IntegerColumn RCMENUMLOCKBOXDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rcmenumlockboxdate", _tableDef);
      public readonly static Meldanix.Data.IntegerColumn RCMENUMPROCESSDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rcmenumprocessdate", _tableDef);
      public readonly static Meldanix.Data.IntegerColumn RCMRANGELOCKBOXDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rcmrangelockboxdate", _tableDef);
      public readonly static Meldanix.Data.IntegerColumn RCMRANGEPROCESSDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rcmrangeprocessdate", _tableDef);
      public readonly static Meldanix.Data.IntegerColumn RCMFACILITYFROMLOCKBOX = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rcmfacilityfromlockbox", _tableDef);
      public readonly static Meldanix.Data.IntegerColumn RCMCOVERSHEETCHECKSUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rcmcoversheetchecksum", _tableDef);
      public readonly static Meldanix.Data.IntegerColumn RCMENABLEDETAILS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rcmenabledetails", _tableDef);
      /// <summary>
      /// All bundles every column above in the same order as the table definition.
      /// </summary>
      public readonly static Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[]
      {
        RCMTWFINSETNUM,
        ARBATCHNOPREFIX,
        FINTYPEMASTERNUM,
        RCMZEROBATCHAMOUNT,
        RCMEOBCOUNT,
        RCMENUMLOCKBOXDATE,
        RCMENUMPROCESSDATE,
        RCMRANGELOCKBOXDATE,
        RCMRANGEPROCESSDATE,
        RCMFACILITYFROMLOCKBOX,
        RCMCOVERSHEETCHECKSUM,
        RCMENABLEDETAILS
      });
    }

    /// <summary>
    /// Plain name constants matching the column names in initTableDef; because they are const,
    /// their values are copied into calling assemblies at compile time, so callers must be rebuilt
    /// after a column is renamed.
    /// </summary>
    public static class ColumnNames
    {
      public const string RCMTWFINSETNUM = "rcmtwfinsetnum";
      public const string ARBATCHNOPREFIX = "arbatchnoprefix";
      public const string FINTYPEMASTERNUM = "fintypemasternum";
      public const string RCMZEROBATCHAMOUNT = "rcmzerobatchamount";
      public const string RCMEOBCOUNT = "rcmeobcount";
      public const string RCMENUMLOCKBOXDATE = "rcmenumlockboxdate";
      public const string RCMENUMPROCESSDATE = "rcmenumprocessdate";
      public const string RCMRANGELOCKBOXDATE = "rcmrangelockboxdate";
      public const string RCMRANGEPROCESSDATE = "rcmrangeprocessdate";
      public const string RCMFACILITYFROMLOCKBOX = "rcmfacilityfromlockbox";
      public const string RCMCOVERSHEETCHECKSUM = "rcmcoversheetchecksum";
      public const string RCMENABLEDETAILS = "rcmenabledetails";
    }

    #endregion

    /// <summary>
    /// Leaves every field at its initializer value: the longs at 0, including the key until
    /// SetMaxnumKey assigns one, and arbatchnoprefix at the shared default string.
    /// </summary>
    public rcmtwfinsettings()
    {
    }
  }
}
