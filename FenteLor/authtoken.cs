using System;

using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// <para type="table">stores authtoken information.</para>
	/// </summary>
	[Serializable]
	public sealed class authtoken 
		: DataObject
	{
	
		#region Properties
		
		private string _authtokenid = Common.Default.ONBASE_DEFAULT_STRING;
		private long _sessionid;
		private long _usernum;
		private DateTime _expiredate = Common.Default.ONBASE_DEFAULT_DATETIME;
		private string _authprops = Common.Default.ONBASE_DEFAULT_STRING;

		protected internal override TableDefinition GetTableDefinition()
			{ return _tableDef; }
	
			/// <summary>
			/// <para>Auth token identifier. PK, not null.</para>
			/// </summary>
			/// <value name="authtokenid" parentid="_authtokenid" />
			/// <value name="defaultColumnWidth" parentid="authtokenid" />
			/// <value name="sqlType" parentid="Column.GUID.sqlType" />
			/// <value name="isPrimaryKey" parentid="Column.GUID.isPrimaryKey" />
			/// <value name="isNullable" parentid="Column.GUID.isNullable" />
			/// <value name="isUnique" parentid="Column.GUID.isUnique" />
			/// <value name="isAscii" parentid="Column.GUID.isAscii" />
			/// <value name="defaultValue" parentid="Column.GUID.defaultValue" />
			/// <value name="source" parentid="Column.GUID.source" />
			/// <value name="requirementSource" parentid="Column.GUID.requirementSource" />
			public string authtokenid
			{
				get{ return _authtokenid; }
				set{ setFieldIfDifferent<string>( ref _authtokenid, value, ColumnNames.AUTHTOKENID ); }
			}
	
			/// <summary>
			/// <para>SysEvents.LogEventKeyType = Enums.LogEventKeyTypes.AuthToken foreign key to authtoken.authtokenid if source = 'LogEvent'. Session info. PK, not null.</para>
			/// </summary>
			/// <value name="sqlType" parentid="Column.INTEGER.sqlType" />
			/// <value name="isPrimaryKey" parentid="Column.INTEGER.isPrimaryKey" />
			/// <value name="isNullable" parentid="Column.INTEGER.isNullable" />
			/// <value name="isUnique" parentid="Column.INTEGER.isUnique" />
			/// <value name="isAscii" parentid="Column.INTEGER.isAscii" />
			/// <value name="defaultValue" parentid="Column.INTEGER.defaultValue" />
			/// <value name="source" parentid="Column.INTEGER.source" />
			/// <value name="requirementSource" parentid="Column.INTEGER.requirementSource" />
			public long sessionid
			{
				get{ return _sessionid; }
				set{ setFieldIfDifferent<long>( ref _sessionid, value, ColumnNames.SESSIONID ); }
			}
	
			/// <summary>
			/// <para>OBUsers.usernum FK.</para>
			/// </summary>
			/// <value name="sqlType" parentid="Column.INTEGER.sqlType" />
			/// <value name="isPrimaryKey" parentid="Column.INTEGER.isPrimaryKey" />
			/// <value name="isNullable" parentid="Column.INTEGER.isNullable" />
			/// <value name="isUnique" parentid="Column.INTEGER.isUnique" />
			/// <value name="isAscii" parentid="Column.INTEGER.isAscii" />
			/// <value name="defaultValue" parentid="Column.INTEGER.defaultValue" />
			/// <value name="source" parentid="Column.INTEGER.source" />
			/// <value name="requirementSource" parentid="Column.INTEGER.requirementSource" />
			public long usernum
			{
				get{ return _usernum; }
				set{ setFieldIfDifferent<long>( ref _usernum, value, ColumnNames.USERNUM ); }
			}
	
			/// <summary>
			/// <para>For DB2, the date column maps to a timestamp and not a date, so that we can better control the time semantics when comparing dates to stored timestamps (e.g. we sometimes need system time with &gt; 1 second precision).</para>
			/// </summary>
			/// <value name="sqlType" parentid="Column.DATETIME.sqlType" />
			/// <value name="isPrimaryKey" parentid="Column.DATETIME.isPrimaryKey" />
			/// <value name="isNullable" parentid="Column.DATETIME.isNullable" />
			/// <value name="isUnique" parentid="Column.DATETIME.isUnique" />
			/// <value name="isAscii" parentid="Column.DATETIME.isAscii" />
			/// <value name="defaultValue" parentid="Column.DATETIME.defaultValue" />
			/// <value name="source" parentid="Column.DATETIME.source" />
			/// <value name="requirementSource" parentid="Column.DATETIME.requirementSource" />
			public DateTime expiredate
			{
				get{ return _expiredate; }
				set{ setFieldIfDifferent<DateTime>( ref _expiredate, value, ColumnNames.EXPIREDATE ); }
			}
	
			/// <summary>
			/// <para>List of properties that are used with this token. For NTLM, this is the advance to the next part of the mexchange.</para>
			/// </summary>
			/// <value name="isNullable" parentid="Column.CLOB.isNullable" />
			public string authprops
			{
				get{ return _authprops; }
				set{ setFieldIfDifferent<string>( ref _authprops, value, ColumnNames.AUTHPROPS ); }
			}
	
			/// <summary>
			/// <para>the table name on which the data object is based.</para>
			/// </summary>
			public static string TableName
				{ get{ return _tableName ?? (_tableName = typeof(authtoken).Name); } }
			[NonSerialized]
			private static string _tableName = null;
		#endregion
	
			#region Column init
			protected override void InitializeColumns( DatabaseColumnBuilder builder )
			{
				builder.SetMapAction(
					( objectMapper ) =>
					{
						objectMapper.MapColumn( ref _authtokenid, Columns.AUTHTOKENID  );
						objectMapper.MapColumn( ref _sessionid, Columns.SESSIONID  );
						objectMapper.MapColumn( ref _usernum, Columns.USERNUM  );
						objectMapper.MapColumn( ref _expiredate, Columns.EXPIREDATE  );
						objectMapper.MapColumn( ref _authprops, Columns.AUTHPROPS  );
					}
				);
			}

            /// <summary>
            /// Optimistic concurrency key generation.
            /// </summary>
            /// <param name="dataSourceName">Not Used Here</param>
            public override void SetMaxnumKey( string dataSourceName )
            {
                // no key generation for this specific table
            }

		    public override bool UseNonStandardKeyGeneration
		    {
		        get { return false; } // No Maxnum generation for authtoken
		    }

            #region Column Definitions
            internal static TableDefinition initTableDef()
            {
                    ColumnDefinition[] coldefs = new ColumnDefinition[]
                    {
                            new ColumnDefinition( ColumnNames.AUTHTOKENID, DataType.Char, 36 ){ Property = "_" + ColumnNames.AUTHTOKENID, IsPrimary = false},
                            new ColumnDefinition( ColumnNames.SESSIONID, DataType.Integer ){ Property = "_" + ColumnNames.SESSIONID , IsPrimary = false},
                            new ColumnDefinition( ColumnNames.USERNUM, DataType.Integer ){ Property = "_" + ColumnNames.USERNUM , IsPrimary = false},
                            new ColumnDefinition( ColumnNames.EXPIREDATE, DataType.DateTime ){ Property = "_" + ColumnNames.EXPIREDATE , IsPrimary = false},
                            new ColumnDefinition( ColumnNames.AUTHPROPS, DataType.String, 2147483647 ){ Property = "_" + ColumnNames.AUTHPROPS , IsPrimary = false},
                    };

                    IndexDefinition[] inddefs = new IndexDefinition[]
                    {
                            new IndexDefinition( "authtoken1", new ColumnDefinition[]{coldefs[ 0 ], coldefs[ 1 ], }, DbSpace.Default ) {IsUnique = true},  // INDEX1
                            new IndexDefinition( "authtoken2", new ColumnDefinition[]{coldefs[ 3 ], }, DbSpace.Default ),  // INDEX2
					};

                    return new TableDefinition( "authtoken", coldefs, inddefs, DbSpace.Default, typeof(authtoken), "dranerel" );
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
                /// GUID
                /// </summary>
                public static readonly CharColumn AUTHTOKENID = DatabaseColumn.Create<CharColumn>( authtoken.ColumnNames.AUTHTOKENID, _tableDef );
                /// <summary>
                /// INTEGER
                /// </summary>
                public static readonly IntegerColumn SESSIONID = DatabaseColumn.Create<IntegerColumn>( authtoken.ColumnNames.SESSIONID, _tableDef );
                /// <summary>
                /// INTEGER
                /// </summary>
                public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>( authtoken.ColumnNames.USERNUM, _tableDef );
                /// <summary>
                /// DATETIME
                /// </summary>
                public static readonly DateTimeColumn EXPIREDATE = DatabaseColumn.Create<DateTimeColumn>( authtoken.ColumnNames.EXPIREDATE, _tableDef );
                /// <summary>
                /// VARCHAR
                /// </summary>
                public static readonly VarcharColumn AUTHPROPS = DatabaseColumn.Create<VarcharColumn>( authtoken.ColumnNames.AUTHPROPS, _tableDef );
				/// <summary>
				/// All Columns
				/// </summary>
				public static readonly AllColumns All = DatabaseColumn.Create(
					AUTHTOKENID,
					SESSIONID,
					USERNUM,
					EXPIREDATE,
					AUTHPROPS
					);
		
            }

            public static class ColumnNames
            {
                /// <summary>
                /// GUID
                /// </summary>
                public const string AUTHTOKENID = "authtokenid";
                /// <summary>
                /// INTEGER
                /// </summary>
                public const string SESSIONID = "sessionid";
                /// <summary>
                /// INTEGER
                /// </summary>
                public const string USERNUM = "usernum";
                /// <summary>
                /// DATETIME
                /// </summary>
                public const string EXPIREDATE = "expiredate";
                /// <summary>
                /// VARCHAR
                /// </summary>
                public const string AUTHPROPS = "authprops";
            }
            #endregion

		#endregion
		#region Constructor, Destructor
	
		public authtoken(){}
	
		#endregion
	}
}
