/*
 * Maps one row of the rimevent table: an event with a name and a description, the new folder
 * status that triggers it, a folder type, a delay and a notification id. Setters route changes
 * through setFieldIfDifferent with the column name. InitializeColumns binds the private fields to
 * the Columns descriptors. The metadata is built once into the static _tableDef, with rimeventnum
 * as the primary key. SetMaxnumKey assigns that key from KeyGenerator only while it is 0, so new
 * records get a key before saving and records that already have one keep it.
 */
using System;


namespace FenteLor {
    /// <summary>This schema object contains a list of possible events</summary>

    [Serializable]
    public sealed class rimevent : Meldanix.Data.DataObject {
        /// <summary>
        /// Stays 0 until the caller sets it or SetMaxnumKey generates it; 0 means no key has been
        /// assigned yet.
        /// </summary>
        private long _rimeventnum;
        /// <summary>
        /// The name and description start at the shared default string rather than null. Their
        /// database widths are 20 and 80 characters, as set in initTableDef.
        /// </summary>
        private string _rimeventname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _rimeventdesc = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _newfolderstatus;
        private long _foldertypenum;
        /// <summary>
        /// Stored as a plain integer with no unit given in the shown code. Any conversion to a time
        /// span is left to the code that reads it.
        /// </summary>
        private long _eventdelay;
        private long _rimnotifyid;
        private static string _tableName;

        /// <summary>
        /// Returns the metadata shared by every rimevent instance.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition() {
            return rimevent._tableDef;
        }

        /// <summary>This field contains the unique ID of the event</summary>

        public long rimeventnum {
            get {
                return this._rimeventnum;
            }
            set {
                // Setting the key by hand before SetMaxnumKey runs stops a key from being
                // generated, unless the value set is 0.
                this.setFieldIfDifferent(ref _rimeventnum, value, "rimeventnum");
            }
        }

        /// <summary>This field contains a brief description of the event</summary>

        public string rimeventname {
            get {
                return this._rimeventname;
            }
            set {
                this.setFieldIfDifferent(ref _rimeventname, value, "rimeventname");
            }
        }

        /// <summary>This field contains details about the event</summary>

        public string rimeventdesc {
            get {
                return this._rimeventdesc;
            }
            set {
                this.setFieldIfDifferent(ref _rimeventdesc, value, "rimeventdesc");
            }
        }

        /// <summary>This field references the new folder status that triggers the event</summary>

        public long newfolderstatus {
            get {
                return this._newfolderstatus;
            }
            set {
                this.setFieldIfDifferent(ref _newfolderstatus, value, "newfolderstatus");
            }
        }

        /// <summary>This field references a foldertype</summary>

        public long foldertypenum {
            get {
                return this._foldertypenum;
            }
            set {
                this.setFieldIfDifferent(ref _foldertypenum, value, "foldertypenum");
            }
        }

        /// <summary>This number specifies how long after eventdate that the event is generated</summary>

        public long eventdelay {
            get {
                return this._eventdelay;
            }
            set {
                this.setFieldIfDifferent(ref _eventdelay, value, "eventdelay");
            }
        }

        /// <summary>This field specifies the notification that the event uses</summary>

        public long rimnotifyid {
            get {
                return this._rimnotifyid;
            }
            set {
                this.setFieldIfDifferent(ref _rimnotifyid, value, "rimnotifyid");
            }
        }

        /// <summary>Gets the name of the table in the database</summary>
        public static string TableName {
            // Fills the cache with "rimevent" on first read, the same string initTableDef
            // registers as the table name.
            get { return _tableName ?? (_tableName = typeof(rimevent).Name); }
        }

        /// <summary>
        /// Each of the seven fields is taken by ref and paired with its descriptor, in the same
        /// order as columnDefinitions and Columns.All.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder) {
            builder.SetMapAction(objectMapper => {
                objectMapper.MapColumn(ref this._rimeventnum, Columns.RIMEVENTNUM);
                objectMapper.MapColumn(ref this._rimeventname, Columns.RIMEVENTNAME);
                objectMapper.MapColumn(ref this._rimeventdesc, Columns.RIMEVENTDESC);
                objectMapper.MapColumn(ref this._newfolderstatus, Columns.NEWFOLDERSTATUS);
                objectMapper.MapColumn(ref this._foldertypenum, Columns.FOLDERTYPENUM);
                objectMapper.MapColumn(ref this._eventdelay, Columns.EVENTDELAY);
                objectMapper.MapColumn(ref this._rimnotifyid, Columns.RIMNOTIFYID);
            });
        }
        /// <summary>
        /// Every descriptor refers to rimevent._tableDef. Reading it from this nested class runs
        /// the outer type's static initializer first if it has not run yet.
        /// </summary>
        public static class Columns {
            public static readonly Meldanix.Data.IntegerColumn RIMEVENTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rimeventnum", rimevent._tableDef);
            public static readonly Meldanix.Data.CharColumn RIMEVENTNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("rimeventname", rimevent._tableDef);
            public static readonly Meldanix.Data.CharColumn RIMEVENTDESC = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("rimeventdesc", rimevent._tableDef);
            public static readonly Meldanix.Data.IntegerColumn NEWFOLDERSTATUS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("newfolderstatus", rimevent._tableDef);
            public static readonly Meldanix.Data.IntegerColumn FOLDERTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("foldertypenum", rimevent._tableDef);
            public static readonly Meldanix.Data.IntegerColumn EVENTDELAY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("eventdelay", rimevent._tableDef);
            public static readonly Meldanix.Data.IntegerColumn RIMNOTIFYID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rimnotifyid", rimevent._tableDef);
            /// <summary>
            /// Collects all seven descriptors in table order.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(RIMEVENTNUM, RIMEVENTNAME, RIMEVENTDESC, NEWFOLDERSTATUS, FOLDERTYPENUM, EVENTDELAY, RIMNOTIFYID);
        }

        /// <summary>
        /// The same literals appear in Columns and initTableDef; renaming a column means updating
        /// all three.
        /// </summary>
        public static class ColumnNames {
            public const string RIMEVENTNUM = "rimeventnum";
            public const string RIMEVENTNAME = "rimeventname";
            public const string RIMEVENTDESC = "rimeventdesc";
            public const string NEWFOLDERSTATUS = "newfolderstatus";
            public const string FOLDERTYPENUM = "foldertypenum";
            public const string EVENTDELAY = "eventdelay";
            public const string RIMNOTIFYID = "rimnotifyid";
        }

        /// <summary>
        /// Only a zero key is replaced, using the LegacyKeys.RIMEventNum counter for the given data
        /// source. For example, a new event with rimeventnum 0 receives a generated value, while an
        /// event loaded with 15 keeps 15.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
            if ((this.rimeventnum == 0)) {
                this.rimeventnum = FenteLor.KeyGenerator.GenerateLegacyKey(dataSourceName, FenteLor.LegacyKeys.RIMEventNum);
            }
        }

        /// <summary>
        /// Always false, so SetMaxnumKey is the key-generation path for this class.
        /// </summary>
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }
        
        /// <summary>
        /// Built once by a static initializer and shared by all instances and by Columns.
        /// </summary>
        [System.NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        
        /// <summary>
        /// The new modifier hides a base-class static member of the same name. Code that calls
        /// through the base type does not reach this definition.
        /// </summary>
        internal static new Meldanix.Data.TableDefinition initTableDef () {
            Meldanix.Data.ColumnDefinition[] columnDefinitions = new Meldanix.Data.ColumnDefinition[7];
            
            columnDefinitions[0] = new Meldanix.Data.ColumnDefinition("rimeventnum", Meldanix.Data.DataType.Integer);
            columnDefinitions[0].Property = "_rimeventnum";
            // rimeventnum is the single primary column, and the only one with a nonzero MaxNumKey
            // (198). The other six columns use 0.
            columnDefinitions[0].IsPrimary = true;
            columnDefinitions[0].IsIdentity = false;
            columnDefinitions[0].MaxNumKey = 198;
            // Char columns carry a width: 20 for rimeventname and 80 for rimeventdesc below.
            columnDefinitions[1] = new Meldanix.Data.ColumnDefinition("rimeventname", Meldanix.Data.DataType.Char, 20);
            columnDefinitions[1].Property = "_rimeventname";
            columnDefinitions[1].IsPrimary = false;
            columnDefinitions[1].IsIdentity = false;
            columnDefinitions[1].MaxNumKey = 0;
            columnDefinitions[2] = new Meldanix.Data.ColumnDefinition("rimeventdesc", Meldanix.Data.DataType.Char, 80);
            columnDefinitions[2].Property = "_rimeventdesc";
            columnDefinitions[2].IsPrimary = false;
            columnDefinitions[2].IsIdentity = false;
            columnDefinitions[2].MaxNumKey = 0;
            // newfolderstatus, foldertypenum, eventdelay and rimnotifyid are plain Integer columns
            // with no key or identity settings.
            columnDefinitions[3] = new Meldanix.Data.ColumnDefinition("newfolderstatus", Meldanix.Data.DataType.Integer);
            columnDefinitions[3].Property = "_newfolderstatus";
            columnDefinitions[3].IsPrimary = false;
            columnDefinitions[3].IsIdentity = false;
            columnDefinitions[3].MaxNumKey = 0;
            columnDefinitions[4] = new Meldanix.Data.ColumnDefinition("foldertypenum", Meldanix.Data.DataType.Integer);
            columnDefinitions[4].Property = "_foldertypenum";
            columnDefinitions[4].IsPrimary = false;
            columnDefinitions[4].IsIdentity = false;
            columnDefinitions[4].MaxNumKey = 0;
            columnDefinitions[5] = new Meldanix.Data.ColumnDefinition("eventdelay", Meldanix.Data.DataType.Integer);
            columnDefinitions[5].Property = "_eventdelay";
            columnDefinitions[5].IsPrimary = false;
            columnDefinitions[5].IsIdentity = false;
            columnDefinitions[5].MaxNumKey = 0;
            columnDefinitions[6] = new Meldanix.Data.ColumnDefinition("rimnotifyid", Meldanix.Data.DataType.Integer);
            columnDefinitions[6].Property = "_rimnotifyid";
            columnDefinitions[6].IsPrimary = false;
            columnDefinitions[6].IsIdentity = false;
            columnDefinitions[6].MaxNumKey = 0;
            
            Meldanix.Data.IndexDefinition[] indexDefinitions = new Meldanix.Data.IndexDefinition[1];
            
            // One index, "rimevent1", over the primary key rimeventnum alone. No other column is
            // indexed here.
            indexDefinitions[0] = new Meldanix.Data.IndexDefinition("rimevent1", new Meldanix.Data.ColumnDefinition[] {
                        columnDefinitions[0]}, Meldanix.Data.DbSpace.Default);
            return new Meldanix.Data.TableDefinition("rimevent", columnDefinitions, indexDefinitions, Meldanix.Data.DbSpace.Default, typeof(rimevent), "dranerel");
        }
    }
}
