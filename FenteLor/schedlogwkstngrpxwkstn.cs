/*
 * Describes one row of a table that pairs a workstation group number with a register number plus a
 * flags value, and supplies the table definition, column objects and name constants the data layer
 * uses to read and write it. GetTableDefinition returns the static TableDefinition built by
 * initTableDef, and every Columns entry is created against that same definition. InitializeColumns
 * binds each backing field to its column. Both link values must be set by the caller before the
 * row is saved.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
/// <summary>
/// Maps the link table between workstation groups and workstations; it has no primary key and no
/// generated key.
/// </summary>
[Serializable]
public sealed class schedlogwkstngrpxwkstn: DataObject 
{
private long _wkstngroupnum;
private long _registernum;
private long _flags;
private static string _tableName;

/// <summary>
/// Every instance returns the same static definition, which initTableDef builds once when the class
/// is first initialised.
/// </summary>
protected internal override TableDefinition GetTableDefinition() {
	return _tableDef;
}


public long wkstngroupnum {
	get { return _wkstngroupnum; }
	// The column name is passed as a literal string; it must stay equal to
	// ColumnNames.WKSTNGROUPNUM and to the name in initTableDef.
	set { setFieldIfDifferent(ref _wkstngroupnum, value, "wkstngroupnum"); }
}


public long registernum {
	get { return _registernum; }
	set { setFieldIfDifferent(ref _registernum, value, "registernum"); }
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
				// Caches the class name, "schedlogwkstngrpxwkstn", on first read; it is the same
				// string given to TableDefinition as the table name.
				if ( _tableName == null )
				{
					_tableName = typeof( schedlogwkstngrpxwkstn ).Name;
				}
				return _tableName;
			}
		}

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // There is one MapColumn call for each of the three column definitions, and each field
            // is paired by ref with the Columns entry of the same name.
            builder.SetMapAction((objectMapper) =>
                                 {
                                     objectMapper.MapColumn(ref _wkstngroupnum, Columns.WKSTNGROUPNUM); 
                                     objectMapper.MapColumn(ref _registernum, Columns.REGISTERNUM); 
                                     objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                                 });
		   }

        /// <summary>
        /// Left empty because no column here is generated; callers must set wkstngroupnum and
        /// registernum themselves.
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
	public static readonly IntegerColumn WKSTNGROUPNUM = DatabaseColumn.Create<IntegerColumn>("wkstngroupnum", _tableDef);
	public static readonly IntegerColumn REGISTERNUM = DatabaseColumn.Create<IntegerColumn>("registernum", _tableDef);
	public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
	public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {WKSTNGROUPNUM, REGISTERNUM, FLAGS});
}
public static class ColumnNames
{
	public const string WKSTNGROUPNUM = "wkstngroupnum";
	public const string REGISTERNUM = "registernum";
	public const string FLAGS = "flags";
}
public schedlogwkstngrpxwkstn() {
    }



internal static TableDefinition initTableDef() {
	ColumnDefinition[] columns = {
		new ColumnDefinition("wkstngroupnum", DataType.Integer) { Property = "_wkstngroupnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
		new ColumnDefinition("registernum", DataType.Integer) { Property = "_registernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
		new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
	};
	// Indexes refer to columns by array position: schedlogwkstngrpxwkstn1 covers wkstngroupnum
	// (columns[0]), and schedlogwkstngrpxwkstn3 covers registernum then wkstngroupnum. Neither
	// sets IsUnique, unlike the key indexes of the other tables here.
	IndexDefinition[] indices = {
		new IndexDefinition("schedlogwkstngrpxwkstn1", new ColumnDefinition[] {columns[0]}, DbSpace.Primary),
		new IndexDefinition("schedlogwkstngrpxwkstn3", new ColumnDefinition[] {columns[1], columns[0]}, DbSpace.Primary)
		};
	return new TableDefinition("schedlogwkstngrpxwkstn", columns, indices, DbSpace.Primary, typeof(schedlogwkstngrpxwkstn), "dranerel");
}
}
}
