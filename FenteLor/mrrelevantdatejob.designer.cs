namespace FenteLor {
    
    
    /// <summary>
    ///Stores Relevant Date job information.
    ///</summary>
    [System.Serializable()]
    public sealed class mrrelevantdatejob : Meldanix.Data.DataObject {
        
        /// <summary>
        ///A list of columns on the mrrelevantdatejob table.
        ///</summary>
        public static class Columns {
            
            /// <summary>
            ///The RELDATEJOBNUM column of the mrrelevantdatejob table.
            ///</summary>
            public static readonly Meldanix.Data.IntegerColumn RELDATEJOBNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("reldatejobnum", mrrelevantdatejob._tableDef);
            
            /// <summary>
            ///The SCHEDTASKNUM column of the mrrelevantdatejob table.
            ///</summary>
            public static readonly Meldanix.Data.IntegerColumn SCHEDTASKNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("schedtasknum", mrrelevantdatejob._tableDef);
            
            /// <summary>
            ///The ITEMTYPENUM column of the mrrelevantdatejob table.
            ///</summary>
            public static readonly Meldanix.Data.IntegerColumn ITEMTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemtypenum", mrrelevantdatejob._tableDef);
            
            /// <summary>
            ///The STATUS column of the mrrelevantdatejob table.
            ///</summary>
            public static readonly Meldanix.Data.IntegerColumn STATUS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("status", mrrelevantdatejob._tableDef);
            
            /// <summary>
            ///The LASTITEMUPDATED column of the mrrelevantdatejob table.
            ///</summary>
            public static readonly Meldanix.Data.IntegerColumn LASTITEMUPDATED = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("lastitemupdated", mrrelevantdatejob._tableDef);
            
            /// <summary>
            ///The PROCESSEDCOUNT column of the mrrelevantdatejob table.
            ///</summary>
            public static readonly Meldanix.Data.IntegerColumn PROCESSEDCOUNT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("processedcount", mrrelevantdatejob._tableDef);
            
            /// <summary>
            ///The STARTTIME column of the mrrelevantdatejob table.
            ///</summary>
            public static readonly Meldanix.Data.DateTimeColumn STARTTIME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("starttime", mrrelevantdatejob._tableDef);
            
            /// <summary>
            ///The ENDTIME column of the mrrelevantdatejob table.
            ///</summary>
            public static readonly Meldanix.Data.DateTimeColumn ENDTIME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("endtime", mrrelevantdatejob._tableDef);
            
            /// <summary>
            ///The ELAPSEDTIME column of the mrrelevantdatejob table.
            ///</summary>
            public static readonly Meldanix.Data.IntegerColumn ELAPSEDTIME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("elapsedtime", mrrelevantdatejob._tableDef);
            
            /// <summary>
            ///The FLAGS column of the mrrelevantdatejob table.
            ///</summary>
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", mrrelevantdatejob._tableDef);
            
            /// <summary>
            ///A collection representing all of the columns of the mrrelevantdatejob table.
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
                            RELDATEJOBNUM,
                            SCHEDTASKNUM,
                            ITEMTYPENUM,
                            STATUS,
                            LASTITEMUPDATED,
                            PROCESSEDCOUNT,
                            STARTTIME,
                            ENDTIME,
                            ELAPSEDTIME,
                            FLAGS});
        }
        
        /// <summary>
        ///A list of column names on the mrrelevantdatejob table.
        ///</summary>
        public static class ColumnNames {
            
            /// <summary>
            ///The name of the RELDATEJOBNUM column of the mrrelevantdatejob table.
            ///</summary>
            public const string RELDATEJOBNUM = "reldatejobnum";
            
            /// <summary>
            ///The name of the SCHEDTASKNUM column of the mrrelevantdatejob table.
            ///</summary>
            public const string SCHEDTASKNUM = "schedtasknum";
            
            /// <summary>
            ///The name of the ITEMTYPENUM column of the mrrelevantdatejob table.
            ///</summary>
            public const string ITEMTYPENUM = "itemtypenum";
            
            /// <summary>
            ///The name of the STATUS column of the mrrelevantdatejob table.
            ///</summary>
            public const string STATUS = "status";
            
            /// <summary>
            ///The name of the LASTITEMUPDATED column of the mrrelevantdatejob table.
            ///</summary>
            public const string LASTITEMUPDATED = "lastitemupdated";
            
            /// <summary>
            ///The name of the PROCESSEDCOUNT column of the mrrelevantdatejob table.
            ///</summary>
            public const string PROCESSEDCOUNT = "processedcount";
            
            /// <summary>
            ///The name of the STARTTIME column of the mrrelevantdatejob table.
            ///</summary>
            public const string STARTTIME = "starttime";
            
            /// <summary>
            ///The name of the ENDTIME column of the mrrelevantdatejob table.
            ///</summary>
            public const string ENDTIME = "endtime";
            
            /// <summary>
            ///The name of the ELAPSEDTIME column of the mrrelevantdatejob table.
            ///</summary>
            public const string ELAPSEDTIME = "elapsedtime";
            
            /// <summary>
            ///The name of the FLAGS column of the mrrelevantdatejob table.
            ///</summary>
            public const string FLAGS = "flags";
        }
        
        #region Fields
        private long _reldatejobnum;
        private long _schedtasknum;
        private long _itemtypenum;
        private long _status;
        private long _lastitemupdated;
        private long _processedcount;
        private long _elapsedtime;
        private long _flags;
        private static string _tableName;
        private System.DateTime _starttime = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private System.DateTime _endtime = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        #endregion Fields
        
        #region Properties
        /// <summary>
        ///Automatically generated number that uniquely identifies 
        ///each Relevant Date job.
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
        ///The task that launched this Relevant Date job.
        ///</summary>
        public long schedtasknum {
            get {
                return this._schedtasknum;
            }
            set {
                setFieldIfDifferent(ref _schedtasknum, value, "schedtasknum");
            }
        }
        /// <summary>
        ///The item type included in this job.
        ///</summary>
        public long itemtypenum {
            get {
                return this._itemtypenum;
            }
            set {
                setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum");
            }
        }
        /// <summary>
        ///The status of the job.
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
        ///The item num of the last updated item.
        ///</summary>
        public long lastitemupdated {
            get {
                return this._lastitemupdated;
            }
            set {
                setFieldIfDifferent(ref _lastitemupdated, value, "lastitemupdated");
            }
        }
        /// <summary>
        ///The number of items processed for this job.
        ///</summary>
        public long processedcount {
            get {
                return this._processedcount;
            }
            set {
                setFieldIfDifferent(ref _processedcount, value, "processedcount");
            }
        }
        /// <summary>
        ///The date/time that the job was started.
        ///</summary>
        public System.DateTime starttime {
            get {
                return this._starttime;
            }
            set {
                setFieldIfDifferent(ref _starttime, value, "starttime");
            }
        }
        /// <summary>
        ///The date/time that the job ended.
        ///</summary>
        public System.DateTime endtime {
            get {
                return this._endtime;
            }
            set {
                setFieldIfDifferent(ref _endtime, value, "endtime");
            }
        }
        /// <summary>
        ///The number of seconds elapsed in the job.
        ///</summary>
        public long elapsedtime {
            get {
                return this._elapsedtime;
            }
            set {
                setFieldIfDifferent(ref _elapsedtime, value, "elapsedtime");
            }
        }
        /// <summary>
        ///A bit field indicating various properties of the job.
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
                    _tableName = typeof(mrrelevantdatejob).Name;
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
                        objectMapper.MapColumn(ref _reldatejobnum, mrrelevantdatejob.Columns.RELDATEJOBNUM);
                        objectMapper.MapColumn(ref _schedtasknum, mrrelevantdatejob.Columns.SCHEDTASKNUM);
                        objectMapper.MapColumn(ref _itemtypenum, mrrelevantdatejob.Columns.ITEMTYPENUM);
                        objectMapper.MapColumn(ref _status, mrrelevantdatejob.Columns.STATUS);
                        objectMapper.MapColumn(ref _lastitemupdated, mrrelevantdatejob.Columns.LASTITEMUPDATED);
                        objectMapper.MapColumn(ref _processedcount, mrrelevantdatejob.Columns.PROCESSEDCOUNT);
                        objectMapper.MapColumn(ref _starttime, mrrelevantdatejob.Columns.STARTTIME);
                        objectMapper.MapColumn(ref _endtime, mrrelevantdatejob.Columns.ENDTIME);
                        objectMapper.MapColumn(ref _elapsedtime, mrrelevantdatejob.Columns.ELAPSEDTIME);
                        objectMapper.MapColumn(ref _flags, mrrelevantdatejob.Columns.FLAGS);
            });
        }
        
        /// <summary>
        ///Generates the primary key from the legacy key counter when it has not been set.
        ///</summary>
        public override void SetMaxnumKey(string dataSourceName) {
            if (reldatejobnum == 0L) {
                reldatejobnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MedicalRecordsRelevantDateJobNum);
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
            Meldanix.Data.ColumnDefinition[] columnDefs = new Meldanix.Data.ColumnDefinition[10];

            columnDefs[0] = new Meldanix.Data.ColumnDefinition("reldatejobnum", Meldanix.Data.DataType.Integer);
            columnDefs[0].Property = "_reldatejobnum";
            columnDefs[0].IsPrimary = true;
            columnDefs[0].IsIdentity = false;
            columnDefs[0].MaxNumKey = 1292;

            columnDefs[1] = new Meldanix.Data.ColumnDefinition("schedtasknum", Meldanix.Data.DataType.Integer);
            columnDefs[1].Property = "_schedtasknum";
            columnDefs[1].IsPrimary = false;
            columnDefs[1].IsIdentity = false;
            columnDefs[1].MaxNumKey = 0;

            columnDefs[2] = new Meldanix.Data.ColumnDefinition("itemtypenum", Meldanix.Data.DataType.Integer);
            columnDefs[2].Property = "_itemtypenum";
            columnDefs[2].IsPrimary = false;
            columnDefs[2].IsIdentity = false;
            columnDefs[2].MaxNumKey = 0;

            columnDefs[3] = new Meldanix.Data.ColumnDefinition("status", Meldanix.Data.DataType.Integer);
            columnDefs[3].Property = "_status";
            columnDefs[3].IsPrimary = false;
            columnDefs[3].IsIdentity = false;
            columnDefs[3].MaxNumKey = 0;

            columnDefs[4] = new Meldanix.Data.ColumnDefinition("lastitemupdated", Meldanix.Data.DataType.Integer);
            columnDefs[4].Property = "_lastitemupdated";
            columnDefs[4].IsPrimary = false;
            columnDefs[4].IsIdentity = false;
            columnDefs[4].MaxNumKey = 0;

            columnDefs[5] = new Meldanix.Data.ColumnDefinition("processedcount", Meldanix.Data.DataType.Integer);
            columnDefs[5].Property = "_processedcount";
            columnDefs[5].IsPrimary = false;
            columnDefs[5].IsIdentity = false;
            columnDefs[5].MaxNumKey = 0;

            columnDefs[6] = new Meldanix.Data.ColumnDefinition("starttime", Meldanix.Data.DataType.DateTime);
            columnDefs[6].Property = "_starttime";
            columnDefs[6].IsPrimary = false;
            columnDefs[6].IsIdentity = false;
            columnDefs[6].MaxNumKey = 0;

            columnDefs[7] = new Meldanix.Data.ColumnDefinition("endtime", Meldanix.Data.DataType.DateTime);
            columnDefs[7].Property = "_endtime";
            columnDefs[7].IsPrimary = false;
            columnDefs[7].IsIdentity = false;
            columnDefs[7].MaxNumKey = 0;

            columnDefs[8] = new Meldanix.Data.ColumnDefinition("elapsedtime", Meldanix.Data.DataType.Integer);
            columnDefs[8].Property = "_elapsedtime";
            columnDefs[8].IsPrimary = false;
            columnDefs[8].IsIdentity = false;
            columnDefs[8].MaxNumKey = 0;

            columnDefs[9] = new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Integer);
            columnDefs[9].Property = "_flags";
            columnDefs[9].IsPrimary = false;
            columnDefs[9].IsIdentity = false;
            columnDefs[9].MaxNumKey = 0;

            Meldanix.Data.IndexDefinition[] indexDefs = new Meldanix.Data.IndexDefinition[2];

            indexDefs[0] = new Meldanix.Data.IndexDefinition("mrrelevantdatejob1", new Meldanix.Data.ColumnDefinition[] {
                            columnDefs[0]}, Meldanix.Data.DbSpace.Index);
            indexDefs[0].IsUnique = true;

            indexDefs[1] = new Meldanix.Data.IndexDefinition("mrrelevantdatejob2", new Meldanix.Data.ColumnDefinition[] {
                            columnDefs[1],
                            columnDefs[3]}, Meldanix.Data.DbSpace.Index);

            return new Meldanix.Data.TableDefinition("mrrelevantdatejob", columnDefs, indexDefs, Meldanix.Data.DbSpace.Index, typeof(mrrelevantdatejob), "dranerel");
        }
        #endregion TableDefinition
    }
}
