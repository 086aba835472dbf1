/*
 * Maps one row of the sbmonitorfolder table: a monitored folder keyed by sbmonitornum, with a
 * profile number, a folder id, a folder type and a flags value. initTableDef builds the
 * five-column definition once, at type initialization, and the nested Columns class derives its
 * typed columns from it. When sbmonitornum is still 0, SetMaxnumKey fills it from the legacy key
 * generator. InitializeColumns supplies the delegate that binds each private field by reference to
 * its column, and the property setters route changes through setFieldIfDifferent with the column
 * name.
 */
using System;

using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor {
    [Serializable]
    public sealed class sbmonitorfolder : DataObject {

        /// <summary>
        /// Description: Monitor configuration ID for Share Base
        /// DisplayName: Monitor Number
        /// DefaultValue: 0
        /// </summary>
        private long _sbmonitornum;

        /// <summary>
        /// Description: Profile owner of monitored folder
        /// DisplayName: Profile
        /// DefaultValue: 0
        /// </summary>
        private long _sbprofilenum;

        /// <summary>
        /// Description: ID of monitored folder source. UserGUID for personal folder, BriefcaseNum for Briefcase
        /// DisplayName: Folder ID
        /// DefaultValue: 0
        /// </summary>
        private long _sbfolderid;

        /// <summary>
        /// Description: The type of folder monitored. 0 - Personal Folder, 2 - Briefcase
        /// DisplayName: Folder Type
        /// DefaultValue: 0
        /// </summary>
        private long _sbfoldertype;

        /// <summary>
        /// Description: Flags that hold monitoring variables
        /// DisplayName: Flags
        /// DefaultValue: 0
        /// </summary>
        private long _flags;

        public sbmonitorfolder() { }
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName = null;

        public static class Columns {
            public static readonly IntegerColumn SBMONITORNUM = DatabaseColumn.Create<IntegerColumn>("sbmonitornum", _tableDef);
            public static readonly IntegerColumn SBPROFILENUM = DatabaseColumn.Create<IntegerColumn>("sbprofilenum", _tableDef);
            public static readonly IntegerColumn SBFOLDERID = DatabaseColumn.Create<IntegerColumn>("sbfolderid", _tableDef);
            public static readonly IntegerColumn SBFOLDERTYPE = DatabaseColumn.Create<IntegerColumn>("sbfoldertype", _tableDef);
            /// <summary>
            /// Kept as one whole long; this class declares no names for its bits, unlike
            /// sharebaseprofile.Flags.
            /// </summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// Contains a list of all the columns in this table.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{SBMONITORNUM,SBPROFILENUM,SBFOLDERID,SBFOLDERTYPE,FLAGS});
        }

        public static class ColumnNames {
            public const string SBMONITORNUM = "sbmonitornum";
            public const string SBPROFILENUM = "sbprofilenum";
            public const string SBFOLDERID = "sbfolderid";
            public const string SBFOLDERTYPE = "sbfoldertype";
            public const string FLAGS = "flags";
        }

        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        #region Properties

        public long sbmonitornum {
            get { return _sbmonitornum; }
            set { setFieldIfDifferent(ref _sbmonitornum, value, "sbmonitornum"); }
        }

        public long sbprofilenum {
            get { return _sbprofilenum; }
            set { setFieldIfDifferent(ref _sbprofilenum, value, "sbprofilenum"); }
        }

        public long sbfolderid {
            get { return _sbfolderid; }
            set { setFieldIfDifferent(ref _sbfolderid, value, "sbfolderid"); }
        }

        /// <summary>
        /// The setter accepts any long; the folder-type values named in the field description are
        /// not checked here.
        /// </summary>
        public long sbfoldertype {
            get { return _sbfoldertype; }
            set { setFieldIfDifferent(ref _sbfoldertype, value, "sbfoldertype"); }
        }

        public long flags {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        #endregion


        /// <summary>
        /// The name of the table that represents this DataObject class
        /// </summary>
        public static string TableName {
            get {
                if (_tableName == null) {
                    _tableName = typeof(sbmonitorfolder).Name;
                }
                return _tableName;
            }
        }

        #region Mapping Methods

        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // Each MapColumn call pairs a field with the Columns entry of the same name. Adding a
            // column therefore needs a new field, a Columns entry, a ColumnNames constant, a
            // property, a line here and a ColumnDefinition in initTableDef, all using the same
            // name.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
                objectMapper.MapColumn(ref _sbmonitornum, sbmonitorfolder.Columns.SBMONITORNUM);
                objectMapper.MapColumn(ref _sbprofilenum, sbmonitorfolder.Columns.SBPROFILENUM);
                objectMapper.MapColumn(ref _sbfolderid, sbmonitorfolder.Columns.SBFOLDERID);
                objectMapper.MapColumn(ref _sbfoldertype, sbmonitorfolder.Columns.SBFOLDERTYPE);
                objectMapper.MapColumn(ref _flags, sbmonitorfolder.Columns.FLAGS);
            });
        }

        public override void SetMaxnumKey(string dataSourceName) { 
            // Zero is the field's default, so it is the only value replaced. Any non-zero key a
            // caller set, including a negative one, is kept as it is.
            if (this.sbmonitornum == 0) { //if primary key is default value(0)
			    // dataSourceName is passed straight through to KeyGenerator together with the
			    // ShareBaseMonitorNum entry of LegacyKeys; the result is written through the
			    // property setter.
			    this.sbmonitornum = KeyGenerator.GenerateLegacyKey(dataSourceName, FenteLor.LegacyKeys.ShareBaseMonitorNum);
            }
        }

        public override bool UseNonStandardKeyGeneration {
            get { return false; }
        }

        #endregion

        internal static TableDefinition initTableDef() {
            ColumnDefinition[] cols = new ColumnDefinition[5];
            cols[0] = new ColumnDefinition("sbmonitornum", DataType.Integer);
            cols[0].Property = "_sbmonitornum";
            // sbmonitornum is the only primary column, and its MaxNumKey of 1093 is the only
            // non-zero MaxNumKey in this table.
            cols[0].IsPrimary = true;
            cols[0].IsIdentity = false;
            cols[0].MaxNumKey = 1093;
            cols[1] = new ColumnDefinition("sbprofilenum", DataType.Integer);
            cols[1].Property = "_sbprofilenum";
            cols[1].IsPrimary = false;
            cols[1].IsIdentity = false;
            cols[1].MaxNumKey = 0;
            cols[2] = new ColumnDefinition("sbfolderid", DataType.Integer);
            cols[2].Property = "_sbfolderid";
            cols[2].IsPrimary = false;
            cols[2].IsIdentity = false;
            cols[2].MaxNumKey = 0;
            cols[3] = new ColumnDefinition("sbfoldertype", DataType.Integer);
            cols[3].Property = "_sbfoldertype";
            cols[3].IsPrimary = false;
            cols[3].IsIdentity = false;
            cols[3].MaxNumKey = 0;
            cols[4] = new ColumnDefinition("flags", DataType.Integer);
            cols[4].Property = "_flags";
            cols[4].IsPrimary = false;
            cols[4].IsIdentity = false;
            cols[4].MaxNumKey = 0;
            IndexDefinition[] indexes = new IndexDefinition[2];
            // Unique index on the primary key, so two rows cannot share one sbmonitornum.
            indexes[0] = new IndexDefinition("sbmonitorfolder1", new ColumnDefinition[]{cols[0]}, Meldanix.Data.DbSpace.Data);
            indexes[0].IsUnique = true;
            // Indexes sbprofilenum, the column that carries the same name as sharebaseprofile's
            // primary key; IsUnique is left unset here.
            indexes[1] = new IndexDefinition("sbmonitorfolder2", new ColumnDefinition[]{cols[1]}, Meldanix.Data.DbSpace.Data);
            return new TableDefinition("sbmonitorfolder", cols, indexes, Meldanix.Data.DbSpace.Data, typeof(sbmonitorfolder), "dranerel");
        }
    }
}
