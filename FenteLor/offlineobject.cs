/*
 * Maps rows of the offlineobject table: six long columns that link an object number, type and
 * class to a user, a device and a sync status. It uses the same static TableDefinition, Columns
 * handles and by-ref field map as the other data objects here. Its two indexes carry its main
 * rule: the first index makes the first five columns a unique combination, and the second covers
 * usernum, deviceid and syncstatus. SetMaxnumKey is empty, so every value comes from outside the
 * class.
 */
using System;
using Meldanix.Data;
using System.Runtime.CompilerServices;
using System.CodeDom.Compiler;

namespace FenteLor
{
	[Serializable()]
	public sealed partial class offlineobject: DataObject
	{
		#region Class member declarations

		protected internal override Meldanix.Data.TableDefinition GetTableDefinition() { return _tableDef; }
		/// <summary>
		/// Built during static initialization. Columns reads this field, which ensures it is set
		/// before any handle is created.
		/// </summary>
		[NonSerialized()]private static TableDefinition _tableDef = initTableDef();
		public static class Columns
		{
			public static readonly Meldanix.Data.IntegerColumn OBJECTNUM = DatabaseColumn.Create<IntegerColumn>("objectnum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn OBJECTTYPE = DatabaseColumn.Create<IntegerColumn>("objecttype", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn OBJECTCLASSID = DatabaseColumn.Create<IntegerColumn>("objectclassid", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn DEVICEID = DatabaseColumn.Create<IntegerColumn>("deviceid", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn SYNCSTATUS = DatabaseColumn.Create<IntegerColumn>("syncstatus", _tableDef);
			/// <summary>
			/// All holds the six handles in the order of the columns array.
			/// </summary>
			public static readonly Meldanix.Data.AllColumns All = DatabaseColumn.Create(OBJECTNUM, OBJECTTYPE, OBJECTCLASSID, USERNUM, DEVICEID, SYNCSTATUS);
		}
		/// <summary>
		/// Literal names that must match those in Columns and initTableDef.
		/// </summary>
		public static class ColumnNames
		{
			public const string OBJECTNUM = "objectnum";
			public const string OBJECTTYPE = "objecttype";
			public const string OBJECTCLASSID = "objectclassid";
			public const string USERNUM = "usernum";
			public const string DEVICEID = "deviceid";
			public const string SYNCSTATUS = "syncstatus";
		}

		internal static TableDefinition initTableDef()
		{
			// Every column is Integer and none is flagged IsPrimary. Property names the private
			// field each column maps to.
			Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[] { 
				new Meldanix.Data.ColumnDefinition("objectnum", Meldanix.Data.DataType.Integer)
						{
							Property = "_objectnum"
						},
				new Meldanix.Data.ColumnDefinition("objecttype", Meldanix.Data.DataType.Integer)
						{
							Property = "_objecttype"
						},
				new Meldanix.Data.ColumnDefinition("objectclassid", Meldanix.Data.DataType.Integer)
						{
							Property = "_objectclassid"
						},
				new Meldanix.Data.ColumnDefinition("usernum", Meldanix.Data.DataType.Integer)
						{
							Property = "_usernum"
						},
				new Meldanix.Data.ColumnDefinition("deviceid", Meldanix.Data.DataType.Integer)
						{
							Property = "_deviceid"
						},
				new Meldanix.Data.ColumnDefinition("syncstatus", Meldanix.Data.DataType.Integer)
						{
							Property = "_syncstatus"
						}
			};
			// offlineobject1 is marked unique over columns[0] to columns[4]. syncstatus is left
			// out, so two rows with the same five values but different sync statuses still
			// collide. offlineobject2 spans columns[3], columns[4] and columns[5] (usernum,
			// deviceid, syncstatus) and is not marked unique.
			Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[] { 
				new Meldanix.Data.IndexDefinition("offlineobject1", new Meldanix.Data.ColumnDefinition[] { 
							columns[0], 
							columns[1], 
							columns[2], 
							columns[3], 
							columns[4]
					}, DbSpace.Index_Text)
					{ IsUnique=true },
				new Meldanix.Data.IndexDefinition("offlineobject2", new Meldanix.Data.ColumnDefinition[] { 
							columns[3], 
							columns[4], 
							columns[5]
					}, DbSpace.Index_Text)
			};
			// The table and both indexes are placed in DbSpace.Index_Text.
			return new Meldanix.Data.TableDefinition("offlineobject", columns, indexes, DbSpace.Index_Text, typeof(offlineobject), "dranerel");
		}
		#endregion

		#region Field property declarations
		/// <summary>
		/// Binds the six fields by ref to their handles, following the order of Columns.All.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((objectMapper) =>
			{
				objectMapper.MapColumn(ref _objectnum, offlineobject.Columns.OBJECTNUM);
				objectMapper.MapColumn(ref _objecttype, offlineobject.Columns.OBJECTTYPE);
				objectMapper.MapColumn(ref _objectclassid, offlineobject.Columns.OBJECTCLASSID);
				objectMapper.MapColumn(ref _usernum, offlineobject.Columns.USERNUM);
				objectMapper.MapColumn(ref _deviceid, offlineobject.Columns.DEVICEID);
				objectMapper.MapColumn(ref _syncstatus, offlineobject.Columns.SYNCSTATUS);
			});
		}

		/// <summary>
		/// All six fields start at 0. The setters pass the column name to setFieldIfDifferent, and
		/// the mapper writes the fields by ref.
		/// </summary>
		private long _objectnum = 0;
		public long objectnum
		{
			get { return _objectnum; }
			set { base.setFieldIfDifferent(ref _objectnum, value, "objectnum"); }
		}

		private long _objecttype = 0;
		public long objecttype
		{
			get { return _objecttype; }
			set { base.setFieldIfDifferent(ref _objecttype, value, "objecttype"); }
		}

		private long _objectclassid = 0;
		public long objectclassid
		{
			get { return _objectclassid; }
			set { base.setFieldIfDifferent(ref _objectclassid, value, "objectclassid"); }
		}

		private long _usernum = 0;
		public long usernum
		{
			get { return _usernum; }
			set { base.setFieldIfDifferent(ref _usernum, value, "usernum"); }
		}

		private long _deviceid = 0;
		public long deviceid
		{
			get { return _deviceid; }
			set { base.setFieldIfDifferent(ref _deviceid, value, "deviceid"); }
		}

		private long _syncstatus = 0;
		public long syncstatus
		{
			get { return _syncstatus; }
			set { base.setFieldIfDifferent(ref _syncstatus, value, "syncstatus"); }
		}
		#endregion

		#region static members

		private static string _tableName = null;
		public static string TableName
		{
			// Caches typeof(offlineobject).Name on first read; concurrent first reads store the
			// same string.
			get { return _tableName ?? (_tableName = typeof(offlineobject).Name); }
		}
		#endregion

		#region Constructors
		/// <summary>
		/// A new object has 0 in every column until a value is set.
		/// </summary>
		public offlineobject() {}
		#endregion
		#region public functions
		//Overrides DataObject.SetMaxnumKey
		public override void SetMaxnumKey(string dataSourceName){}
		
		/// <summary>
		/// Returns false for every instance. With the empty SetMaxnumKey override above, no number
		/// is drawn for objectnum or any other column.
		/// </summary>
		public override Boolean UseNonStandardKeyGeneration
		{ 
			get { return false; }
		}
		//End public functions
		#endregion
	}
}
