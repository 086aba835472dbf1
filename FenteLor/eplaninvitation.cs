/*
 * Maps each project invitation to the eplaninvitation table and builds that table's schema once,
 * in a static initializer. The nine private fields are bound to columns through the definitions in
 * initTableDef, the mapping lambda in InitializeColumns and the handles in Columns, which must
 * agree in count and order. The invitation number is the primary key. SetMaxnumKey fills it from a
 * legacy counter when it is zero, and a unique index on it rejects duplicates. Most secondary
 * indexes lead with upperrequestemail, so e-mail lookups are meant to go through that column.
 */
namespace FenteLor {
    using System;
    using Meldanix.Data;
    
    /// <summary>
    /// Maps an invitation to a project, addressed by e-mail, carrying group, status, project group
    /// and privilege values.
    /// </summary>
    [SerializableAttribute()]
    public sealed class eplaninvitation : DataObject {
        
        /// <summary>
        /// Primary key; zero marks an invitation that has not yet been given a number.
        /// </summary>
        private long _epinvitationnum;
        
        /// <summary>
        /// Second key of eplaninvitation3, after the project number.
        /// </summary>
        private long _ecusernum;
        
        /// <summary>
        /// Leads eplaninvitation3 and is the second key of eplaninvitation5.
        /// </summary>
        private long _epprojectnum;
        
        /// <summary>
        /// No index includes this column; it starts at the shared default string instead of null.
        /// </summary>
        private string _eprequestemail = Common.Default.ONBASE_DEFAULT_STRING;
        
        /// <summary>
        /// Integer column with no index and no logic in this class.
        /// </summary>
        private long _ecgroupnum;
        
        /// <summary>
        /// Second key of eplaninvitation4, so an e-mail can be narrowed by status through that
        /// index.
        /// </summary>
        private long _status;
        
        /// <summary>
        /// Second key of eplaninvitation6, after the upper e-mail column.
        /// </summary>
        private long _epprojectgroupnum;
        
        /// <summary>
        /// Integer column with no index.
        /// </summary>
        private long _epprivileges;
        
        /// <summary>
        /// Holds a separate copy of the request e-mail for case-insensitive matching; the indexes
        /// below key on this column, not on eprequestemail, so both must be kept in agreement by
        /// callers.
        /// </summary>
        private string _upperrequestemail = Common.Default.ONBASE_DEFAULT_STRING;
        
        private static string _tableName;
        
        [NonSerializedAttribute()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        
        /// <summary>
        /// Returns the shared static definition; it is the same object for every instance.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        
        public long epinvitationnum {
            get {
                return _epinvitationnum;
            }
            set {
                this.setFieldIfDifferent<long>(ref this._epinvitationnum, value, "epinvitationnum");
            }
        }
        
        public long ecusernum {
            get {
                return _ecusernum;
            }
            set {
                this.setFieldIfDifferent<long>(ref this._ecusernum, value, "ecusernum");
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
        
        /// <summary>
        /// Setting this leaves upperrequestemail unchanged, so a change here alone is not seen by
        /// the e-mail indexes.
        /// </summary>
        public string eprequestemail {
            get {
                return _eprequestemail;
            }
            set {
                this.setFieldIfDifferent<string>(ref this._eprequestemail, value, "eprequestemail");
            }
        }
        
        public long ecgroupnum {
            get {
                return _ecgroupnum;
            }
            set {
                this.setFieldIfDifferent<long>(ref this._ecgroupnum, value, "ecgroupnum");
            }
        }
        
        public long status {
            get {
                return _status;
            }
            set {
                this.setFieldIfDifferent<long>(ref this._status, value, "status");
            }
        }
        
        public long epprojectgroupnum {
            get {
                return _epprojectgroupnum;
            }
            set {
                this.setFieldIfDifferent<long>(ref this._epprojectgroupnum, value, "epprojectgroupnum");
            }
        }
        
        public long epprivileges {
            get {
                return _epprivileges;
            }
            set {
                this.setFieldIfDifferent<long>(ref this._epprivileges, value, "epprivileges");
            }
        }
        
        /// <summary>
        /// Stores whatever string it receives; this class performs no case conversion on it.
        /// </summary>
        public string upperrequestemail {
            get {
                return _upperrequestemail;
            }
            set {
                this.setFieldIfDifferent<string>(ref this._upperrequestemail, value, "upperrequestemail");
            }
        }
        
        /// <summary>
        /// Yields "eplaninvitation", matching the table name passed to TableDefinition in
        /// initTableDef.
        /// </summary>
        public static string TableName {
            get {
                if ((_tableName == null)) {
                    _tableName = typeof(eplaninvitation).Name;
                }
                return _tableName;
            }
        }
        
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // Mapping order matches the nine-column array built in initTableDef.
            builder.SetMapAction(new Action<IDataObjectMapper>((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _epinvitationnum, Columns.EPINVITATIONNUM);
                objectMapper.MapColumn(ref _ecusernum, Columns.ECUSERNUM);
                objectMapper.MapColumn(ref _epprojectnum, Columns.EPPROJECTNUM);
                objectMapper.MapColumn(ref _eprequestemail, Columns.EPREQUESTEMAIL);
                objectMapper.MapColumn(ref _ecgroupnum, Columns.ECGROUPNUM);
                objectMapper.MapColumn(ref _status, Columns.STATUS);
                objectMapper.MapColumn(ref _epprojectgroupnum, Columns.EPPROJECTGROUPNUM);
                objectMapper.MapColumn(ref _epprivileges, Columns.EPPRIVILEGES);
                objectMapper.MapColumn(ref _upperrequestemail, Columns.UPPERREQUESTEMAIL);
            }));
        }
        
        /// <summary>
        /// Example: an invitation with epinvitationnum 0 gets the next counter value, while one
        /// already holding 15 keeps 15.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
			// Generates a key only when none is set, so reinserting an object with a key does not
			// renumber it.
			if (epinvitationnum == 0) {
				// Uses the legacy counter for EPInvitationNum, matching MaxNumKey on the primary
				// column.
				epinvitationnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.EPInvitationNum);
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
        /// Builds nine column definitions and six index definitions into one TableDefinition. Each
        /// call creates new objects; the static field keeps the copy built at type initialization.
        /// </summary>
        internal static TableDefinition initTableDef() {
            // The only primary column. IsIdentity is false, so the number comes from SetMaxnumKey
            // or the caller rather than being declared database-generated.
            Meldanix.Data.ColumnDefinition p0 = new Meldanix.Data.ColumnDefinition("epinvitationnum", DataType.Integer);
            p0.Property = "_epinvitationnum";
            p0.IsPrimary = true;
            p0.IsIdentity = false;
            // Counter number for the primary key; must agree with the LegacyKeys value used in
            // SetMaxnumKey.
            p0.MaxNumKey = 812;
            
            // Integer column; it appears only as the trailing key of eplaninvitation3.
            Meldanix.Data.ColumnDefinition p1 = new Meldanix.Data.ColumnDefinition("ecusernum", DataType.Integer);
            p1.Property = "_ecusernum";
            p1.IsPrimary = false;
            p1.IsIdentity = false;
            p1.MaxNumKey = 0;
            
            Meldanix.Data.ColumnDefinition p2 = new Meldanix.Data.ColumnDefinition("epprojectnum", DataType.Integer);
            p2.Property = "_epprojectnum";
            p2.IsPrimary = false;
            p2.IsIdentity = false;
            p2.MaxNumKey = 0;
            
            // Both e-mail columns are limited to 100 characters.
            Meldanix.Data.ColumnDefinition p3 = new Meldanix.Data.ColumnDefinition("eprequestemail", DataType.VarChar, 100);
            p3.Property = "_eprequestemail";
            p3.IsPrimary = false;
            p3.IsIdentity = false;
            p3.MaxNumKey = 0;
            
            // No index includes this column.
            Meldanix.Data.ColumnDefinition p4 = new Meldanix.Data.ColumnDefinition("ecgroupnum", DataType.Integer);
            p4.Property = "_ecgroupnum";
            p4.IsPrimary = false;
            p4.IsIdentity = false;
            p4.MaxNumKey = 0;
            
            Meldanix.Data.ColumnDefinition p5 = new Meldanix.Data.ColumnDefinition("status", DataType.Integer);
            p5.Property = "_status";
            p5.IsPrimary = false;
            p5.IsIdentity = false;
            p5.MaxNumKey = 0;
            
            Meldanix.Data.ColumnDefinition p6 = new Meldanix.Data.ColumnDefinition("epprojectgroupnum", DataType.Integer);
            p6.Property = "_epprojectgroupnum";
            p6.IsPrimary = false;
            p6.IsIdentity = false;
            p6.MaxNumKey = 0;
            
            Meldanix.Data.ColumnDefinition p7 = new Meldanix.Data.ColumnDefinition("epprivileges", DataType.Integer);
            p7.Property = "_epprivileges";
            p7.IsPrimary = false;
            p7.IsIdentity = false;
            p7.MaxNumKey = 0;
            
            Meldanix.Data.ColumnDefinition p8 = new Meldanix.Data.ColumnDefinition("upperrequestemail", DataType.VarChar, 100);
            p8.Property = "_upperrequestemail";
            p8.IsPrimary = false;
            p8.IsIdentity = false;
            p8.MaxNumKey = 0;
            
            // Array position fixes column order, from epinvitationnum at 0 to upperrequestemail at
            // 8, matching the mapping lambda and the All list.
            Meldanix.Data.ColumnDefinition[] p9 = new Meldanix.Data.ColumnDefinition[9];
            p9[0] = p0;
            p9[1] = p1;
            p9[2] = p2;
            p9[3] = p3;
            p9[4] = p4;
            p9[5] = p5;
            p9[6] = p6;
            p9[7] = p7;
            p9[8] = p8;
            Meldanix.Data.IndexDefinition s0 = new Meldanix.Data.IndexDefinition("eplaninvitation1", new Meldanix.Data.ColumnDefinition[] {
                        p0}, Meldanix.Data.DbSpace.Data);
            // Unique index makes epinvitationnum the row identity; a duplicate fails on insert.
            s0.IsUnique = true;
            // Project then user supports finding a user's invitations within a project.
            Meldanix.Data.IndexDefinition s1 = new Meldanix.Data.IndexDefinition("eplaninvitation3", new Meldanix.Data.ColumnDefinition[] {
                        p2,
                        p1}, Meldanix.Data.DbSpace.Data);
            // The next four indexes all lead with upperrequestemail, so lookups by e-mail can
            // combine it with status, project, project group or invitation number.
            Meldanix.Data.IndexDefinition s2 = new Meldanix.Data.IndexDefinition("eplaninvitation4", new Meldanix.Data.ColumnDefinition[] {
                        p8,
                        p5}, Meldanix.Data.DbSpace.Data);
            // Upper e-mail then project, for checking whether an address already has an invitation
            // to a given project.
            Meldanix.Data.IndexDefinition s3 = new Meldanix.Data.IndexDefinition("eplaninvitation5", new Meldanix.Data.ColumnDefinition[] {
                        p8,
                        p2}, Meldanix.Data.DbSpace.Data);
            // Upper e-mail then project group, for lookups that pair an address with a project
            // group.
            Meldanix.Data.IndexDefinition s4 = new Meldanix.Data.IndexDefinition("eplaninvitation6", new Meldanix.Data.ColumnDefinition[] {
                        p8,
                        p6}, Meldanix.Data.DbSpace.Data);
            // Upper e-mail then invitation number, so a search by address can also return the key
            // from the index.
            Meldanix.Data.IndexDefinition s5 = new Meldanix.Data.IndexDefinition("eplaninvitation7", new Meldanix.Data.ColumnDefinition[] {
                        p8,
                        p0}, Meldanix.Data.DbSpace.Data);
            // Slot 0 is the unique key index; slots 1 to 5 hold the composite indexes in the order
            // they were built.
            Meldanix.Data.IndexDefinition[] s6 = new Meldanix.Data.IndexDefinition[6];
            s6[0] = s0;
            s6[1] = s1;
            s6[2] = s2;
            s6[3] = s3;
            s6[4] = s4;
            s6[5] = s5;
            // Six indexes are registered; adding one means growing this array and filling the new
            // slot.
            return new Meldanix.Data.TableDefinition("eplaninvitation", p9, s6, Meldanix.Data.DbSpace.Data, typeof(eplaninvitation), "dranerel");
        }
        
        /// <summary>
        /// Typed handles built against _tableDef. All is declared after the nine handles because
        /// static initializers run in textual order, and an earlier All would hold nulls.
        /// </summary>
        public static class Columns {
            
            public static readonly Meldanix.Data.IntegerColumn EPINVITATIONNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("epinvitationnum", _tableDef);
            
            public static readonly Meldanix.Data.IntegerColumn ECUSERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ecusernum", _tableDef);
            
            public static readonly Meldanix.Data.IntegerColumn EPPROJECTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("epprojectnum", _tableDef);
            
            public static readonly Meldanix.Data.CharColumn EPREQUESTEMAIL = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("eprequestemail", _tableDef);
            
            public static readonly Meldanix.Data.IntegerColumn ECGROUPNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ecgroupnum", _tableDef);
            
            public static readonly Meldanix.Data.IntegerColumn STATUS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("status", _tableDef);
            
            public static readonly Meldanix.Data.IntegerColumn EPPROJECTGROUPNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("epprojectgroupnum", _tableDef);
            
            public static readonly Meldanix.Data.IntegerColumn EPPRIVILEGES = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("epprivileges", _tableDef);
            
            public static readonly Meldanix.Data.CharColumn UPPERREQUESTEMAIL = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("upperrequestemail", _tableDef);
            
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { EPINVITATIONNUM, ECUSERNUM, EPPROJECTNUM, EPREQUESTEMAIL, ECGROUPNUM, STATUS, EPPROJECTGROUPNUM, EPPRIVILEGES, UPPERREQUESTEMAIL });
        }
        
        /// <summary>
        /// Constant copies of the column names for places where C# needs a compile-time constant,
        /// such as attribute arguments or switch labels.
        /// </summary>
        public static class ColumnNames {
            
            public const string EPINVITATIONNUM = "epinvitationnum";
            
            public const string ECUSERNUM = "ecusernum";
            
            public const string EPPROJECTNUM = "epprojectnum";
            
            public const string EPREQUESTEMAIL = "eprequestemail";
            
            public const string ECGROUPNUM = "ecgroupnum";
            
            public const string STATUS = "status";
            
            public const string EPPROJECTGROUPNUM = "epprojectgroupnum";
            
            public const string EPPRIVILEGES = "epprivileges";
            
            public const string UPPERREQUESTEMAIL = "upperrequestemail";
        }
    }
}
