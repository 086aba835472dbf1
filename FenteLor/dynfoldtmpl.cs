using System;
using Meldanix.Diagnostics;
using FenteLor.Common;
using Meldanix.Data;
using Meldanix.ADCU;

namespace FenteLor
{
		/// <summary>
		/// Represents the dynfoldtmpl table
		/// </summary>
		[Serializable()]
		public sealed class dynfoldtmpl : DataObject
		{
				private long _seqnum;
				private long _foldertypenum;
				private long _itemtypenum;
				/// <summary>
				/// New rows start with the shared default string rather than null, so an unset item
				/// name is still written as that default.
				/// </summary>
				private string _itemname = Default.ONBASE_DEFAULT_STRING;
				private long _flags;
				private long _templatenum;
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
				///  A strongly typed accessor for the field dynfoldtmpl.seqnum
				/// Do not set a value for this field if column is an identity column, primary key set to auto increment, or a timestamp
				///
				/// </summary>
				public long seqnum
				{
					get { return _seqnum; }
					set { setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
				}
				/// <summary>
				///  A strongly typed accessor for the field dynfoldtmpl.foldertypenum
				/// Do not set a value for this field if column is an identity column, primary key set to auto increment, or a timestamp
				///
				/// </summary>
				public long foldertypenum
				{
					get { return _foldertypenum; }
					set { setFieldIfDifferent(ref _foldertypenum, value, "foldertypenum"); }
				}
				/// <summary>
				///  A strongly typed accessor for the field dynfoldtmpl.itemtypenum
				/// Do not set a value for this field if column is an identity column, primary key set to auto increment, or a timestamp
				///
				/// </summary>
				public long itemtypenum
				{
					get { return _itemtypenum; }
					set { setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum"); }
				}
				/// <summary>
				///  A strongly typed accessor for the field dynfoldtmpl.itemname
				/// Do not set a value for this field if column is an identity column, primary key set to auto increment, or a timestamp
				///
				/// </summary>
				public string itemname
				{
					get { return _itemname; }
					set { setFieldIfDifferent(ref _itemname, value, "itemname"); }
				}
				/// <summary>
				///  A strongly typed accessor for the field dynfoldtmpl.flags
				/// Do not set a value for this field if column is an identity column, primary key set to auto increment, or a timestamp
				///
				/// </summary>
				public long flags
				{
					get { return _flags; }
					set { setFieldIfDifferent(ref _flags, value, "flags"); }
				}
				/// <summary>
				///  A strongly typed accessor for the field dynfoldtmpl.templatenum
				/// Do not set a value for this field if column is an identity column, primary key set to auto increment, or a timestamp
				///
				/// </summary>
				public long templatenum
				{
					get { return _templatenum; }
					set { setFieldIfDifferent(ref _templatenum, value, "templatenum"); }
				}

				/// <summary>
				/// Constructor for a new dynfoldtmpl instance.
				///

				/// </summary>
				public dynfoldtmpl()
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
								_tableName = typeof( dynfoldtmpl ).Name;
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
                    public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEQNUM, _tableDef);
                    public static readonly IntegerColumn FOLDERTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FOLDERTYPENUM, _tableDef);
                    public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ITEMTYPENUM, _tableDef);
                    public static readonly CharColumn ITEMNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.ITEMNAME, _tableDef);
                    public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
                    public static readonly IntegerColumn TEMPLATENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.TEMPLATENUM, _tableDef);

                    public static readonly AllColumns All = DatabaseColumn.Create(
                         SEQNUM,
                         FOLDERTYPENUM,
                         ITEMTYPENUM,
                         ITEMNAME,
                         FLAGS,
                         TEMPLATENUM
                    );
}
                
				protected override void InitializeColumns(DatabaseColumnBuilder builder)
				{
						// Every persisted field must be mapped here by ref, or it is neither
						// loaded nor saved.
						builder.SetMapAction((IDataObjectMapper objectMapper) =>
						{
								objectMapper.MapColumn(ref this._seqnum, Columns.SEQNUM);
								objectMapper.MapColumn(ref this._foldertypenum, Columns.FOLDERTYPENUM);
								objectMapper.MapColumn(ref this._itemtypenum, Columns.ITEMTYPENUM);
								objectMapper.MapColumn(ref this._itemname, Columns.ITEMNAME);
								objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
								objectMapper.MapColumn(ref this._templatenum, Columns.TEMPLATENUM);
						});
				}

				/// <summary>
				/// Left empty: templatenum here has MaxNumKey 0, so it is set by the caller and
				/// only dynfoldtemplate issues new template keys.
				/// </summary>
				public override void SetMaxnumKey(string dataSourceName)
				{
				}

				public override bool UseNonStandardKeyGeneration { get { return  false; } }
				public static class ColumnNames
                {
                        public const string SEQNUM = "seqnum";
                        public const string FOLDERTYPENUM = "foldertypenum";
                        public const string ITEMTYPENUM = "itemtypenum";
                        public const string ITEMNAME = "itemname";
                        public const string FLAGS = "flags";
                        public const string TEMPLATENUM = "templatenum";
                }
				/// <summary>
				/// The primary key is seqnum plus foldertypenum; templatenum is an ordinary column,
				/// so one item row can exist for only one template per pair.
				/// </summary>
				internal static TableDefinition initTableDef()
				{
						var _columns = new ColumnDefinition[] {
											          
																new ColumnDefinition( "seqnum", DataType.Integer )
										{
												Property = "_seqnum",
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
																new ColumnDefinition( "itemtypenum", DataType.Integer )
										{
												Property = "_itemtypenum",
												IsPrimary = false,
												IsIdentity = false,
												MaxNumKey = 0
										}
		,			          
																new ColumnDefinition( "itemname", DataType.Char, 255  )
										{
												Property = "_itemname",
												IsPrimary = false,
												IsIdentity = false,
												MaxNumKey = 0
										}
		,			          
																new ColumnDefinition( "flags", DataType.Integer )
										{
												Property = "_flags",
												IsPrimary = false,
												IsIdentity = false,
												MaxNumKey = 0
										}
		,			          
																new ColumnDefinition( "templatenum", DataType.Integer )
										{
												Property = "_templatenum",
												IsPrimary = false,
												IsIdentity = false,
												MaxNumKey = 0
										}

			};



		// Positions [1] and [0] mean foldertypenum then seqnum, the reverse of the key's declared
		// order; reordering the column array changes this index.
		var _indexes = new IndexDefinition[] { new IndexDefinition( "dynfoldtmpl1", new[]  { _columns[1],_columns[0] }, DbSpace.Data)};

		// The table name passed here must match the class name, since TableName is taken from
		// typeof(dynfoldtmpl).Name.
		return new TableDefinition("dynfoldtmpl", _columns, _indexes, DbSpace.Data, typeof(dynfoldtmpl), "dranerel");
}
}
}//namespace FenteLor
