namespace FenteLor {
    
    
    /// <summary>
    ///Stores Medical Records Patient events information.
    ///</summary>
    [System.Serializable()]
    public sealed class mrpteventrecord : Meldanix.Data.DataObject {
        
        /// <summary>
        ///A list of columns on the mrpteventrecord table.
        ///</summary>
        public static class Columns {
            
            /// <summary>
            ///The MRPATIENTEVENTNUM column of the mrpteventrecord table.
            ///</summary>
            public static readonly Meldanix.Data.IntegerColumn MRPATIENTEVENTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("mrpatienteventnum", mrpteventrecord._tableDef);
            
            /// <summary>
            ///The MRIDENTIFIERTYPE column of the mrpteventrecord table.
            ///</summary>
            public static readonly Meldanix.Data.IntegerColumn MRIDENTIFIERTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("mridentifiertype", mrpteventrecord._tableDef);
            
            /// <summary>
            ///The MRIDENTIFIERNUM column of the mrpteventrecord table.
            ///</summary>
            public static readonly Meldanix.Data.IntegerColumn MRIDENTIFIERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("mridentifiernum", mrpteventrecord._tableDef);
            
            /// <summary>
            ///The MREVENTRELEVANCE column of the mrpteventrecord table.
            ///</summary>
            public static readonly Meldanix.Data.IntegerColumn MREVENTRELEVANCE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("mreventrelevance", mrpteventrecord._tableDef);
            
            /// <summary>
            ///A collection representing all of the columns of the mrpteventrecord table.
            ///This collection may be passed as a parameter to methods such as 
            ///Query.SelectForSingle or Query.SelectForMulti to specify the columns to select. 
            ///Passing Columns.All in this manner is equivalent to omitting the columns 
            ///parameter entirely, resulting in the default behavior where all columns are selected.
            ///If you are using a data set as your destination, however, a performance improvement
            ///may be realized by explicitly providing the columns collection which includes only
            ///the columns your implementation requires. This will minimize the size and 
            ///amount of data transmitted by the underlying database command.
            ///</summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
                            MRPATIENTEVENTNUM,
                            MRIDENTIFIERTYPE,
                            MRIDENTIFIERNUM,
                            MREVENTRELEVANCE});
        }
        
        /// <summary>
        ///A list of column names on the mrpteventrecord table.
        ///</summary>
        public static class ColumnNames {
            
            /// <summary>
            ///The name of the MRPATIENTEVENTNUM column of the mrpteventrecord table.
            ///</summary>
            public const string MRPATIENTEVENTNUM = "mrpatienteventnum";
            
            /// <summary>
            ///The name of the MRIDENTIFIERTYPE column of the mrpteventrecord table.
            ///</summary>
            public const string MRIDENTIFIERTYPE = "mridentifiertype";
            
            /// <summary>
            ///The name of the MRIDENTIFIERNUM column of the mrpteventrecord table.
            ///</summary>
            public const string MRIDENTIFIERNUM = "mridentifiernum";
            
            /// <summary>
            ///The name of the MREVENTRELEVANCE column of the mrpteventrecord table.
            ///</summary>
            public const string MREVENTRELEVANCE = "mreventrelevance";
        }
        
        #region Fields
        private long _mrpatienteventnum;
        private long _mridentifiertype;
        private long _mridentifiernum;
        private long _mreventrelevance;
        private static string _tableName;
        #endregion Fields
        
        #region Properties
        /// <summary>
        ///Automatically generated value that uniquely identifies 
        ///this patient event instance.
        ///</summary>
        public long mrpatienteventnum {
            get {
                return this._mrpatienteventnum;
            }
            set {
                setFieldIfDifferent(ref _mrpatienteventnum, value, "mrpatienteventnum");
            }
        }
        /// <summary>
        ///The external system identifier type.
        ///</summary>
        public long mridentifiertype {
            get {
                return this._mridentifiertype;
            }
            set {
                setFieldIfDifferent(ref _mridentifiertype, value, "mridentifiertype");
            }
        }
        /// <summary>
        ///The external system identifier.
        ///</summary>
        public long mridentifiernum {
            get {
                return this._mridentifiernum;
            }
            set {
                setFieldIfDifferent(ref _mridentifiernum, value, "mridentifiernum");
            }
        }
        /// <summary>
        ///The event relevance.
        ///</summary>
        public long mreventrelevance {
            get {
                return this._mreventrelevance;
            }
            set {
                setFieldIfDifferent(ref _mreventrelevance, value, "mreventrelevance");
            }
        }
        
        #endregion Properties
        
        #region TableDefinition
        
        [System.NonSerialized()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        
        /// <summary>
        ///Returns the name of the underlying database table, without catalog or schema info
        ///which may be present in the value returned by GetTableDefinition().Name.
        ///</summary>
        public static string TableName {
            get {
                if (((_tableName == null))) {
                    _tableName = typeof(mrpteventrecord).Name;
                }
                return _tableName;
            }
        }
        
        /// <summary>
        ///Gets a TableDefinition value that represents the schema of this table in the database.
        ///</summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        
        /// <summary>
        ///Initializes the columns from the database row when a data object is instantiated.
        ///</summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder) {
            builder.SetMapAction(delegate(Meldanix.Data.IDataObjectMapper objectMapper) {
                        objectMapper.MapColumn(ref _mrpatienteventnum, mrpteventrecord.Columns.MRPATIENTEVENTNUM);
                        objectMapper.MapColumn(ref _mridentifiertype, mrpteventrecord.Columns.MRIDENTIFIERTYPE);
                        objectMapper.MapColumn(ref _mridentifiernum, mrpteventrecord.Columns.MRIDENTIFIERNUM);
                        objectMapper.MapColumn(ref _mreventrelevance, mrpteventrecord.Columns.MREVENTRELEVANCE);
            });
        }
        
        /// <summary>
        ///This table does not generate its key from a legacy key counter.
        ///</summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }
        
        /// <summary>
        ///Gets whether the table uses non-standard key generation.
        ///</summary>
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }
        
        /// <summary>
        ///Initializes the table definition object.
        ///</summary>
        internal static Meldanix.Data.TableDefinition initTableDef() {
            Meldanix.Data.ColumnDefinition[] columnDefs = new Meldanix.Data.ColumnDefinition[4];

            columnDefs[0] = new Meldanix.Data.ColumnDefinition("mrpatienteventnum", Meldanix.Data.DataType.Integer);
            columnDefs[0].Property = "_mrpatienteventnum";
            columnDefs[0].IsPrimary = false;
            columnDefs[0].IsIdentity = false;
            columnDefs[0].MaxNumKey = 0;

            columnDefs[1] = new Meldanix.Data.ColumnDefinition("mridentifiertype", Meldanix.Data.DataType.Integer);
            columnDefs[1].Property = "_mridentifiertype";
            columnDefs[1].IsPrimary = false;
            columnDefs[1].IsIdentity = false;
            columnDefs[1].MaxNumKey = 0;

            columnDefs[2] = new Meldanix.Data.ColumnDefinition("mridentifiernum", Meldanix.Data.DataType.Integer);
            columnDefs[2].Property = "_mridentifiernum";
            columnDefs[2].IsPrimary = false;
            columnDefs[2].IsIdentity = false;
            columnDefs[2].MaxNumKey = 0;

            columnDefs[3] = new Meldanix.Data.ColumnDefinition("mreventrelevance", Meldanix.Data.DataType.Integer);
            columnDefs[3].Property = "_mreventrelevance";
            columnDefs[3].IsPrimary = false;
            columnDefs[3].IsIdentity = false;
            columnDefs[3].MaxNumKey = 0;

            Meldanix.Data.IndexDefinition[] indexDefs = new Meldanix.Data.IndexDefinition[2];

            indexDefs[0] = new Meldanix.Data.IndexDefinition("mrpteventrecord1", new Meldanix.Data.ColumnDefinition[] {
                            columnDefs[0]}, Meldanix.Data.DbSpace.Index);

            indexDefs[1] = new Meldanix.Data.IndexDefinition("mrpteventrecord2", new Meldanix.Data.ColumnDefinition[] {
                            columnDefs[1],
                            columnDefs[2]}, Meldanix.Data.DbSpace.Index);

            return new Meldanix.Data.TableDefinition("mrpteventrecord", columnDefs, indexDefs, Meldanix.Data.DbSpace.Index, typeof(mrpteventrecord), "dranerel");
        }
        #endregion TableDefinition
    }
}
