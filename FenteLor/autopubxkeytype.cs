/*
 * Maps the autopubxkeytype table, which pairs an autopub order number with a keytype number; the
 * two together are the primary key. A static TableDefinition from initTableDef, placed in the
 * TemplateData space, describes both integer columns and an index on the order number.
 * GetTableDefinition, Columns and the InitializeColumns delegate all use that one instance.
 * SetMaxnumKey does nothing, so neither number is generated here and both come from the caller.
 */
using System;

using FenteLor.Common;

using Meldanix.Data;
namespace FenteLor {
	[Serializable]
	public sealed class autopubxkeytype : DataObject {
#region Protected

		/// <summary>
		/// initTableDef runs before any Columns field is created, since each Columns initializer
		/// reads this field.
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

		private long _keytypenum;
		/// <summary>
		/// (key) Keytype cross-ref autopublish order number
		/// </summary>
		public long keytypenum {
			get { return _keytypenum; }
			set { this.setFieldIfDifferent( ref _keytypenum, value, "keytypenum" ); }
		}

#endregion

#region Table Names

		private static string _tableName;
		public static string TableName {
			get {
				if ( _tableName == null )
				{
					// Yields "autopubxkeytype", the same string that initTableDef passes as the
					// table name.
					_tableName = typeof( autopubxkeytype ).Name;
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
				objectMapper.MapColumn( ref _keytypenum, Columns.KEYTYPENUM );
			} );
		}

		/// <summary>
		/// No key is generated for this table; every MaxNumKey in initTableDef is 0.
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
			
			cols[1] = new ColumnDefinition( "keytypenum", DataType.Integer );
			cols[1].Property = "_keytypenum";
			// With both columns primary, one order number can be linked to several keytypes, one
			// row each.
			cols[1].IsPrimary = true;
			cols[1].IsIdentity = false;
			cols[1].MaxNumKey = 0;
		


			IndexDefinition[] indexes = new IndexDefinition[1];
			
			// Indexes only the order number. The index and the table both use TemplateData.
			indexes[0] = new IndexDefinition( "autopubxkeytype1", new ColumnDefinition[] { cols[0] }, DbSpace.TemplateData );
			
			return new TableDefinition("autopubxkeytype", cols, indexes, DbSpace.TemplateData, typeof ( autopubxkeytype ), "dranerel");
			
		}

		public autopubxkeytype() { }
		public static class Columns {
		    public static readonly IntegerColumn AUTOPUBORDERNUM = DatabaseColumn.Create<IntegerColumn>("autopubordernum", _tableDef);
		    public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
		    public static readonly AllColumns All = DatabaseColumn.Create(AUTOPUBORDERNUM, KEYTYPENUM);
		}

		public static class ColumnNames {
			public const string AUTOPUBORDERNUM = "autopubordernum";
			public const string KEYTYPENUM = "keytypenum";
		}

	}
}
