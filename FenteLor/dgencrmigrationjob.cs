/*
 * Maps one row of the dgencrmigrationjob table to an object with thirteen columns. Each column is
 * held in a private backing field and exposed through a property whose setter calls the base
 * class's setFieldIfDifferent. The static table definition built by initTableDef is created once,
 * when the type initializes, and is shared by the Columns handles, GetTableDefinition and the map
 * action set up in InitializeColumns. Column names appear in four places (Columns, ColumnNames,
 * the map action and initTableDef), and all four have to agree. The primary key dgmigrationjobnum
 * starts at 0, and SetMaxnumKey fills it from the key generator only while it is still 0.
 */
using Meldanix.Data;
using System;
using FenteLor.Common;

namespace FenteLor {
    [System.SerializableAttribute()]
    public sealed class dgencrmigrationjob : Meldanix.Data.DataObject {
        #region Columns Class
        /// <summary>
        /// Typed column handles bound to _tableDef. Reading any of them first runs the outer type's
        /// static initializer, so initTableDef has already built the definition. Each name passed
        /// here must match a ColumnDefinition name in initTableDef.
        /// </summary>
        public static class Columns {
            public static readonly IntegerColumn DGMIGRATIONJOBNUM = DatabaseColumn.Create<IntegerColumn>("dgmigrationjobnum", _tableDef);
            public static readonly IntegerColumn DISKGROUPNUM = DatabaseColumn.Create<IntegerColumn>("diskgroupnum", _tableDef);
            public static readonly IntegerColumn LOGICALPLATTERNUM = DatabaseColumn.Create<IntegerColumn>("logicalplatternum", _tableDef);
            public static readonly IntegerColumn PHYSICALPLATTERNUM = DatabaseColumn.Create<IntegerColumn>("physicalplatternum", _tableDef);
            public static readonly IntegerColumn ISCOMPLETED = DatabaseColumn.Create<IntegerColumn>("iscompleted", _tableDef);
            public static readonly IntegerColumn DGABORTCODE = DatabaseColumn.Create<IntegerColumn>("dgabortcode", _tableDef);
            public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
            public static readonly IntegerColumn ANALYZEVALID = DatabaseColumn.Create<IntegerColumn>("analyzevalid", _tableDef);
            public static readonly DateTimeColumn COMPLETEDDATE = DatabaseColumn.Create<DateTimeColumn>("completeddate", _tableDef);
            public static readonly CharColumn NEWLASTUSEDDRIVE = DatabaseColumn.Create<CharColumn>("newlastuseddrive", _tableDef);
            public static readonly CharColumn OLDLASTUSEDDRIVE = DatabaseColumn.Create<CharColumn>("oldlastuseddrive", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly IntegerColumn REPORTITEMNUM = DatabaseColumn.Create<IntegerColumn>("reportitemnum", _tableDef);
            /// <summary>
            /// All lists the thirteen handles in the same order as the columns array in
            /// initTableDef. A new column has to be added here as well as in ColumnNames, the map
            /// action and initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
                {
                    DGMIGRATIONJOBNUM,
                    DISKGROUPNUM,
                    LOGICALPLATTERNUM,
                    PHYSICALPLATTERNUM,
                    ISCOMPLETED,
                    DGABORTCODE,
                    STATUS,
                    ANALYZEVALID,
                    COMPLETEDDATE,
                    NEWLASTUSEDDRIVE,
                    OLDLASTUSEDDRIVE,
                    FLAGS,
                    REPORTITEMNUM
                });
        }
        #endregion
        
        #region ColumnNames Class
        /// <summary>
        /// Plain string constants for the same thirteen names, usable where a compile-time constant
        /// is needed. They are not tied to _tableDef, so a renamed column must also be edited here
        /// by hand.
        /// </summary>
        public static class ColumnNames {
            public const string DGMIGRATIONJOBNUM = "dgmigrationjobnum";
            public const string DISKGROUPNUM = "diskgroupnum";
            public const string LOGICALPLATTERNUM = "logicalplatternum";
            public const string PHYSICALPLATTERNUM = "physicalplatternum";
            public const string ISCOMPLETED = "iscompleted";
            public const string DGABORTCODE = "dgabortcode";
            public const string STATUS = "status";
            public const string ANALYZEVALID = "analyzevalid";
            public const string COMPLETEDDATE = "completeddate";
            public const string NEWLASTUSEDDRIVE = "newlastuseddrive";
            public const string OLDLASTUSEDDRIVE = "oldlastuseddrive";
            public const string FLAGS = "flags";
            public const string REPORTITEMNUM = "reportitemnum";
        }
        #endregion

        #region TableDefinition
        /// <summary>
        /// Built once by initTableDef during type initialization and shared by every instance of
        /// the class.
        /// </summary>
        [System.NonSerializedAttribute()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Returns the single shared definition rather than a per-instance copy.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        /// <summary>
        /// Integer columns are held as long and start at 0. SetMaxnumKey treats 0 in
        /// _dgmigrationjobnum as meaning no key has been assigned yet.
        /// </summary>
        private long _dgmigrationjobnum;
        private long _diskgroupnum;
        private long _logicalplatternum;
        private long _physicalplatternum;
        private long _iscompleted;
        private long _dgabortcode;
        private long _status;
        private long _analyzevalid;
        /// <summary>
        /// The DateTime and string fields start at the common defaults rather than
        /// DateTime.MinValue or null, so a freshly built object already carries those values.
        /// </summary>
        private DateTime _completeddate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private string _newlastuseddrive = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _oldlastuseddrive = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _flags;
        private long _reportitemnum;
        
        /// <summary>
        /// Each setter passes the backing field by reference together with the column name, leaving
        /// the base class to compare and store the value. Writing the field directly would skip
        /// that call.
        /// </summary>
        public long dgmigrationjobnum {
            get {
                return this._dgmigrationjobnum;
            }
            set {
                 base.setFieldIfDifferent(ref this._dgmigrationjobnum, value, "dgmigrationjobnum"); 
            }
        }
        public long diskgroupnum {
            get {
                return this._diskgroupnum;
            }
            set {
                 base.setFieldIfDifferent(ref this._diskgroupnum, value, "diskgroupnum"); 
            }
        }
        public long logicalplatternum {
            get {
                return this._logicalplatternum;
            }
            set {
                 base.setFieldIfDifferent(ref this._logicalplatternum, value, "logicalplatternum"); 
            }
        }
        public long physicalplatternum {
            get {
                return this._physicalplatternum;
            }
            set {
                 base.setFieldIfDifferent(ref this._physicalplatternum, value, "physicalplatternum"); 
            }
        }
        public long iscompleted {
            get {
                return this._iscompleted;
            }
            set {
                 base.setFieldIfDifferent(ref this._iscompleted, value, "iscompleted"); 
            }
        }
        public long dgabortcode {
            get {
                return this._dgabortcode;
            }
            set {
                 base.setFieldIfDifferent(ref this._dgabortcode, value, "dgabortcode"); 
            }
        }
        public long status {
            get {
                return this._status;
            }
            set {
                 base.setFieldIfDifferent(ref this._status, value, "status"); 
            }
        }
        public long analyzevalid {
            get {
                return this._analyzevalid;
            }
            set {
                 base.setFieldIfDifferent(ref this._analyzevalid, value, "analyzevalid"); 
            }
        }
        public DateTime completeddate {
            get {
                return this._completeddate;
            }
            set {
                 base.setFieldIfDifferent(ref this._completeddate, value, "completeddate"); 
            }
        }
        /// <summary>
        /// Stored in a Char column sized 255 in initTableDef. The setter neither trims nor checks
        /// the length itself.
        /// </summary>
        public string newlastuseddrive {
            get {
                return this._newlastuseddrive;
            }
            set {
                 base.setFieldIfDifferent(ref this._newlastuseddrive, value, "newlastuseddrive"); 
            }
        }
        public string oldlastuseddrive {
            get {
                return this._oldlastuseddrive;
            }
            set {
                 base.setFieldIfDifferent(ref this._oldlastuseddrive, value, "oldlastuseddrive"); 
            }
        }
        public long flags {
            get {
                return this._flags;
            }
            set {
                 base.setFieldIfDifferent(ref this._flags, value, "flags"); 
            }
        }
        public long reportitemnum {
            get {
                return this._reportitemnum;
            }
            set {
                 base.setFieldIfDifferent(ref this._reportitemnum, value, "reportitemnum"); 
            }
        }

        /// <summary>
        /// Lazily caches the class name, which is the same text that initTableDef passes as the
        /// table name. Renaming the class would change this value but not the definition.
        /// </summary>
        public static string TableName {
            get {
                if (null == _tableName) {
                    _tableName = typeof(dgencrmigrationjob).Name;
                }
                return _tableName;
            }
        }

        private static String _tableName;

        #endregion
        
        #region InitializeColumns

        /// <summary>
        /// The map action captures this instance and binds each backing field by reference to its
        /// column handle, so loaded values go straight into the fields without passing through the
        /// property setters. The thirteen calls follow the order of Columns.All.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref this._dgmigrationjobnum, Columns.DGMIGRATIONJOBNUM);
                objectMapper.MapColumn(ref this._diskgroupnum, Columns.DISKGROUPNUM);
                objectMapper.MapColumn(ref this._logicalplatternum, Columns.LOGICALPLATTERNUM);
                objectMapper.MapColumn(ref this._physicalplatternum, Columns.PHYSICALPLATTERNUM);
                objectMapper.MapColumn(ref this._iscompleted, Columns.ISCOMPLETED);
                objectMapper.MapColumn(ref this._dgabortcode, Columns.DGABORTCODE);
                objectMapper.MapColumn(ref this._status, Columns.STATUS);
                objectMapper.MapColumn(ref this._analyzevalid, Columns.ANALYZEVALID);
                objectMapper.MapColumn(ref this._completeddate, Columns.COMPLETEDDATE);
                objectMapper.MapColumn(ref this._newlastuseddrive, Columns.NEWLASTUSEDDRIVE);
                objectMapper.MapColumn(ref this._oldlastuseddrive, Columns.OLDLASTUSEDDRIVE);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
                objectMapper.MapColumn(ref this._reportitemnum, Columns.REPORTITEMNUM);
            });
        }
        #endregion

        #region KeyGeneration
        /// <summary>
        /// Example: a new job holding 0 gets a key from GenerateLegacyKey for the given data source
        /// and LegacyKeys.DGMigrationJobNum. A job already holding 42 keeps 42, so calling this
        /// twice never draws a second key.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
            if (this.dgmigrationjobnum == 0) {
                this.dgmigrationjobnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.DGMigrationJobNum);
            }
        }

        /// <summary>
        /// Fixed at false for this table.
        /// </summary>
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }
        #endregion
        
        #region initTableDef
        /// <summary>
        /// Builds the thirteen column definitions in the same order as Columns.All. Each Property
        /// string names the private field that backs its column, so renaming a field means changing
        /// the matching string here. Only column 0 is primary, and only it has a non-zero
        /// MaxNumKey.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef() {
            Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[13];
            columns[0] = new Meldanix.Data.ColumnDefinition("dgmigrationjobnum", Meldanix.Data.DataType.Integer);
            columns[0].Property = "_dgmigrationjobnum";
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 529;
            columns[1] = new Meldanix.Data.ColumnDefinition("diskgroupnum", Meldanix.Data.DataType.Integer);
            columns[1].Property = "_diskgroupnum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new Meldanix.Data.ColumnDefinition("logicalplatternum", Meldanix.Data.DataType.Integer);
            columns[2].Property = "_logicalplatternum";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new Meldanix.Data.ColumnDefinition("physicalplatternum", Meldanix.Data.DataType.Integer);
            columns[3].Property = "_physicalplatternum";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            columns[4] = new Meldanix.Data.ColumnDefinition("iscompleted", Meldanix.Data.DataType.Integer);
            columns[4].Property = "_iscompleted";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;
            columns[5] = new Meldanix.Data.ColumnDefinition("dgabortcode", Meldanix.Data.DataType.Integer);
            columns[5].Property = "_dgabortcode";
            columns[5].IsPrimary = false;
            columns[5].IsIdentity = false;
            columns[5].MaxNumKey = 0;
            columns[6] = new Meldanix.Data.ColumnDefinition("status", Meldanix.Data.DataType.Integer);
            columns[6].Property = "_status";
            columns[6].IsPrimary = false;
            columns[6].IsIdentity = false;
            columns[6].MaxNumKey = 0;
            columns[7] = new Meldanix.Data.ColumnDefinition("analyzevalid", Meldanix.Data.DataType.Integer);
            columns[7].Property = "_analyzevalid";
            columns[7].IsPrimary = false;
            columns[7].IsIdentity = false;
            columns[7].MaxNumKey = 0;
            columns[8] = new Meldanix.Data.ColumnDefinition("completeddate", Meldanix.Data.DataType.DateTime);
            columns[8].Property = "_completeddate";
            columns[8].IsPrimary = false;
            columns[8].IsIdentity = false;
            columns[8].MaxNumKey = 0;
            // The two drive columns are the only Char columns, and each is sized 255.
            columns[9] = new Meldanix.Data.ColumnDefinition("newlastuseddrive", Meldanix.Data.DataType.Char, 255);
            columns[9].Property = "_newlastuseddrive";
            columns[9].IsPrimary = false;
            columns[9].IsIdentity = false;
            columns[9].MaxNumKey = 0;
            columns[10] = new Meldanix.Data.ColumnDefinition("oldlastuseddrive", Meldanix.Data.DataType.Char, 255);
            columns[10].Property = "_oldlastuseddrive";
            columns[10].IsPrimary = false;
            columns[10].IsIdentity = false;
            columns[10].MaxNumKey = 0;
            columns[11] = new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Integer);
            columns[11].Property = "_flags";
            columns[11].IsPrimary = false;
            columns[11].IsIdentity = false;
            columns[11].MaxNumKey = 0;
            columns[12] = new Meldanix.Data.ColumnDefinition("reportitemnum", Meldanix.Data.DataType.Integer);
            columns[12].Property = "_reportitemnum";
            columns[12].IsPrimary = false;
            columns[12].IsIdentity = false;
            columns[12].MaxNumKey = 0;
            // Three indexes, all in DbSpace.Info: one on the primary key, one composite over disk
            // group, logical platter and physical platter in that order, and one on iscompleted.
            // Only the first sets IsUnique.
            Meldanix.Data.IndexDefinition[] idxCollection = new Meldanix.Data.IndexDefinition[3];
            idxCollection[0] = new Meldanix.Data.IndexDefinition("dgencrmigrationjob1", new Meldanix.Data.ColumnDefinition[] {
                        columns[0]}, Meldanix.Data.DbSpace.Info);
            idxCollection[0].IsUnique = true;
            idxCollection[1] = new Meldanix.Data.IndexDefinition("dgencrmigrationjob2", new Meldanix.Data.ColumnDefinition[] {
                        columns[1],
                        columns[2],
                        columns[3]}, Meldanix.Data.DbSpace.Info);
            idxCollection[2] = new Meldanix.Data.IndexDefinition("dgencrmigrationjob3", new Meldanix.Data.ColumnDefinition[] {
                        columns[4]}, Meldanix.Data.DbSpace.Info);
            // Combines the table name, the column and index arrays, the space and the mapped type
            // into the one definition the whole class shares.
            return new Meldanix.Data.TableDefinition("dgencrmigrationjob", columns, idxCollection, Meldanix.Data.DbSpace.Info, typeof(FenteLor.dgencrmigrationjob), "dranerel");
        }
        #endregion
    }
}
