/*
 * Represents one row of the chartanalysisdel table as a serializable DataObject with thirteen
 * columns, each kept in a private backing field behind a public property. The static table
 * definition built by initTableDef is shared by every instance, and every typed handle in the
 * nested Columns class is created against it. InitializeColumns gives the data layer a delegate
 * that binds each backing field by reference to its handle. Property setters send changes through
 * the inherited setFieldIfDifferent. No column is marked as a key, so there is no key counter to
 * set up.
 */
namespace FenteLor {
    using System;
    using Meldanix.Data;
    
    [Serializable()]
    public sealed class chartanalysisdel : DataObject {
        /// <summary>
        /// Each handle here reads _tableDef, so using Columns first runs the outer class's type
        /// initializer and initTableDef has finished before any handle exists. Every name here must
        /// match the one in initTableDef.
        /// </summary>
        public static class Columns {
            
            public static readonly IntegerColumn CHTNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("chtnum", _tableDef);
            public static readonly IntegerColumn CHTSTATUS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("chtstatus", _tableDef);
            public static readonly DateTimeColumn AVAILABLEPHYS = Meldanix.Data.DatabaseColumn.Create<DateTimeColumn>("availablephys", _tableDef);
            public static readonly IntegerColumn ANALYSTNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("analystnum", _tableDef);
            public static readonly DateTimeColumn DATEANALYZED = Meldanix.Data.DatabaseColumn.Create<DateTimeColumn>("dateanalyzed", _tableDef);
            public static readonly DateTimeColumn DATEADDED = Meldanix.Data.DatabaseColumn.Create<DateTimeColumn>("dateadded", _tableDef);
            public static readonly IntegerColumn REANALYSTNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("reanalystnum", _tableDef);
            public static readonly DateTimeColumn DATEREANALYZED = Meldanix.Data.DatabaseColumn.Create<DateTimeColumn>("datereanalyzed", _tableDef);
            public static readonly CharColumn HOLDREASON = Meldanix.Data.DatabaseColumn.Create<CharColumn>("holdreason", _tableDef);
            public static readonly IntegerColumn PHYSUSERNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("physusernum", _tableDef);
            public static readonly IntegerColumn OPENDFCY = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("opendfcy", _tableDef);
            public static readonly IntegerColumn CHTQUEUETXNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("chtqueuetxnum", _tableDef);
            public static readonly IntegerColumn MRCONTROLSYS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("mrcontrolsys", _tableDef);
            /// <summary>
            /// Lists all thirteen handles in the same order as initTableDef and the map action; a
            /// column added elsewhere must also be added here to be part of All.
            /// </summary>
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] {
                        CHTNUM, CHTSTATUS, AVAILABLEPHYS, ANALYSTNUM, DATEANALYZED, DATEADDED, REANALYSTNUM, DATEREANALYZED, HOLDREASON, PHYSUSERNUM, OPENDFCY, CHTQUEUETXNUM, 
                        MRCONTROLSYS});
        }
        
        /// <summary>
        /// The same column names as compile-time constants, for places where a readonly handle
        /// cannot be used. They are kept in step with Columns and initTableDef by hand.
        /// </summary>
        public static class ColumnNames {
            public const string CHTNUM = "chtnum";            
            public const string CHTSTATUS = "chtstatus";            
            public const string AVAILABLEPHYS = "availablephys";            
            public const string ANALYSTNUM = "analystnum";            
            public const string DATEANALYZED = "dateanalyzed";            
            public const string DATEADDED = "dateadded";            
            public const string REANALYSTNUM = "reanalystnum";            
            public const string DATEREANALYZED = "datereanalyzed";            
            public const string HOLDREASON = "holdreason";            
            public const string PHYSUSERNUM = "physusernum";            
            public const string OPENDFCY = "opendfcy";            
            public const string CHTQUEUETXNUM = "chtqueuetxnum";            
            public const string MRCONTROLSYS = "mrcontrolsys";            
        }

        /// <summary>
        /// Integer columns map to long fields and start at 0 on a new object, while the date and
        /// string fields below start from the shared values in FenteLor.Common.Default.
        /// </summary>
        private long _chtnum;
        private long _chtstatus;
        private System.DateTime _availablephys = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _analystnum;
        private System.DateTime _dateanalyzed = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private System.DateTime _dateadded = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _reanalystnum;
        private System.DateTime _datereanalyzed = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private string _holdreason = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _physusernum;
        private long _opendfcy;
        private long _chtqueuetxnum;
        private long _mrcontrolsys;
        /// <summary>
        /// Built once by the type initializer and shared by every instance; being static, it is
        /// never part of an instance's serialized state.
        /// </summary>
        [NonSerialized()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Cache for TableName, filled on first read.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Returns the shared static definition itself, so anything that changes it affects every
        /// instance of this class.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        /// <summary>
        /// Each setter passes the backing field by reference, the new value and the column name to
        /// the inherited setFieldIfDifferent; writing the field directly would skip that call.
        /// </summary>
        public long chtnum {
            get {
                return this._chtnum;
            }
            set {
                this.setFieldIfDifferent<long>(ref _chtnum, value, "chtnum");
            }
        }

        public long chtstatus {
            get {
                return this._chtstatus;
            }
            set {
                this.setFieldIfDifferent<long>(ref _chtstatus, value, "chtstatus");
            }
        }

        public System.DateTime availablephys {
            get {
                return this._availablephys;
            }
            set {
                this.setFieldIfDifferent<System.DateTime>(ref _availablephys, value, "availablephys");
            }
        }

        public long analystnum {
            get {
                return this._analystnum;
            }
            set {
                this.setFieldIfDifferent<long>(ref _analystnum, value, "analystnum");
            }
        }

        public System.DateTime dateanalyzed {
            get {
                return this._dateanalyzed;
            }
            set {
                this.setFieldIfDifferent<System.DateTime>(ref _dateanalyzed, value, "dateanalyzed");
            }
        }

        public System.DateTime dateadded {
            get {
                return this._dateadded;
            }
            set {
                this.setFieldIfDifferent<System.DateTime>(ref _dateadded, value, "dateadded");
            }
        }

        public long reanalystnum {
            get {
                return this._reanalystnum;
            }
            set {
                this.setFieldIfDifferent<long>(ref _reanalystnum, value, "reanalystnum");
            }
        }

        public System.DateTime datereanalyzed {
            get {
                return this._datereanalyzed;
            }
            set {
                this.setFieldIfDifferent<System.DateTime>(ref _datereanalyzed, value, "datereanalyzed");
            }
        }

        /// <summary>
        /// The holdreason column is declared as Char with length 250 in initTableDef, but the
        /// setter neither trims nor checks length, so longer strings are passed on as given.
        /// </summary>
        public string holdreason {
            get {
                return this._holdreason;
            }
            set {
                this.setFieldIfDifferent<string>(ref _holdreason, value, "holdreason");
            }
        }

        public long physusernum {
            get {
                return this._physusernum;
            }
            set {
                this.setFieldIfDifferent<long>(ref _physusernum, value, "physusernum");
            }
        }

        public long opendfcy {
            get {
                return this._opendfcy;
            }
            set {
                this.setFieldIfDifferent<long>(ref _opendfcy, value, "opendfcy");
            }
        }

        public long chtqueuetxnum {
            get {
                return this._chtqueuetxnum;
            }
            set {
                this.setFieldIfDifferent<long>(ref _chtqueuetxnum, value, "chtqueuetxnum");
            }
        }

        public long mrcontrolsys {
            get {
                return this._mrcontrolsys;
            }
            set {
                this.setFieldIfDifferent<long>(ref _mrcontrolsys, value, "mrcontrolsys");
            }
        }

        /// <summary>
        /// Returns the class name, "chartanalysisdel", which is the same string given to the
        /// TableDefinition; renaming the class would change this result but not the definition.
        /// </summary>
        public static string TableName {
            get {
                if ((_tableName == null)) {
                    _tableName = typeof(chartanalysisdel).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Registers a delegate instead of mapping right away; the delegate captures this object
        /// and binds each backing field by reference to its Columns handle, so a field left out
        /// here is not mapped.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper) {
                        objectMapper.MapColumn(ref this._chtnum, Columns.CHTNUM);
                        objectMapper.MapColumn(ref this._chtstatus, Columns.CHTSTATUS);
                        objectMapper.MapColumn(ref this._availablephys, Columns.AVAILABLEPHYS);
                        objectMapper.MapColumn(ref this._analystnum, Columns.ANALYSTNUM);
                        objectMapper.MapColumn(ref this._dateanalyzed, Columns.DATEANALYZED);
                        objectMapper.MapColumn(ref this._dateadded, Columns.DATEADDED);
                        objectMapper.MapColumn(ref this._reanalystnum, Columns.REANALYSTNUM);
                        objectMapper.MapColumn(ref this._datereanalyzed, Columns.DATEREANALYZED);
                        objectMapper.MapColumn(ref this._holdreason, Columns.HOLDREASON);
                        objectMapper.MapColumn(ref this._physusernum, Columns.PHYSUSERNUM);
                        objectMapper.MapColumn(ref this._opendfcy, Columns.OPENDFCY);
                        objectMapper.MapColumn(ref this._chtqueuetxnum, Columns.CHTQUEUETXNUM);
                        objectMapper.MapColumn(ref this._mrcontrolsys, Columns.MRCONTROLSYS);
                    });
        }

        /// <summary>
        /// Empty because initTableDef sets MaxNumKey to 0 on every column, so this table has no key
        /// counter to prepare. UseNonStandardKeyGeneration below also returns false.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }
        
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }

        /// <summary>
        /// Declares the thirteen columns, applies the same flags to each one, adds a single index,
        /// and wraps everything with the table name, storage space, mapped type and the final
        /// "dranerel" argument. In the code shown, only the _tableDef initializer calls it.
        /// </summary>
        internal static TableDefinition initTableDef() {
            ColumnDefinition[] columns = new ColumnDefinition[] {
                    new Meldanix.Data.ColumnDefinition("chtnum", Meldanix.Data.DataType.Integer),
                    new Meldanix.Data.ColumnDefinition("chtstatus", Meldanix.Data.DataType.Integer),
                    new Meldanix.Data.ColumnDefinition("availablephys", Meldanix.Data.DataType.DateTime),
                    new Meldanix.Data.ColumnDefinition("analystnum", Meldanix.Data.DataType.Integer),
                    new Meldanix.Data.ColumnDefinition("dateanalyzed", Meldanix.Data.DataType.DateTime),
                    new Meldanix.Data.ColumnDefinition("dateadded", Meldanix.Data.DataType.DateTime),
                    new Meldanix.Data.ColumnDefinition("reanalystnum", Meldanix.Data.DataType.Integer),
                    new Meldanix.Data.ColumnDefinition("datereanalyzed", Meldanix.Data.DataType.DateTime),
                    new Meldanix.Data.ColumnDefinition("holdreason", Meldanix.Data.DataType.Char, 250),
                    new Meldanix.Data.ColumnDefinition("physusernum", Meldanix.Data.DataType.Integer),
                    new Meldanix.Data.ColumnDefinition("opendfcy", Meldanix.Data.DataType.Integer),
                    new Meldanix.Data.ColumnDefinition("chtqueuetxnum", Meldanix.Data.DataType.Integer),
                    new Meldanix.Data.ColumnDefinition("mrcontrolsys", Meldanix.Data.DataType.Integer)};
            for (int i = 0; i < columns.Length; i = i + 1) {
                // Prefixes an underscore to the column name, so "chtnum" becomes "_chtnum", which
                // is exactly the backing field's name; renaming a field without its column breaks
                // this match.
                columns[i].Property = "_" + columns[i].ColumnName;
                // No column is primary or identity, and all have MaxNumKey 0, so the definition
                // carries no key.
                columns[i].IsPrimary = false;
                columns[i].IsIdentity = false;
                columns[i].MaxNumKey = 0;
            }
            // The only index, chartanalysisdel1, covers columns[0], which is chtnum; reordering
            // the column array would silently move it to another column.
            IndexDefinition[] indices = new IndexDefinition[] {
                    new Meldanix.Data.IndexDefinition("chartanalysisdel1", new ColumnDefinition[] { columns[0] }, Meldanix.Data.DbSpace.Data)};
            // Placed in DbSpace.Data, whereas chartchangehist uses DbSpace.Archive.
            return new Meldanix.Data.TableDefinition("chartanalysisdel", columns, indices, Meldanix.Data.DbSpace.Data, typeof(chartanalysisdel), "dranerel");
        }
        
        public chartanalysisdel() {
        }
    }
}
