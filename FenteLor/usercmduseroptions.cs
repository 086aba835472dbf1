/*
 * Maps one row of the usercmduseroptions table onto an object with seven integer columns, each
 * held in a long field. Static setup runs initTableDef to build the shared table definition. The
 * Columns objects are then created against that definition, and GetTableDefinition hands it to the
 * base class. Property setters pass each change through setFieldIfDifferent with the column name.
 * The map action in InitializeColumns binds the same columns to the backing fields by reference
 * for loading. No key is produced here, so callers must set every value before a save.
 */
using System;
using System.ComponentModel;
using System.CodeDom.Compiler;
using Meldanix.Data;

namespace FenteLor {
    /// <summary>
    /// Record class for the usercmduseroptions table. It holds one user's settings for a command,
    /// with no primary key and no generated key.
    /// </summary>
    [Serializable()]
    public sealed class usercmduseroptions : DataObject {
        #region Column Information
        public static class Columns {
            /// <summary>
            /// Each column object is created against _tableDef, so reading any member of Columns
            /// first runs usercmduseroptions' static setup.
            /// </summary>
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>(@"usernum", _tableDef);
            public static readonly IntegerColumn USERCMDNUM = DatabaseColumn.Create<IntegerColumn>(@"usercmdnum", _tableDef);
            public static readonly IntegerColumn USERCMDTYPE = DatabaseColumn.Create<IntegerColumn>(@"usercmdtype", _tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>(@"seqnum", _tableDef);
            public static readonly IntegerColumn CONTEXTID = DatabaseColumn.Create<IntegerColumn>(@"contextid", _tableDef);
            public static readonly IntegerColumn CONTEXTTYPE = DatabaseColumn.Create<IntegerColumn>(@"contexttype", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(@"flags", _tableDef);
            /// <summary>
            /// Represents all of the columns for this table; can be used as a Select list.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(USERNUM, USERCMDNUM, USERCMDTYPE, SEQNUM, CONTEXTID, CONTEXTTYPE, FLAGS);
        }
        /// <summary>
        /// These constants must stay equal to the names given in initTableDef and to the strings
        /// passed by the property setters; nothing checks that they match.
        /// </summary>
        public static class ColumnNames {
            public const string USERNUM = @"usernum";
            public const string USERCMDNUM = @"usercmdnum";
            public const string USERCMDTYPE = @"usercmdtype";
            public const string SEQNUM = @"seqnum";
            public const string CONTEXTID = @"contextid";
            public const string CONTEXTTYPE = @"contexttype";
            public const string FLAGS = @"flags";
        }
        #endregion
        
        #region Static Constructor and Properties
        /// <summary>
        /// An explicit static constructor, even an empty one, makes the static field initializers
        /// such as _tableDef run at the first use of the type rather than at a time the runtime
        /// chooses.
        /// </summary>
        static usercmduseroptions() {
        }
        #endregion
        
        /// <summary>
        /// Returns the one static definition, so every instance shares the same TableDefinition
        /// object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        
        #region Field Declarations
        /// <summary>
        /// All seven fields are long and default to 0, so a column that is never set is saved as 0.
        /// </summary>
        private long _usernum;
        private long _usercmdnum;
        private long _usercmdtype;
        private long _seqnum;
        private long _contextid;
        private long _contexttype;
        private long _flags;
        #endregion
        
        #region Public Properties
        public long usernum {
            get { 
                 return this._usernum; 
            }
            set { 
                 // The third argument is the column name and must equal ColumnNames.USERNUM. Each
                 // setter below follows the same rule with its own column.
                 base.setFieldIfDifferent(ref this._usernum, value, @"usernum"); 
            }
        }
        public long usercmdnum {
            get { 
                 return this._usercmdnum; 
            }
            set { 
                 base.setFieldIfDifferent(ref this._usercmdnum, value, @"usercmdnum"); 
            }
        }
        public long usercmdtype {
            get { 
                 return this._usercmdtype; 
            }
            set { 
                 base.setFieldIfDifferent(ref this._usercmdtype, value, @"usercmdtype"); 
            }
        }
        public long seqnum {
            get { 
                 return this._seqnum; 
            }
            set { 
                 base.setFieldIfDifferent(ref this._seqnum, value, @"seqnum"); 
            }
        }
        public long contextid {
            get { 
                 return this._contextid; 
            }
            set { 
                 base.setFieldIfDifferent(ref this._contextid, value, @"contextid"); 
            }
        }
        public long contexttype {
            get { 
                 return this._contexttype; 
            }
            set { 
                 base.setFieldIfDifferent(ref this._contexttype, value, @"contexttype"); 
            }
        }
        public long flags {
            get { 
                 return this._flags; 
            }
            set { 
                 base.setFieldIfDifferent(ref this._flags, value, @"flags"); 
            }
        }
        #endregion
        #region Static Properties
        private static string _tableName;
        public static string TableName {
            get {
                // Lazy fill without a lock: concurrent first calls each store the same class name,
                // so the result does not change. The class name equals the table name passed to
                // TableDefinition only while the class keeps this name.
                if((object)_tableName == null) {
                    _tableName = typeof(usercmduseroptions).Name;
                }
                return _tableName;
            }
        }
        #endregion
    
        #region Instance Members
        #region Initialization
        /// <summary>
        /// The map order follows the field order, not the index order.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // MapColumn takes each field by ref, so loaded values go straight into the fields and
            // skip the setters' setFieldIfDifferent calls. A column with no line here is never
            // loaded.
            builder.SetMapAction(
                (objectMapper) => 
                {
                    objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                    objectMapper.MapColumn(ref _usercmdnum, Columns.USERCMDNUM);
                    objectMapper.MapColumn(ref _usercmdtype, Columns.USERCMDTYPE);
                    objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                    objectMapper.MapColumn(ref _contextid, Columns.CONTEXTID);
                    objectMapper.MapColumn(ref _contexttype, Columns.CONTEXTTYPE);
                    objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                });
        }
        /// <summary>
        /// This is empty because no column has a MaxNumKey. Callers must supply usernum and
        /// usercmdnum themselves.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }
        /// <summary>
        /// A fixed false. Together with the empty SetMaxnumKey, this class supplies no key value of
        /// its own.
        /// </summary>
        public override bool UseNonStandardKeyGeneration { get { return false; } }
        #endregion
        #endregion

        #region Static Members
        #region Table Definition
        /// <summary>
        /// Built once per type by initTableDef and read by Columns and GetTableDefinition.
        /// initTableDef must not touch Columns, or Columns would read this field while it is still
        /// null.
        /// </summary>
        [NonSerialized]
        static TableDefinition _tableDef = initTableDef();
    
        /// <summary>
        /// Every column is a 32-bit int, so a value outside the Int32 range will not store.
        /// </summary>
        internal static TableDefinition initTableDef () {
            // The array position matters: the index below picks columns as _cols[0], _cols[2] and
            // _cols[1], so moving an entry changes what the index covers.
            ColumnDefinition[] _cols = new ColumnDefinition[7];
            
            _cols[0] = new ColumnDefinition(@"usernum", DataType.Int_32bit);
            // Property names the private backing field, not the public property, so renaming a
            // field means updating this string too.
            _cols[0].Property = @"_usernum";
            // IsPrimary is false on all seven columns, so this definition declares no primary key
            // for the table.
            _cols[0].IsPrimary = false;
            _cols[0].IsIdentity = false;
            // MaxNumKey is 0 on every column, which matches the empty SetMaxnumKey.
            _cols[0].MaxNumKey = 0;
            _cols[1] = new ColumnDefinition(@"usercmdnum", DataType.Int_32bit);
            _cols[1].Property = @"_usercmdnum";
            _cols[1].IsPrimary = false;
            _cols[1].IsIdentity = false;
            _cols[1].MaxNumKey = 0;
            _cols[2] = new ColumnDefinition(@"usercmdtype", DataType.Int_32bit);
            _cols[2].Property = @"_usercmdtype";
            _cols[2].IsPrimary = false;
            _cols[2].IsIdentity = false;
            _cols[2].MaxNumKey = 0;
            _cols[3] = new ColumnDefinition(@"seqnum", DataType.Int_32bit);
            _cols[3].Property = @"_seqnum";
            _cols[3].IsPrimary = false;
            _cols[3].IsIdentity = false;
            _cols[3].MaxNumKey = 0;
            _cols[4] = new ColumnDefinition(@"contextid", DataType.Int_32bit);
            _cols[4].Property = @"_contextid";
            _cols[4].IsPrimary = false;
            _cols[4].IsIdentity = false;
            _cols[4].MaxNumKey = 0;
            _cols[5] = new ColumnDefinition(@"contexttype", DataType.Int_32bit);
            _cols[5].Property = @"_contexttype";
            _cols[5].IsPrimary = false;
            _cols[5].IsIdentity = false;
            _cols[5].MaxNumKey = 0;
            _cols[6] = new ColumnDefinition(@"flags", DataType.Int_32bit);
            _cols[6].Property = @"_flags";
            _cols[6].IsPrimary = false;
            _cols[6].IsIdentity = false;
            _cols[6].MaxNumKey = 0;
            
            // Only one index is defined, and it is not marked unique here.
            IndexDefinition[] _indexes = new IndexDefinition[1];
            
            // The index columns are in the order usernum, usercmdtype, usercmdnum, not table
            // order. Lookups by user, or by user plus type, can use it, but a lookup by command
            // number alone does not lead the index.
            _indexes[0] = new IndexDefinition(@"usercmduseroptions1", new ColumnDefinition[] { _cols[0], _cols[2], _cols[1] }, DbSpace.CONTENT_S_DATA);
            
            // This table and its index are stored in CONTENT_S_DATA, while every other table here
            // uses USER_DATA.
            return new TableDefinition(@"usercmduseroptions", _cols, _indexes, DbSpace.CONTENT_S_DATA, typeof(usercmduseroptions), "dranerel");
        }
        #endregion
        #endregion
    }
}
