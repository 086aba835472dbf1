using System;

using Meldanix.ADCU;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// <para type="table">Stores the CD label name and path to use for storage devices.</para>
	/// </summary>
	[Serializable]
	public sealed class autocdlabel 
		: DataObject
	{
	
		#region Properties
		
		private long _labelnum;
		private string _cdlabelname = Common.Default.ONBASE_DEFAULT_STRING;
		private string _cdlabelpath = Common.Default.ONBASE_DEFAULT_STRING;
		private long _labelflags;

		protected internal override TableDefinition GetTableDefinition()
			{ return _tableDef; }
	
			/// <summary>
			/// <para>the autocdlabel identifier. PK.</para>
			/// <para>See LegacyKeys.LabelNum</para>
			/// </summary>
			/// <value name="labelnum" parentid="_labelnum" />
			/// <value name="defaultColumnWidth" parentid="labelnum" />
			/// <value name="sqlType" parentid="Column.INTEGER.sqlType" />
			/// <value name="isPrimaryKey" parentid="Column.INTEGER.isPrimaryKey" />
			/// <value name="isNullable" parentid="Column.INTEGER.isNullable" />
			/// <value name="isUnique" parentid="Column.INTEGER.isUnique" />
			/// <value name="isAscii" parentid="Column.INTEGER.isAscii" />
			/// <value name="defaultValue" parentid="Column.INTEGER.defaultValue" />
			/// <value name="source" parentid="Column.INTEGER.source" />
			/// <value name="requirementSource" parentid="Column.INTEGER.requirementSource" />
			public long labelnum
			{
				get{ return _labelnum; }
				set{ setFieldIfDifferent<long>( ref _labelnum, value, ColumnNames.LABELNUM ); }
			}
	
			/// <summary>
			/// <para>Shares a constraint with autodiskgroup.autodcdlabelname.</para>
			/// </summary>
			/// <value name="isNullable" parentid="Column.CHARACTER.isNullable" />
			public string cdlabelname
			{
				get{ return _cdlabelname; }
				set{ setFieldIfDifferent<string>( ref _cdlabelname, value, ColumnNames.CDLABELNAME ); }
			}
	
			/// <summary>
			/// <para>Shares a constraint with autodiskgroup.autodalias5.</para>
			/// </summary>
			/// <value name="isNullable" parentid="Column.CHARACTER.isNullable" />
			public string cdlabelpath
			{
				get{ return _cdlabelpath; }
				set{ setFieldIfDifferent<string>( ref _cdlabelpath, value, ColumnNames.CDLABELPATH ); }
			}
	
			/// <summary>
			/// <para>Indicates additional attributes applied to this CD label. (see: aLabelFlags* in NCADhelper.) Note that this is written to the LABEL file during CD creation and is retained on tape labels in the first 4 bytes of OBLABEL.RSVD.</para>
			/// </summary>
			/// <value name="sqlType" parentid="Column.INTEGER.sqlType" />
			/// <value name="isPrimaryKey" parentid="Column.INTEGER.isPrimaryKey" />
			/// <value name="isNullable" parentid="Column.INTEGER.isNullable" />
			/// <value name="isUnique" parentid="Column.INTEGER.isUnique" />
			/// <value name="isAscii" parentid="Column.INTEGER.isAscii" />
			/// <value name="defaultValue" parentid="Column.INTEGER.defaultValue" />
			/// <value name="source" parentid="Column.INTEGER.source" />
			/// <value name="requirementSource" parentid="Column.INTEGER.requirementSource" />
			public long labelflags
			{
				get{ return _labelflags; }
				set{ setFieldIfDifferent<long>( ref _labelflags, value, ColumnNames.LABELFLAGS ); }
			}
	
			/// <summary>
			/// <para>the table name on which the data object is based.</para>
			/// </summary>
			public static string TableName
				{ get{ return _tableName ?? (_tableName = typeof(autocdlabel).Name); } }
			[NonSerialized]
			private static string _tableName = null;
		#endregion
	
			#region Column init
			protected override void InitializeColumns( DatabaseColumnBuilder builder )
			{
				builder.SetMapAction(
					( objectMapper ) =>
					{
						objectMapper.MapColumn( ref _labelnum, Columns.LABELNUM  );
						objectMapper.MapColumn( ref _cdlabelname, Columns.CDLABELNAME  );
						objectMapper.MapColumn( ref _cdlabelpath, Columns.CDLABELPATH  );
						objectMapper.MapColumn( ref _labelflags, Columns.LABELFLAGS  );
					}
				);
			}

            /// <summary>
            /// Optimistic concurrency key generation.
            /// </summary>
            /// <param name="dataSourceName">Known DataSource name</param>
            public override void SetMaxnumKey( string dataSourceName )
            {
                if ( labelnum == 0 )
                {
                        // Note: Uses legacy maxnum generation (done directly in the database)
                    labelnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.LabelNum);
                }
            }
            
            public override bool UseNonStandardKeyGeneration
            {
		        get { return false; } // No Maxnum generation for autocdlabel
            }

            #region Column Definitions
            internal static TableDefinition initTableDef()
            {
                    ColumnDefinition[] coldefs = new ColumnDefinition[]
                    {
                            new ColumnDefinition( ColumnNames.LABELNUM, DataType.Integer ){ Property = "_" + ColumnNames.LABELNUM , IsPrimary = true,  MaxNumKey = (int) LegacyKeys.LabelNum },
                            new ColumnDefinition( ColumnNames.CDLABELNAME, DataType.Char, 50 ){ Property = "_" + ColumnNames.CDLABELNAME , IsPrimary = false},
                            new ColumnDefinition( ColumnNames.CDLABELPATH, DataType.Char, 255 ){ Property = "_" + ColumnNames.CDLABELPATH , IsPrimary = false},
                            new ColumnDefinition( ColumnNames.LABELFLAGS, DataType.Integer ){ Property = "_" + ColumnNames.LABELFLAGS , IsPrimary = false},
                    };

                    IndexDefinition[] inddefs = new IndexDefinition[]
                    {
                            new IndexDefinition( "autocdlabel1", new ColumnDefinition[]{coldefs[ 0 ], }, DbSpace.Adcu ),  // primary INDEX1
					};

                    return new TableDefinition( "autocdlabel", coldefs, inddefs, DbSpace.Adcu, typeof(autocdlabel), "dranerel" );
            }
            [ NonSerialized ]
            private static TableDefinition _tableDef = initTableDef();
            #endregion

            #region Database Columns
            /// <summary>
            /// Easy access to DatabaseColumn without using the DataIndex.
            /// </summary>
            public static class Columns
            {
                /// <summary>
                /// INTEGER
                /// </summary>
                public static readonly IntegerColumn LABELNUM = DatabaseColumn.Create<IntegerColumn>( autocdlabel.ColumnNames.LABELNUM, _tableDef );
                /// <summary>
                /// CHAR
                /// </summary>
                public static readonly CharColumn CDLABELNAME = DatabaseColumn.Create<CharColumn>( autocdlabel.ColumnNames.CDLABELNAME, _tableDef );
                /// <summary>
                /// CHAR
                /// </summary>
                public static readonly CharColumn CDLABELPATH = DatabaseColumn.Create<CharColumn>( autocdlabel.ColumnNames.CDLABELPATH, _tableDef );
                /// <summary>
                /// INTEGER
                /// </summary>
                public static readonly IntegerColumn LABELFLAGS = DatabaseColumn.Create<IntegerColumn>( autocdlabel.ColumnNames.LABELFLAGS, _tableDef );
				/// <summary>
				/// All Columns
				/// </summary>
				public static readonly AllColumns All = DatabaseColumn.Create(
					LABELNUM,
					CDLABELNAME,
					CDLABELPATH,
					LABELFLAGS
					);
		
            }

            public static class ColumnNames
            {
                /// <summary>
                /// INTEGER
                /// </summary>
                public const string LABELNUM = "labelnum";
                /// <summary>
                /// CHAR
                /// </summary>
                public const string CDLABELNAME = "cdlabelname";
                /// <summary>
                /// CHAR
                /// </summary>
                public const string CDLABELPATH = "cdlabelpath";
                /// <summary>
                /// INTEGER
                /// </summary>
                public const string LABELFLAGS = "labelflags";
            }
            #endregion

		#endregion
		#region Constructor, Destructor
	
		public autocdlabel(){}
	
		#endregion
	}
}
