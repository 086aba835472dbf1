/*
 * Maps the autopubxdoctype table, which pairs an autopub order number with an item type number;
 * the two columns together form the primary key. initTableDef builds the static two-column
 * TableDefinition in the DynamicRendering space, with an index on the order number. The Columns
 * fields and the mapping delegate in InitializeColumns both bind to that definition. SetMaxnumKey
 * is empty, so no key is generated and both numbers come only from the caller.
 */
using System;

using FenteLor.Common;

using Meldanix.Data;
namespace FenteLor {
	[Serializable]
	public sealed class autopubxdoctype : DataObject {
#region Protected

		/// <summary>
		/// Shared by all instances. It is set before Columns is first used, since the static
		/// initializers in Columns read it.
		/// </summary>
		[NonSerialized] private static TableDefinition _tableDef = initTableDef();

	    protected internal override TableDefinition GetTableDefinition()
	    {
	        return _tableDef;
	    }

#endregion

#region Public

#region Columns

		private long _autopubordernum;
		/// <summary>
		/// (key) Primary key, the row number/Autopub ordernum of the Autopub Ordering
		/// </summary>
		public long autopubordernum {
			get { return _autopubordernum; }
			set { this.setFieldIfDifferent( ref _autopubordernum, value, "autopubordernum" ); }
		}

		private long _itemtypenum;
		/// <summary>
		/// (key) Document type cross-ref autopublish order number
		/// </summary>
		public long itemtypenum {
			get { return _itemtypenum; }
			set { this.setFieldIfDifferent( ref _itemtypenum, value, "itemtypenum" ); }
		}

#endregion

#region Table Names

		private static string _tableName;
		public static string TableName {
			get {
				if ( _tableName == null )
				{
					_tableName = typeof( autopubxdoctype ).Name;
				}
				return _tableName;
			}
		}

#endregion

#endregion

		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			builder.SetMapAction( delegate( IDataObjectMapper objectMapper )
			{
				objectMapper.MapColumn( ref _autopubordernum, Columns.AUTOPUBORDERNUM );
				objectMapper.MapColumn( ref _itemtypenum, Columns.ITEMTYPENUM );
			} );
		}

		/// <summary>
		/// Left empty: neither key column is filled in here, and every MaxNumKey below is 0.
		/// </summary>
		public override void SetMaxnumKey( string dataSourceName )
		{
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
			ColumnDefinition[] cols = new ColumnDefinition[2];
			
			cols[0] = new ColumnDefinition( "autopubordernum", DataType.Integer );
			cols[0].Property = "_autopubordernum";
			cols[0].IsPrimary = true;
			cols[0].IsIdentity = false;
			cols[0].MaxNumKey = 0;
			
			cols[1] = new ColumnDefinition( "itemtypenum", DataType.Integer );
			cols[1].Property = "_itemtypenum";
			// Both columns are flagged primary, so a row is identified by the pair. The same order
			// number can appear with many item types.
			cols[1].IsPrimary = true;
			cols[1].IsIdentity = false;
			cols[1].MaxNumKey = 0;
		


			IndexDefinition[] indexes = new IndexDefinition[1];
			
			// The index covers only autopubordernum, the first half of the key.
			indexes[0] = new IndexDefinition( "autopubxdoctype1", new ColumnDefinition[] { cols[0] }, DbSpace.DynamicRendering );
			
			return new TableDefinition("autopubxdoctype", cols, indexes, DbSpace.DynamicRendering, typeof ( autopubxdoctype ), "dranerel");
			
		}

		public autopubxdoctype() { }
		public static class Columns {
		    public static readonly IntegerColumn AUTOPUBORDERNUM = DatabaseColumn.Create<IntegerColumn>("autopubordernum", _tableDef);
		    public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
		    /// <summary>
		    /// All lists the columns in the same order as cols and the mapping delegate.
		    /// </summary>
		    public static readonly AllColumns All = DatabaseColumn.Create(AUTOPUBORDERNUM, ITEMTYPENUM);
		}

		public static class ColumnNames {
			public const string AUTOPUBORDERNUM = "autopubordernum";
			public const string ITEMTYPENUM = "itemtypenum";
		}

	}
}
