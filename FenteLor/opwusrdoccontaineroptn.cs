/*
 * Maps rows of a four-column table of long values to objects and describes that table's shape for
 * the data layer. The static initializer builds one shared TableDefinition through initTableDef,
 * and the Columns class builds typed column handles from it by name, so ColumnNames, the column
 * definitions and the map delegate must all use the same names. Each property setter hands its
 * backing field and column name to setFieldIfDifferent, and InitializeColumns registers a delegate
 * that binds the same backing fields to the Columns handles for the mapper. No column is marked
 * primary; rows are reached through a two-column index on usernum and containernum.
 */
using System;
using Meldanix.Data;
using System.Diagnostics.CodeAnalysis;

namespace FenteLor
{
/// <summary>
/// Table that persists information about user's preferences for container contents (inline vs in a separate window).
/// </summary>
[Serializable]
public sealed partial class opwusrdoccontaineroptn:DataObject
{
#pragma warning disable 0169  //don't warn about unused fields; the fields may be used by custom extention classes
#pragma warning restore 0169
    /// <summary>
    /// Built once when the type is first initialized and shared by every instance;
    /// GetTableDefinition returns it and each Columns handle is created from it.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
    public static class Columns
    { 
        /// <summary>
        /// Each handle is looked up in _tableDef by its ColumnNames constant, so a name here must
        /// match one given to a ColumnDefinition in initTableDef.
        /// </summary>
        public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERNUM, _tableDef);
        public static readonly IntegerColumn CONTAINERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CONTAINERNUM, _tableDef);
        public static readonly IntegerColumn CONTAINERTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CONTAINERTYPE, _tableDef);
        public static readonly IntegerColumn DOCUMENTVIEW = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DOCUMENTVIEW, _tableDef);
        /// <summary>
        /// Groups the four handles in the same order as the columns array in initTableDef.
        /// </summary>
        public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { USERNUM, CONTAINERNUM, CONTAINERTYPE, DOCUMENTVIEW });

    }

    public static class ColumnNames
    {
        public const string USERNUM = "usernum";
        public const string CONTAINERNUM = "containernum";
        public const string CONTAINERTYPE = "containertype";
        public const string DOCUMENTVIEW = "documentview";

    }

  	// Property for field usernum with signed field type Long

  	[SuppressMessage("Style", "IDE1006", Justification = "Property names must match database")]
    public long usernum 
    {
        get { return _usernum; }
        // The setter goes through setFieldIfDifferent with the column name instead of assigning
        // the field directly; that string must stay equal to ColumnNames.USERNUM.
        set { setFieldIfDifferent<long>(ref _usernum, value, "usernum"); }
    }

  	// Property for field containernum with signed field type Long

  	[SuppressMessage("Style", "IDE1006", Justification = "Property names must match database")]
    public long containernum 
    {
        get { return _containernum; }
        set { setFieldIfDifferent<long>(ref _containernum, value, "containernum"); }
    }

  	// Property for field containertype with signed field type Long

  	[SuppressMessage("Style", "IDE1006", Justification = "Property names must match database")]
    public long containertype 
    {
        get { return _containertype; }
        set { setFieldIfDifferent<long>(ref _containertype, value, "containertype"); }
    }

  	// Property for field documentview with signed field type Long

  	[SuppressMessage("Style", "IDE1006", Justification = "Property names must match database")]
    public long documentview 
    {
        get { return _documentview; }
        set { setFieldIfDifferent<long>(ref _documentview, value, "documentview"); }
    }

    /// <summary>
    /// Backing fields start at 0 until a setter runs or the map delegate fills them by reference.
    /// </summary>
    private long _usernum;
    private long _containernum;
    private long _containertype;
    private long _documentview;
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
            // The name is computed on first access and cached; it equals the class name, which is
            // also the table name passed to TableDefinition in initTableDef.
            if (_tableName == null)
                _tableName = typeof(opwusrdoccontaineroptn).Name;
            return _tableName;
        }
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
        // Each MapColumn call pairs a backing field, passed by ref, with its column handle, so the
        // mapper works on the fields themselves rather than through the property setters.
        builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
        {
            objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
            objectMapper.MapColumn(ref _containernum, Columns.CONTAINERNUM);
            objectMapper.MapColumn(ref _containertype, Columns.CONTAINERTYPE);
            objectMapper.MapColumn(ref _documentview, Columns.DOCUMENTVIEW);
        });
    }
    /// <summary>
    /// Left empty, so no key counter is set up for this table; every column also declares MaxNumKey
    /// as 0.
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
        // The array order matters: the index below picks columns by position, so columns[0] is
        // usernum and columns[1] is containernum.
        var columns = new[] {
            new ColumnDefinition(ColumnNames.USERNUM, DataType.Long) { IsPrimary = false, IsIdentity = false, MaxNumKey = 0, Property="_usernum" },
			new ColumnDefinition(ColumnNames.CONTAINERNUM, DataType.Long) { IsPrimary = false, IsIdentity = false, MaxNumKey = 0, Property="_containernum" },
			new ColumnDefinition(ColumnNames.CONTAINERTYPE, DataType.Long) { IsPrimary = false, IsIdentity = false, MaxNumKey = 0, Property="_containertype" },
			new ColumnDefinition(ColumnNames.DOCUMENTVIEW, DataType.Long) { IsPrimary = false, IsIdentity = false, MaxNumKey = 0, Property="_documentview" }		};

        // The index covers usernum then containernum; reordering the columns array would index
        // different columns without any other change.
        var indexes = new[] {
        new IndexDefinition("opwusrdoccontaineroptn1" , new[] { columns[0], columns[1] }, DbSpace.Data)
        };
        return new TableDefinition("opwusrdoccontaineroptn", columns, indexes, DbSpace.Data, typeof(opwusrdoccontaineroptn), "dranerel");
    }
    public opwusrdoccontaineroptn() : base()
    {
    }


}
}
