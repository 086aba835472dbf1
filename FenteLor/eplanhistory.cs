/*
 * Maps each project history entry to the eplanhistory table and builds that table's schema once,
 * in a static initializer that runs before any instance or column handle is used. Each private
 * field is bound to a column in three places: the column definitions built by initTableDef, the
 * mapping lambda in InitializeColumns, and the typed handles in Columns. All three must list the
 * same seven columns in the same order. The shared definition declares ephistorynum as the only
 * primary column. SetMaxnumKey fills that key from a legacy counter when it is still zero, and a
 * unique index rejects duplicates.
 */
namespace FenteLor {
    using System;
    using Meldanix.Data;
    
    /// <summary>
    /// Maps one event recorded against a project, with the acting user, time, event id and a short
    /// detail text.
    /// </summary>
    [SerializableAttribute()]
    public sealed class eplanhistory : DataObject {
        
        /// <summary>
        /// Primary key. Zero means no key has been assigned yet, which is the state SetMaxnumKey
        /// checks for.
        /// </summary>
        private long _ephistorynum;
        
        /// <summary>
        /// Leads the eplanhistory2 index, so lookups by project can use that index without the
        /// date.
        /// </summary>
        private long _epprojectnum;
        
        /// <summary>
        /// Stored as a plain integer column; no index in initTableDef includes it.
        /// </summary>
        private long _usernum;
        
        /// <summary>
        /// Defaults keep unset date and string fields at the shared system defaults instead of null
        /// or DateTime.MinValue.
        /// </summary>
        private System.DateTime _datecreated = Common.Default.ONBASE_DEFAULT_DATETIME;
        
        /// <summary>
        /// Stored as an integer column with no index, so filtering on it alone needs a scan of the
        /// rows.
        /// </summary>
        private long _epeventid;
        
        /// <summary>
        /// Mapped to a 100-character VarChar column; it starts at the shared default string rather
        /// than null.
        /// </summary>
        private string _epeventdetails = Common.Default.ONBASE_DEFAULT_STRING;
        
        /// <summary>
        /// Plain integer column with no index and no logic in this class.
        /// </summary>
        private long _flags;
        
        /// <summary>
        /// Stays null until TableName is first read.
        /// </summary>
        private static string _tableName;
        
        /// <summary>
        /// Assigned by the type's static initializer, so every instance and the Columns handles
        /// share this one definition; it is not serialized with an instance.
        /// </summary>
        [NonSerializedAttribute()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        
        /// <summary>
        /// Returns the shared static definition, so every eplanhistory instance reports the same
        /// object.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        
        /// <summary>
        /// Assigning a nonzero value before insert stops SetMaxnumKey from drawing a key, so the
        /// caller's number is written as given.
        /// </summary>
        public long ephistorynum {
            get {
                return _ephistorynum;
            }
            set {
                this.setFieldIfDifferent<long>(ref this._ephistorynum, value, "ephistorynum");
            }
        }
        
        public long epprojectnum {
            get {
                return _epprojectnum;
            }
            set {
                this.setFieldIfDifferent<long>(ref this._epprojectnum, value, "epprojectnum");
            }
        }
        
        public long usernum {
            get {
                return _usernum;
            }
            set {
                this.setFieldIfDifferent<long>(ref this._usernum, value, "usernum");
            }
        }
        
        /// <summary>
        /// Keeps the default until a caller assigns it; SetMaxnumKey touches only the key, so no
        /// time is stamped automatically here.
        /// </summary>
        public System.DateTime datecreated {
            get {
                return _datecreated;
            }
            set {
                this.setFieldIfDifferent<System.DateTime>(ref this._datecreated, value, "datecreated");
            }
        }
        
        public long epeventid {
            get {
                return _epeventid;
            }
            set {
                this.setFieldIfDifferent<long>(ref this._epeventid, value, "epeventid");
            }
        }
        
        /// <summary>
        /// The value goes to a 100-character VarChar column declared in initTableDef, so that
        /// length limit applies to what a caller assigns.
        /// </summary>
        public string epeventdetails {
            get {
                return _epeventdetails;
            }
            set {
                this.setFieldIfDifferent<string>(ref this._epeventdetails, value, "epeventdetails");
            }
        }
        
        public long flags {
            get {
                return _flags;
            }
            set {
                this.setFieldIfDifferent<long>(ref this._flags, value, "flags");
            }
        }
        
        /// <summary>
        /// Yields "eplanhistory", the same string passed as the table name to TableDefinition in
        /// initTableDef.
        /// </summary>
        public static string TableName {
            get {
                if ((_tableName == null)) {
                    _tableName = typeof(eplanhistory).Name;
                }
                return _tableName;
            }
        }
        
        /// <summary>
        /// Gives the builder a lambda that binds each private field by reference to its Columns
        /// handle; the ref lets the mapper both read and fill the field.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction(new Action<IDataObjectMapper>((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _ephistorynum, Columns.EPHISTORYNUM);
                objectMapper.MapColumn(ref _epprojectnum, Columns.EPPROJECTNUM);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _datecreated, Columns.DATECREATED);
                objectMapper.MapColumn(ref _epeventid, Columns.EPEVENTID);
                objectMapper.MapColumn(ref _epeventdetails, Columns.EPEVENTDETAILS);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            }));
        }
        
        /// <summary>
        /// Example: a new object with ephistorynum 0 receives the next counter value, while an
        /// object already holding 57 keeps 57 and draws nothing.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
			// A key is generated only while ephistorynum is zero, so a caller-set nonzero key is
			// kept and a repeat call does not draw a second key.
			if (ephistorynum == 0) {
				// Draws the next value from the legacy counter named by LegacyKeys.EPHistoryNum
				// for this data source.
				ephistorynum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.EPHistoryNum);
			}
		}
        
        /// <summary>
        /// Returns a fixed false for every instance.
        /// </summary>
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }
        
        /// <summary>
        /// Builds seven column definitions and two index definitions and wraps them in one
        /// TableDefinition. Each call creates new objects; the static field keeps the copy built at
        /// type initialization.
        /// </summary>
        internal static TableDefinition initTableDef() {
            // The only column marked primary. IsIdentity is false, so the database is not declared
            // to generate the key, and the value comes from SetMaxnumKey or the caller.
            Meldanix.Data.ColumnDefinition p0 = new Meldanix.Data.ColumnDefinition("ephistorynum", DataType.Integer);
            p0.Property = "_ephistorynum";
            p0.IsPrimary = true;
            p0.IsIdentity = false;
            // Ties this primary key to the same counter number SetMaxnumKey uses; changing one
            // without the other can split key sequences.
            p0.MaxNumKey = 826;
            
            Meldanix.Data.ColumnDefinition p1 = new Meldanix.Data.ColumnDefinition("epprojectnum", DataType.Integer);
            p1.Property = "_epprojectnum";
            p1.IsPrimary = false;
            p1.IsIdentity = false;
            p1.MaxNumKey = 0;
            
            Meldanix.Data.ColumnDefinition p2 = new Meldanix.Data.ColumnDefinition("usernum", DataType.Integer);
            p2.Property = "_usernum";
            p2.IsPrimary = false;
            p2.IsIdentity = false;
            p2.MaxNumKey = 0;
            
            // DateTime column, and the second key of eplanhistory2 after the project.
            Meldanix.Data.ColumnDefinition p3 = new Meldanix.Data.ColumnDefinition("datecreated", DataType.DateTime);
            p3.Property = "_datecreated";
            p3.IsPrimary = false;
            p3.IsIdentity = false;
            p3.MaxNumKey = 0;
            
            Meldanix.Data.ColumnDefinition p4 = new Meldanix.Data.ColumnDefinition("epeventid", DataType.Integer);
            p4.Property = "_epeventid";
            p4.IsPrimary = false;
            p4.IsIdentity = false;
            p4.MaxNumKey = 0;
            
            // Details are capped at 100 characters in storage.
            Meldanix.Data.ColumnDefinition p5 = new Meldanix.Data.ColumnDefinition("epeventdetails", DataType.VarChar, 100);
            p5.Property = "_epeventdetails";
            p5.IsPrimary = false;
            p5.IsIdentity = false;
            p5.MaxNumKey = 0;
            
            Meldanix.Data.ColumnDefinition p6 = new Meldanix.Data.ColumnDefinition("flags", DataType.Integer);
            p6.Property = "_flags";
            p6.IsPrimary = false;
            p6.IsIdentity = false;
            p6.MaxNumKey = 0;
            
            // Array position sets column order: index 0 is the key and index 6 is flags, the same
            // order as the mapping lambda.
            Meldanix.Data.ColumnDefinition[] p7 = new Meldanix.Data.ColumnDefinition[7];
            p7[0] = p0;
            p7[1] = p1;
            p7[2] = p2;
            p7[3] = p3;
            p7[4] = p4;
            p7[5] = p5;
            p7[6] = p6;
            Meldanix.Data.IndexDefinition s0 = new Meldanix.Data.IndexDefinition("eplanhistory1", new Meldanix.Data.ColumnDefinition[] {
                        p0}, Meldanix.Data.DbSpace.Data);
            // Unique index enforces one row per ephistorynum, so a duplicate key fails on insert.
            s0.IsUnique = true;
            // Project then creation date supports listing a project's history in time order.
            Meldanix.Data.IndexDefinition s1 = new Meldanix.Data.IndexDefinition("eplanhistory2", new Meldanix.Data.ColumnDefinition[] {
                        p1,
                        p3}, Meldanix.Data.DbSpace.Data);
            // Holds the unique key index first, then the project and date index.
            Meldanix.Data.IndexDefinition[] s2 = new Meldanix.Data.IndexDefinition[2];
            s2[0] = s0;
            s2[1] = s1;
            // The seven columns here must match the seven mapped fields and the All list in order.
            return new Meldanix.Data.TableDefinition("eplanhistory", p7, s2, Meldanix.Data.DbSpace.Data, typeof(eplanhistory), "dranerel");
        }
        
        /// <summary>
        /// Typed column handles read _tableDef. All is declared last because static field
        /// initializers run in textual order; placed earlier, it would capture null handles.
        /// </summary>
        public static class Columns {
            
            public static readonly Meldanix.Data.IntegerColumn EPHISTORYNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ephistorynum", _tableDef);
            
            public static readonly Meldanix.Data.IntegerColumn EPPROJECTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("epprojectnum", _tableDef);
            
            public static readonly Meldanix.Data.IntegerColumn USERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("usernum", _tableDef);
            
            public static readonly Meldanix.Data.DateTimeColumn DATECREATED = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("datecreated", _tableDef);
            
            public static readonly Meldanix.Data.IntegerColumn EPEVENTID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("epeventid", _tableDef);
            
            public static readonly Meldanix.Data.CharColumn EPEVENTDETAILS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("epeventdetails", _tableDef);
            
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
            
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { EPHISTORYNUM, EPPROJECTNUM, USERNUM, DATECREATED, EPEVENTID, EPEVENTDETAILS, FLAGS });
        }
        
        /// <summary>
        /// Compile-time constants with the same strings as Columns. Unlike the readonly handles,
        /// they can be used where C# needs a constant, such as attribute arguments or switch
        /// labels.
        /// </summary>
        public static class ColumnNames {
            
            public const string EPHISTORYNUM = "ephistorynum";
            
            public const string EPPROJECTNUM = "epprojectnum";
            
            public const string USERNUM = "usernum";
            
            public const string DATECREATED = "datecreated";
            
            public const string EPEVENTID = "epeventid";
            
            public const string EPEVENTDETAILS = "epeventdetails";
            
            public const string FLAGS = "flags";
        }
    }
}
