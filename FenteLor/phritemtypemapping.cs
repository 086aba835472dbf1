/*
 * Maps rows of a three-column table that links an item type number to a label and a flags value,
 * and describes that table for the data layer. The single static TableDefinition from initTableDef
 * is shared by the Columns handles and GetTableDefinition, and InitializeColumns binds the backing
 * fields to the handles. Property setters route each value through setFieldIfDifferent with its
 * column name. Rows are found through an index on itemtypenum, which is not marked primary.
 */
using System;
using Meldanix.Data;
using System.Diagnostics.CodeAnalysis;

namespace FenteLor
{
/// <summary>
/// Maps item types to user-defined phrases. This way the UI can display a phrase instead of a hardcoded value
/// </summary>
[Serializable]
public sealed partial class phritemtypemapping:DataObject
{
#pragma warning disable 0169  //don't warn about unused fields; the fields may be used by custom extention classes
    /// <summary>
    /// Starts at the shared default string, so a new object holds that string, not null, before a
    /// label is assigned.
    /// </summary>
    private string _phrlabel=Common.Default.ONBASE_DEFAULT_STRING;

#pragma warning restore 0169
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
    public static class Columns
    { 
        public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ITEMTYPENUM, _tableDef);
        public static readonly CharColumn PHRLABEL = DatabaseColumn.Create<CharColumn>(ColumnNames.PHRLABEL, _tableDef);
        /// <summary>
        /// flags is kept as one long value; this class does not split it into individual bits.
        /// </summary>
        public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
        public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ITEMTYPENUM, PHRLABEL, FLAGS });

    }

    public static class ColumnNames
    {
        public const string ITEMTYPENUM = "itemtypenum";
        public const string PHRLABEL = "phrlabel";
        public const string FLAGS = "flags";

    }

  	// Property for field itemtypenum with signed field type Long

  	[SuppressMessage("Style", "IDE1006", Justification = "Property names must match database")]
    public long itemtypenum 
    {
        get { return _itemtypenum; }
        set { setFieldIfDifferent<long>(ref _itemtypenum, value, "itemtypenum"); }
    }

  	// Property for field phrlabel with unsigned field type String

  	[SuppressMessage("Style", "IDE1006", Justification = "Property names must match database")]
    public string phrlabel 
    {
        get { return _phrlabel; }
        // The column is defined with length 255 in initTableDef.
        set { setFieldIfDifferent<string>(ref _phrlabel, value, "phrlabel"); }
    }

  	// Property for field flags with signed field type Long

  	[SuppressMessage("Style", "IDE1006", Justification = "Property names must match database")]
    public long flags 
    {
        get { return _flags; }
        set { setFieldIfDifferent<long>(ref _flags, value, "flags"); }
    }

    /// <summary>
    /// Both start at 0 until set or mapped.
    /// </summary>
    private long _itemtypenum;
    private long _flags;
    protected internal override TableDefinition GetTableDefinition()
    {
        return _tableDef;
    }
    private static string _tableName;

    /// <summary>
    /// Name of underlying table in DB.
    /// </summary>

    public static string TableName
    {
        get
        {
            // First access stores the class name, which matches the table name given to
            // TableDefinition.
            if (_tableName == null)
                _tableName = typeof(phritemtypemapping).Name;
            return _tableName;
        }
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
        // Each call binds one backing field by reference to its handle, itemtypenum first.
        builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
        {
            objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
            objectMapper.MapColumn(ref _phrlabel, Columns.PHRLABEL);
            objectMapper.MapColumn(ref _flags, Columns.FLAGS);
        });
    }
    /// <summary>
    /// Empty: no key counter is set up, in line with MaxNumKey 0 on every column.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
    }
    public override bool UseNonStandardKeyGeneration
    {
        get { return false; }
    }
    internal static TableDefinition initTableDef()
    {
        var columns = new[] {
            new ColumnDefinition(ColumnNames.ITEMTYPENUM, DataType.Long) { IsPrimary = false, IsIdentity = false, MaxNumKey = 0, Property="_itemtypenum" },
			new ColumnDefinition(ColumnNames.PHRLABEL, DataType.Char, 255) { IsPrimary = false, IsIdentity = false, MaxNumKey = 0, Property="_phrlabel" },
			new ColumnDefinition(ColumnNames.FLAGS, DataType.Long) { IsPrimary = false, IsIdentity = false, MaxNumKey = 0, Property="_flags" }		};

        // Index on columns[0], itemtypenum; the definition marks no column primary.
        var indexes = new[] {
        new IndexDefinition("phritemtypemapping1" , new[] { columns[0] }, DbSpace.Data)
        };
        return new TableDefinition("phritemtypemapping", columns, indexes, DbSpace.Data, typeof(phritemtypemapping), "dranerel");
    }
    public phritemtypemapping() : base()
    {
    }


}
}
