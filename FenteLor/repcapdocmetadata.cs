/*
 * Maps one row of repcapdocmetadata, a named text value attached to an rcdocumentnum, onto a
 * serializable data object. initTableDef builds the shared table definition once.
 * GetTableDefinition returns it, and the Columns descriptors are created from it.
 * InitializeColumns binds the four backing fields to those descriptors. rcmetadatanum is the sole
 * primary key and is filled on demand by SetMaxnumKey from a legacy key source. rcdocumentnum
 * carries a non-unique index, so several metadata rows can point at one document.
 */
using System;

using Meldanix.Data;
using Meldanix.Diagnostics;
using Meldanix.Core.Data;

using FenteLor.Common;
    
namespace FenteLor {
[System.SerializableAttribute()]
public sealed class repcapdocmetadata : Meldanix.Data.DataObject
{
    // Backing field declarations
    private long _rcmetadatanum;
    private long _rcdocumentnum;
    /// <summary>
    /// Both text fields start at a shared default string constant rather than null.
    /// </summary>
    private String _rcname = Default.ONBASE_DEFAULT_STRING;
    private String _rcvalue = Default.ONBASE_DEFAULT_STRING;

    // static tablename
    private static String _tableName;

    protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        { return _tableDef; }
    
    public long rcmetadatanum
    {
        get { return _rcmetadatanum; }
        set { setFieldIfDifferent<long>(ref _rcmetadatanum, value, "rcmetadatanum"); }
    }

    public long rcdocumentnum
    {
        get { return _rcdocumentnum; }
        set { setFieldIfDifferent<long>(ref _rcdocumentnum, value, "rcdocumentnum"); }
    }

    public String rcname
    {
        get { return _rcname; }
        set { setFieldIfDifferent<String>(ref _rcname, value, "rcname"); }
    }

    public String rcvalue
    {
        get { return _rcvalue; }
        set { setFieldIfDifferent<String>(ref _rcvalue, value, "rcvalue"); }
    }

    public static string TableName
    {
         // Cached after the first read; the type name matches the table name passed to
         // TableDefinition.
         get { if (_tableName == null) { _tableName = typeof(repcapdocmetadata).Name; } return _tableName;
        }
    }


    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
        // Each field is bound to the descriptor of the same name, in column order.
        builder.SetMapAction(
            delegate(IDataObjectMapper objectMapper) {
                objectMapper.MapColumn(ref _rcmetadatanum, Columns.RCMETADATANUM);
                objectMapper.MapColumn(ref _rcdocumentnum, Columns.RCDOCUMENTNUM);
                objectMapper.MapColumn(ref _rcname, Columns.RCNAME);
                objectMapper.MapColumn(ref _rcvalue, Columns.RCVALUE);
            });
    }
    
    public override void SetMaxnumKey(String dataSourceName)
    {
            // Only a zero key is replaced, so a key set earlier or read from a row is kept and
            // repeated calls draw at most one new value. For example, 0 becomes a generated number
            // while 42 stays 42.
            if (rcmetadatanum == 0)
            {
                rcmetadatanum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RCMetaDataNum);
            }
    }

    public override bool UseNonStandardKeyGeneration
    {
        get { return false; }
    }


    internal static Meldanix.Data.TableDefinition initTableDef()
    {
        // This is the only column with a non-zero MaxNumKey, matching SetMaxnumKey, which fills
        // only rcmetadatanum.
        ColumnDefinition column0 = new ColumnDefinition("rcmetadatanum", DataType.Int) { Property = "_rcmetadatanum", IsPrimary = true, IsIdentity = false, MaxNumKey = 750 };
        ColumnDefinition column1 = new ColumnDefinition("rcdocumentnum", DataType.Int) { Property = "_rcdocumentnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
        // rcname and rcvalue are fixed-width character columns of 32 and 128 characters.
        ColumnDefinition column2 = new ColumnDefinition("rcname", DataType.Char, 32L) { Property = "_rcname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
        ColumnDefinition column3 = new ColumnDefinition("rcvalue", DataType.Char, 128L) { Property = "_rcvalue", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };

        // repcapdocmetadata1 keeps the key unique. repcapdocmetadata2 indexes rcdocumentnum
        // without uniqueness, so lookups by document are indexed and one document can own many
        // rows.
        IndexDefinition[] indices = new IndexDefinition[] { 
            new IndexDefinition("repcapdocmetadata1", new ColumnDefinition[] { column0 }, DbSpace.DATA) { IsUnique = true },
            new IndexDefinition("repcapdocmetadata2", new ColumnDefinition[] { column1 }, DbSpace.DATA) { IsUnique = false } };

        return new TableDefinition("repcapdocmetadata", new ColumnDefinition[] { column0, column1, column2, column3 }, indices, DbSpace.DATA, typeof(repcapdocmetadata), "dranerel");
    }


    /// <summary>
    /// Initialized at declaration so the nested Columns class finds it populated when that class is
    /// first touched.
    /// </summary>
    [NonSerialized()]
    private static TableDefinition _tableDef = initTableDef();
    public static class Columns
    {
        public static readonly IntegerColumn RCMETADATANUM = DatabaseColumn.Create<IntegerColumn>("rcmetadatanum", _tableDef);
        public static readonly IntegerColumn RCDOCUMENTNUM = DatabaseColumn.Create<IntegerColumn>("rcdocumentnum", _tableDef);
        public static readonly CharColumn RCNAME = DatabaseColumn.Create<CharColumn>("rcname", _tableDef);
        public static readonly CharColumn RCVALUE = DatabaseColumn.Create<CharColumn>("rcvalue", _tableDef);
        /// <summary>
        /// All lists the four descriptors in the same order as the table's columns.
        /// </summary>
        public static readonly AllColumns All = DatabaseColumn.Create(RCMETADATANUM,
            RCDOCUMENTNUM,
            RCNAME,
            RCVALUE);
    }

    public static class ColumnNames
    {
        public const string RCMETADATANUM = "rcmetadatanum";
        public const string RCDOCUMENTNUM = "rcdocumentnum";
        public const string RCNAME = "rcname";
        public const string RCVALUE = "rcvalue";
    }
}
}
