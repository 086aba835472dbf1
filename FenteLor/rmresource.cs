namespace FenteLor
{
    #region Auto-generated Code. DO NOT EDIT

    using System;
    using System.Collections.Generic;
    using Meldanix.Data;
    using FenteLor.Common;
    

    /// <summary>
    /// Meldanix.Data stateful data object class representing the rmresource table.
    /// </summary>
    [Serializable]
    public sealed class rmresource : DataObject
    {
        #region Public Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public rmresource()
        {
        }

        #endregion

        #region Protected Members

        /// <summary>
        ///  A stateful data instance can only update or delete table records associated with its composite key.
        ///  This method returns the table definition for the table associated with this data object.
        ///  If the initTableDef initialization method is non-virtual, the implementation
        ///  of this method will simply return a statically known at compile-time instance of the
        ///  table definition type.
        /// </summary>
        /// <returns>
        ///  The table definition for the table associated with this data object.
        /// </returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }    
        #endregion    

        #region Public Properties
        public long resourceid
        {
            get
            {
                return _resourceid;
            }

            set
            {
                setFieldIfDifferent(ref _resourceid, value, "resourceid");
            } 
        }

        public string rmresourcecontenttype
        {
            get
            {
                return _rmresourcecontenttype;
            }

            set
            {
                setFieldIfDifferent(ref _rmresourcecontenttype, value, "rmresourcecontenttype");
            } 
        }

        public string resourcefilename
        {
            get
            {
                return _resourcefilename;
            }

            set
            {
                setFieldIfDifferent(ref _resourcefilename, value, "resourcefilename");
            } 
        }

        public string resourcename
        {
            get
            {
                return _resourcename;
            }

            set
            {
                setFieldIfDifferent(ref _resourcename, value, "resourcename");
            } 
        }

        public string resourcedata
        {
            get
            {
                return _resourcedata;
            }

            set
            {
                setFieldIfDifferent(ref _resourcedata, value, "resourcedata");
            } 
        }

        public long flags
        {
            get
            {
                return _flags;
            }

            set
            {
                setFieldIfDifferent(ref _flags, value, "flags");
            } 
        }

        public DateTime lastmodified
        {
            get
            {
                return _lastmodified;
            }

            set
            {
                setFieldIfDifferent(ref _lastmodified, value, "lastmodified");
            } 
        }
    
        #endregion
    
        #region Public Methods
        /// <summary>
        /// The table name - Equivalent of typeof(rmresource).Name
        /// </summary>
        /// <returns>
        /// String - rmresource
        /// </returns>
        public static string TableName
        {
            get
            {
                if( _tableName == null )
                {
                    _tableName = typeof(rmresource).Name;
                }
                return _tableName;
            }
        }
    
        /// <summary>
        /// Maps the fields of this data object to the columns of the table.
        /// </summary>
        /// <param name="builder">
        ///  Column builder that receives the mapping action.
        /// </param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _resourceid, Columns.RESOURCEID);
                objectMapper.MapColumn(ref _rmresourcecontenttype, Columns.RMRESOURCECONTENTTYPE);
                objectMapper.MapColumn(ref _resourcefilename, Columns.RESOURCEFILENAME);
                objectMapper.MapColumn(ref _resourcename, Columns.RESOURCENAME);
                objectMapper.MapColumn(ref _resourcedata, Columns.RESOURCEDATA);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _lastmodified, Columns.LASTMODIFIED);
            });
        }
        /// <summary>
        /// Does nothing for this table.
        /// </summary>
        /// <param name="dataSourceName">
        /// The data source name to use for retrieving a database connection.
        /// </param>
    
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
    
        /// <summary>
        /// Returns whether the rmresource table class uses non-standard key generation.
        /// </summary>
        /// <returns>
        /// Boolean - always true for this table.
        /// </returns>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return true;
            }
        }
        #endregion
        #region Column
    
        /// <summary>
        /// RMRESOURCE: Specifies the columns in the table definition
        /// </summary>
        public static class Columns
        {
           /// <summary>
           /// Auto-generated column variable used in data instance queries.
           /// </summary>
            public static readonly Meldanix.Data.IntegerColumn RESOURCEID = DatabaseColumn.Create<IntegerColumn>("resourceid", _tableDef);
            /// <summary>
           /// Auto-generated column variable used in data instance queries.
           /// </summary>
            public static readonly Meldanix.Data.CharColumn RMRESOURCECONTENTTYPE = DatabaseColumn.Create<CharColumn>("rmresourcecontenttype", _tableDef);
            /// <summary>
           /// Auto-generated column variable used in data instance queries.
           /// </summary>
            public static readonly Meldanix.Data.CharColumn RESOURCEFILENAME = DatabaseColumn.Create<CharColumn>("resourcefilename", _tableDef);
            /// <summary>
           /// Auto-generated column variable used in data instance queries.
           /// </summary>
            public static readonly Meldanix.Data.CharColumn RESOURCENAME = DatabaseColumn.Create<CharColumn>("resourcename", _tableDef);
            /// <summary>
           /// Auto-generated column variable used in data instance queries.
           /// </summary>
            public static readonly Meldanix.Data.VarcharColumn RESOURCEDATA = DatabaseColumn.Create<VarcharColumn>("resourcedata", _tableDef);
            /// <summary>
           /// Auto-generated column variable used in data instance queries.
           /// </summary>
            public static readonly Meldanix.Data.IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
           /// Auto-generated column variable used in data instance queries.
           /// </summary>
            public static readonly Meldanix.Data.DateTimeColumn LASTMODIFIED = DatabaseColumn.Create<DateTimeColumn>("lastmodified", _tableDef);
    
            /// <summary>
           /// Auto-generated column variable used in data instance queries.
           /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { RESOURCEID, RMRESOURCECONTENTTYPE, RESOURCEFILENAME, RESOURCENAME, RESOURCEDATA, FLAGS, LASTMODIFIED });
   
        }
    #endregion
    
    #region ColumnNames
    
        public static class ColumnNames
        {
            /// <summary>
            /// The <see cref="rmresource.resourceid">resourceid</see> column.
            /// </summary>
            public const string RESOURCEID = "resourceid";
            /// <summary>
            /// The <see cref="rmresource.rmresourcecontenttype">rmresourcecontenttype</see> column.
            /// </summary>
            public const string RMRESOURCECONTENTTYPE = "rmresourcecontenttype";
            /// <summary>
            /// The <see cref="rmresource.resourcefilename">resourcefilename</see> column.
            /// </summary>
            public const string RESOURCEFILENAME = "resourcefilename";
            /// <summary>
            /// The <see cref="rmresource.resourcename">resourcename</see> column.
            /// </summary>
            public const string RESOURCENAME = "resourcename";
            /// <summary>
            /// The <see cref="rmresource.resourcedata">resourcedata</see> column.
            /// </summary>
            public const string RESOURCEDATA = "resourcedata";
            /// <summary>
            /// The <see cref="rmresource.flags">flags</see> column.
            /// </summary>
            public const string FLAGS = "flags";
            /// <summary>
            /// The <see cref="rmresource.lastmodified">lastmodified</see> column.
            /// </summary>
            public const string LASTMODIFIED = "lastmodified";
        }
    #endregion
        #region Private Implementation
        long _resourceid;
        long _flags;
        string _rmresourcecontenttype = Default.ONBASE_DEFAULT_STRING;
        string _resourcefilename = Default.ONBASE_DEFAULT_STRING;
        string _resourcename = Default.ONBASE_DEFAULT_STRING;
        string _resourcedata = Default.ONBASE_DEFAULT_STRING;
        DateTime _lastmodified = Default.ONBASE_DEFAULT_DATETIME;
        /// <summary>
        ///  Table definition initialization method - this should be non-virtual to allow it to known at compile-time.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            var columns = new ColumnDefinition[]
            {
                new ColumnDefinition("resourceid", DataType.INTEGER)
                {
                    Property = "_resourceid",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("rmresourcecontenttype", DataType.StringFixedLength, 100)
                {
                    Property = "_rmresourcecontenttype",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("resourcefilename", DataType.StringFixedLength, 100)
                {
                    Property = "_resourcefilename",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("resourcename", DataType.StringFixedLength, 100)
                {
                    Property = "_resourcename",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("resourcedata", DataType.LONGCHAR, 2147483647)
                {
                    Property = "_resourcedata",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("flags", DataType.INTEGER)
                {
                    Property = "_flags",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("lastmodified", DataType.DATETIME)
                {
                    Property = "_lastmodified",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };
            var indices = new IndexDefinition[]
            {
                new IndexDefinition("rmresource1", new ColumnDefinition[] { columns[0] }, DbSpace.HL_SDS) {IsUnique = true}
            };
            return new TableDefinition("rmresource", columns, indices, DbSpace.HL_SDS, typeof(rmresource), "dranerel");
        }
        /// <summary>
        /// Table definition cached so that it is only built once.
        /// </summary>
        [NonSerialized]
        static TableDefinition _tableDef = initTableDef();
        static string _tableName;
    
        #endregion
    }
    
    #endregion
}
