/*
 * Maps the usercmdxunityscript table, which holds three integers per row, usercmdnum,
 * unityprojectnum and unityopernum, to objects. initTableDef builds a three-column static schema
 * with no primary column and two single-column indexes, and Columns and ColumnNames expose the
 * column names for queries. Instances hold one private long per column. Values are written through
 * the base setFieldIfDifferent call and bound by reference to their columns by the map action from
 * InitializeColumns. SetMaxnumKey is empty, so none of the three numbers is generated by this
 * class.
 */
using System;
using System.ComponentModel;
using System.CodeDom.Compiler;
using Meldanix.Data;

namespace FenteLor {
    [Serializable()]
    public sealed class usercmdxunityscript : DataObject {
        #region Column Information
        /// <summary>
        /// Each column is created against _tableDef, so the first read of any member here triggers
        /// usercmdxunityscript's static initialisation.
        /// </summary>
        public static class Columns {
            public static readonly IntegerColumn USERCMDNUM = DatabaseColumn.Create<IntegerColumn>(@"usercmdnum", _tableDef);
            public static readonly IntegerColumn UNITYPROJECTNUM = DatabaseColumn.Create<IntegerColumn>(@"unityprojectnum", _tableDef);
            public static readonly IntegerColumn UNITYOPERNUM = DatabaseColumn.Create<IntegerColumn>(@"unityopernum", _tableDef);
            /// <summary>
            /// Represents all of the columns for this table; can be used as a Select list.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(USERCMDNUM, UNITYPROJECTNUM, UNITYOPERNUM);
        }
        /// <summary>
        /// Compile-time constants; the same strings appear in Columns, the setters and
        /// initTableDef, and must be changed together.
        /// </summary>
        public static class ColumnNames {
            public const string USERCMDNUM = @"usercmdnum";
            public const string UNITYPROJECTNUM = @"unityprojectnum";
            public const string UNITYOPERNUM = @"unityopernum";
        }
        #endregion
        
        #region Static Constructor and Properties
        static usercmdxunityscript() {
        }
        #endregion
        
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        
        #region Field Declarations
        private long _usercmdnum;
        private long _unityprojectnum;
        private long _unityopernum;
        #endregion
        
        #region Public Properties
        /// <summary>
        /// Like every setter here, it routes the write through the base class with the column name
        /// instead of assigning the field directly.
        /// </summary>
        public long usercmdnum {
            get { 
                 return this._usercmdnum; 
            }
            set { 
                 base.setFieldIfDifferent(ref this._usercmdnum, value, @"usercmdnum"); 
            }
        }
        public long unityprojectnum {
            get { 
                 return this._unityprojectnum; 
            }
            set { 
                 base.setFieldIfDifferent(ref this._unityprojectnum, value, @"unityprojectnum"); 
            }
        }
        public long unityopernum {
            get { 
                 return this._unityopernum; 
            }
            set { 
                 base.setFieldIfDifferent(ref this._unityopernum, value, @"unityopernum"); 
            }
        }
        #endregion
        #region Static Properties
        private static string _tableName;
        /// <summary>
        /// Set lazily to the class name, "usercmdxunityscript", which matches the table name given
        /// to TableDefinition. The (object) cast keeps the test a reference comparison.
        /// </summary>
        public static string TableName {
            get {
                if((object)_tableName == null) {
                    _tableName = typeof(usercmdxunityscript).Name;
                }
                return _tableName;
            }
        }
        #endregion
    
        #region Instance Members
        #region Initialization
        /// <summary>
        /// The delegate binds fields in the same order as the column array: usercmdnum,
        /// unityprojectnum, unityopernum.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(
                (objectMapper) => 
                {
                    objectMapper.MapColumn(ref _usercmdnum, Columns.USERCMDNUM);
                    objectMapper.MapColumn(ref _unityprojectnum, Columns.UNITYPROJECTNUM);
                    objectMapper.MapColumn(ref _unityopernum, Columns.UNITYOPERNUM);
                });
        }
        /// <summary>
        /// Empty. All three columns have MaxNumKey 0 and none is primary, so there is no key to
        /// generate and a row is identified only by its values.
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
        /// No column is marked primary, so this schema by itself does not stop two identical rows.
        /// </summary>
        internal static TableDefinition initTableDef () {
            ColumnDefinition[] _cols = new ColumnDefinition[3];
            
            _cols[0] = new ColumnDefinition(@"usercmdnum", DataType.Int_32bit);
            _cols[0].Property = @"_usercmdnum";
            _cols[0].IsPrimary = false;
            _cols[0].IsIdentity = false;
            _cols[0].MaxNumKey = 0;
            _cols[1] = new ColumnDefinition(@"unityprojectnum", DataType.Int_32bit);
            _cols[1].Property = @"_unityprojectnum";
            _cols[1].IsPrimary = false;
            _cols[1].IsIdentity = false;
            _cols[1].MaxNumKey = 0;
            _cols[2] = new ColumnDefinition(@"unityopernum", DataType.Int_32bit);
            _cols[2].Property = @"_unityopernum";
            _cols[2].IsPrimary = false;
            _cols[2].IsIdentity = false;
            _cols[2].MaxNumKey = 0;
            
            // usercmdxunityscript1 covers unityprojectnum and usercmdxunityscript2 covers
            // usercmdnum, so each of those columns has its own index, while unityopernum has none.
            // Neither index is unique, so one usercmdnum or unityprojectnum may appear on several
            // rows.
            IndexDefinition[] _indexes = new IndexDefinition[2];
            
            _indexes[0] = new IndexDefinition(@"usercmdxunityscript1", new ColumnDefinition[] { _cols[1] }, DbSpace.USER_DATA);
            _indexes[1] = new IndexDefinition(@"usercmdxunityscript2", new ColumnDefinition[] { _cols[0] }, DbSpace.USER_DATA);
            
            return new TableDefinition(@"usercmdxunityscript", _cols, _indexes, DbSpace.USER_DATA, typeof(usercmdxunityscript), "dranerel");
        }
        #endregion
        #endregion
    }
}
