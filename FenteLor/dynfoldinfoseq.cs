using System;
using Meldanix.Diagnostics;
using Meldanix.Data;
using Meldanix.ADCU;

namespace FenteLor
{
		/// <summary>
		/// Represents the dynfoldinfoseq table
		/// </summary>
		[Serializable()]
		public sealed class dynfoldinfoseq : DataObject
		{
				private long _foldertypenum;
				private long _itemtypenum;
				private long _seqnum;
				private static string _tableName;

				/// <summary>
				/// Static fields are never serialized anyway, so this attribute does not change
				/// what a serialized row carries.
				/// </summary>
				[NonSerialized()]
				private static TableDefinition _tableDef = initTableDef();
				/// <summary>
				/// Override of DataObject.GetTableDefinition(). Not part of the public API.
				/// </summary>
				protected internal override TableDefinition GetTableDefinition()
				{
						return _tableDef;
				}

				/// <summary>
				///  A strongly typed accessor for the field dynfoldinfoseq.foldertypenum
				/// Do not set a value for this field if column is an identity column, primary key set to auto increment, or a timestamp
				///
				/// </summary>
				public long foldertypenum
				{
					get { return _foldertypenum; }
					set { setFieldIfDifferent(ref _foldertypenum, value, "foldertypenum"); }
				}
				/// <summary>
				///  A strongly typed accessor for the field dynfoldinfoseq.itemtypenum
				/// Do not set a value for this field if column is an identity column, primary key set to auto increment, or a timestamp
				///
				/// </summary>
				public long itemtypenum
				{
					get { return _itemtypenum; }
					set { setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum"); }
				}
				/// <summary>
				///  A strongly typed accessor for the field dynfoldinfoseq.seqnum
				/// Do not set a value for this field if column is an identity column, primary key set to auto increment, or a timestamp
				///
				/// </summary>
				public long seqnum
				{
					get { return _seqnum; }
					set { setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
				}

				/// <summary>
				/// Constructor for a new dynfoldinfoseq instance.
				///

				/// </summary>
				public dynfoldinfoseq()
				{
				}

				public static string TableName
				{
					get
					{
						// Lazy caching without a lock; a race can only assign the same type name
						// twice, which is harmless.
						if( _tableName == null )
						{
								_tableName = typeof( dynfoldinfoseq ).Name;
						}

						return _tableName;
					}
				}

				/// <summary>
				/// Utility class to provide strongly typed references to the table's columns.
				///
				/// </summary>
				public static class Columns
				{
                    /// <summary>
                    /// These columns read _tableDef, so the outer static initializer must have
                    /// produced it before this class is first used.
                    /// </summary>
                    public static readonly IntegerColumn FOLDERTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FOLDERTYPENUM, _tableDef);
                    public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ITEMTYPENUM, _tableDef);
                    public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEQNUM, _tableDef);

                    public static readonly AllColumns All = DatabaseColumn.Create(
                         FOLDERTYPENUM,
                         ITEMTYPENUM,
                         SEQNUM
                    );
}
                
				/// <summary>
				/// Every persisted field must be mapped here by ref, or it is neither loaded nor
				/// saved.
				/// </summary>
				protected override void InitializeColumns(DatabaseColumnBuilder builder)
				{
						builder.SetMapAction((IDataObjectMapper objectMapper) =>
						{
								objectMapper.MapColumn(ref this._foldertypenum, Columns.FOLDERTYPENUM);
								objectMapper.MapColumn(ref this._itemtypenum, Columns.ITEMTYPENUM);
								objectMapper.MapColumn(ref this._seqnum, Columns.SEQNUM);
						});
				}

				/// <summary>
				/// Left empty because no column here has a nonzero MaxNumKey, so no legacy key is
				/// issued.
				/// </summary>
				public override void SetMaxnumKey(string dataSourceName)
				{
				}

				public override bool UseNonStandardKeyGeneration { get { return  false; } }
				public static class ColumnNames
                {
                        public const string FOLDERTYPENUM = "foldertypenum";
                        public const string ITEMTYPENUM = "itemtypenum";
                        public const string SEQNUM = "seqnum";
                }
				/// <summary>
				/// The primary key is foldertypenum plus itemtypenum, so each pair holds at most
				/// one seqnum row.
				/// </summary>
				internal static TableDefinition initTableDef()
				{
						var _columns = new ColumnDefinition[] {
											          
																new ColumnDefinition( "foldertypenum", DataType.Integer )
										{
												Property = "_foldertypenum",
												IsPrimary = true,
												IsIdentity = false,
												MaxNumKey = 0
										}
		,			          
																new ColumnDefinition( "itemtypenum", DataType.Integer )
										{
												Property = "_itemtypenum",
												IsPrimary = true,
												IsIdentity = false,
												MaxNumKey = 0
										}
		,			          
																new ColumnDefinition( "seqnum", DataType.Integer )
										{
												Property = "_seqnum",
												IsPrimary = false,
												IsIdentity = false,
												MaxNumKey = 0
										}

			};
    
    

		// Positions [0] and [2] mean foldertypenum then seqnum; reordering the column array
		// changes which columns are indexed.
		var _indexes = new IndexDefinition[] { new IndexDefinition( "dynfoldinfoseq1", new[]  { _columns[0],_columns[2] }, DbSpace.Data)};

		return new TableDefinition("dynfoldinfoseq", _columns, _indexes, DbSpace.Data, typeof(dynfoldinfoseq), "dranerel");
}
}
}//namespace FenteLor
