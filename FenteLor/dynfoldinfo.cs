using System;
using Meldanix.Diagnostics;
using Meldanix.Data;
using Meldanix.ADCU;

namespace FenteLor
{
		/// <summary>
		/// Represents the dynfoldinfo table
		/// </summary>
		[Serializable()]
		public sealed class dynfoldinfo : DataObject
		{
				private long _keytypenum;
				private long _itemtypenum;
				private long _foldertypenum;
				private long _keytypesetflags;
				private long _dynfoldflags;
				private long _keysetnum;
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
				///  A strongly typed accessor for the field dynfoldinfo.keytypenum
				/// Do not set a value for this field if column is an identity column, primary key set to auto increment, or a timestamp
				///
				/// </summary>
				public long keytypenum
				{
					get { return _keytypenum; }
					set { setFieldIfDifferent(ref _keytypenum, value, "keytypenum"); }
				}
				/// <summary>
				///  A strongly typed accessor for the field dynfoldinfo.itemtypenum
				/// Do not set a value for this field if column is an identity column, primary key set to auto increment, or a timestamp
				///
				/// </summary>
				public long itemtypenum
				{
					get { return _itemtypenum; }
					set { setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum"); }
				}
				/// <summary>
				///  A strongly typed accessor for the field dynfoldinfo.foldertypenum
				/// Do not set a value for this field if column is an identity column, primary key set to auto increment, or a timestamp
				///
				/// </summary>
				public long foldertypenum
				{
					get { return _foldertypenum; }
					set { setFieldIfDifferent(ref _foldertypenum, value, "foldertypenum"); }
				}
				/// <summary>
				///  A strongly typed accessor for the field dynfoldinfo.keytypesetflags
				/// Do not set a value for this field if column is an identity column, primary key set to auto increment, or a timestamp
				///
				/// </summary>
				public long keytypesetflags
				{
					get { return _keytypesetflags; }
					set { setFieldIfDifferent(ref _keytypesetflags, value, "keytypesetflags"); }
				}
				/// <summary>
				///  A strongly typed accessor for the field dynfoldinfo.dynfoldflags
				/// Do not set a value for this field if column is an identity column, primary key set to auto increment, or a timestamp
				///
				/// </summary>
				public long dynfoldflags
				{
					get { return _dynfoldflags; }
					set { setFieldIfDifferent(ref _dynfoldflags, value, "dynfoldflags"); }
				}
				/// <summary>
				///  A strongly typed accessor for the field dynfoldinfo.keysetnum
				/// Do not set a value for this field if column is an identity column, primary key set to auto increment, or a timestamp
				///
				/// </summary>
				public long keysetnum
				{
					get { return _keysetnum; }
					set { setFieldIfDifferent(ref _keysetnum, value, "keysetnum"); }
				}
				/// <summary>
				///  A strongly typed accessor for the field dynfoldinfo.seqnum
				/// Do not set a value for this field if column is an identity column, primary key set to auto increment, or a timestamp
				///
				/// </summary>
				public long seqnum
				{
					get { return _seqnum; }
					set { setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
				}

				/// <summary>
				/// Constructor for a new dynfoldinfo instance.
				///

				/// </summary>
				public dynfoldinfo()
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
								_tableName = typeof( dynfoldinfo ).Name;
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
                    /// These columns read _tableDef, so they depend on the outer class's static
                    /// initializer having run first; keep _tableDef declared as a static field
                    /// initializer.
                    /// </summary>
                    public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.KEYTYPENUM, _tableDef);
                    public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ITEMTYPENUM, _tableDef);
                    public static readonly IntegerColumn FOLDERTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FOLDERTYPENUM, _tableDef);
                    public static readonly IntegerColumn KEYTYPESETFLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.KEYTYPESETFLAGS, _tableDef);
                    public static readonly IntegerColumn DYNFOLDFLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DYNFOLDFLAGS, _tableDef);
                    public static readonly IntegerColumn KEYSETNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.KEYSETNUM, _tableDef);
                    public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEQNUM, _tableDef);

                    /// <summary>
                    /// Order here follows the column definitions; keep both lists in step when
                    /// adding or removing a column.
                    /// </summary>
                    public static readonly AllColumns All = DatabaseColumn.Create(
                         KEYTYPENUM,
                         ITEMTYPENUM,
                         FOLDERTYPENUM,
                         KEYTYPESETFLAGS,
                         DYNFOLDFLAGS,
                         KEYSETNUM,
                         SEQNUM
                    );
}
                
				/// <summary>
				/// Every persisted field must be mapped here by ref, or it is neither loaded nor
				/// saved even though it has a column definition.
				/// </summary>
				protected override void InitializeColumns(DatabaseColumnBuilder builder)
				{
						builder.SetMapAction((IDataObjectMapper objectMapper) =>
						{
								objectMapper.MapColumn(ref this._keytypenum, Columns.KEYTYPENUM);
								objectMapper.MapColumn(ref this._itemtypenum, Columns.ITEMTYPENUM);
								objectMapper.MapColumn(ref this._foldertypenum, Columns.FOLDERTYPENUM);
								objectMapper.MapColumn(ref this._keytypesetflags, Columns.KEYTYPESETFLAGS);
								objectMapper.MapColumn(ref this._dynfoldflags, Columns.DYNFOLDFLAGS);
								objectMapper.MapColumn(ref this._keysetnum, Columns.KEYSETNUM);
								objectMapper.MapColumn(ref this._seqnum, Columns.SEQNUM);
						});
				}

				/// <summary>
				/// Left empty because no column in this table has a nonzero MaxNumKey, so no legacy
				/// key is issued for this table.
				/// </summary>
				public override void SetMaxnumKey(string dataSourceName)
				{
				}

				public override bool UseNonStandardKeyGeneration { get { return  false; } }
				public static class ColumnNames
                {
                        public const string KEYTYPENUM = "keytypenum";
                        public const string ITEMTYPENUM = "itemtypenum";
                        public const string FOLDERTYPENUM = "foldertypenum";
                        public const string KEYTYPESETFLAGS = "keytypesetflags";
                        public const string DYNFOLDFLAGS = "dynfoldflags";
                        public const string KEYSETNUM = "keysetnum";
                        public const string SEQNUM = "seqnum";
                }
				/// <summary>
				/// The primary key is the three columns marked IsPrimary: keytypenum, itemtypenum
				/// and foldertypenum together; a row is unique only by all three.
				/// </summary>
				internal static TableDefinition initTableDef()
				{
						var _columns = new ColumnDefinition[] {
											          
																new ColumnDefinition( "keytypenum", DataType.Integer )
										{
												Property = "_keytypenum",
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
																new ColumnDefinition( "foldertypenum", DataType.Integer )
										{
												Property = "_foldertypenum",
												IsPrimary = true,
												IsIdentity = false,
												MaxNumKey = 0
										}
		,			          
																new ColumnDefinition( "keytypesetflags", DataType.Integer )
										{
												Property = "_keytypesetflags",
												IsPrimary = false,
												IsIdentity = false,
												MaxNumKey = 0
										}
		,			          
																new ColumnDefinition( "dynfoldflags", DataType.Integer )
										{
												Property = "_dynfoldflags",
												IsPrimary = false,
												IsIdentity = false,
												MaxNumKey = 0
										}
		,			          
																new ColumnDefinition( "keysetnum", DataType.Integer )
										{
												Property = "_keysetnum",
												IsPrimary = false,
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



		// Indexes refer to columns by array position: [2] is foldertypenum and [1] is itemtypenum,
		// so reordering the column array silently changes this index.
		var _indexes = new IndexDefinition[] { new IndexDefinition( "dynfoldinfo1", new[]  { _columns[2],_columns[1] }, DbSpace.Data)};

		// The table name passed here must match the class name, since TableName is taken from
		// typeof(dynfoldinfo).Name.
		return new TableDefinition("dynfoldinfo", _columns, _indexes, DbSpace.Data, typeof(dynfoldinfo), "dranerel");
}
}
}//namespace FenteLor
