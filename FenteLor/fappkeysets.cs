/*
 * Maps the fappkeysets table onto a DataObject. Its four integer columns, fieldappid, keysetnum,
 * dispkeytypenum and querykeytypenum, are held in long fields. The table definition is created
 * once, in static initialization, by initTableDef. Both the Columns wrappers and
 * GetTableDefinition reuse it. InitializeColumns registers a map action that links each field to
 * its column by reference, and the property setters send writes through setFieldIfDifferent. No
 * key is generated because every column has IsPrimary false and MaxNumKey 0.
 */
using System;
using System.Collections.Generic;

using Meldanix.Data;

namespace FenteLor
{
	[Serializable()]
	public sealed class fappkeysets : DataObject 
	{

		#region Public Static Members
		public static class Columns
		{
			/// <summary>
			/// Creating these columns reads _tableDef, which forces fappkeysets to finish its
			/// static initialization first. The table definition therefore exists before any column
			/// is built.
			/// </summary>
			public static readonly IntegerColumn FIELDAPPID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FIELDAPPID, _tableDef);
			public static readonly IntegerColumn KEYSETNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.KEYSETNUM, _tableDef);
			public static readonly IntegerColumn DISPKEYTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DISPKEYTYPENUM, _tableDef);
			public static readonly IntegerColumn QUERYKEYTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.QUERYKEYTYPENUM, _tableDef);
			/// <summary>
			/// Keep this order aligned with the ColumnDefinition array in initTableDef and with the
			/// MapColumn calls, so that all three list the columns the same way.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { FIELDAPPID,
			KEYSETNUM,
			DISPKEYTYPENUM,
			QUERYKEYTYPENUM });
		}

		public static class ColumnNames
		{
			public const string FIELDAPPID = "fieldappid";
			public const string KEYSETNUM = "keysetnum";
			public const string DISPKEYTYPENUM = "dispkeytypenum";
			public const string QUERYKEYTYPENUM = "querykeytypenum";

		}
		#endregion

		#region Private Static Members
		/// <summary>
		/// Static and computed once, so every call to GetTableDefinition hands back this same
		/// instance.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		private static string _tableName = null;
		#endregion

		#region Private Members
		private long _fieldappid;
		private long _keysetnum;
		private long _dispkeytypenum;
		private long _querykeytypenum;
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

		public long keysetnum
		{
			get { return _keysetnum; }
			// Goes through setFieldIfDifferent with the column name instead of writing _keysetnum
			// directly.
			set { setFieldIfDifferent(ref _keysetnum, value, "keysetnum"); }
		}

		public long dispkeytypenum
		{
			get { return _dispkeytypenum; }
			set { setFieldIfDifferent(ref _dispkeytypenum, value, "dispkeytypenum"); }
		}

		public long querykeytypenum
		{
			get { return _querykeytypenum; }
			set { setFieldIfDifferent(ref _querykeytypenum, value, "querykeytypenum"); }
		}

		public static string TableName
		{
			get
			{
				// Cached on first access. typeof(fappkeysets).Name yields "fappkeysets", the same
				// string passed as the table name in initTableDef.
				if (_tableName == null)
				{
					_tableName = typeof(fappkeysets).Name;
				}
				return _tableName;
			}
		}
		#endregion
		#region Constructors
		public fappkeysets()
		{
		}
		#endregion
		#region ProtectedVirtualMembers

		/// <summary>
		/// The lambda is handed to the builder rather than run here. When it runs, each ref
		/// argument points the mapper at one private field.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _fieldappid, Columns.FIELDAPPID);
				objectMapper.MapColumn(ref _keysetnum, Columns.KEYSETNUM);
				objectMapper.MapColumn(ref _dispkeytypenum, Columns.DISPKEYTYPENUM);
				objectMapper.MapColumn(ref _querykeytypenum, Columns.QUERYKEYTYPENUM);
			});
		}

		/// <summary>
		/// Nothing to do here, because no column in this table carries a MaxNumKey.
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
				,new ColumnDefinition("keysetnum", DataType.Integer)
				{
					Property = "_keysetnum"
					,IsPrimary = false
					,IsIdentity = false
					,MaxNumKey = 0
				}
				,new ColumnDefinition("dispkeytypenum", DataType.Integer)
				{
					Property = "_dispkeytypenum"
					,IsPrimary = false
					,IsIdentity = false
					,MaxNumKey = 0
				}
				,new ColumnDefinition("querykeytypenum", DataType.Integer)
				{
					Property = "_querykeytypenum"
					,IsPrimary = false
					,IsIdentity = false
					,MaxNumKey = 0
				}
			};

			// Index fappkeysets1 is on columns[0], fieldappid. The reference is by array position,
			// so inserting a column ahead of it would change the indexed column.
			IndexDefinition[] indices = new IndexDefinition[]
			{
				new IndexDefinition("fappkeysets1", new ColumnDefinition[] { columns[0] }, DbSpace.TwoKSys)
			};
			return new TableDefinition("fappkeysets", columns, indices, DbSpace.TwoKSys, typeof(fappkeysets), "dranerel");
		}

		#endregion

	}
}
