/*
 * Maps the single row type of the raconfig table onto a serializable object holding reminder
 * values, a query result limit, flags and two strings. Each property setter sends changes through
 * setFieldIfDifferent with the column's name, and InitializeColumns binds each private field by
 * reference to its typed column. The schema comes from initTableDef, run once when the class is
 * initialized, and is shared by GetTableDefinition and the nested Columns helpers. SetMaxnumKey
 * assigns the primary key from the legacy key generator only while it is zero.
 */
using System;
using Meldanix.Data;

namespace FenteLor {
	[Serializable] public sealed class raconfig : DataObject {
		private long _raconfignum;
		private long _taskreminder;
		private long _claimreminder;
		private long _maxqueryresults;
		/// <summary>
		/// Both string fields start from the shared Common.Default value rather than null. The long
		/// fields start at 0, which SetMaxnumKey reads as "no key yet" for raconfignum.
		/// </summary>
		private string _raadmgrpemail = Common.Default.ONBASE_DEFAULT_STRING;
		private long _flags;
		private string _configurl = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Created by initTableDef at static initialization and passed to every column handle in
		/// Columns, so all of them refer to one definition.
		/// </summary>
		[NonSerialized]  private static TableDefinition _tableDef = initTableDef();
		private static string _tableName;
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		/// <summary>
		/// The name passed to setFieldIfDifferent is the same text used in Columns, ColumnNames and
		/// initTableDef, so renaming a column means changing it in every place.
		/// </summary>
		public long raconfignum { get { return _raconfignum; } set { setFieldIfDifferent<long>(ref _raconfignum, value, "raconfignum"); } }
		public long taskreminder { get { return _taskreminder; } set { setFieldIfDifferent<long>(ref _taskreminder, value, "taskreminder"); } }
		public long claimreminder { get { return _claimreminder; } set { setFieldIfDifferent<long>(ref _claimreminder, value, "claimreminder"); } }
		public long maxqueryresults { get { return _maxqueryresults; } set { setFieldIfDifferent<long>(ref _maxqueryresults, value, "maxqueryresults"); } }
		public string raadmgrpemail { get { return _raadmgrpemail; } set { setFieldIfDifferent<string>(ref _raadmgrpemail, value, "raadmgrpemail"); } }
		public long flags { get { return _flags; } set { setFieldIfDifferent<long>(ref _flags, value, "flags"); } }
		public string configurl { get { return _configurl; } set { setFieldIfDifferent<string>(ref _configurl, value, "configurl"); } }
	#region Table/column helpers
		/// <summary>
		/// Typed handles for the seven columns. All lists them in the same order as the column
		/// definitions in initTableDef.
		/// </summary>
		public static class Columns {
			public static readonly IntegerColumn RACONFIGNUM = DatabaseColumn.Create<IntegerColumn>("raconfignum", _tableDef);
			public static readonly IntegerColumn TASKREMINDER = DatabaseColumn.Create<IntegerColumn>("taskreminder", _tableDef);
			public static readonly IntegerColumn CLAIMREMINDER = DatabaseColumn.Create<IntegerColumn>("claimreminder", _tableDef);
			public static readonly IntegerColumn MAXQUERYRESULTS = DatabaseColumn.Create<IntegerColumn>("maxqueryresults", _tableDef);
			public static readonly CharColumn RAADMGRPEMAIL = DatabaseColumn.Create<CharColumn>("raadmgrpemail", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly CharColumn CONFIGURL = DatabaseColumn.Create<CharColumn>("configurl", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(RACONFIGNUM, TASKREMINDER, CLAIMREMINDER, MAXQUERYRESULTS, RAADMGRPEMAIL, FLAGS, CONFIGURL);
		}
		public static class ColumnNames {
			public const string RACONFIGNUM = "raconfignum";
			public const string TASKREMINDER = "taskreminder";
			public const string CLAIMREMINDER = "claimreminder";
			public const string MAXQUERYRESULTS = "maxqueryresults";
			public const string RAADMGRPEMAIL = "raadmgrpemail";
			public const string FLAGS = "flags";
			public const string CONFIGURL = "configurl";
		}
		/// <summary>
		/// Computed from the class name on first read and cached afterwards. It yields "raconfig",
		/// matching the name given to the TableDefinition.
		/// </summary>
		public static string TableName {
			get {
				if (_tableName == null) {
					_tableName = typeof(raconfig).Name;
				}
				return _tableName;
			}
		}
	#endregion
		#region InitializeColumns
		/// <summary>
		/// Registers a delegate that pairs each private field, by reference, with its column, so
		/// the mapper works on the fields directly rather than through the properties.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _raconfignum, Columns.RACONFIGNUM);
				objectMapper.MapColumn(ref _taskreminder, Columns.TASKREMINDER);
				objectMapper.MapColumn(ref _claimreminder, Columns.CLAIMREMINDER);
				objectMapper.MapColumn(ref _maxqueryresults, Columns.MAXQUERYRESULTS);
				objectMapper.MapColumn(ref _raadmgrpemail, Columns.RAADMGRPEMAIL);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _configurl, Columns.CONFIGURL);
			});
		}
		#endregion
		#region MaxnumKey Implementation
		/// <summary>
		/// Only a zero raconfignum is replaced. A new object with 0 gets a key from
		/// GenerateLegacyKey for dataSourceName, while an object already holding, say, 3 keeps it.
		/// Because the assignment uses the property, it passes through setFieldIfDifferent.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if (raconfignum == 0)
			{
				raconfignum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RAConfigNum);
			}
		}
		#endregion
		#region UseNonStandardKeyGeneration Implementation
		public override Boolean UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}
		#endregion
		#region TableDefinition
		/// <summary>
		/// Builds seven column definitions in field order, each naming its backing field through
		/// Property. raconfignum is the only primary key and the only column with a nonzero
		/// MaxNumKey. A single unique index covers it, and both the index and the table are placed
		/// in dbspace8.
		/// </summary>
		internal static TableDefinition initTableDef() {
			// The array length must match the seven columns filled below. A new column needs a
			// larger array, or static initialization of the class throws.
			ColumnDefinition[] colDefs = new ColumnDefinition[7];
			colDefs[0] = new ColumnDefinition("raconfignum", DataType.Integer);
			colDefs[0].Property = "_raconfignum";
			colDefs[0].IsPrimary = true;
			colDefs[0].IsIdentity = false;
			colDefs[0].MaxNumKey = 466;
			colDefs[1] = new ColumnDefinition("taskreminder", DataType.Integer);
			colDefs[1].Property = "_taskreminder";
			colDefs[1].IsPrimary = false;
			colDefs[1].IsIdentity = false;
			colDefs[1].MaxNumKey = 0;
			colDefs[2] = new ColumnDefinition("claimreminder", DataType.Integer);
			colDefs[2].Property = "_claimreminder";
			colDefs[2].IsPrimary = false;
			colDefs[2].IsIdentity = false;
			colDefs[2].MaxNumKey = 0;
			colDefs[3] = new ColumnDefinition("maxqueryresults", DataType.Integer);
			colDefs[3].Property = "_maxqueryresults";
			colDefs[3].IsPrimary = false;
			colDefs[3].IsIdentity = false;
			colDefs[3].MaxNumKey = 0;
			// Both string columns, this one and configurl, are fixed Char columns of length 255.
			colDefs[4] = new ColumnDefinition("raadmgrpemail", DataType.Char, 255);
			colDefs[4].Property = "_raadmgrpemail";
			colDefs[4].IsPrimary = false;
			colDefs[4].IsIdentity = false;
			colDefs[4].MaxNumKey = 0;
			colDefs[5] = new ColumnDefinition("flags", DataType.Integer);
			colDefs[5].Property = "_flags";
			colDefs[5].IsPrimary = false;
			colDefs[5].IsIdentity = false;
			colDefs[5].MaxNumKey = 0;
			colDefs[6] = new ColumnDefinition("configurl", DataType.Char, 255);
			colDefs[6].Property = "_configurl";
			colDefs[6].IsPrimary = false;
			colDefs[6].IsIdentity = false;
			colDefs[6].MaxNumKey = 0;
			IndexDefinition[] indexDefs = new IndexDefinition[1];
			indexDefs[0] = new IndexDefinition("raconfig1", new ColumnDefinition[] { colDefs[0] }, DbSpace.dbspace8);
			indexDefs[0].IsUnique = true;
			return new TableDefinition("raconfig", colDefs, indexDefs, DbSpace.dbspace8, typeof(raconfig), "dranerel");
		}
		#endregion
	}
}
