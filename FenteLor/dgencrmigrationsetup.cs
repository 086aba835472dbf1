/*
 * Maps one row of the dgencrmigrationsetup table to an object with nine columns, following the
 * same pattern as the job table. Backing fields are exposed through properties whose setters call
 * setFieldIfDifferent, one static definition comes from initTableDef, and a map action binds each
 * field to its column. No column is marked primary and SetMaxnumKey does nothing, so no value here
 * is generated; diskgroupnum and the rest hold whatever the caller assigns. The table and its
 * single index on diskgroupnum sit in DbSpace.Default.
 */
using Meldanix.Data;
using System;
using FenteLor.Common;

namespace FenteLor {
    [System.SerializableAttribute()]
    public sealed class dgencrmigrationsetup : Meldanix.Data.DataObject {
        #region Columns Class
        /// <summary>
        /// Handles are bound to _tableDef, so touching any of them runs the outer static
        /// initializer first. Each name must match its ColumnDefinition in initTableDef.
        /// </summary>
        public static class Columns {
            public static readonly IntegerColumn DISKGROUPNUM = DatabaseColumn.Create<IntegerColumn>("diskgroupnum", _tableDef);
            public static readonly IntegerColumn FIRSTNEWVOLUME = DatabaseColumn.Create<IntegerColumn>("firstnewvolume", _tableDef);
            public static readonly IntegerColumn SETUPSTATUS = DatabaseColumn.Create<IntegerColumn>("setupstatus", _tableDef);
            public static readonly DateTimeColumn STARTDATE = DatabaseColumn.Create<DateTimeColumn>("startdate", _tableDef);
            public static readonly DateTimeColumn ENDDATE = DatabaseColumn.Create<DateTimeColumn>("enddate", _tableDef);
            public static readonly IntegerColumn OLDDISKGROUPFLAGS = DatabaseColumn.Create<IntegerColumn>("olddiskgroupflags", _tableDef);
            public static readonly IntegerColumn NEWDISKGROUPFLAGS = DatabaseColumn.Create<IntegerColumn>("newdiskgroupflags", _tableDef);
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            public static readonly IntegerColumn VOLUMECOMPLETED = DatabaseColumn.Create<IntegerColumn>("volumecompleted", _tableDef);
            /// <summary>
            /// The same nine columns in the same order as initTableDef and the map action. A new
            /// column has to be added to all of these lists.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
                {
                    DISKGROUPNUM,
                    FIRSTNEWVOLUME,
                    SETUPSTATUS,
                    STARTDATE,
                    ENDDATE,
                    OLDDISKGROUPFLAGS,
                    NEWDISKGROUPFLAGS,
                    USERNUM,
                    VOLUMECOMPLETED
                });
        }
        #endregion
        
        #region ColumnNames Class
        /// <summary>
        /// Compile-time copies of the nine names. They are not linked to _tableDef, so any rename
        /// has to be repeated here.
        /// </summary>
        public static class ColumnNames {
            public const string DISKGROUPNUM = "diskgroupnum";
            public const string FIRSTNEWVOLUME = "firstnewvolume";
            public const string SETUPSTATUS = "setupstatus";
            public const string STARTDATE = "startdate";
            public const string ENDDATE = "enddate";
            public const string OLDDISKGROUPFLAGS = "olddiskgroupflags";
            public const string NEWDISKGROUPFLAGS = "newdiskgroupflags";
            public const string USERNUM = "usernum";
            public const string VOLUMECOMPLETED = "volumecompleted";
        }
        #endregion

        #region TableDefinition
        /// <summary>
        /// Built once by initTableDef when the type initializes and shared by every instance.
        /// </summary>
        [System.NonSerializedAttribute()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        protected internal override Meldanix.Data.TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        /// <summary>
        /// All integer fields start at 0. Unlike the job key, nothing in this class replaces a 0
        /// diskgroupnum.
        /// </summary>
        private long _diskgroupnum;
        private long _firstnewvolume;
        private long _setupstatus;
        /// <summary>
        /// Both dates start at the common default DateTime instead of DateTime.MinValue.
        /// </summary>
        private DateTime _startdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _enddate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _olddiskgroupflags;
        private long _newdiskgroupflags;
        private long _usernum;
        private long _volumecompleted;
        
        /// <summary>
        /// Each setter passes the backing field by reference with the column name, so the base
        /// class does the comparing and storing. A direct field write would skip that call.
        /// </summary>
        public long diskgroupnum {
            get {
                return this._diskgroupnum;
            }
            set {
                 base.setFieldIfDifferent(ref this._diskgroupnum, value, "diskgroupnum"); 
            }
        }
        public long firstnewvolume {
            get {
                return this._firstnewvolume;
            }
            set {
                 base.setFieldIfDifferent(ref this._firstnewvolume, value, "firstnewvolume"); 
            }
        }
        public long setupstatus {
            get {
                return this._setupstatus;
            }
            set {
                 base.setFieldIfDifferent(ref this._setupstatus, value, "setupstatus"); 
            }
        }
        public DateTime startdate {
            get {
                return this._startdate;
            }
            set {
                 base.setFieldIfDifferent(ref this._startdate, value, "startdate"); 
            }
        }
        public DateTime enddate {
            get {
                return this._enddate;
            }
            set {
                 base.setFieldIfDifferent(ref this._enddate, value, "enddate"); 
            }
        }
        public long olddiskgroupflags {
            get {
                return this._olddiskgroupflags;
            }
            set {
                 base.setFieldIfDifferent(ref this._olddiskgroupflags, value, "olddiskgroupflags"); 
            }
        }
        public long newdiskgroupflags {
            get {
                return this._newdiskgroupflags;
            }
            set {
                 base.setFieldIfDifferent(ref this._newdiskgroupflags, value, "newdiskgroupflags"); 
            }
        }
        public long usernum {
            get {
                return this._usernum;
            }
            set {
                 base.setFieldIfDifferent(ref this._usernum, value, "usernum"); 
            }
        }
        public long volumecompleted {
            get {
                return this._volumecompleted;
            }
            set {
                 base.setFieldIfDifferent(ref this._volumecompleted, value, "volumecompleted"); 
            }
        }

        /// <summary>
        /// Lazily caches the class name, which matches the table name given in initTableDef only
        /// while the class keeps its current name.
        /// </summary>
        public static string TableName {
            get {
                if (null == _tableName) {
                    _tableName = typeof(dgencrmigrationsetup).Name;
                }
                return _tableName;
            }
        }

        private static String _tableName;

        #endregion
        
        #region InitializeColumns

        /// <summary>
        /// Binds the nine backing fields by reference to their handles in the order of Columns.All.
        /// Loaded values land in the fields directly, without running the setters.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref this._diskgroupnum, Columns.DISKGROUPNUM);
                objectMapper.MapColumn(ref this._firstnewvolume, Columns.FIRSTNEWVOLUME);
                objectMapper.MapColumn(ref this._setupstatus, Columns.SETUPSTATUS);
                objectMapper.MapColumn(ref this._startdate, Columns.STARTDATE);
                objectMapper.MapColumn(ref this._enddate, Columns.ENDDATE);
                objectMapper.MapColumn(ref this._olddiskgroupflags, Columns.OLDDISKGROUPFLAGS);
                objectMapper.MapColumn(ref this._newdiskgroupflags, Columns.NEWDISKGROUPFLAGS);
                objectMapper.MapColumn(ref this._usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref this._volumecompleted, Columns.VOLUMECOMPLETED);
            });
        }
        #endregion

        #region KeyGeneration
        /// <summary>
        /// Intentionally empty: no column is primary and every MaxNumKey is 0, so there is no
        /// generated key to assign. Existing values are left as they are.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }

        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }
        #endregion
        
        #region initTableDef
        /// <summary>
        /// Defines the nine columns in the same order as Columns.All. Each Property string must
        /// equal the name of the field declared above it.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef() {
            Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[9];
            columns[0] = new Meldanix.Data.ColumnDefinition("diskgroupnum", Meldanix.Data.DataType.Integer);
            columns[0].Property = "_diskgroupnum";
            columns[0].IsPrimary = false;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1] = new Meldanix.Data.ColumnDefinition("firstnewvolume", Meldanix.Data.DataType.Integer);
            columns[1].Property = "_firstnewvolume";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new Meldanix.Data.ColumnDefinition("setupstatus", Meldanix.Data.DataType.Integer);
            columns[2].Property = "_setupstatus";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new Meldanix.Data.ColumnDefinition("startdate", Meldanix.Data.DataType.DateTime);
            columns[3].Property = "_startdate";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            columns[4] = new Meldanix.Data.ColumnDefinition("enddate", Meldanix.Data.DataType.DateTime);
            columns[4].Property = "_enddate";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;
            columns[5] = new Meldanix.Data.ColumnDefinition("olddiskgroupflags", Meldanix.Data.DataType.Integer);
            columns[5].Property = "_olddiskgroupflags";
            columns[5].IsPrimary = false;
            columns[5].IsIdentity = false;
            columns[5].MaxNumKey = 0;
            columns[6] = new Meldanix.Data.ColumnDefinition("newdiskgroupflags", Meldanix.Data.DataType.Integer);
            columns[6].Property = "_newdiskgroupflags";
            columns[6].IsPrimary = false;
            columns[6].IsIdentity = false;
            columns[6].MaxNumKey = 0;
            columns[7] = new Meldanix.Data.ColumnDefinition("usernum", Meldanix.Data.DataType.Integer);
            columns[7].Property = "_usernum";
            columns[7].IsPrimary = false;
            columns[7].IsIdentity = false;
            columns[7].MaxNumKey = 0;
            columns[8] = new Meldanix.Data.ColumnDefinition("volumecompleted", Meldanix.Data.DataType.Integer);
            columns[8].Property = "_volumecompleted";
            columns[8].IsPrimary = false;
            columns[8].IsIdentity = false;
            columns[8].MaxNumKey = 0;
            // A single index on diskgroupnum that does not set IsUnique, so this definition does
            // not itself make disk group values unique.
            Meldanix.Data.IndexDefinition[] idxCollection = new Meldanix.Data.IndexDefinition[1];
            idxCollection[0] = new Meldanix.Data.IndexDefinition("dgencrmigrationsetup1", new Meldanix.Data.ColumnDefinition[] {
                        columns[0]}, Meldanix.Data.DbSpace.Default);
            return new Meldanix.Data.TableDefinition("dgencrmigrationsetup", columns, idxCollection, Meldanix.Data.DbSpace.Default, typeof(FenteLor.dgencrmigrationsetup), "dranerel");
        }
        #endregion
    }
}
