/*
 * Maps each project location to the eplanlocation table: a key plus one type value. The schema is
 * built once in a static initializer and shared by all instances. SetMaxnumKey fills a zero key
 * from a legacy counter, and a unique index on the key rejects duplicates.
 */
namespace FenteLor {
    using System;
    using Meldanix.Data;
    
    /// <summary>
    /// Maps a project location with only its key and a type value.
    /// </summary>
    [SerializableAttribute()]
    public sealed class eplanlocation : DataObject {
        
        /// <summary>
        /// Primary key; zero means not yet assigned, and SetMaxnumKey tests for that.
        /// </summary>
        private long _eplocationnum;
        
        /// <summary>
        /// Integer column with no index; filtering on it alone means scanning the table.
        /// </summary>
        private long _eplocationtype;
        
        private static string _tableName;
        
        [NonSerializedAttribute()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        
        /// <summary>
        /// Returns the one static definition shared by every instance.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        
        public long eplocationnum {
            get {
                return _eplocationnum;
            }
            set {
                this.setFieldIfDifferent<long>(ref this._eplocationnum, value, "eplocationnum");
            }
        }
        
        public long eplocationtype {
            get {
                return _eplocationtype;
            }
            set {
                this.setFieldIfDifferent<long>(ref this._eplocationtype, value, "eplocationtype");
            }
        }
        
        /// <summary>
        /// Yields "eplanlocation", the same name given to TableDefinition in initTableDef.
        /// </summary>
        public static string TableName {
            get {
                if ((_tableName == null)) {
                    _tableName = typeof(eplanlocation).Name;
                }
                return _tableName;
            }
        }
        
        /// <summary>
        /// Binds both fields by reference to their Columns handles, so the mapper can read and fill
        /// them.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction(new Action<IDataObjectMapper>((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _eplocationnum, Columns.EPLOCATIONNUM);
                objectMapper.MapColumn(ref _eplocationtype, Columns.EPLOCATIONTYPE);
            }));
        }
        
        /// <summary>
        /// Example: a location with eplocationnum 0 gets the next counter value, while one holding
        /// 9 keeps 9.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
			// Only a zero eplocationnum gets a new key; any nonzero value is written as set.
			if (eplocationnum == 0) {
				// Draws from the EPLocationNum legacy counter, the same one named by MaxNumKey
				// below.
				eplocationnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.EPLocationNum);
			}
		}
        
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }
        
        /// <summary>
        /// Builds two column definitions and one unique index; each call returns new objects, and
        /// the static field keeps the first set built.
        /// </summary>
        internal static TableDefinition initTableDef() {
            Meldanix.Data.ColumnDefinition p0 = new Meldanix.Data.ColumnDefinition("eplocationnum", DataType.Integer);
            p0.Property = "_eplocationnum";
            p0.IsPrimary = true;
            p0.IsIdentity = false;
            // Counter number for the primary key; keep it matched with LegacyKeys.EPLocationNum in
            // SetMaxnumKey.
            p0.MaxNumKey = 736;
            
            Meldanix.Data.ColumnDefinition p1 = new Meldanix.Data.ColumnDefinition("eplocationtype", DataType.Integer);
            p1.Property = "_eplocationtype";
            p1.IsPrimary = false;
            p1.IsIdentity = false;
            p1.MaxNumKey = 0;
            
            Meldanix.Data.ColumnDefinition[] p2 = new Meldanix.Data.ColumnDefinition[2];
            p2[0] = p0;
            p2[1] = p1;
            Meldanix.Data.IndexDefinition s0 = new Meldanix.Data.IndexDefinition("eplanlocation1", new Meldanix.Data.ColumnDefinition[] {
                        p0}, Meldanix.Data.DbSpace.Data);
            // Unique index on the key; a second row with the same eplocationnum fails on insert.
            s0.IsUnique = true;
            Meldanix.Data.IndexDefinition[] s1 = new Meldanix.Data.IndexDefinition[1];
            s1[0] = s0;
            // Column array and mapped fields must stay the same two columns in the same order.
            return new Meldanix.Data.TableDefinition("eplanlocation", p2, s1, Meldanix.Data.DbSpace.Data, typeof(eplanlocation), "dranerel");
        }
        
        /// <summary>
        /// All is declared after both handles because static initializers run in textual order.
        /// </summary>
        public static class Columns {
            
            public static readonly Meldanix.Data.IntegerColumn EPLOCATIONNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("eplocationnum", _tableDef);
            
            public static readonly Meldanix.Data.IntegerColumn EPLOCATIONTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("eplocationtype", _tableDef);
            
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { EPLOCATIONNUM, EPLOCATIONTYPE });
        }
        
        /// <summary>
        /// Compile-time constant names, usable where readonly handles cannot be used, such as
        /// switch labels.
        /// </summary>
        public static class ColumnNames {
            
            public const string EPLOCATIONNUM = "eplocationnum";
            
            public const string EPLOCATIONTYPE = "eplocationtype";
        }
    }
}
