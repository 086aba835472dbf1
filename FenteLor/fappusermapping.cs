/*
 * Maps the fappusermapping table onto a DataObject. Each row links a fieldappid and a usernum,
 * both integers, to a text extusername. initTableDef creates the definition once when the class
 * initializes. The Columns wrappers and GetTableDefinition both use that definition, and
 * InitializeColumns ties each private field to its column by reference. Writes go through
 * setFieldIfDifferent. No key is generated, and the table has two single-column indexes.
 */
using System;
using System.Collections.Generic;

using Meldanix.Data;

namespace FenteLor
{
	[Serializable()]
	public sealed class fappusermapping : DataObject 
	{

		#region Public Static Members
		public static class Columns
		{
			/// <summary>
			/// Building these columns reads the outer _tableDef, so the table definition is created
			/// before the first column.
			/// </summary>
			public static readonly IntegerColumn FIELDAPPID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FIELDAPPID, _tableDef);
			public static readonly CharColumn EXTUSERNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.EXTUSERNAME, _tableDef);
			public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERNUM, _tableDef);
			/// <summary>
			/// Three columns, in the same order as initTableDef and the map action.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { FIELDAPPID,
			EXTUSERNAME,
			USERNUM });
		}

		public static class ColumnNames
		{
			public const string FIELDAPPID = "fieldappid";
			public const string EXTUSERNAME = "extusername";
			public const string USERNUM = "usernum";

		}
		#endregion

		#region Private Static Members
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		private static string _tableName = null;
		#endregion

		#region Private Members
		private long _fieldappid;
		/// <summary>
		/// Starts from the Common.Default string value, so an unassigned extusername is that value
		/// rather than null.
		/// </summary>
		private string _extusername = Common.Default.ONBASE_DEFAULT_STRING;
		private long _usernum;
		#endregion

		#region Protected Instance Methods
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		#endregion

		#region Public Properties

		public long fieldappid
		{
			get { return _fieldappid; }
			set { setFieldIfDifferent(ref _fieldappid, value, "fieldappid"); }
		}

		public string extusername
		{
			get { return _extusername; }
			set { setFieldIfDifferent(ref _extusername, value, "extusername"); }
		}

		public long usernum
		{
			get { return _usernum; }
			set { setFieldIfDifferent(ref _usernum, value, "usernum"); }
		}

		public static string TableName
		{
			get
			{
				// Cached on first read. The class name matches the "fappusermapping" table name in
				// initTableDef.
				if (_tableName == null)
				{
					_tableName = typeof(fappusermapping).Name;
				}
				return _tableName;
			}
		}
		#endregion
		#region Constructors
		public fappusermapping()
		{
		}
		#endregion
		#region ProtectedVirtualMembers

		/// <summary>
		/// Each MapColumn call passes its field by ref, so the mapper works on the private fields
		/// themselves.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _fieldappid, Columns.FIELDAPPID);
				objectMapper.MapColumn(ref _extusername, Columns.EXTUSERNAME);
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
			});
		}

		/// <summary>
		/// Left empty because no column here carries a MaxNumKey.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}
		#endregion
		#region Internal Static Members
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columns = new ColumnDefinition[]
			{
				new ColumnDefinition("fieldappid", DataType.Integer)
				{
					Property = "_fieldappid"
					,IsPrimary = false
					,IsIdentity = false
					,MaxNumKey = 0
				}
				,new ColumnDefinition("extusername", DataType.Char, 100)
				{
					Property = "_extusername"
					,IsPrimary = false
					,IsIdentity = false
					,MaxNumKey = 0
				}
				,new ColumnDefinition("usernum", DataType.Integer)
				{
					Property = "_usernum"
					,IsPrimary = false
					,IsIdentity = false
					,MaxNumKey = 0
				}
			};

			// fappusermapping1 indexes columns[0] (fieldappid) and fappusermapping2 indexes
			// columns[2] (usernum), so lookups can start from either number. Both refer to array
			// positions, so the column order must not change without updating them.
			IndexDefinition[] indices = new IndexDefinition[]
			{
				new IndexDefinition("fappusermapping1", new ColumnDefinition[] { columns[0] }, DbSpace.TwoKSys)
				,new IndexDefinition("fappusermapping2", new ColumnDefinition[] { columns[2] }, DbSpace.TwoKSys)
			};
			return new TableDefinition("fappusermapping", columns, indices, DbSpace.TwoKSys, typeof(fappusermapping), "dranerel");
		}

		#endregion

	}
}
