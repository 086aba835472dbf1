namespace FenteLor
{
    #region Auto-generated Code. DO NOT EDIT

    using System;
    using System.Collections.Generic;
    using Meldanix.Data;
    using FenteLor.Common;
    

    /// <summary>
    /// Meldanix.Data stateful data object class representing the rmotpsubsection table.
    /// </summary>
    [Serializable]
    public sealed class rmotpsubsection : DataObject
    {
        #region Public Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public rmotpsubsection()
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
        public long subsectionid
        {
            get
            {
                return _subsectionid;
            }

            set
            {
                setFieldIfDifferent(ref _subsectionid, value, "subsectionid");
            } 
        }

        public long keyid
        {
            get
            {
                return _keyid;
            }

            set
            {
                setFieldIfDifferent(ref _keyid, value, "keyid");
            } 
        }

        public long sectionid
        {
            get
            {
                return _sectionid;
            }

            set
            {
                setFieldIfDifferent(ref _sectionid, value, "sectionid");
            } 
        }

        public long sequenceid
        {
            get
            {
                return _sequenceid;
            }

            set
            {
                setFieldIfDifferent(ref _sequenceid, value, "sequenceid");
            } 
        }

        public long subsectiontype
        {
            get
            {
                return _subsectiontype;
            }

            set
            {
                setFieldIfDifferent(ref _subsectiontype, value, "subsectiontype");
            } 
        }

        public string rmtitle
        {
            get
            {
                return _rmtitle;
            }

            set
            {
                setFieldIfDifferent(ref _rmtitle, value, "rmtitle");
            } 
        }
    
        #endregion
    
        #region Public Methods
        /// <summary>
        /// The table name - Equivalent of typeof(rmotpsubsection).Name
        /// </summary>
        /// <returns>
        /// String - rmotpsubsection
        /// </returns>
        public static string TableName
        {
            get
            {
                if( _tableName == null )
                {
                    _tableName = typeof(rmotpsubsection).Name;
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
                objectMapper.MapColumn(ref _subsectionid, Columns.SUBSECTIONID);
                objectMapper.MapColumn(ref _keyid, Columns.KEYID);
                objectMapper.MapColumn(ref _sectionid, Columns.SECTIONID);
                objectMapper.MapColumn(ref _sequenceid, Columns.SEQUENCEID);
                objectMapper.MapColumn(ref _subsectiontype, Columns.SUBSECTIONTYPE);
                objectMapper.MapColumn(ref _rmtitle, Columns.RMTITLE);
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
        /// Returns whether the rmotpsubsection table class uses non-standard key generation.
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
        /// RMOTPSUBSECTION: Specifies the columns in the table definition
        /// </summary>
        public static class Columns
        {
           /// <summary>
           /// Auto-generated column variable used in data instance queries.
           /// </summary>
            public static readonly Meldanix.Data.IntegerColumn SUBSECTIONID = DatabaseColumn.Create<IntegerColumn>("subsectionid", _tableDef);
            /// <summary>
           /// Auto-generated column variable used in data instance queries.
           /// </summary>
            public static readonly Meldanix.Data.IntegerColumn KEYID = DatabaseColumn.Create<IntegerColumn>("keyid", _tableDef);
            /// <summary>
           /// Auto-generated column variable used in data instance queries.
           /// </summary>
            public static readonly Meldanix.Data.IntegerColumn SECTIONID = DatabaseColumn.Create<IntegerColumn>("sectionid", _tableDef);
            /// <summary>
           /// Auto-generated column variable used in data instance queries.
           /// </summary>
            public static readonly Meldanix.Data.IntegerColumn SEQUENCEID = DatabaseColumn.Create<IntegerColumn>("sequenceid", _tableDef);
            /// <summary>
           /// Auto-generated column variable used in data instance queries.
           /// </summary>
            public static readonly Meldanix.Data.IntegerColumn SUBSECTIONTYPE = DatabaseColumn.Create<IntegerColumn>("subsectiontype", _tableDef);
            /// <summary>
           /// Auto-generated column variable used in data instance queries.
           /// </summary>
            public static readonly Meldanix.Data.CharColumn RMTITLE = DatabaseColumn.Create<CharColumn>("rmtitle", _tableDef);
    
            /// <summary>
           /// Auto-generated column variable used in data instance queries.
           /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { SUBSECTIONID, KEYID, SECTIONID, SEQUENCEID, SUBSECTIONTYPE, RMTITLE });
   
        }
    #endregion
    
    #region ColumnNames
    
        public static class ColumnNames
        {
            /// <summary>
            /// The <see cref="rmotpsubsection.subsectionid">subsectionid</see> column.
            /// </summary>
            public const string SUBSECTIONID = "subsectionid";
            /// <summary>
            /// The <see cref="rmotpsubsection.keyid">keyid</see> column.
            /// </summary>
            public const string KEYID = "keyid";
            /// <summary>
            /// The <see cref="rmotpsubsection.sectionid">sectionid</see> column.
            /// </summary>
            public const string SECTIONID = "sectionid";
            /// <summary>
            /// The <see cref="rmotpsubsection.sequenceid">sequenceid</see> column.
            /// </summary>
            public const string SEQUENCEID = "sequenceid";
            /// <summary>
            /// The <see cref="rmotpsubsection.subsectiontype">subsectiontype</see> column.
            /// </summary>
            public const string SUBSECTIONTYPE = "subsectiontype";
            /// <summary>
            /// The <see cref="rmotpsubsection.rmtitle">rmtitle</see> column.
            /// </summary>
            public const string RMTITLE = "rmtitle";
        }
    #endregion
        #region Private Implementation
        long _subsectionid;
        long _keyid;
        long _sectionid;
        long _sequenceid;
        long _subsectiontype;
        string _rmtitle = Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        ///  Table definition initialization method - this should be non-virtual to allow it to known at compile-time.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            var columns = new ColumnDefinition[]
            {
                new ColumnDefinition("subsectionid", DataType.INTEGER)
                {
                    Property = "_subsectionid",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("keyid", DataType.INTEGER)
                {
                    Property = "_keyid",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("sectionid", DataType.INTEGER)
                {
                    Property = "_sectionid",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("sequenceid", DataType.INTEGER)
                {
                    Property = "_sequenceid",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("subsectiontype", DataType.INTEGER)
                {
                    Property = "_subsectiontype",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("rmtitle", DataType.StringFixedLength, 255)
                {
                    Property = "_rmtitle",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };
            var indices = new IndexDefinition[]
            {
                new IndexDefinition("rmotpsubsection1", new ColumnDefinition[] { columns[0] }, DbSpace.HL_SDS) {IsUnique = true}
            };
            return new TableDefinition("rmotpsubsection", columns, indices, DbSpace.HL_SDS, typeof(rmotpsubsection), "dranerel");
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
