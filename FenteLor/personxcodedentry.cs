/*
 * Maps rows of a three-column link table, each row holding a usernum, a physnum and a
 * personcodenum, and describes that table for the data layer. The static TableDefinition built by
 * initTableDef feeds both the Columns handles and GetTableDefinition, and InitializeColumns binds
 * the three backing fields to those handles. No column is primary; the table has two separate
 * single-column indexes, one on usernum and one on physnum, so lookups by either value have their
 * own index.
 */
using System;
using Meldanix.Data;
using System.Diagnostics.CodeAnalysis;

namespace FenteLor
{
/// <summary>
/// Table that records the user&lt;-&gt;patient and user&lt;-&gt;code associations.
/// </summary>
[Serializable]
public sealed partial class personxcodedentry:DataObject
{
#pragma warning disable 0169  //don't warn about unused fields; the fields may be used by custom extention classes
#pragma warning restore 0169
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
    public static class Columns
    { 
        /// <summary>
        /// Each handle resolves its column in _tableDef by name, so the ColumnNames constants must
        /// match the names used in initTableDef.
        /// </summary>
        public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERNUM, _tableDef);
        public static readonly IntegerColumn PHYSNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PHYSNUM, _tableDef);
        public static readonly IntegerColumn PERSONCODENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PERSONCODENUM, _tableDef);
        public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { USERNUM, PHYSNUM, PERSONCODENUM });

    }

    public static class ColumnNames
    {
        public const string USERNUM = "usernum";
        public const string PHYSNUM = "physnum";
        public const string PERSONCODENUM = "personcodenum";

    }

  	// Property for field usernum with signed field type Long

  	[SuppressMessage("Style", "IDE1006", Justification = "Property names must match database")]
    public long usernum 
    {
        get { return _usernum; }
        set { setFieldIfDifferent<long>(ref _usernum, value, "usernum"); }
    }

  	// Property for field physnum with signed field type Long

  	[SuppressMessage("Style", "IDE1006", Justification = "Property names must match database")]
    public long physnum 
    {
        get { return _physnum; }
        set { setFieldIfDifferent<long>(ref _physnum, value, "physnum"); }
    }

  	// Property for field personcodenum with signed field type Long

  	[SuppressMessage("Style", "IDE1006", Justification = "Property names must match database")]
    public long personcodenum 
    {
        get { return _personcodenum; }
        set { setFieldIfDifferent<long>(ref _personcodenum, value, "personcodenum"); }
    }

    /// <summary>
    /// All three start at 0 until assigned or filled through the map delegate.
    /// </summary>
    private long _usernum;
    private long _physnum;
    private long _personcodenum;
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
            // Lazy cache of the class name; the first access stores it and later accesses return
            // the stored string.
            if (_tableName == null)
                _tableName = typeof(personxcodedentry).Name;
            return _tableName;
        }
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
        // Binds fields by reference in the same order as Columns.All.
        builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
        {
            objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
            objectMapper.MapColumn(ref _physnum, Columns.PHYSNUM);
            objectMapper.MapColumn(ref _personcodenum, Columns.PERSONCODENUM);
        });
    }
    /// <summary>
    /// No key counter is prepared; with MaxNumKey 0 on every column and no primary column, this
    /// class defines no generated key.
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
            new ColumnDefinition(ColumnNames.USERNUM, DataType.Long) { IsPrimary = false, IsIdentity = false, MaxNumKey = 0, Property="_usernum" },
			new ColumnDefinition(ColumnNames.PHYSNUM, DataType.Long) { IsPrimary = false, IsIdentity = false, MaxNumKey = 0, Property="_physnum" },
			new ColumnDefinition(ColumnNames.PERSONCODENUM, DataType.Long) { IsPrimary = false, IsIdentity = false, MaxNumKey = 0, Property="_personcodenum" }		};

        // Two indexes rather than one composite: columns[0] is usernum and columns[1] is physnum,
        // so moving entries in the columns array would change which columns are indexed.
        // personcodenum has no index.
        var indexes = new[] {
        new IndexDefinition("personxcodedentry1" , new[] { columns[0] }, DbSpace.Data),
    new IndexDefinition("personxcodedentry2" , new[] { columns[1] }, DbSpace.Data)
        };
        return new TableDefinition("personxcodedentry", columns, indexes, DbSpace.Data, typeof(personxcodedentry), "dranerel");
    }
    public personxcodedentry() : base()
    {
    }


}
}
