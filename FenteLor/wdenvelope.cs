/*
 * Maps rows of the wdenvelope table in the dranerel schema to objects with two 64-bit columns,
 * envelopenum and itemtypenum. The shared static TableDefinition backs GetTableDefinition and
 * Columns, InitializeColumns binds the two fields, and the setters go through setFieldIfDifferent.
 * No column is a primary key and SetMaxnumKey is empty, so callers set both values themselves.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// wdenvelope class wraps wdenvelope table in the Meldanix Software database
	/// </summary>
	[Serializable()]
	public sealed class wdenvelope : DataObject
	{
		/// <summary>
		/// Returns a static <see cref="TableDefinition"/> for this table.
		/// </summary>
		#region GetTableDefinition
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		
		#endregion

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#region variables
		private Int64 _envelopenum;
		private Int64 _itemtypenum;
		#endregion

		public Int64 envelopenum
		{
			get { return this._envelopenum; }
			set { this.setFieldIfDifferent(ref this._envelopenum, value, nameof(this.envelopenum)); }
		}
		public Int64 itemtypenum
		{
			get { return this._itemtypenum; }
			set { this.setFieldIfDifferent(ref this._itemtypenum, value, nameof(this.itemtypenum)); }
		}
		private static string _tableName;
		/// <summary>
		/// The name of the database table 
		/// </summary>
		public static string TableName
		{
			get
			{
				if(_tableName == null)
				{
					// Gives "wdenvelope", which matches the tableName literal in initTableDef only
					// while the class keeps the table's name.
					_tableName = typeof(wdenvelope).Name;
				}
				return _tableName;
				
			}
		}
		public static class Columns
		{
			public static readonly IntegerColumn ENVELOPENUM = DatabaseColumn.Create<IntegerColumn>("envelopenum", _tableDef);
			public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(
				ENVELOPENUM,
				ITEMTYPENUM);
		}
		public static class ColumnNames
		{				
				public const string ENVELOPENUM = "envelopenum";
				public const string ITEMTYPENUM = "itemtypenum";
		}			
		

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((objectMapper) =>
			{
				// Each field is bound by ref, so the mapper can set it without going through the
				// property.
				objectMapper.MapColumn(ref this._envelopenum, Columns.ENVELOPENUM);
				objectMapper.MapColumn(ref this._itemtypenum, Columns.ITEMTYPENUM);
			});
		}
		/// <summary>
		/// No-op: neither column is a primary key or has a MaxNumKey to draw from.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		        {
		        }
		        
		 /// <summary>
		 /// should return true if there are two much number keys per record
		 /// </summary>
		 public override bool UseNonStandardKeyGeneration { get { return false;}}	
			
		 internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[]
            {
                new ColumnDefinition("envelopenum", DataType.LONG)
                {
                    Property = "_envelopenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                                new ColumnDefinition("itemtypenum", DataType.LONG)
                {
                    Property = "_itemtypenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }
                            };
	        
	        // One non-unique index on envelopenum, chosen as columns[0], so duplicate envelopenum
	        // values are allowed.
	        IndexDefinition[] indices = new IndexDefinition[]
	        {
		        	new IndexDefinition("wdenvelope1", 
																                    new ColumnDefinition[] {columns[0]}, 
																                    DbSpace.IndexDBSpace)
	        };

            return new TableDefinition(
                tableName: "wdenvelope",
                columns: columns,
                indexes: indices,
                dbspace: DbSpace.TableDBSpace,
                dataObjectType: typeof(wdenvelope),
                schemaName: "dranerel");
        }
        public wdenvelope()
        {
        }
	}
}
