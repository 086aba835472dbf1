namespace FenteLor
{
    #region Auto-generated Code. DO NOT EDIT

    using System;
    using System.Collections.Generic;
    using Meldanix.Data;
    using FenteLor.Common;
    

    /// <summary>
    /// Meldanix.Data stateful data object class representing the rmpartialattribute table.
    /// </summary>
    [Serializable]
    public sealed class rmpartialattribute : DataObject
    {
        #region Public Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public rmpartialattribute()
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
        public long partialattributeid
        {
            get
            {
                return _partialattributeid;
            }

            set
            {
                setFieldIfDifferent(ref _partialattributeid, value, "partialattributeid");
            } 
        }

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

        public string dataaddress
        {
            get
            {
                return _dataaddress;
            }

            set
            {
                setFieldIfDifferent(ref _dataaddress, value, "dataaddress");
            } 
        }

        public string displayname
        {
            get
            {
                return _displayname;
            }

            set
            {
                setFieldIfDifferent(ref _displayname, value, "displayname");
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
        /// The table name - Equivalent of typeof(rmpartialattribute).Name
        /// </summary>
        /// <returns>
        /// String - rmpartialattribute
        /// </returns>
        public static string TableName
        {
            get
            {
                if( _tableName == null )
                {
                    _tableName = typeof(rmpartialattribute).Name;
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
                objectMapper.MapColumn(ref _partialattributeid, Columns.PARTIALATTRIBUTEID);
                objectMapper.MapColumn(ref _partialid, Columns.PARTIALID);
                objectMapper.MapColumn(ref _dataaddress, Columns.DATAADDRESS);
                objectMapper.MapColumn(ref _displayname, Columns.DISPLAYNAME);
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
        /// Returns whether the rmpartialattribute table class uses non-standard key generation.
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
        /// RMPARTIALATTRIBUTE: Specifies the columns in the table definition
        /// </summary>
        public static class Columns
        {
           /// <summary>
           /// Auto-generated column variable used in data instance queries.
           /// </summary>
            public static readonly Meldanix.Data.IntegerColumn PARTIALATTRIBUTEID = DatabaseColumn.Create<IntegerColumn>("partialattributeid", _tableDef);
            /// <summary>
           /// Auto-generated column variable used in data instance queries.
           /// </summary>
            public static readonly Meldanix.Data.IntegerColumn PARTIALID = DatabaseColumn.Create<IntegerColumn>("partialid", _tableDef);
            /// <summary>
           /// Auto-generated column variable used in data instance queries.
           /// </summary>
            public static readonly Meldanix.Data.CharColumn DATAADDRESS = DatabaseColumn.Create<CharColumn>("dataaddress", _tableDef);
            /// <summary>
           /// Auto-generated column variable used in data instance queries.
           /// </summary>
            public static readonly Meldanix.Data.CharColumn DISPLAYNAME = DatabaseColumn.Create<CharColumn>("displayname", _tableDef);
            /// <summary>
           /// Auto-generated column variable used in data instance queries.
           /// </summary>
            public static readonly Meldanix.Data.IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
    
            /// <summary>
           /// Auto-generated column variable used in data instance queries.
           /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { PARTIALATTRIBUTEID, PARTIALID, DATAADDRESS, DISPLAYNAME, FLAGS });
   
        }
    #endregion
    
    #region ColumnNames
    
        public static class ColumnNames
        {
            /// <summary>
            /// The <see cref="rmpartialattribute.partialattributeid">partialattributeid</see> column.
            /// </summary>
            public const string PARTIALATTRIBUTEID = "partialattributeid";
            /// <summary>
            /// The <see cref="rmpartialattribute.partialid">partialid</see> column.
            /// </summary>
            public const string PARTIALID = "partialid";
            /// <summary>
            /// The <see cref="rmpartialattribute.dataaddress">dataaddress</see> column.
            /// </summary>
            public const string DATAADDRESS = "dataaddress";
            /// <summary>
            /// The <see cref="rmpartialattribute.displayname">displayname</see> column.
            /// </summary>
            public const string DISPLAYNAME = "displayname";
            /// <summary>
            /// The <see cref="rmpartialattribute.flags">flags</see> column.
            /// </summary>
            public const string FLAGS = "flags";
        }
    #endregion
        #region Private Implementation
        long _partialattributeid;
        long _partialid;
        long _flags;
        string _dataaddress = Default.ONBASE_DEFAULT_STRING;
        string _displayname = Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        ///  Table definition initialization method - this should be non-virtual to allow it to known at compile-time.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            var columns = new ColumnDefinition[]
            {
                new ColumnDefinition("partialattributeid", DataType.INTEGER)
                {
                    Property = "_partialattributeid",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("partialid", DataType.INTEGER)
                {
                    Property = "_partialid",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("dataaddress", DataType.StringFixedLength, 255)
                {
                    Property = "_dataaddress",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("displayname", DataType.StringFixedLength, 255)
                {
                    Property = "_displayname",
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
                new IndexDefinition("rmpartialattribute1", new ColumnDefinition[] { columns[0] }, DbSpace.HL_SDS) {IsUnique = true}
            };
            return new TableDefinition("rmpartialattribute", columns, indices, DbSpace.HL_SDS, typeof(rmpartialattribute), "dranerel");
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
