/*
 * Describes one scheduled purge task row holding a task number, a worker pool number, a purge type
 * and flags, and supplies the table definition, column objects and name constants the data layer
 * uses for it. initTableDef builds the static TableDefinition that GetTableDefinition returns and
 * that every Columns entry is created against. InitializeColumns binds the four backing fields to
 * their columns. No key is generated, so the caller supplies schedtasknum.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
/// <summary>
/// Maps a scheduled purge task with its worker pool, purge type and flags.
/// </summary>
[Serializable]
public sealed class schedpurgeexectask: DataObject 
{
/// <summary>
/// Not marked primary, yet the unique index schedpurgeexectask1 covers it. Two rows with the same
/// number therefore conflict on that index, and this includes two rows both left at 0.
/// </summary>
private long _schedtasknum;
private long _workerpoolnum;
/// <summary>
/// purgetype and flags are plain numbers with no range checks in this class.
/// </summary>
private long _purgetype;
private long _flags;
private static string _tableName;

/// <summary>
/// Returns the one static definition shared by every instance.
/// </summary>
protected internal override TableDefinition GetTableDefinition() {
	return _tableDef;
}


public long schedtasknum {
	get { return _schedtasknum; }
	// The column name is passed as a literal; it must stay equal to ColumnNames.SCHEDTASKNUM and
	// to the name in initTableDef.
	set { setFieldIfDifferent(ref _schedtasknum, value, "schedtasknum"); }
}


public long workerpoolnum {
	get { return _workerpoolnum; }
	set { setFieldIfDifferent(ref _workerpoolnum, value, "workerpoolnum"); }
}


public long purgetype {
	get { return _purgetype; }
	set { setFieldIfDifferent(ref _purgetype, value, "purgetype"); }
}


public long flags {
	get { return _flags; }
	set { setFieldIfDifferent(ref _flags, value, "flags"); }
}



		/// <summary>
		/// Gets the name of the database table that this data type maps to
		/// </summary>
		public static string TableName
		{
			get
			{
				// Caches the class name on first read; it matches the table name
				// "schedpurgeexectask" passed to TableDefinition.
				if ( _tableName == null )
				{
					_tableName = typeof( schedpurgeexectask ).Name;
				}
				return _tableName;
			}
		}

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // There are four calls for the four column definitions, and each field is paired by
            // ref with the Columns entry of the same name.
            builder.SetMapAction((objectMapper) =>
                                 {
                                     objectMapper.MapColumn(ref _schedtasknum, Columns.SCHEDTASKNUM); 
                                     objectMapper.MapColumn(ref _workerpoolnum, Columns.WORKERPOOLNUM); 
                                     objectMapper.MapColumn(ref _purgetype, Columns.PURGETYPE); 
                                     objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                                 });
		   }

        /// <summary>
        /// Left empty because no column has MaxNumKey set; schedtasknum must be supplied by the
        /// caller, and zero is stored as zero.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get {
                        return false;
            }
        }

[NonSerialized]
static TableDefinition _tableDef = initTableDef();

public static class Columns
{
	public static readonly IntegerColumn SCHEDTASKNUM = DatabaseColumn.Create<IntegerColumn>("schedtasknum", _tableDef);
	public static readonly IntegerColumn WORKERPOOLNUM = DatabaseColumn.Create<IntegerColumn>("workerpoolnum", _tableDef);
	public static readonly IntegerColumn PURGETYPE = DatabaseColumn.Create<IntegerColumn>("purgetype", _tableDef);
	public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
	public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {SCHEDTASKNUM, WORKERPOOLNUM, PURGETYPE, FLAGS});
}
public static class ColumnNames
{
	public const string SCHEDTASKNUM = "schedtasknum";
	public const string WORKERPOOLNUM = "workerpoolnum";
	public const string PURGETYPE = "purgetype";
	public const string FLAGS = "flags";
}
public schedpurgeexectask() {
    }



internal static TableDefinition initTableDef() {
	ColumnDefinition[] columns = {
		new ColumnDefinition("schedtasknum", DataType.Integer) { Property = "_schedtasknum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
		new ColumnDefinition("workerpoolnum", DataType.Integer) { Property = "_workerpoolnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
		new ColumnDefinition("purgetype", DataType.Integer) { Property = "_purgetype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
		new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
	};
	// The only index refers to columns[0], which is schedtasknum; reordering the columns array
	// would move the index onto another column.
	IndexDefinition[] indices = {
		new IndexDefinition("schedpurgeexectask1", new ColumnDefinition[] {columns[0]}, DbSpace.Primary) { IsUnique = true }
		};
	// Stored in the Primary storage area together with its index.
	return new TableDefinition("schedpurgeexectask", columns, indices, DbSpace.Primary, typeof(schedpurgeexectask), "dranerel");
}
}
}
