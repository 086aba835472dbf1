/*
 * Maps one row of the foldertyperimhist table to an object: a record that a folder type's
 * retention plan and plan set changed from old values to new ones, by a given user at a given
 * time. Each property setter hands its backing field, the new value and the column name to
 * setFieldIfDifferent. InitializeColumns binds the same private fields to the descriptors in
 * Columns, so the data layer can fill and read them. The table, column and index metadata is built
 * once by initTableDef into the static _tableDef. GetTableDefinition returns that metadata, and
 * Columns also needs it when it is first used. No column is marked primary and SetMaxnumKey is
 * empty, so rows of this table never get a generated key.
 */
using System;


namespace FenteLor {
    /// <summary>This schema object holds Retention Plan change history information</summary>

    [Serializable]
    public sealed class foldertyperimhist : Meldanix.Data.DataObject {
        private long _foldertypenum;
        private long _usernum;
        /// <summary>
        /// Unlike the long fields, which start at 0, the date starts at the shared default value
        /// rather than DateTime.MinValue. An unsaved record therefore carries that default until
        /// datemodified is set.
        /// </summary>
        private System.DateTime _datemodified = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _oldretplannum;
        private long _newretplannum;
        private long _flags;
        private long _oldretplansetnum;
        private long _newretplansetnum;
        private long _institution;
        /// <summary>
        /// Cache for TableName; it stays null until TableName is first read.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Every instance returns the same static metadata built by initTableDef, so changing a
        /// column definition affects all instances.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition() {
            return foldertyperimhist._tableDef;
        }

        /// <summary>This field specifies the folder type</summary>

        public long foldertypenum {
            get {
                return this._foldertypenum;
            }
            set {
                // The string passed here is the column name and must match
                // ColumnNames.FOLDERTYPENUM; the other setters follow the same pattern with their
                // own names.
                this.setFieldIfDifferent(ref _foldertypenum, value, "foldertypenum");
            }
        }

        /// <summary>This field contains the ID of the user who made the change</summary>

        public long usernum {
            get {
                return this._usernum;
            }
            set {
                this.setFieldIfDifferent(ref _usernum, value, "usernum");
            }
        }

        /// <summary>This field contains the last modified date</summary>

        public System.DateTime datemodified {
            get {
                return this._datemodified;
            }
            set {
                this.setFieldIfDifferent(ref _datemodified, value, "datemodified");
            }
        }

        /// <summary>This field contains the previous Retention Plan</summary>

        public long oldretplannum {
            get {
                return this._oldretplannum;
            }
            set {
                this.setFieldIfDifferent(ref _oldretplannum, value, "oldretplannum");
            }
        }

        /// <summary>This field contains the new Retention Plan</summary>

        public long newretplannum {
            get {
                return this._newretplannum;
            }
            set {
                this.setFieldIfDifferent(ref _newretplannum, value, "newretplannum");
            }
        }

        /// <summary>This field contains the change type</summary>

        public long flags {
            get {
                return this._flags;
            }
            set {
                this.setFieldIfDifferent(ref _flags, value, "flags");
            }
        }

        /// <summary>This field contains the previous Retention Plan Set</summary>

        public long oldretplansetnum {
            get {
                return this._oldretplansetnum;
            }
            set {
                this.setFieldIfDifferent(ref _oldretplansetnum, value, "oldretplansetnum");
            }
        }

        /// <summary>This field contains the new Retention Plan Set</summary>

        public long newretplansetnum {
            get {
                return this._newretplansetnum;
            }
            set {
                this.setFieldIfDifferent(ref _newretplansetnum, value, "newretplansetnum");
            }
        }

        /// <summary>This field refers to the institution group that the user must belong to</summary>

        public long institution {
            get {
                return this._institution;
            }
            set {
                this.setFieldIfDifferent(ref _institution, value, "institution");
            }
        }

        /// <summary>Gets the name of the table in the database</summary>
        public static string TableName {
            // Fills the cache on first read from the class name, giving "foldertyperimhist", which
            // equals the table name passed to TableDefinition in initTableDef. Renaming the class
            // would change this value but not the registered table name.
            get { return _tableName ?? (_tableName = typeof(foldertyperimhist).Name); }
        }

        /// <summary>
        /// The mapping lambda takes each field by ref, so the mapper reads and writes the live
        /// instance fields rather than copies. Each field is paired with the Columns descriptor of
        /// the same name, in the same order as columnDefinitions and Columns.All. A field added to
        /// the class also needs a line here, a Columns entry and a column definition.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder) {
            builder.SetMapAction(objectMapper => {
                objectMapper.MapColumn(ref this._foldertypenum, Columns.FOLDERTYPENUM);
                objectMapper.MapColumn(ref this._usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref this._datemodified, Columns.DATEMODIFIED);
                objectMapper.MapColumn(ref this._oldretplannum, Columns.OLDRETPLANNUM);
                objectMapper.MapColumn(ref this._newretplannum, Columns.NEWRETPLANNUM);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
                objectMapper.MapColumn(ref this._oldretplansetnum, Columns.OLDRETPLANSETNUM);
                objectMapper.MapColumn(ref this._newretplansetnum, Columns.NEWRETPLANSETNUM);
                objectMapper.MapColumn(ref this._institution, Columns.INSTITUTION);
            });
        }
        /// <summary>
        /// Each descriptor is created against foldertyperimhist._tableDef. Reading that static
        /// field from this nested class triggers the outer type's static initialization first, so
        /// _tableDef is built before any descriptor uses it.
        /// </summary>
        public static class Columns {
            public static readonly Meldanix.Data.IntegerColumn FOLDERTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("foldertypenum", foldertyperimhist._tableDef);
            public static readonly Meldanix.Data.IntegerColumn USERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("usernum", foldertyperimhist._tableDef);
            public static readonly Meldanix.Data.DateTimeColumn DATEMODIFIED = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("datemodified", foldertyperimhist._tableDef);
            public static readonly Meldanix.Data.IntegerColumn OLDRETPLANNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("oldretplannum", foldertyperimhist._tableDef);
            public static readonly Meldanix.Data.IntegerColumn NEWRETPLANNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("newretplannum", foldertyperimhist._tableDef);
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", foldertyperimhist._tableDef);
            public static readonly Meldanix.Data.IntegerColumn OLDRETPLANSETNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("oldretplansetnum", foldertyperimhist._tableDef);
            public static readonly Meldanix.Data.IntegerColumn NEWRETPLANSETNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("newretplansetnum", foldertyperimhist._tableDef);
            public static readonly Meldanix.Data.IntegerColumn INSTITUTION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("institution", foldertyperimhist._tableDef);
            /// <summary>
            /// Groups all nine descriptors in table order, for callers that need every column at
            /// once.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(FOLDERTYPENUM, USERNUM, DATEMODIFIED, OLDRETPLANNUM, NEWRETPLANNUM, FLAGS, OLDRETPLANSETNUM, NEWRETPLANSETNUM, INSTITUTION);
        }

        /// <summary>
        /// These constants repeat the literal names used in Columns and initTableDef. A column
        /// rename has to change all three places together.
        /// </summary>
        public static class ColumnNames {
            public const string FOLDERTYPENUM = "foldertypenum";
            public const string USERNUM = "usernum";
            public const string DATEMODIFIED = "datemodified";
            public const string OLDRETPLANNUM = "oldretplannum";
            public const string NEWRETPLANNUM = "newretplannum";
            public const string FLAGS = "flags";
            public const string OLDRETPLANSETNUM = "oldretplansetnum";
            public const string NEWRETPLANSETNUM = "newretplansetnum";
            public const string INSTITUTION = "institution";
        }

        /// <summary>
        /// Left empty because this table has no primary or key-generated column: every MaxNumKey
        /// below is 0. A record is saved with whatever values the caller set.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }

        /// <summary>
        /// Always false, so the standard key path applies. For this class that path is the empty
        /// SetMaxnumKey above.
        /// </summary>
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }
        
        /// <summary>
        /// Built by a static initializer when the type is first used and shared by all instances,
        /// by GetTableDefinition, and by the descriptors in Columns.
        /// </summary>
        [System.NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        
        /// <summary>
        /// The new modifier hides a static member of the same name in the base class. Callers that
        /// go through the base type reach that member, not this one.
        /// </summary>
        internal static new Meldanix.Data.TableDefinition initTableDef () {
            // Nine slots, one per mapped field; the indexes 0 to 8 follow the order used in
            // InitializeColumns and Columns.All.
            Meldanix.Data.ColumnDefinition[] columnDefinitions = new Meldanix.Data.ColumnDefinition[9];
            
            columnDefinitions[0] = new Meldanix.Data.ColumnDefinition("foldertypenum", Meldanix.Data.DataType.Integer);
            // Property holds the backing field's name as a plain string, so renaming the field
            // does not update it.
            columnDefinitions[0].Property = "_foldertypenum";
            // None of the nine columns is primary, identity, or assigned a MaxNumKey, which
            // matches the empty SetMaxnumKey.
            columnDefinitions[0].IsPrimary = false;
            columnDefinitions[0].IsIdentity = false;
            columnDefinitions[0].MaxNumKey = 0;
            columnDefinitions[1] = new Meldanix.Data.ColumnDefinition("usernum", Meldanix.Data.DataType.Integer);
            columnDefinitions[1].Property = "_usernum";
            columnDefinitions[1].IsPrimary = false;
            columnDefinitions[1].IsIdentity = false;
            columnDefinitions[1].MaxNumKey = 0;
            // The only DateTime column; every other column here is Integer.
            columnDefinitions[2] = new Meldanix.Data.ColumnDefinition("datemodified", Meldanix.Data.DataType.DateTime);
            columnDefinitions[2].Property = "_datemodified";
            columnDefinitions[2].IsPrimary = false;
            columnDefinitions[2].IsIdentity = false;
            columnDefinitions[2].MaxNumKey = 0;
            columnDefinitions[3] = new Meldanix.Data.ColumnDefinition("oldretplannum", Meldanix.Data.DataType.Integer);
            columnDefinitions[3].Property = "_oldretplannum";
            columnDefinitions[3].IsPrimary = false;
            columnDefinitions[3].IsIdentity = false;
            columnDefinitions[3].MaxNumKey = 0;
            columnDefinitions[4] = new Meldanix.Data.ColumnDefinition("newretplannum", Meldanix.Data.DataType.Integer);
            columnDefinitions[4].Property = "_newretplannum";
            columnDefinitions[4].IsPrimary = false;
            columnDefinitions[4].IsIdentity = false;
            columnDefinitions[4].MaxNumKey = 0;
            columnDefinitions[5] = new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Integer);
            columnDefinitions[5].Property = "_flags";
            columnDefinitions[5].IsPrimary = false;
            columnDefinitions[5].IsIdentity = false;
            columnDefinitions[5].MaxNumKey = 0;
            columnDefinitions[6] = new Meldanix.Data.ColumnDefinition("oldretplansetnum", Meldanix.Data.DataType.Integer);
            columnDefinitions[6].Property = "_oldretplansetnum";
            columnDefinitions[6].IsPrimary = false;
            columnDefinitions[6].IsIdentity = false;
            columnDefinitions[6].MaxNumKey = 0;
            columnDefinitions[7] = new Meldanix.Data.ColumnDefinition("newretplansetnum", Meldanix.Data.DataType.Integer);
            columnDefinitions[7].Property = "_newretplansetnum";
            columnDefinitions[7].IsPrimary = false;
            columnDefinitions[7].IsIdentity = false;
            columnDefinitions[7].MaxNumKey = 0;
            columnDefinitions[8] = new Meldanix.Data.ColumnDefinition("institution", Meldanix.Data.DataType.Integer);
            columnDefinitions[8].Property = "_institution";
            columnDefinitions[8].IsPrimary = false;
            columnDefinitions[8].IsIdentity = false;
            columnDefinitions[8].MaxNumKey = 0;
            
            // One index, named "foldertyperimhist1", over column 0 (foldertypenum) alone. It is
            // not marked unique here, which fits a history table holding several changes per
            // folder type.
            Meldanix.Data.IndexDefinition[] indexDefinitions = new Meldanix.Data.IndexDefinition[1];
            
            indexDefinitions[0] = new Meldanix.Data.IndexDefinition("foldertyperimhist1", new Meldanix.Data.ColumnDefinition[] {
                        columnDefinitions[0]}, Meldanix.Data.DbSpace.Default);
            // The table is registered under the dranerel owner in the default space.
            return new Meldanix.Data.TableDefinition("foldertyperimhist", columnDefinitions, indexDefinitions, Meldanix.Data.DbSpace.Default, typeof(foldertyperimhist), "dranerel");
        }
    }
}
