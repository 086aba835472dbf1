/*
 * Maps one row of the repcapbatchreport table, which pairs an rcbatchnum with an itemtypenum, onto
 * a serializable data object. initTableDef builds one shared table definition. GetTableDefinition
 * returns it, and the Columns descriptors are created from it. InitializeColumns binds each
 * backing field to its descriptor so the base class can move values between rows and fields. The
 * two values together form the key, so each pair may appear only once.
 */
using System;

using Meldanix.Data;
using Meldanix.Diagnostics;
using Meldanix.Core.Data;

using FenteLor.Common;
    
namespace FenteLor {
[System.SerializableAttribute()]
public sealed class repcapbatchreport : Meldanix.Data.DataObject
{
    // Backing field declarations
    private long _rcbatchnum;
    private long _itemtypenum;

    // static tablename
    private static String _tableName;

    /// <summary>
    /// Returns the single definition built when the type is loaded, so every instance reports the
    /// same layout.
    /// </summary>
    protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        { return _tableDef; }
    
    public long rcbatchnum
    {
        get { return _rcbatchnum; }
        // Both setters pass setFieldIfDifferent the same column name that the column definitions
        // use.
        set { setFieldIfDifferent<long>(ref _rcbatchnum, value, "rcbatchnum"); }
    }

    public long itemtypenum
    {
        get { return _itemtypenum; }
        set { setFieldIfDifferent<long>(ref _itemtypenum, value, "itemtypenum"); }
    }

    public static string TableName
    {
         // Computed on first read and cached afterwards; the type name equals the table name given
         // to TableDefinition.
         get { if (_tableName == null) { _tableName = typeof(repcapbatchreport).Name; } return _tableName;
        }
    }


    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
        // The delegate pairs each field with its descriptor, in the same order as the columns in
        // initTableDef.
        builder.SetMapAction(
            delegate(IDataObjectMapper objectMapper) {
                objectMapper.MapColumn(ref _rcbatchnum, Columns.RCBATCHNUM);
                objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
            });
    }
    
    /// <summary>
    /// Intentionally empty: neither column has a MaxNumKey, so no key value is generated here and
    /// both keys keep whatever the properties were set to.
    /// </summary>
    public override void SetMaxnumKey(String dataSourceName)
    {
    }

    public override bool UseNonStandardKeyGeneration
    {
        get { return false; }
    }


    internal static Meldanix.Data.TableDefinition initTableDef()
    {
        // Both columns are marked primary, giving a two-part key; long fields map to the Int
        // column type.
        ColumnDefinition column0 = new ColumnDefinition("rcbatchnum", DataType.Int) { Property = "_rcbatchnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 };
        ColumnDefinition column1 = new ColumnDefinition("itemtypenum", DataType.Int) { Property = "_itemtypenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 };

        // The unique index over both columns enforces the pairing: rows (5, 2) and (5, 3) can
        // coexist, but a second (5, 2) cannot.
        IndexDefinition[] indices = new IndexDefinition[] { 
            new IndexDefinition("repcapbatchreport1", new ColumnDefinition[] { column0, column1 }, DbSpace.DATA) { IsUnique = true } };

        return new TableDefinition("repcapbatchreport", new ColumnDefinition[] { column0, column1 }, indices, DbSpace.DATA, typeof(repcapbatchreport), "dranerel");
    }


    /// <summary>
    /// Initialized at declaration so the definition exists before the nested Columns class reads it
    /// on first use.
    /// </summary>
    [NonSerialized()]
    private static TableDefinition _tableDef = initTableDef();
    public static class Columns
    {
        public static readonly IntegerColumn RCBATCHNUM = DatabaseColumn.Create<IntegerColumn>("rcbatchnum", _tableDef);
        public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
        public static readonly AllColumns All = DatabaseColumn.Create(RCBATCHNUM,
            ITEMTYPENUM);
    }

    public static class ColumnNames
    {
        public const string RCBATCHNUM = "rcbatchnum";
        public const string ITEMTYPENUM = "itemtypenum";
    }
}
}
