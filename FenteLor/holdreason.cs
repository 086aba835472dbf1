/*
 * Maps one row of the holdreason table: a numbered hold reason with a short name, a longer text,
 * and links to a folder type and a hold set. Setters pass each change to setFieldIfDifferent with
 * its column name. InitializeColumns binds the private fields by ref to the Columns descriptors.
 * initTableDef builds the static metadata once and marks holdreasonnum as the primary key.
 * SetMaxnumKey fills that key from KeyGenerator only while it is still 0, so a new record needs
 * that call before it is saved unless the caller supplies its own key.
 */
using System;


namespace FenteLor {
    /// <summary>This schema object refers to available hold reasons</summary>

    [Serializable]
    public sealed class holdreason : Meldanix.Data.DataObject {
        /// <summary>
        /// Starts at 0 on a new object; SetMaxnumKey reads 0 as "no key yet".
        /// </summary>
        private long _holdreasonnum;
        /// <summary>
        /// Both strings start at the shared default string instead of null. The database holds at
        /// most 255 characters for reasontext and 20 for holdreasonname, as set in initTableDef.
        /// </summary>
        private string _reasontext = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _holdreasonname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _foldertypenum;
        private long _holdsetnum;
        private static string _tableName;

        /// <summary>
        /// Returns the metadata shared by all instances, built once by initTableDef.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition() {
            return holdreason._tableDef;
        }

        /// <summary>This field contains the internally generated key for this table</summary>

        public long holdreasonnum {
            get {
                return this._holdreasonnum;
            }
            set {
                // The key goes through the same setFieldIfDifferent path as any other field,
                // whether the caller sets it or SetMaxnumKey does.
                this.setFieldIfDifferent(ref _holdreasonnum, value, "holdreasonnum");
            }
        }

        /// <summary>This field contains a detailed description for this hold reason</summary>

        public string reasontext {
            get {
                return this._reasontext;
            }
            set {
                this.setFieldIfDifferent(ref _reasontext, value, "reasontext");
            }
        }

        /// <summary>This field contains a short description for this hold reason</summary>

        public string holdreasonname {
            get {
                return this._holdreasonname;
            }
            set {
                this.setFieldIfDifferent(ref _holdreasonname, value, "holdreasonname");
            }
        }

        /// <summary>This field contains a reference to the foldertype table for the folder type associated with this hold reason. A value of -10 indicates a global type that is always available to all folder types.</summary>

        public long foldertypenum {
            get {
                return this._foldertypenum;
            }
            set {
                this.setFieldIfDifferent(ref _foldertypenum, value, "foldertypenum");
            }
        }

        /// <summary>This field contains a reference to the holdset table for the hold set associated with this hold reason. A value of -5 indicates a global set that is always available with all hold sets.</summary>

        public long holdsetnum {
            get {
                return this._holdsetnum;
            }
            set {
                this.setFieldIfDifferent(ref _holdsetnum, value, "holdsetnum");
            }
        }

        /// <summary>Gets the name of the table in the database</summary>
        public static string TableName {
            // Caches the class name, "holdreason", on first read; it matches the table name given
            // in initTableDef.
            get { return _tableName ?? (_tableName = typeof(holdreason).Name); }
        }

        /// <summary>
        /// Field order here matches columnDefinitions and Columns.All. A new field needs an entry
        /// in all three places and in ColumnNames.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder) {
            builder.SetMapAction(objectMapper => {
                objectMapper.MapColumn(ref this._holdreasonnum, Columns.HOLDREASONNUM);
                objectMapper.MapColumn(ref this._reasontext, Columns.REASONTEXT);
                objectMapper.MapColumn(ref this._holdreasonname, Columns.HOLDREASONNAME);
                objectMapper.MapColumn(ref this._foldertypenum, Columns.FOLDERTYPENUM);
                objectMapper.MapColumn(ref this._holdsetnum, Columns.HOLDSETNUM);
            });
        }
        /// <summary>
        /// Reading holdreason._tableDef from here forces the outer type's static initialization, so
        /// the descriptors are never built against an unset definition.
        /// </summary>
        public static class Columns {
            public static readonly Meldanix.Data.IntegerColumn HOLDREASONNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("holdreasonnum", holdreason._tableDef);
            /// <summary>
            /// The two string columns use CharColumn, matching the Char definitions in
            /// initTableDef.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn REASONTEXT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("reasontext", holdreason._tableDef);
            public static readonly Meldanix.Data.CharColumn HOLDREASONNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("holdreasonname", holdreason._tableDef);
            public static readonly Meldanix.Data.IntegerColumn FOLDERTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("foldertypenum", holdreason._tableDef);
            public static readonly Meldanix.Data.IntegerColumn HOLDSETNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("holdsetnum", holdreason._tableDef);
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(HOLDREASONNUM, REASONTEXT, HOLDREASONNAME, FOLDERTYPENUM, HOLDSETNUM);
        }

        /// <summary>
        /// Plain constants, usable where a compile-time string is needed. They must stay equal to
        /// the literals in Columns and initTableDef.
        /// </summary>
        public static class ColumnNames {
            public const string HOLDREASONNUM = "holdreasonnum";
            public const string REASONTEXT = "reasontext";
            public const string HOLDREASONNAME = "holdreasonname";
            public const string FOLDERTYPENUM = "foldertypenum";
            public const string HOLDSETNUM = "holdsetnum";
        }

        /// <summary>
        /// Only a key of exactly 0 is replaced. For example, a new reason with holdreasonnum 0 gets
        /// a value from GenerateLegacyKey for the given data source under LegacyKeys.HoldReasonNum,
        /// while a record already holding 42 keeps 42. Negative values are also kept as they are.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
            if ((this.holdreasonnum == 0)) {
                this.holdreasonnum = FenteLor.KeyGenerator.GenerateLegacyKey(dataSourceName, FenteLor.LegacyKeys.HoldReasonNum);
            }
        }

        /// <summary>
        /// Always false, so keys come from the standard path, which for this class is SetMaxnumKey.
        /// </summary>
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }
        
        /// <summary>
        /// Static, so it is built once per type and shared; GetTableDefinition and every Columns
        /// descriptor point to it.
        /// </summary>
        [System.NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        
        internal static new Meldanix.Data.TableDefinition initTableDef () {
            Meldanix.Data.ColumnDefinition[] columnDefinitions = new Meldanix.Data.ColumnDefinition[5];
            
            columnDefinitions[0] = new Meldanix.Data.ColumnDefinition("holdreasonnum", Meldanix.Data.DataType.Integer);
            columnDefinitions[0].Property = "_holdreasonnum";
            columnDefinitions[0].IsPrimary = true;
            columnDefinitions[0].IsIdentity = false;
            // holdreasonnum is the only primary column and the only one with a nonzero MaxNumKey.
            // The other four use 0.
            columnDefinitions[0].MaxNumKey = 197;
            // The length argument sets the column width: 255 for reasontext here and 20 for
            // holdreasonname below. Longer values must be shortened before they are saved.
            columnDefinitions[1] = new Meldanix.Data.ColumnDefinition("reasontext", Meldanix.Data.DataType.Char, 255);
            columnDefinitions[1].Property = "_reasontext";
            columnDefinitions[1].IsPrimary = false;
            columnDefinitions[1].IsIdentity = false;
            columnDefinitions[1].MaxNumKey = 0;
            columnDefinitions[2] = new Meldanix.Data.ColumnDefinition("holdreasonname", Meldanix.Data.DataType.Char, 20);
            columnDefinitions[2].Property = "_holdreasonname";
            columnDefinitions[2].IsPrimary = false;
            columnDefinitions[2].IsIdentity = false;
            columnDefinitions[2].MaxNumKey = 0;
            columnDefinitions[3] = new Meldanix.Data.ColumnDefinition("foldertypenum", Meldanix.Data.DataType.Integer);
            columnDefinitions[3].Property = "_foldertypenum";
            columnDefinitions[3].IsPrimary = false;
            columnDefinitions[3].IsIdentity = false;
            columnDefinitions[3].MaxNumKey = 0;
            columnDefinitions[4] = new Meldanix.Data.ColumnDefinition("holdsetnum", Meldanix.Data.DataType.Integer);
            columnDefinitions[4].Property = "_holdsetnum";
            columnDefinitions[4].IsPrimary = false;
            columnDefinitions[4].IsIdentity = false;
            columnDefinitions[4].MaxNumKey = 0;
            
            Meldanix.Data.IndexDefinition[] indexDefinitions = new Meldanix.Data.IndexDefinition[1];
            
            // A single index, "holdreason1", over the primary key column holdreasonnum only.
            // Lookups by foldertypenum or holdsetnum have no index defined here.
            indexDefinitions[0] = new Meldanix.Data.IndexDefinition("holdreason1", new Meldanix.Data.ColumnDefinition[] {
                        columnDefinitions[0]}, Meldanix.Data.DbSpace.Default);
            return new Meldanix.Data.TableDefinition("holdreason", columnDefinitions, indexDefinitions, Meldanix.Data.DbSpace.Default, typeof(holdreason), "dranerel");
        }
    }
}
