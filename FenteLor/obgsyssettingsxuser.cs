using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Object representing a row in database table obgsyssettingsxuser.
    /// </summary>
    [Serializable]
    public sealed class obgsyssettingsxuser : DataObject
    {
        /// <summary>
        /// Each field here is bound to its column by name twice: in MapColumn and in the Property
        /// string of initTableDef. Renaming a field means updating both places.
        /// </summary>
        private long _usernum;
        private long _useroptions;
        private long _searchexamphysician;
        private long _closeprintscreen;
        private long _autothumbnails;
        private long _flags;
        private static string _tableName;

        /// <summary>
        /// Get the metadata definition for the base table
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            // This returns the one shared static definition built by initTableDef, so every
            // instance reports the same columns and index.
            return _tableDef;
        }

        #region Field Accessors

        /// <summary>
        /// Class property to get and set obgsyssettingsxuser.<c>usernum</c> value.
        /// </summary>
        public long usernum
        {
            get { return _usernum; }
            // The string passed to the base helper must match the column name in initTableDef. A
            // mismatch would link the change to the wrong column or to none.
            set { base.setFieldIfDifferent(ref _usernum, value, "usernum"); }
        }

        /// <summary>
        /// Class property to get and set obgsyssettingsxuser.<c>useroptions</c> value.
        /// </summary>
        public long useroptions
        {
            get { return _useroptions; }
            set { base.setFieldIfDifferent(ref _useroptions, value, "useroptions"); }
        }

        /// <summary>
        /// Class property to get and set obgsyssettingsxuser.<c>searchexamphysician</c> value.
        /// </summary>
        public long searchexamphysician
        {
            get { return _searchexamphysician; }
            set { base.setFieldIfDifferent(ref _searchexamphysician, value, "searchexamphysician"); }
        }

        /// <summary>
        /// Class property to get and set obgsyssettingsxuser.<c>closeprintscreen</c> value.
        /// </summary>
        public long closeprintscreen
        {
            get { return _closeprintscreen; }
            set { base.setFieldIfDifferent(ref _closeprintscreen, value, "closeprintscreen"); }
        }

        /// <summary>
        /// Class property to get and set obgsyssettingsxuser.<c>autothumbnails</c> value.
        /// </summary>
        public long autothumbnails
        {
            get { return _autothumbnails; }
            set { base.setFieldIfDifferent(ref _autothumbnails, value, "autothumbnails"); }
        }

        /// <summary>
        /// Class property to get and set obgsyssettingsxuser.<c>flags</c> value.
        /// </summary>
        public long flags
        {
            get { return _flags; }
            set { base.setFieldIfDifferent(ref _flags, value, "flags"); }
        }
        #endregion

        #region Dynamic Column Support

        /// <summary>
        /// Static property to get the data source (table) name, taken from the type name.
        /// </summary>
        public static string TableName
        {
            get
            {
                // The lazy fill has no lock. Concurrent first reads may each compute the name, but
                // they all store the same type name, so the result does not change.
                if (_tableName == null)
                    _tableName = typeof(obgsyssettingsxuser).Name;
                return _tableName;
            }
        }
        #endregion

        #region Column Definitions

        /// <summary>
        /// Maps the columns and DB assigned values into the object.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The mapped fields should stay in step with the ColumnDefinition array and
            // Columns.All, so that adding a column means touching all three lists.
            builder.SetMapAction(objectMapper =>
            {
                // MapColumn takes the field by ref, so the mapper writes read values straight into
                // the backing fields. This skips the property setters and their change tracking.
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _useroptions, Columns.USEROPTIONS);
                objectMapper.MapColumn(ref _searchexamphysician, Columns.SEARCHEXAMPHYSICIAN);
                objectMapper.MapColumn(ref _closeprintscreen, Columns.CLOSEPRINTSCREEN);
                objectMapper.MapColumn(ref _autothumbnails, Columns.AUTOTHUMBNAILS);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Set MaxNum KEY field by creating a new ID for this table.
        /// This is a no-op for tables without a MaxNum key.
        /// </summary>
        public override void SetMaxnumKey(String dataSourceName)
        {
        }


        /// <summary>
        /// Defines whether or not new keys are generated by the object instead of the database.
        /// </summary>
        public override Boolean UseNonStandardKeyGeneration
        {
            // False leaves new keys to the normal path. This table has no generator-backed key at
            // all, so usernum must be set by the caller.
            get { return false; }
        }

        /// <summary>
        /// This runs once from the static initializer of _tableDef, before Columns can be built.
        /// Columns reads _tableDef, and touching it forces the outer static setup first.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[] {
                new ColumnDefinition("usernum", DataType.LongInteger) {
                    // MaxNumKey is 0 and SetMaxnumKey is empty, so a row inserted with usernum
                    // left at 0 is stored with key 0.
                    Property = "_usernum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("useroptions", DataType.LongInteger) {
                    Property = "_useroptions", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("searchexamphysician", DataType.LongInteger) {
                    Property = "_searchexamphysician", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("closeprintscreen", DataType.LongInteger) {
                    Property = "_closeprintscreen", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("autothumbnails", DataType.LongInteger) {
                    Property = "_autothumbnails", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("flags", DataType.LongInteger) {
                    Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
            };

            // The index takes columns[0], so the primary-key column must stay first in the array.
            // Reordering the columns would index a different one.
            IndexDefinition[] indexes = new IndexDefinition[] {
                    new IndexDefinition("obgsyssettingsxuser1", new ColumnDefinition[] { columns[0] }, DbSpace.Default) { IsUnique = true }
             };

            // The table and its unique index are both placed in DbSpace.Default.
            return new TableDefinition("obgsyssettingsxuser", columns, indexes,
                DbSpace.Default, typeof(obgsyssettingsxuser), "dranerel");
        }


        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Static list of all columns as <see cref="DatabaseColumn"/> objectsthat represent
        /// the columns in the table.
        /// These are useful to build indexes, define query filters, etc.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// <see cref="IntegerColumn"/> representing the obgsyssettingsxuser.<c>usernum</c> column
            /// in the database, and exposing all related properties and capabilities.
            /// </summary>
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            /// <summary>
            /// <see cref="IntegerColumn"/> representing the obgsyssettingsxuser.<c>useroptions</c> column
            /// in the database, and exposing all related properties and capabilities.
            /// </summary>
            public static readonly IntegerColumn USEROPTIONS = DatabaseColumn.Create<IntegerColumn>("useroptions", _tableDef);
            /// <summary>
            /// <see cref="IntegerColumn"/> representing the obgsyssettingsxuser.<c>searchexamphysician</c> column
            /// in the database, and exposing all related properties and capabilities.
            /// </summary>
            public static readonly IntegerColumn SEARCHEXAMPHYSICIAN = DatabaseColumn.Create<IntegerColumn>("searchexamphysician", _tableDef);
            /// <summary>
            /// <see cref="IntegerColumn"/> representing the obgsyssettingsxuser.<c>closeprintscreen</c> column
            /// in the database, and exposing all related properties and capabilities.
            /// </summary>
            public static readonly IntegerColumn CLOSEPRINTSCREEN = DatabaseColumn.Create<IntegerColumn>("closeprintscreen", _tableDef);
            /// <summary>
            /// <see cref="IntegerColumn"/> representing the obgsyssettingsxuser.<c>autothumbnails</c> column
            /// in the database, and exposing all related properties and capabilities.
            /// </summary>
            public static readonly IntegerColumn AUTOTHUMBNAILS = DatabaseColumn.Create<IntegerColumn>("autothumbnails", _tableDef);
            /// <summary>
            /// <see cref="IntegerColumn"/> representing the obgsyssettingsxuser.<c>flags</c> column
            /// in the database, and exposing all related properties and capabilities.
            /// </summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// All columns for this table. This object also maintains a count of all columns,
            /// can loop through all columns, support .Except() and .Select() to produce column subsets.
            /// </summary>
            public static readonly AllColumns All = 
                DatabaseColumn.Create(new DatabaseColumn[] { USERNUM, USEROPTIONS, SEARCHEXAMPHYSICIAN, CLOSEPRINTSCREEN, AUTOTHUMBNAILS, FLAGS });
        }

        /// <summary>
        /// Simple string constants for the column names in table "obgsyssettingsxuser."
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Constant representing the "usernum" column in table "obgsyssettingsxuser"
            /// (obgsyssettingsxuser.usernum).
            /// </summary>
            public const string USERNUM = "usernum";
            /// <summary>
            /// Constant representing the "useroptions" column in table "obgsyssettingsxuser"
            /// (obgsyssettingsxuser.useroptions).
            /// </summary>
            public const string USEROPTIONS = "useroptions";
            /// <summary>
            /// Constant representing the "searchexamphysician" column in table "obgsyssettingsxuser"
            /// (obgsyssettingsxuser.searchexamphysician).
            /// </summary>
            public const string SEARCHEXAMPHYSICIAN = "searchexamphysician";
            /// <summary>
            /// Constant representing the "closeprintscreen" column in table "obgsyssettingsxuser"
            /// (obgsyssettingsxuser.closeprintscreen).
            /// </summary>
            public const string CLOSEPRINTSCREEN = "closeprintscreen";
            /// <summary>
            /// Constant representing the "autothumbnails" column in table "obgsyssettingsxuser"
            /// (obgsyssettingsxuser.autothumbnails).
            /// </summary>
            public const string AUTOTHUMBNAILS = "autothumbnails";
            /// <summary>
            /// Constant representing the "flags" column in table "obgsyssettingsxuser"
            /// (obgsyssettingsxuser.flags).
            /// </summary>
            public const string FLAGS = "flags";
        }
        #endregion
    }
}
