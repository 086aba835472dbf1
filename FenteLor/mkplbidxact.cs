/*
 * Represents one row of the mkplbidxact table, which pairs a mkplbidnum value with a mkplactnum
 * value. The two long fields are exposed through properties that write via setFieldIfDifferent,
 * and the map action binds them to their columns. The static TableDefinition declares no primary
 * key, and its unique index covers both columns, so each pair can appear only once.
 */
using System;

using Meldanix.Data;
using Meldanix.ADCU;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;
using FenteLor;

namespace FenteLor
{
	[Serializable]
	public sealed class mkplbidxact : Meldanix.Data.DataObject
	{

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#region Fields

		private long _mkplbidnum;
		private long _mkplactnum;
		#endregion

		#region Constructors

		public mkplbidxact( ) : base( )
		{
		}
		#endregion

		#region Methods

		public long mkplbidnum
		{
			get
			{
				return this._mkplbidnum;
			}
			set
			{
				setFieldIfDifferent(ref _mkplbidnum, value, "mkplbidnum");
			}
		}
		public long mkplactnum
		{
			get
			{
				return this._mkplactnum;
			}
			set
			{
				setFieldIfDifferent(ref _mkplactnum, value, "mkplactnum");
			}
		}

		/// <summary>
		/// Caches the type name on first read; it matches the "mkplbidxact" table name only while
		/// the class keeps that name.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
					_tableName = typeof( mkplbidxact ).Name;
				return _tableName;
			}
		}
		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			builder.SetMapAction( delegate( IDataObjectMapper objectMapper )
			{
				objectMapper.MapColumn(ref _mkplbidnum, Columns.MKPLBIDNUM);
				objectMapper.MapColumn(ref _mkplactnum, Columns.MKPLACTNUM);
			} );
		}
		/// <summary>
		/// Left empty, so neither column is generated here and both values come only from the
		/// caller.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
		public override bool UseNonStandardKeyGeneration { get { return false; } }

		#endregion

		#region Columns
		public static class Columns
		{
			/// <summary>
			/// Both entries are built against _tableDef, so the first access to Columns triggers
			/// initTableDef first.
			/// </summary>
			public static readonly IntegerColumn MKPLBIDNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MKPLBIDNUM, _tableDef);
			public static readonly IntegerColumn MKPLACTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MKPLACTNUM, _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
				MKPLBIDNUM, MKPLACTNUM });
		}
		#endregion

		#region Column Names
		public static class ColumnNames
		{
			public const string MKPLBIDNUM = "mkplbidnum";
			public const string MKPLACTNUM = "mkplactnum";
		}
		#endregion

		#region TableDefinition
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Unlike mkplbid, neither column is primary and both MaxNumKey values are 0, so the unique
		/// index over the pair is the only uniqueness rule. The column name mkplbidnum is the same
		/// as mkplbid's primary key column name.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition mkplbidnum = new ColumnDefinition("mkplbidnum", DataType.Integer);
				mkplbidnum.Property = "_mkplbidnum";
				mkplbidnum.IsPrimary = false;
				mkplbidnum.IsIdentity = false;
				mkplbidnum.MaxNumKey = 0;

			ColumnDefinition mkplactnum = new ColumnDefinition("mkplactnum", DataType.Integer);
				mkplactnum.Property = "_mkplactnum";
				mkplactnum.IsPrimary = false;
				mkplactnum.IsIdentity = false;
				mkplactnum.MaxNumKey = 0;

			ColumnDefinition[] columns = new ColumnDefinition[] { mkplbidnum, mkplactnum };


			// The index lists mkplbidnum first and mkplactnum second.
			IndexDefinition mkplbidxact1 = new IndexDefinition("mkplbidxact1", new ColumnDefinition[] { mkplbidnum, mkplactnum }, DbSpace.GeneralData);
				mkplbidxact1.IsUnique = true;

			IndexDefinition[] indexes = new IndexDefinition[] { mkplbidxact1 };


			return new TableDefinition("mkplbidxact", columns, indexes, DbSpace.GeneralData, typeof(mkplbidxact), "dranerel" );
		}
		#endregion

		private static string _tableName;
	}
}
