/*
 * Maps rows of a four-column table holding a parse file number, a key type number, an order number
 * and a default text value, and describes that table for the data layer. initTableDef builds one
 * static TableDefinition that the Columns handles and GetTableDefinition share, and
 * InitializeColumns binds the backing fields to those handles for the mapper. Property setters
 * pass each field and its column name to setFieldIfDifferent, so names in ColumnNames, the setters
 * and the column definitions must stay identical. The only index covers parsefilenum and ordernum,
 * skipping keytypenum, and no column is primary.
 */
using System;
using Meldanix.Data;
using System.Diagnostics.CodeAnalysis;

namespace FenteLor
{
/// <summary>
/// Describes OnBase parsing types for Hospital Payer Parsing.
/// </summary>
[Serializable]
public sealed partial class phyparsefields:DataObject
{
#pragma warning disable 0169  //don't warn about unused fields; the fields may be used by custom extention classes
    /// <summary>
    /// Starts at the shared default string rather than null; its column is defined with length 255.
    /// </summary>
    private string _defaultvalue=Common.Default.ONBASE_DEFAULT_STRING;

#pragma warning restore 0169
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
    public static class Columns
    { 
        /// <summary>
        /// Handles are created from _tableDef by name; reading any of them first triggers the outer
        /// type's static initialization, so _tableDef is already built.
        /// </summary>
        public static readonly IntegerColumn PARSEFILENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PARSEFILENUM, _tableDef);
        public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.KEYTYPENUM, _tableDef);
        public static readonly IntegerColumn ORDERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ORDERNUM, _tableDef);
        public static readonly CharColumn DEFAULTVALUE = DatabaseColumn.Create<CharColumn>(ColumnNames.DEFAULTVALUE, _tableDef);
        /// <summary>
        /// Lists the four handles in definition order.
        /// </summary>
        public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { PARSEFILENUM, KEYTYPENUM, ORDERNUM, DEFAULTVALUE });

    }

    public static class ColumnNames
    {
        public const string PARSEFILENUM = "parsefilenum";
        public const string KEYTYPENUM = "keytypenum";
        public const string ORDERNUM = "ordernum";
        public const string DEFAULTVALUE = "defaultvalue";

    }

  	// Property for field parsefilenum with signed field type Long

  	[SuppressMessage("Style", "IDE1006", Justification = "Property names must match database")]
    public long parsefilenum 
    {
        get { return _parsefilenum; }
        set { setFieldIfDifferent<long>(ref _parsefilenum, value, "parsefilenum"); }
    }

  	// Property for field keytypenum with signed field type Long

  	[SuppressMessage("Style", "IDE1006", Justification = "Property names must match database")]
    public long keytypenum 
    {
        get { return _keytypenum; }
        set { setFieldIfDifferent<long>(ref _keytypenum, value, "keytypenum"); }
    }

  	// Property for field ordernum with signed field type Long

  	[SuppressMessage("Style", "IDE1006", Justification = "Property names must match database")]
    public long ordernum 
    {
        get { return _ordernum; }
        // As with the other properties, the column name string passed here must equal
        // ColumnNames.ORDERNUM.
        set { setFieldIfDifferent<long>(ref _ordernum, value, "ordernum"); }
    }

  	// Property for field defaultvalue with unsigned field type String

  	[SuppressMessage("Style", "IDE1006", Justification = "Property names must match database")]
    public string defaultvalue 
    {
        get { return _defaultvalue; }
        set { setFieldIfDifferent<string>(ref _defaultvalue, value, "defaultvalue"); }
    }

    /// <summary>
    /// These three start at 0 until set or mapped.
    /// </summary>
    private long _parsefilenum;
    private long _keytypenum;
    private long _ordernum;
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
            if (_tableName == null)
                _tableName = typeof(phyparsefields).Name;
            return _tableName;
        }
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
        // Field order here matches the columns array in initTableDef.
        builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
        {
            objectMapper.MapColumn(ref _parsefilenum, Columns.PARSEFILENUM);
            objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
            objectMapper.MapColumn(ref _ordernum, Columns.ORDERNUM);
            objectMapper.MapColumn(ref _defaultvalue, Columns.DEFAULTVALUE);
        });
    }
    /// <summary>
    /// Empty override; no key counter is prepared.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
    }
    /// <summary>
    /// Returning false keeps this table on the standard key generation path.
    /// </summary>
    public override bool UseNonStandardKeyGeneration
    {
        get { return false; }
    }
    internal static TableDefinition initTableDef()
    {
        // Index positions below depend on this order: columns[0] is parsefilenum and columns[2] is
        // ordernum.
        var columns = new[] {
            new ColumnDefinition(ColumnNames.PARSEFILENUM, DataType.Long) { IsPrimary = false, IsIdentity = false, MaxNumKey = 0, Property="_parsefilenum" },
			new ColumnDefinition(ColumnNames.KEYTYPENUM, DataType.Long) { IsPrimary = false, IsIdentity = false, MaxNumKey = 0, Property="_keytypenum" },
			new ColumnDefinition(ColumnNames.ORDERNUM, DataType.Long) { IsPrimary = false, IsIdentity = false, MaxNumKey = 0, Property="_ordernum" },
			new ColumnDefinition(ColumnNames.DEFAULTVALUE, DataType.Char, 255) { IsPrimary = false, IsIdentity = false, MaxNumKey = 0, Property="_defaultvalue" }		};

        // Composite index on parsefilenum then ordernum; keytypenum at columns[1] is left out.
        var indexes = new[] {
        new IndexDefinition("phyparsefields1" , new[] { columns[0], columns[2] }, DbSpace.Data)
        };
        return new TableDefinition("phyparsefields", columns, indexes, DbSpace.Data, typeof(phyparsefields), "dranerel");
    }
    public phyparsefields() : base()
    {
    }


}
}
