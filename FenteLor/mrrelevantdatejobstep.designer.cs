namespace FenteLor {
    
    
    /// <summary>
    ///Stores Relevant Date job steps.
    ///</summary>
    [System.Serializable()]
    public sealed class mrrelevantdatejobstep : Meldanix.Data.DataObject {
        
        /// <summary>
        ///A list of columns on the mrrelevantdatejobstep table.
        ///</summary>
        public static class Columns {
            
            /// <summary>
            ///The RELDATEJOBSTEPNUM column of the mrrelevantdatejobstep table.
            ///</summary>
            public static readonly Meldanix.Data.IntegerColumn RELDATEJOBSTEPNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("reldatejobstepnum", mrrelevantdatejobstep._tableDef);
            
            /// <summary>
            ///The RELDATEJOBNUM column of the mrrelevantdatejobstep table.
            ///</summary>
            public static readonly Meldanix.Data.IntegerColumn RELDATEJOBNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("reldatejobnum", mrrelevantdatejobstep._tableDef);
            
            /// <summary>
            ///The STEPTYPE column of the mrrelevantdatejobstep table.
            ///</summary>
            public static readonly Meldanix.Data.IntegerColumn STEPTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("steptype", mrrelevantdatejobstep._tableDef);
            
            /// <summary>
            ///The KEYTYPENUM column of the mrrelevantdatejobstep table.
            ///</summary>
            public static readonly Meldanix.Data.IntegerColumn KEYTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("keytypenum", mrrelevantdatejobstep._tableDef);
            
            /// <summary>
            ///The STATUS column of the mrrelevantdatejobstep table.
            ///</summary>
            public static readonly Meldanix.Data.IntegerColumn STATUS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("status", mrrelevantdatejobstep._tableDef);
            
            /// <summary>
            ///The FLAGS column of the mrrelevantdatejobstep table.
            ///</summary>
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", mrrelevantdatejobstep._tableDef);
            
            /// <summary>
            ///A collection representing all of the columns of the mrrelevantdatejobstep table.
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
                            RELDATEJOBSTEPNUM,
                            RELDATEJOBNUM,
                            STEPTYPE,
                            KEYTYPENUM,
                            STATUS,
                            FLAGS});
        }
        
        /// <summary>
        ///A list of column names on the mrrelevantdatejobstep table.
        ///</summary>
        public static class ColumnNames {
            
            /// <summary>
            ///The name of the RELDATEJOBSTEPNUM column of the mrrelevantdatejobstep table.
            ///</summary>
            public const string RELDATEJOBSTEPNUM = "reldatejobstepnum";
            
            /// <summary>
            ///The name of the RELDATEJOBNUM column of the mrrelevantdatejobstep table.
            ///</summary>
            public const string RELDATEJOBNUM = "reldatejobnum";
            
            /// <summary>
            ///The name of the STEPTYPE column of the mrrelevantdatejobstep table.
            ///</summary>
            public const string STEPTYPE = "steptype";
            
            /// <summary>
            ///The name of the KEYTYPENUM column of the mrrelevantdatejobstep table.
            ///</summary>
            public const string KEYTYPENUM = "keytypenum";
            
            /// <summary>
            ///The name of the STATUS column of the mrrelevantdatejobstep table.
            ///</summary>
            public const string STATUS = "status";
            
            /// <summary>
            ///The name of the FLAGS column of the mrrelevantdatejobstep table.
            ///</summary>
            public const string FLAGS = "flags";
        }
        
        #region Fields
        private long _reldatejobstepnum;
        private long _reldatejobnum;
        private long _steptype;
        private long _keytypenum;
        private long _status;
        private long _flags;
        private static string _tableName;
        #endregion Fields
        
        #region Properties
        /// <summary>
        ///Automatically generated number that uniquely identifies 
        ///each Relevant Date job step.
        ///</summary>
        public long reldatejobstepnum {
            get {
                return this._reldatejobstepnum;
            }
            set {
                setFieldIfDifferent(ref _reldatejobstepnum, value, "reldatejobstepnum");
            }
        }
        /// <summary>
        ///The job this step belongs to.
        ///</summary>
        public long reldatejobnum {
            get {
                return this._reldatejobnum;
            }
            set {
                setFieldIfDifferent(ref _reldatejobnum, value, "reldatejobnum");
            }
        }
        /// <summary>
        ///The type of job step this instance represents.
        ///</summary>
        public long steptype {
            get {
                return this._steptype;
            }
            set {
                setFieldIfDifferent(ref _steptype, value, "steptype");
            }
        }
        /// <summary>
        ///The type of the key defined in this step.
        ///</summary>
        public long keytypenum {
            get {
                return this._keytypenum;
            }
            set {
                setFieldIfDifferent(ref _keytypenum, value, "keytypenum");
            }
        }
        /// <summary>
        ///The status of this job step.
        ///</summary>
        public long status {
            get {
                return this._status;
            }
            set {
                setFieldIfDifferent(ref _status, value, "status");
            }
        }
        /// <summary>
        ///A bit field indicating various properties of the job step.
        ///</summary>
        public long flags {
            get {
                return this._flags;
            }
            set {
                setFieldIfDifferent(ref _flags, value, "flags");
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
                    _tableName = typeof(mrrelevantdatejobstep).Name;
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
                        objectMapper.MapColumn(ref _reldatejobstepnum, mrrelevantdatejobstep.Columns.RELDATEJOBSTEPNUM);
                        objectMapper.MapColumn(ref _reldatejobnum, mrrelevantdatejobstep.Columns.RELDATEJOBNUM);
                        objectMapper.MapColumn(ref _steptype, mrrelevantdatejobstep.Columns.STEPTYPE);
                        objectMapper.MapColumn(ref _keytypenum, mrrelevantdatejobstep.Columns.KEYTYPENUM);
                        objectMapper.MapColumn(ref _status, mrrelevantdatejobstep.Columns.STATUS);
                        objectMapper.MapColumn(ref _flags, mrrelevantdatejobstep.Columns.FLAGS);
            });
        }
        
        /// <summary>
        ///Generates the primary key from the legacy key counter when it has not been set.
        ///</summary>
        public override void SetMaxnumKey(string dataSourceName) {
            if (reldatejobstepnum == 0L) {
                reldatejobstepnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MedicalRecordsRelevantDateJobStepNum);
            }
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
            Meldanix.Data.ColumnDefinition[] columnDefs = new Meldanix.Data.ColumnDefinition[6];

            columnDefs[0] = new Meldanix.Data.ColumnDefinition("reldatejobstepnum", Meldanix.Data.DataType.Integer);
            columnDefs[0].Property = "_reldatejobstepnum";
            columnDefs[0].IsPrimary = true;
            columnDefs[0].IsIdentity = false;
            columnDefs[0].MaxNumKey = 1293;

            columnDefs[1] = new Meldanix.Data.ColumnDefinition("reldatejobnum", Meldanix.Data.DataType.Integer);
            columnDefs[1].Property = "_reldatejobnum";
            columnDefs[1].IsPrimary = false;
            columnDefs[1].IsIdentity = false;
            columnDefs[1].MaxNumKey = 0;

            columnDefs[2] = new Meldanix.Data.ColumnDefinition("steptype", Meldanix.Data.DataType.Integer);
            columnDefs[2].Property = "_steptype";
            columnDefs[2].IsPrimary = false;
            columnDefs[2].IsIdentity = false;
            columnDefs[2].MaxNumKey = 0;

            columnDefs[3] = new Meldanix.Data.ColumnDefinition("keytypenum", Meldanix.Data.DataType.Integer);
            columnDefs[3].Property = "_keytypenum";
            columnDefs[3].IsPrimary = false;
            columnDefs[3].IsIdentity = false;
            columnDefs[3].MaxNumKey = 0;

            columnDefs[4] = new Meldanix.Data.ColumnDefinition("status", Meldanix.Data.DataType.Integer);
            columnDefs[4].Property = "_status";
            columnDefs[4].IsPrimary = false;
            columnDefs[4].IsIdentity = false;
            columnDefs[4].MaxNumKey = 0;

            columnDefs[5] = new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Integer);
            columnDefs[5].Property = "_flags";
            columnDefs[5].IsPrimary = false;
            columnDefs[5].IsIdentity = false;
            columnDefs[5].MaxNumKey = 0;

            Meldanix.Data.IndexDefinition[] indexDefs = new Meldanix.Data.IndexDefinition[2];

            indexDefs[0] = new Meldanix.Data.IndexDefinition("mrrelevantdatejobstep1", new Meldanix.Data.ColumnDefinition[] {
                            columnDefs[0]}, Meldanix.Data.DbSpace.Index);
            indexDefs[0].IsUnique = true;

            indexDefs[1] = new Meldanix.Data.IndexDefinition("mrrelevantdatejobstep2", new Meldanix.Data.ColumnDefinition[] {
                            columnDefs[1],
                            columnDefs[4]}, Meldanix.Data.DbSpace.Index);

            return new Meldanix.Data.TableDefinition("mrrelevantdatejobstep", columnDefs, indexDefs, Meldanix.Data.DbSpace.Index, typeof(mrrelevantdatejobstep), "dranerel");
        }
        #endregion TableDefinition
    }
}
