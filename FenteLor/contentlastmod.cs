/*
 * Maps one row of the contentlastmod table to an object. Columns and ColumnNames give typed and
 * string handles for its six columns, initTableDef builds the schema, indexes and storage space
 * once into the static _tableDef, and InitializeColumns registers a map action that works on the
 * backing fields directly. Public properties send writes through setFieldIfDifferent with the
 * column name. A new row gets its primary key from SetMaxnumKey, which draws a legacy counter
 * value only while ctlastmodifiednum is still zero.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;
namespace FenteLor
{
[Serializable()]
public sealed class contentlastmod : DataObject
{
    /// <summary>
    /// Columns for the contentlastmod table.
    /// </summary>
    public static class Columns
    {
        /// <summary>
        /// Each handle is built from _tableDef; reading that static field first runs
        /// contentlastmod's static initializer, so initTableDef has finished before any handle is
        /// created.
        /// </summary>
        public static readonly IntegerColumn CTLASTMODIFIEDNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CTLASTMODIFIEDNUM, _tableDef);
        public static readonly IntegerColumn OBJECTID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.OBJECTID, _tableDef);
        public static readonly IntegerColumn OBJECTTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.OBJECTTYPE, _tableDef);
        public static readonly IntegerColumn PARENTLASTMODID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PARENTLASTMODID, _tableDef);
        public static readonly DateTimeColumn LASTMODIFIED = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.LASTMODIFIED, _tableDef);
        public static readonly IntegerColumn CTSOURCENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CTSOURCENUM, _tableDef);
        public static readonly AllColumns All = DatabaseColumn.Create(CTLASTMODIFIEDNUM, OBJECTID, OBJECTTYPE, PARENTLASTMODID, LASTMODIFIED, CTSOURCENUM);
    }
    /// <summary>
    /// Column names for the contentlastmod table.
    /// </summary>
    public static class ColumnNames
    {
        public const string CTLASTMODIFIEDNUM = "ctlastmodifiednum";
        public const string OBJECTID = "objectid";
        public const string OBJECTTYPE = "objecttype";
        public const string PARENTLASTMODID = "parentlastmodid";
        public const string LASTMODIFIED = "lastmodified";
        public const string CTSOURCENUM = "ctsourcenum";
    }
    /// <summary>
    /// Built once per type by initTableDef and shared by every instance; GetTableDefinition returns
    /// this same object rather than building a new one.
    /// </summary>
    [NonSerialized()]
    private static TableDefinition _tableDef = initTableDef();

    protected internal override TableDefinition GetTableDefinition()
    {
        return _tableDef;
    }

    long _ctlastmodifiednum;
    long _objectid;
    long _objecttype;
    long _parentlastmodid;
    /// <summary>
    /// A new object holds the shared default datetime from Common.Default here until the property
    /// is set or a row is mapped in; the long fields start at zero.
    /// </summary>
    DateTime _lastmodified = Common.Default.ONBASE_DEFAULT_DATETIME;
    long _ctsourcenum;
    static string _tableName;

    public long ctlastmodifiednum
    {
        get
        {
            return _ctlastmodifiednum;
        }
        set
        {
            // Unlike the map action, which works on fields directly, property writes go through
            // setFieldIfDifferent, passing the field by reference together with the column name
            // string.
            this.setFieldIfDifferent(ref _ctlastmodifiednum, value, "ctlastmodifiednum");
        }
    }
    public long objectid
    {
        get
        {
            return _objectid;
        }
        set
        {
            this.setFieldIfDifferent(ref _objectid, value, "objectid");
        }
    }
    public long objecttype
    {
        get
        {
            return _objecttype;
        }
        set
        {
            this.setFieldIfDifferent(ref _objecttype, value, "objecttype");
        }
    }
    public long parentlastmodid
    {
        get
        {
            return _parentlastmodid;
        }
        set
        {
            this.setFieldIfDifferent(ref _parentlastmodid, value, "parentlastmodid");
        }
    }
    public DateTime lastmodified
    {
        get
        {
            return _lastmodified;
        }
        set
        {
            this.setFieldIfDifferent(ref _lastmodified, value, "lastmodified");
        }
    }
    public long ctsourcenum
    {
        get
        {
            return _ctsourcenum;
        }
        set
        {
            this.setFieldIfDifferent(ref _ctsourcenum, value, "ctsourcenum");
        }
    }

    /// <summary>
    /// The table this object contains data for.
    /// </summary>
    public static string TableName
    {
        get
        {
            // Filled on first read from the class name via reflection, which gives
            // "contentlastmod", the same text initTableDef passes as the table name; later reads
            // return the cached string.
            if (_tableName == null)
            {
                _tableName = typeof (contentlastmod).Name;
            }
            return _tableName; 
        }
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
        // The lambda captures this instance, so each run of the map action passes this object's
        // six fields by reference to the mapper, in the same order as Columns.All.
        builder.SetMapAction((objectMapper) => {
            objectMapper.MapColumn(ref _ctlastmodifiednum, Columns.CTLASTMODIFIEDNUM);
            objectMapper.MapColumn(ref _objectid, Columns.OBJECTID);
            objectMapper.MapColumn(ref _objecttype, Columns.OBJECTTYPE);
            objectMapper.MapColumn(ref _parentlastmodid, Columns.PARENTLASTMODID);
            objectMapper.MapColumn(ref _lastmodified, Columns.LASTMODIFIED);
            objectMapper.MapColumn(ref _ctsourcenum, Columns.CTSOURCENUM);
        });
    }

    public override void SetMaxnumKey(string dataSourceName)
    {
        // Zero means no key yet, so a loaded or already keyed row keeps its value and a second
        // call draws nothing; for example a new row at 0 takes whatever the generator returns, say
        // 1201, and a later call sees 1201 and skips.
        if (ctlastmodifiednum == 0)
        {
                ctlastmodifiednum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.CTLastModifiedNum);
        }
    }

    public override bool UseNonStandardKeyGeneration 
    {
        get
        {
            return false;
        }
    }

    internal static TableDefinition initTableDef()
    {
        var columns = new ColumnDefinition[]
        {
            new ColumnDefinition(contentlastmod.ColumnNames.CTLASTMODIFIEDNUM, DataType.INTEGER)
            {
                // Property names the private backing field, not the public property; only this
                // column is primary, and it alone carries a nonzero MaxNumKey.
                Property = "_ctlastmodifiednum",
                IsPrimary = true,
                IsIdentity = false,
                MaxNumKey = 325 
            },
            new ColumnDefinition(contentlastmod.ColumnNames.OBJECTID, DataType.INTEGER)
            {
                Property = "_objectid",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0 
            },
            new ColumnDefinition(contentlastmod.ColumnNames.OBJECTTYPE, DataType.INTEGER)
            {
                Property = "_objecttype",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0 
            },
            new ColumnDefinition(contentlastmod.ColumnNames.PARENTLASTMODID, DataType.INTEGER)
            {
                Property = "_parentlastmodid",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0 
            },
            new ColumnDefinition(contentlastmod.ColumnNames.LASTMODIFIED, DataType.DATETIME)
            {
                Property = "_lastmodified",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0 
            },
            new ColumnDefinition(contentlastmod.ColumnNames.CTSOURCENUM, DataType.INTEGER)
            {
                Property = "_ctsourcenum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0 
            },
        };

        // Indexes refer to columns by array position: contentlastmod1 is unique on columns[0],
        // ctlastmodifiednum, and contentlastmod2 is a non-unique composite on columns[1] and
        // columns[2], objectid then objecttype, so reordering the array above changes what they
        // cover.
        var indexes = new IndexDefinition[]
        {
            new IndexDefinition("contentlastmod1", new ColumnDefinition[]{columns[0]}, DbSpace.DRANEREL_STATIC_CIM_BLOB)
            {
                IsUnique = true,        
            },
            new IndexDefinition("contentlastmod2", new ColumnDefinition[]{columns[1], columns[2]}, DbSpace.DRANEREL_STATIC_CIM_BLOB),
        };

          return new TableDefinition("contentlastmod",
          columns,
          indexes,
          DbSpace.DRANEREL_STATIC_CIM_BLOB,
          typeof(contentlastmod),
          "dranerel");
    }

    /// <summary>
    /// Leaves every field at its initializer, so ctlastmodifiednum stays zero until SetMaxnumKey or
    /// mapping sets it.
    /// </summary>
    public contentlastmod()
    {
    }
}
}
