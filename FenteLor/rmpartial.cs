namespace FenteLor
{
    #region Auto-generated Code. DO NOT EDIT

    using System;
    using System.Collections.Generic;
    using Meldanix.Data;
    using FenteLor.Common;
    

    /// <summary>
    /// Meldanix.Data stateful data object class representing the rmpartial table.
    /// </summary>
    [Serializable]
    public sealed class rmpartial : DataObject
    {
        #region Public Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public rmpartial()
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
        public long partialid
        {
            get
            {
                return _partialid;
            }

            set
            {
                setFieldIfDifferent(ref _partialid, value, "partialid");
            } 
        }

        public string partialname
        {
            get
            {
                return _partialname;
            }

            set
            {
                setFieldIfDifferent(ref _partialname, value, "partialname");
            } 
        }

        public string rmdescription
        {
            get
            {
                return _rmdescription;
            }

            set
            {
                setFieldIfDifferent(ref _rmdescription, value, "rmdescription");
            } 
        }

        public long sourceid
        {
            get
            {
                return _sourceid;
            }

            set
            {
                setFieldIfDifferent(ref _sourceid, value, "sourceid");
            } 
        }

        public long sourcetype
        {
            get
            {
                return _sourcetype;
            }

            set
            {
                setFieldIfDifferent(ref _sourcetype, value, "sourcetype");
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
    
        #endregion
    
        #region Public Methods
        /// <summary>
        /// The table name - Equivalent of typeof(rmpartial).Name
        /// </summary>
        /// <returns>
        /// String - rmpartial
        /// </returns>
        public static string TableName
        {
            get
            {
                if( _tableName == null )
                {
                    _tableName = typeof(rmpartial).Name;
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
                objectMapper.MapColumn(ref _partialid, Columns.PARTIALID);
                objectMapper.MapColumn(ref _partialname, Columns.PARTIALNAME);
                objectMapper.MapColumn(ref _rmdescription, Columns.RMDESCRIPTION);
                objectMapper.MapColumn(ref _sourceid, Columns.SOURCEID);
                objectMapper.MapColumn(ref _sourcetype, Columns.SOURCETYPE);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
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
        /// Returns whether the rmpartial table class uses non-standard key generation.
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
        /// RMPARTIAL: Specifies the columns in the table definition
        /// </summary>
        public static class Columns
        {
           /// <summary>
           /// Auto-generated column variable used in data instance queries.
           /// </summary>
            public static readonly Meldanix.Data.IntegerColumn PARTIALID = DatabaseColumn.Create<IntegerColumn>("partialid", _tableDef);
            /// <summary>
           /// Auto-generated column variable used in data instance queries.
           /// </summary>
            public static readonly Meldanix.Data.CharColumn PARTIALNAME = DatabaseColumn.Create<CharColumn>("partialname", _tableDef);
            /// <summary>
           /// Auto-generated column variable used in data instance queries.
           /// </summary>
            public static readonly Meldanix.Data.VarcharColumn RMDESCRIPTION = DatabaseColumn.Create<VarcharColumn>("rmdescription", _tableDef);
            /// <summary>
           /// Auto-generated column variable used in data instance queries.
           /// </summary>
            public static readonly Meldanix.Data.IntegerColumn SOURCEID = DatabaseColumn.Create<IntegerColumn>("sourceid", _tableDef);
            /// <summary>
           /// Auto-generated column variable used in data instance queries.
           /// </summary>
            public static readonly Meldanix.Data.IntegerColumn SOURCETYPE = DatabaseColumn.Create<IntegerColumn>("sourcetype", _tableDef);
            /// <summary>
           /// Auto-generated column variable used in data instance queries.
           /// </summary>
            public static readonly Meldanix.Data.IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
    
            /// <summary>
           /// Auto-generated column variable used in data instance queries.
           /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { PARTIALID, PARTIALNAME, RMDESCRIPTION, SOURCEID, SOURCETYPE, FLAGS });
   
        }
    #endregion
    
    #region ColumnNames
    
        public static class ColumnNames
        {
            /// <summary>
            /// The <see cref="rmpartial.partialid">partialid</see> column.
            /// </summary>
            public const string PARTIALID = "partialid";
            /// <summary>
            /// The <see cref="rmpartial.partialname">partialname</see> column.
            /// </summary>
            public const string PARTIALNAME = "partialname";
            /// <summary>
            /// The <see cref="rmpartial.rmdescription">rmdescription</see> column.
            /// </summary>
            public const string RMDESCRIPTION = "rmdescription";
            /// <summary>
            /// The <see cref="rmpartial.sourceid">sourceid</see> column.
            /// </summary>
            public const string SOURCEID = "sourceid";
            /// <summary>
            /// The <see cref="rmpartial.sourcetype">sourcetype</see> column.
            /// </summary>
            public const string SOURCETYPE = "sourcetype";
            /// <summary>
            /// The <see cref="rmpartial.flags">flags</see> column.
            /// </summary>
            public const string FLAGS = "flags";
        }
    #endregion
        #region Private Implementation
        long _partialid;
        long _sourceid;
        long _sourcetype;
        long _flags;
        string _partialname = Default.ONBASE_DEFAULT_STRING;
        string _rmdescription = Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        ///  Table definition initialization method - this should be non-virtual to allow it to known at compile-time.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            var columns = new ColumnDefinition[]
            {
                new ColumnDefinition("partialid", DataType.INTEGER)
                {
                    Property = "_partialid",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("partialname", DataType.StringFixedLength, 255)
                {
                    Property = "_partialname",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("rmdescription", DataType.LONGCHAR, 1024)
                {
                    Property = "_rmdescription",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("sourceid", DataType.INTEGER)
                {
                    Property = "_sourceid",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("sourcetype", DataType.INTEGER)
                {
                    Property = "_sourcetype",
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
                }
            };
            var indices = new IndexDefinition[]
            {
                new IndexDefinition("rmpartial1", new ColumnDefinition[] { columns[0] }, DbSpace.HL_SDS) {IsUnique = true}
            };
            return new TableDefinition("rmpartial", columns, indices, DbSpace.HL_SDS, typeof(rmpartial), "dranerel");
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
