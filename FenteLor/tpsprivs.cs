/*
 * Describes one row of the tpsprivs table, pairing a usergroupnum with a userprivilege0 value, and
 * moves both between the database and code. initTableDef builds the static _tableDef once, and
 * Columns and ColumnNames expose the two columns. The map action binds the two backing fields to
 * them in definition order. There is no primary key and SetMaxnumKey is empty, so both values come
 * from the caller or from loaded rows.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// C# source code representing a table.
	/// </summary>
	[Serializable]
	public sealed class tpsprivs : DataObject
	{
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columnDefs = new ColumnDefinition[2];
			columnDefs[0] = new ColumnDefinition("usergroupnum", DataType.INTEGER);
			columnDefs[0].Property = "_usergroupnum";
			columnDefs[0].IsPrimary = false;
			columnDefs[0].IsIdentity = false;
			columnDefs[0].MaxNumKey = 0;
			columnDefs[1] = new ColumnDefinition("userprivilege0", DataType.INTEGER);
			columnDefs[1].Property = "_userprivilege0";
			columnDefs[1].IsPrimary = false;
			columnDefs[1].IsIdentity = false;
			columnDefs[1].MaxNumKey = 0;
			// The only index covers usergroupnum, and IsUnique is never set on it. Both the index
			// and the table go to DbSpace.PRIMARY rather than DbSpace.DEFAULT.
			IndexDefinition[] indexDefs = new IndexDefinition[1];
			indexDefs[0] = new IndexDefinition("tpsprivs1", new ColumnDefinition[] {columnDefs[0]}, DbSpace.PRIMARY);
			return new TableDefinition("tpsprivs", columnDefs, indexDefs, DbSpace.PRIMARY, typeof(tpsprivs), "dranerel");
		}
		
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
		
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		
		private long _usergroupnum;
		public long usergroupnum
		{
			get { return this._usergroupnum; }
			set { setFieldIfDifferent<long>(ref this._usergroupnum, value, "usergroupnum"); }
		}
		
		private long _userprivilege0;
		public long userprivilege0
		{
			get { return this._userprivilege0; }
			set { setFieldIfDifferent<long>(ref this._userprivilege0, value, "userprivilege0"); }
		}
		
		private static string _tableName;
		/// <summary>
		/// Caches typeof(tpsprivs).Name on first read; it matches the table name given to
		/// TableDefinition.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(tpsprivs).Name;
				}
				
				return _tableName;
			}
		}

		/// <summary>
		/// Reading either column first runs the outer static initializer, so _tableDef is ready for
		/// DatabaseColumn.Create.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
			public static readonly IntegerColumn USERPRIVILEGE0 = DatabaseColumn.Create<IntegerColumn>("userprivilege0", _tableDef);
	
			// The AllColumns object represents all the columns on this data object.
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {USERGROUPNUM
									,USERPRIVILEGE0});
		}

		public static class ColumnNames
		{
			public const string USERGROUPNUM = "usergroupnum";
			public const string USERPRIVILEGE0 = "userprivilege0";
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
				objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
				objectMapper.MapColumn(ref _userprivilege0, Columns.USERPRIVILEGE0);
			});
		}

		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}
	}
}
