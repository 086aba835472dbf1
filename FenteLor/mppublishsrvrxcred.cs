/*
 * Maps a row of the mppublishsrvrxcred table, which pairs an mpcredential key with an
 * mppublishsrvr key, onto a serializable DataObject. The static definition built by initTableDef
 * is returned by GetTableDefinition and used by the Columns query objects. InitializeColumns binds
 * each backing field to its column by reference, so the mapper reads and writes the fields
 * directly.
 */
using System;
using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;
using FenteLor.Common;
namespace FenteLor
{
	[Serializable]
	public sealed class mppublishsrvrxcred : DataObject
	{
		/// <summary>
		/// Every instance returns the same static definition.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() { return _tableDef; }
		/// <summary>
		/// Definition for the mppublishsrvrxcred table
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef(); // Generated from Class

		private long _mpcredentialnum;			
		/// <summary>
		/// Required.  Link to mpcredential table that
		/// contains user credentials.
		/// </summary>
		public long mpcredentialnum
		{
			get { return _mpcredentialnum; }
			set { setFieldIfDifferent(ref _mpcredentialnum, value, "mpcredentialnum"); }
		}
		private long _mppublishsrvrnum;			
		/// <summary>
		/// Required.  Link to mppublishsrvr .
		/// </summary>
		public long mppublishsrvrnum
		{
			get { return _mppublishsrvrnum; }
			set { setFieldIfDifferent(ref _mppublishsrvrnum, value, "mppublishsrvrnum"); }
		}
		/// <summary>
		/// Filled lazily from the class name, which matches the table name passed in initTableDef.
		/// </summary>
		private static string _tableName;
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(mppublishsrvrxcred).Name;
				}

    			return _tableName;
			}
		}
		/// <summary>
		/// Adding a column means updating this map action, initTableDef, Columns and ColumnNames
		/// together.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _mpcredentialnum, Columns.MPCREDENTIALNUM);
				objectMapper.MapColumn(ref _mppublishsrvrnum, Columns.MPPUBLISHSRVRNUM);
			});
		}
		/// <summary>
		/// Left empty because this table has no primary key column, so there is no legacy key to
		/// generate.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}
		#region Generated Table Definition


		internal static TableDefinition initTableDef() // Generated
		{
			ColumnDefinition[] columns = new ColumnDefinition[]
				{
					new ColumnDefinition("mpcredentialnum", DataType.Integer){ Property = "_mpcredentialnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
					new ColumnDefinition("mppublishsrvrnum", DataType.Integer){ Property = "_mppublishsrvrnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}
				};

			// The only index covers mpcredentialnum (columns[0]) and is not marked unique, so it
			// does not stop repeated credential numbers.
			IndexDefinition[] indexes = new IndexDefinition[]
				{
					new IndexDefinition("mppublishsrvrxcred1", new ColumnDefinition[] { columns[0] }, DbSpace.DbSpace8){ },

				};

			return new TableDefinition("mppublishsrvrxcred", columns, indexes, DbSpace.DbSpace8, typeof(mppublishsrvrxcred), "dranerel");
		}
		#endregion //Generated Table Defintion
		/// <summary>
		/// Column instances.  Use to build queries.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Reads _tableDef, which must already be built before these column objects are
			/// created.
			/// </summary>
			public static readonly IntegerColumn MPCREDENTIALNUM = DatabaseColumn.Create<IntegerColumn>("mpcredentialnum", _tableDef);
			public static readonly IntegerColumn MPPUBLISHSRVRNUM = DatabaseColumn.Create<IntegerColumn>("mppublishsrvrnum", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(MPCREDENTIALNUM, MPPUBLISHSRVRNUM);
		} // Generated Columns

		/// <summary>
		/// Column Names.  Use to prevent hardcoding column names.
		/// </summary>
		public static class ColumnNames
		{
			public const string MPCREDENTIALNUM = "mpcredentialnum";
			public const string MPPUBLISHSRVRNUM = "mppublishsrvrnum";
		}// Generated ColumnNames
	}// End Generated class mppublishsrvrxcred
}
