namespace FenteLor {
    
    
    /// <summary>
    ///Stores resolution rejection reasons.
    ///</summary>
    [System.Serializable()]
    public sealed class mrrejectionreason : Meldanix.Data.DataObject {
        
        /// <summary>
        ///A list of columns on the mrrejectionreason table.
        ///</summary>
        public static class Columns {
            
            /// <summary>
            ///The MRREJECTREASONNUM column of the mrrejectionreason table.
            ///</summary>
            public static readonly Meldanix.Data.IntegerColumn MRREJECTREASONNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("mrrejectreasonnum", mrrejectionreason._tableDef);
            
            /// <summary>
            ///The REJECTREASON column of the mrrejectionreason table.
            ///</summary>
            public static readonly Meldanix.Data.CharColumn REJECTREASON = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("rejectreason", mrrejectionreason._tableDef);
            
            /// <summary>
            ///A collection representing all of the columns of the mrrejectionreason table.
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
                            MRREJECTREASONNUM,
                            REJECTREASON});
        }
        
        /// <summary>
        ///A list of column names on the mrrejectionreason table.
        ///</summary>
        public static class ColumnNames {
            
            /// <summary>
            ///The name of the MRREJECTREASONNUM column of the mrrejectionreason table.
            ///</summary>
            public const string MRREJECTREASONNUM = "mrrejectreasonnum";
            
            /// <summary>
            ///The name of the REJECTREASON column of the mrrejectionreason table.
            ///</summary>
            public const string REJECTREASON = "rejectreason";
        }
        
        #region Fields
        private long _mrrejectreasonnum;
        private string _rejectreason = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private static string _tableName;
        #endregion Fields
        
        #region Properties
        /// <summary>
        ///Automatically generated number that uniquely identifies 
        ///each reason for rejecting a document-patient match instance in the table.
        ///</summary>
        public long mrrejectreasonnum {
            get {
                return this._mrrejectreasonnum;
            }
            set {
                setFieldIfDifferent(ref _mrrejectreasonnum, value, "mrrejectreasonnum");
            }
        }
        /// <summary>
        ///The text describing the reason for rejecting a 
        ///document-patient match instance.
        ///</summary>
        public string rejectreason {
            get {
                return this._rejectreason;
            }
            set {
                setFieldIfDifferent(ref _rejectreason, value, "rejectreason");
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
                    _tableName = typeof(mrrejectionreason).Name;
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
                        objectMapper.MapColumn(ref _mrrejectreasonnum, mrrejectionreason.Columns.MRREJECTREASONNUM);
                        objectMapper.MapColumn(ref _rejectreason, mrrejectionreason.Columns.REJECTREASON);
            });
        }
        
        /// <summary>
        ///Generates the primary key from the legacy key counter when it has not been set.
        ///</summary>
        public override void SetMaxnumKey(string dataSourceName) {
            if (mrrejectreasonnum == 0L) {
                mrrejectreasonnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MRRejectReasonNum);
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
            Meldanix.Data.ColumnDefinition[] columnDefs = new Meldanix.Data.ColumnDefinition[2];

            columnDefs[0] = new Meldanix.Data.ColumnDefinition("mrrejectreasonnum", Meldanix.Data.DataType.Integer);
            columnDefs[0].Property = "_mrrejectreasonnum";
            columnDefs[0].IsPrimary = true;
            columnDefs[0].IsIdentity = false;
            columnDefs[0].MaxNumKey = 607;

            columnDefs[1] = new Meldanix.Data.ColumnDefinition("rejectreason", Meldanix.Data.DataType.Char, 250);
            columnDefs[1].Property = "_rejectreason";
            columnDefs[1].IsPrimary = false;
            columnDefs[1].IsIdentity = false;
            columnDefs[1].MaxNumKey = 0;

            Meldanix.Data.IndexDefinition[] indexDefs = new Meldanix.Data.IndexDefinition[1];

            indexDefs[0] = new Meldanix.Data.IndexDefinition("mrrejectionreason1", new Meldanix.Data.ColumnDefinition[] {
                            columnDefs[0]}, Meldanix.Data.DbSpace.SystemSpecialty);
            indexDefs[0].IsUnique = true;

            return new Meldanix.Data.TableDefinition("mrrejectionreason", columnDefs, indexDefs, Meldanix.Data.DbSpace.SystemSpecialty, typeof(mrrejectionreason), "dranerel");
        }
        #endregion TableDefinition
    }
}
