/*
 * Maps rows of the usercalendar table to objects: one static TableDefinition built by initTableDef
 * describes four integer columns and two indexes, and the Columns and ColumnNames classes expose
 * those columns for queries. Each instance keeps one private long field per column. The public
 * properties read the field directly and write it through the base class's setFieldIfDifferent,
 * passing the column name. The map action registered in InitializeColumns binds each field by
 * reference to its column. No column is marked primary and SetMaxnumKey is empty, so no key value
 * is generated for this table.
 */
using System;
using System.ComponentModel;
using System.CodeDom.Compiler;
using Meldanix.Data;

#pragma warning disable 1591,1573

namespace FenteLor {
    [Serializable()]
    public sealed class usercalendar : DataObject {
        #region Column Information
        /// <summary>
        /// Each column object is created against _tableDef. Reading any member here first runs
        /// usercalendar's static initialisation, which builds the table definition through
        /// initTableDef.
        /// </summary>
        public static class Columns {
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>(@"usernum", _tableDef);
            public static readonly IntegerColumn WORKCALNUM = DatabaseColumn.Create<IntegerColumn>(@"workcalnum", _tableDef);
            public static readonly IntegerColumn USERCALNUM = DatabaseColumn.Create<IntegerColumn>(@"usercalnum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(@"flags", _tableDef);
            /// <summary>
            /// Represents all of the columns for this table; can be used as a Select list.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(USERNUM, WORKCALNUM, USERCALNUM, FLAGS);
        }
        /// <summary>
        /// Compile-time copies of the column names. Nothing ties them to the strings in Columns,
        /// the property setters or initTableDef, so a renamed column has to be changed in all four
        /// places.
        /// </summary>
        public static class ColumnNames {
            public const string USERNUM = @"usernum";
            public const string WORKCALNUM = @"workcalnum";
            public const string USERCALNUM = @"usercalnum";
            public const string FLAGS = @"flags";
        }
        #endregion
        
        #region Static Constructor and Properties
        /// <summary>
        /// An explicit static constructor, even an empty one, keeps the type from being marked
        /// beforefieldinit. The static field initialisers, _tableDef among them, therefore run when
        /// the type is first used rather than at an earlier moment chosen by the runtime.
        /// </summary>
        static usercalendar() {
        }
        #endregion
        
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        
        #region Field Declarations
        private long _usernum;
        private long _workcalnum;
        private long _usercalnum;
        private long _flags;
        #endregion
        
        #region Public Properties
        /// <summary>
        /// The setter does not assign the field itself. It hands the field by ref, the new value
        /// and the column name to the base class, and the name passed is the same string used for
        /// this column in initTableDef and ColumnNames.
        /// </summary>
        public long usernum {
            get { 
                 return this._usernum; 
            }
            set { 
                 base.setFieldIfDifferent(ref this._usernum, value, @"usernum"); 
            }
        }
        public long workcalnum {
            get { 
                 return this._workcalnum; 
            }
            set { 
                 base.setFieldIfDifferent(ref this._workcalnum, value, @"workcalnum"); 
            }
        }
        public long usercalnum {
            get { 
                 return this._usercalnum; 
            }
            set { 
                 base.setFieldIfDifferent(ref this._usercalnum, value, @"usercalnum"); 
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
        /// <summary>
        /// Filled lazily from the class name on first read, which gives "usercalendar", the same
        /// string initTableDef passes as the table name. Renaming the class would change this value
        /// but not the table definition. The (object) cast makes the null test a plain reference
        /// comparison.
        /// </summary>
        public static string TableName {
            get {
                if((object)_tableName == null) {
                    _tableName = typeof(usercalendar).Name;
                }
                return _tableName;
            }
        }
        #endregion
    
        #region Instance Members
        #region Initialization
        /// <summary>
        /// Registers a delegate instead of mapping at once. Passing each field by ref lets the
        /// mapper work on the instance's own field rather than on a copy.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(
                (objectMapper) => 
                {
                    objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                    objectMapper.MapColumn(ref _workcalnum, Columns.WORKCALNUM);
                    objectMapper.MapColumn(ref _usercalnum, Columns.USERCALNUM);
                    objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                });
        }
        /// <summary>
        /// Left empty. Every column here has MaxNumKey 0, so usernum, workcalnum and usercalnum
        /// keep whatever values were assigned to them.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }
        public override bool UseNonStandardKeyGeneration { get { return false; } }
        #endregion
        #endregion

        #region Static Members
        #region Table Definition
        [NonSerialized]
        static TableDefinition _tableDef = initTableDef();
    
        /// <summary>
        /// Builds the schema once for the static _tableDef. Property names the private backing
        /// field as a string, so renaming a field without editing that string leaves it pointing at
        /// a name that no longer exists.
        /// </summary>
        internal static TableDefinition initTableDef () {
            ColumnDefinition[] _cols = new ColumnDefinition[4];
            
            _cols[0] = new ColumnDefinition(@"usernum", DataType.Int_32bit);
            _cols[0].Property = @"_usernum";
            _cols[0].IsPrimary = false;
            _cols[0].IsIdentity = false;
            _cols[0].MaxNumKey = 0;
            _cols[1] = new ColumnDefinition(@"workcalnum", DataType.Int_32bit);
            _cols[1].Property = @"_workcalnum";
            _cols[1].IsPrimary = false;
            _cols[1].IsIdentity = false;
            _cols[1].MaxNumKey = 0;
            _cols[2] = new ColumnDefinition(@"usercalnum", DataType.Int_32bit);
            _cols[2].Property = @"_usercalnum";
            _cols[2].IsPrimary = false;
            _cols[2].IsIdentity = false;
            _cols[2].MaxNumKey = 0;
            _cols[3] = new ColumnDefinition(@"flags", DataType.Int_32bit);
            _cols[3].Property = @"_flags";
            _cols[3].IsPrimary = false;
            _cols[3].IsIdentity = false;
            _cols[3].MaxNumKey = 0;
            
            // Both indexes lead with usernum: usercalendar1 pairs it with workcalnum and
            // usercalendar2 with usercalnum. Neither index is flagged unique, and no column is
            // primary, so these definitions put no limit on duplicate rows.
            IndexDefinition[] _indexes = new IndexDefinition[2];
            
            _indexes[0] = new IndexDefinition(@"usercalendar1", new ColumnDefinition[] { _cols[0], _cols[1] }, DbSpace.USER_DATA);
            _indexes[1] = new IndexDefinition(@"usercalendar2", new ColumnDefinition[] { _cols[0], _cols[2] }, DbSpace.USER_DATA);
            
            return new TableDefinition(@"usercalendar", _cols, _indexes, DbSpace.USER_DATA, typeof(usercalendar), "dranerel");
        }
        #endregion
        #endregion
    }
}
