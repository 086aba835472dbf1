/*
 * Represents one row of the chartchangehist table as a serializable DataObject with six columns,
 * following the same pattern as chartanalysisdel. Setters go through setFieldIfDifferent, typed
 * Columns handles are built against a static TableDefinition, and InitializeColumns registers a
 * delegate that maps each backing field. Its definition has no index at all and is placed in
 * DbSpace.Archive.
 */
namespace FenteLor {
    using System;
    using Meldanix.Data;
    
    [Serializable()]
    public sealed class chartchangehist : DataObject {
        /// <summary>
        /// Reading _tableDef here forces the outer type initializer to run, so initTableDef
        /// finishes before any handle is built; the names must match the ones in initTableDef.
        /// </summary>
        public static class Columns {
            
            public static readonly IntegerColumn CHTNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("chtnum", _tableDef);
            public static readonly IntegerColumn CHANGEUSERNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("changeusernum", _tableDef);
            public static readonly DateTimeColumn CHANGEDATE = Meldanix.Data.DatabaseColumn.Create<DateTimeColumn>("changedate", _tableDef);
            public static readonly IntegerColumn CHANGETYPE = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("changetype", _tableDef);
            public static readonly IntegerColumn PREVUSERNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("prevusernum", _tableDef);
            public static readonly IntegerColumn NEWUSERNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("newusernum", _tableDef);
            /// <summary>
            /// Holds the six handles in the same order as initTableDef and the map action.
            /// </summary>
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] {
                        CHTNUM, CHANGEUSERNUM, CHANGEDATE, CHANGETYPE, PREVUSERNUM, NEWUSERNUM});
        }
        
        /// <summary>
        /// String copies of the column names, kept in step with Columns and initTableDef by hand.
        /// </summary>
        public static class ColumnNames {
            public const string CHTNUM = "chtnum";            
            public const string CHANGEUSERNUM = "changeusernum";            
            public const string CHANGEDATE = "changedate";            
            public const string CHANGETYPE = "changetype";            
            public const string PREVUSERNUM = "prevusernum";            
            public const string NEWUSERNUM = "newusernum";            
        }

        /// <summary>
        /// The long fields start at 0 on a new object; changedate starts from the shared default in
        /// FenteLor.Common.Default.
        /// </summary>
        private long _chtnum;
        private long _changeusernum;
        private System.DateTime _changedate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _changetype;
        private long _prevusernum;
        private long _newusernum;
        /// <summary>
        /// Static and built once for all instances, so it is never part of an instance's serialized
        /// state.
        /// </summary>
        [NonSerialized()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        private static string _tableName;

        protected internal override Meldanix.Data.TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        /// <summary>
        /// Setters hand the field, new value and column name to the inherited setFieldIfDifferent
        /// rather than assigning directly.
        /// </summary>
        public long chtnum {
            get {
                return this._chtnum;
            }
            set {
                this.setFieldIfDifferent<long>(ref _chtnum, value, "chtnum");
            }
        }

        public long changeusernum {
            get {
                return this._changeusernum;
            }
            set {
                this.setFieldIfDifferent<long>(ref _changeusernum, value, "changeusernum");
            }
        }

        public System.DateTime changedate {
            get {
                return this._changedate;
            }
            set {
                this.setFieldIfDifferent<System.DateTime>(ref _changedate, value, "changedate");
            }
        }

        public long changetype {
            get {
                return this._changetype;
            }
            set {
                this.setFieldIfDifferent<long>(ref _changetype, value, "changetype");
            }
        }

        public long prevusernum {
            get {
                return this._prevusernum;
            }
            set {
                this.setFieldIfDifferent<long>(ref _prevusernum, value, "prevusernum");
            }
        }

        public long newusernum {
            get {
                return this._newusernum;
            }
            set {
                this.setFieldIfDifferent<long>(ref _newusernum, value, "newusernum");
            }
        }

        /// <summary>
        /// Returns the class name "chartchangehist", which matches the table name passed in
        /// initTableDef only while the two are kept the same.
        /// </summary>
        public static string TableName {
            get {
                if ((_tableName == null)) {
                    _tableName = typeof(chartchangehist).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// The delegate binds each backing field by reference to its handle; a new field must be
        /// added here or it is not mapped.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper) {
                        objectMapper.MapColumn(ref this._chtnum, Columns.CHTNUM);
                        objectMapper.MapColumn(ref this._changeusernum, Columns.CHANGEUSERNUM);
                        objectMapper.MapColumn(ref this._changedate, Columns.CHANGEDATE);
                        objectMapper.MapColumn(ref this._changetype, Columns.CHANGETYPE);
                        objectMapper.MapColumn(ref this._prevusernum, Columns.PREVUSERNUM);
                        objectMapper.MapColumn(ref this._newusernum, Columns.NEWUSERNUM);
                    });
        }

        /// <summary>
        /// Empty, since every column has MaxNumKey 0 and no key is defined for this table.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }
        internal static TableDefinition initTableDef() {
            ColumnDefinition[] columns = new ColumnDefinition[] {
                    new Meldanix.Data.ColumnDefinition("chtnum", Meldanix.Data.DataType.Integer),
                    new Meldanix.Data.ColumnDefinition("changeusernum", Meldanix.Data.DataType.Integer),
                    new Meldanix.Data.ColumnDefinition("changedate", Meldanix.Data.DataType.DateTime),
                    new Meldanix.Data.ColumnDefinition("changetype", Meldanix.Data.DataType.Integer),
                    new Meldanix.Data.ColumnDefinition("prevusernum", Meldanix.Data.DataType.Integer),
                    new Meldanix.Data.ColumnDefinition("newusernum", Meldanix.Data.DataType.Integer)};
            for (int i = 0; i < columns.Length; i = i + 1) {
                // For example "changedate" becomes "_changedate", the backing field's exact name.
                columns[i].Property = "_" + columns[i].ColumnName;
                // Every column is non-primary and non-identity, so the definition carries no key.
                columns[i].IsPrimary = false;
                columns[i].IsIdentity = false;
                columns[i].MaxNumKey = 0;
            }
            // An empty IndexDefinition array rather than null gives a table with no index, unlike
            // the single chtnum index on chartanalysisdel.
            return new Meldanix.Data.TableDefinition("chartchangehist", columns, new IndexDefinition[0], Meldanix.Data.DbSpace.Archive, typeof(chartchangehist), "dranerel");
        }
        public chartchangehist() {
        }
    }
}
