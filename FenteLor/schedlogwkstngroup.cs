/*
 * Maps one row of the schedlogwkstngroup table to an object with five fields: a numeric group key,
 * a group name of up to 255 characters and three integer settings. Each property setter passes its
 * backing field and column name to setFieldIfDifferent. InitializeColumns binds the same fields to
 * the Columns entries so the mapper can read and write them by reference. The static table
 * definition built by initTableDef is shared by GetTableDefinition and every Columns entry, and
 * SetMaxnumKey fills in the key from the legacy key generator while it is still zero.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
[Serializable]
public sealed class schedlogwkstngroup: DataObject 
{
private long _wkstngroupnum;
/// <summary>
/// Starts at the shared default string constant instead of the type's default value.
/// </summary>
private string _groupname = Common.Default.ONBASE_DEFAULT_STRING;
private long _detaillevel;
private long _retaindays;
private long _flags;
/// <summary>
/// Cache for TableName, filled on first read.
/// </summary>
private static string _tableName;

protected internal override TableDefinition GetTableDefinition() {
	return _tableDef;
}


public long wkstngroupnum {
	get { return _wkstngroupnum; }
	// The column name passed here has to match the name used in initTableDef.
	set { setFieldIfDifferent(ref _wkstngroupnum, value, "wkstngroupnum"); }
}


public string groupname {
	get { return _groupname; }
	set { setFieldIfDifferent(ref _groupname, value, "groupname"); }
}


public long detaillevel {
	get { return _detaillevel; }
	set { setFieldIfDifferent(ref _detaillevel, value, "detaillevel"); }
}


public long retaindays {
	get { return _retaindays; }
	set { setFieldIfDifferent(ref _retaindays, value, "retaindays"); }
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
				if ( _tableName == null )
				{
					// The type name is the same text given as the table name in initTableDef;
					// renaming the class would change this value but not that one.
					_tableName = typeof( schedlogwkstngroup ).Name;
				}
				return _tableName;
			}
		}

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The lambda captures this instance, so MapColumn works on this object's own fields,
            // each paired with the Columns entry of the same column.
            builder.SetMapAction((objectMapper) =>
                                 {
                                     objectMapper.MapColumn(ref _wkstngroupnum, Columns.WKSTNGROUPNUM); 
                                     objectMapper.MapColumn(ref _groupname, Columns.GROUPNAME); 
                                     objectMapper.MapColumn(ref _detaillevel, Columns.DETAILLEVEL); 
                                     objectMapper.MapColumn(ref _retaindays, Columns.RETAINDAYS); 
                                     objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                                 });
		   }

        public override void SetMaxnumKey(string dataSourceName)
        {
                // Zero means no key is assigned yet; a nonzero key is kept, so calling this twice
                // on one object requests only one key.
                if (this.wkstngroupnum == 0L)
                {
                    this.wkstngroupnum = FenteLor.KeyGenerator.GenerateLegacyKey(dataSourceName, FenteLor.LegacyKeys.WorkstationGroupNum);
                }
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
	/// <summary>
	/// Columns is a separate nested type whose fields initialize on first use; reading _tableDef
	/// here runs the outer static initializer first if it has not already run.
	/// </summary>
	public static readonly IntegerColumn WKSTNGROUPNUM = DatabaseColumn.Create<IntegerColumn>("wkstngroupnum", _tableDef);
	public static readonly CharColumn GROUPNAME = DatabaseColumn.Create<CharColumn>("groupname", _tableDef);
	public static readonly IntegerColumn DETAILLEVEL = DatabaseColumn.Create<IntegerColumn>("detaillevel", _tableDef);
	public static readonly IntegerColumn RETAINDAYS = DatabaseColumn.Create<IntegerColumn>("retaindays", _tableDef);
	public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
	/// <summary>
	/// All lists the five columns in the same order as the column definitions.
	/// </summary>
	public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {WKSTNGROUPNUM, GROUPNAME, DETAILLEVEL, RETAINDAYS, FLAGS});
}
public static class ColumnNames
{
	/// <summary>
	/// These constants repeat the names in Columns and initTableDef and must stay equal to them.
	/// </summary>
	public const string WKSTNGROUPNUM = "wkstngroupnum";
	public const string GROUPNAME = "groupname";
	public const string DETAILLEVEL = "detaillevel";
	public const string RETAINDAYS = "retaindays";
	public const string FLAGS = "flags";
}
public schedlogwkstngroup() {
    }



internal static TableDefinition initTableDef() {
	// wkstngroupnum is the only primary column and is not an identity column; in this class
	// SetMaxnumKey supplies its value.
	ColumnDefinition[] columns = {
		new ColumnDefinition("wkstngroupnum", DataType.Integer) { Property = "_wkstngroupnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 1049 },
		new ColumnDefinition("groupname", DataType.Char, 255) { Property = "_groupname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
		new ColumnDefinition("detaillevel", DataType.Integer) { Property = "_detaillevel", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
		new ColumnDefinition("retaindays", DataType.Integer) { Property = "_retaindays", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
		new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
	};
	// The single index is unique on wkstngroupnum alone, matching the primary key.
	IndexDefinition[] indices = {
		new IndexDefinition("schedlogwkstngroup1", new ColumnDefinition[] {columns[0]}, DbSpace.Primary) { IsUnique = true }
		};
	return new TableDefinition("schedlogwkstngroup", columns, indices, DbSpace.Primary, typeof(schedlogwkstngroup), "dranerel");
}
}
}
