/*
 * Maps rows of the usergdccategory table onto a DataObject, linking a usergroupnum to a
 * dccategorynum with a dccategoryprivs value. initTableDef builds the three-column definition
 * once, marking the first two columns primary so the pair forms the key, and the nested Columns
 * fields are created from that definition. InitializeColumns binds each backing field to its
 * column. No key is generated and no index is defined, so callers set both key parts before the
 * row is stored.
 */
using System;
using Meldanix.Data;
using FenteLor;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;
using Meldanix.ADCU;
using Microsoft.Extensions.Logging;

namespace FenteLor
{
	[Serializable]
	public sealed class usergdccategory : DataObject
	{
		#region "TableDef"
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		#endregion
		#region "Fields"
		private long _usergroupnum;
		
		/// <summary>
		/// Property for _usergroupnum with change tracking
		/// </summary>
		public long usergroupnum
		{
			get { return _usergroupnum;}
			// The name string must match the column name in initTableDef and ColumnNames for the
			// change to be recorded under the right column.
			set { setFieldIfDifferent(ref _usergroupnum, value, "usergroupnum");}
		}
		
		private long _dccategorynum;
		
		/// <summary>
		/// Property for _dccategorynum with change tracking
		/// </summary>
		public long dccategorynum
		{
			get { return _dccategorynum;}
			set { setFieldIfDifferent(ref _dccategorynum, value, "dccategorynum");}
		}
		
		private long _dccategoryprivs;
		
		/// <summary>
		/// Property for _dccategoryprivs with change tracking
		/// </summary>
		public long dccategoryprivs
		{
			get { return _dccategoryprivs;}
			set { setFieldIfDifferent(ref _dccategoryprivs, value, "dccategoryprivs");}
		}
		
		#endregion
		
		private static string _tableName;
		#region "Guarded Properties"
		public static string TableName
		{
			get
		{
			if (_tableName == null) _tableName = typeof(usergdccategory).Name;
			return _tableName;
		}	}
		#endregion
		#region "AbstractMethods"
		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				// The fields go to the mapper by reference in definition order, so any value it
				// writes bypasses setFieldIfDifferent.
				objectMapper.MapColumn( ref _usergroupnum, Columns.USERGROUPNUM );
				objectMapper.MapColumn( ref _dccategorynum, Columns.DCCATEGORYNUM );
				objectMapper.MapColumn( ref _dccategoryprivs, Columns.DCCATEGORYPRIVS );
			} );
		}
		/// <summary>
		/// Both key columns are plain values with MaxNumKey 0, so the caller must fill in
		/// usergroupnum and dccategorynum itself.
		/// </summary>
		public override void SetMaxnumKey( string dataSourceName )
		{
			// Nothing to generate on this table
		}
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] tableColumns = new ColumnDefinition[3];
			tableColumns[0] = new ColumnDefinition("usergroupnum", DataType.LONGINT);
			tableColumns[0].Property = "_usergroupnum";
			// Together with dccategorynum this forms a two-part key: group 7 with category 3 and
			// group 7 with category 4 are separate rows, while two rows for group 7 and category 3
			// collide.
			tableColumns[0].IsPrimary = true;
			tableColumns[0].IsIdentity = false;
			tableColumns[0].MaxNumKey = 0;
			tableColumns[1] = new ColumnDefinition("dccategorynum", DataType.LONGINT);
			tableColumns[1].Property = "_dccategorynum";
			tableColumns[1].IsPrimary = true;
			tableColumns[1].IsIdentity = false;
			tableColumns[1].MaxNumKey = 0;
			tableColumns[2] = new ColumnDefinition("dccategoryprivs", DataType.LONGINT);
			tableColumns[2].Property = "_dccategoryprivs";
			tableColumns[2].IsPrimary = false;
			tableColumns[2].IsIdentity = false;
			tableColumns[2].MaxNumKey = 0;


			// No index is declared, so the definition relies on the two primary columns alone.
			IndexDefinition[] tableIndexes = new IndexDefinition[0];

			return new TableDefinition("usergdccategory",tableColumns, tableIndexes, DbSpace.DATAA, typeof(usergdccategory),"dranerel");
		}
		#endregion
		
		
		public static class Columns
		{
			public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
			public static readonly IntegerColumn DCCATEGORYNUM = DatabaseColumn.Create<IntegerColumn>("dccategorynum", _tableDef);
			/// <summary>
			/// dccategoryprivs is kept as a single long; this class gives its value no further
			/// meaning.
			/// </summary>
			public static readonly IntegerColumn DCCATEGORYPRIVS = DatabaseColumn.Create<IntegerColumn>("dccategoryprivs", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create( new DatabaseColumn[] { USERGROUPNUM, DCCATEGORYNUM, DCCATEGORYPRIVS } );
		}

		public static class ColumnNames
		{
			public const string USERGROUPNUM = "usergroupnum";
			public const string DCCATEGORYNUM = "dccategorynum";
			public const string DCCATEGORYPRIVS = "dccategoryprivs";
		}
	}
}
