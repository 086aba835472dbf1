/*
 * Maps the usercmddisplayinfo table, which holds a name, two icon numbers and help text for each
 * usercmdnum, to objects. initTableDef builds a five-column static schema keyed on usercmdnum with
 * a unique index on that column, and Columns and ColumnNames expose the columns for queries. Each
 * instance keeps one private field per column. Properties write through the base
 * setFieldIfDifferent call, and the map action from InitializeColumns binds fields to columns by
 * reference. Unlike the other tables here, this key is generated: SetMaxnumKey asks KeyGenerator
 * for a new key only while usercmdnum is still 0. It must therefore be called before a key is
 * assigned by hand for generation to happen.
 */
using System;
using System.ComponentModel;
using System.CodeDom.Compiler;
using Meldanix.Data;

namespace FenteLor {
    [Serializable()]
    public sealed class usercmddisplayinfo : DataObject {
        #region Column Information
        /// <summary>
        /// Every column here is created against _tableDef, so touching this class first runs
        /// usercmddisplayinfo's static initialisation and builds the table definition.
        /// </summary>
        public static class Columns {
            public static readonly IntegerColumn USERCMDNUM = DatabaseColumn.Create<IntegerColumn>(@"usercmdnum", _tableDef);
            public static readonly CharColumn USERCMDNAME = DatabaseColumn.Create<CharColumn>(@"usercmdname", _tableDef);
            public static readonly IntegerColumn SMALLICONNUM = DatabaseColumn.Create<IntegerColumn>(@"smalliconnum", _tableDef);
            public static readonly IntegerColumn LARGEICONNUM = DatabaseColumn.Create<IntegerColumn>(@"largeiconnum", _tableDef);
            public static readonly CharColumn HELPTEXT = DatabaseColumn.Create<CharColumn>(@"helptext", _tableDef);
            /// <summary>
            /// Represents all of the columns for this table; can be used as a Select list.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(USERCMDNUM, USERCMDNAME, SMALLICONNUM, LARGEICONNUM, HELPTEXT);
        }
        /// <summary>
        /// Constant names duplicating the strings in Columns and initTableDef. Keep them in step
        /// when a column is renamed, since nothing checks that they match.
        /// </summary>
        public static class ColumnNames {
            public const string USERCMDNUM = @"usercmdnum";
            public const string USERCMDNAME = @"usercmdname";
            public const string SMALLICONNUM = @"smalliconnum";
            public const string LARGEICONNUM = @"largeiconnum";
            public const string HELPTEXT = @"helptext";
        }
        #endregion
        
        #region Static Constructor and Properties
        static usercmddisplayinfo() {
        }
        #endregion
        
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        
        #region Field Declarations
        private long _usercmdnum;
        /// <summary>
        /// Both string fields start at the shared default constant rather than being left
        /// unassigned. A new object with no name or help text therefore maps that constant, while
        /// the three long fields start at 0.
        /// </summary>
        private string _usercmdname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _smalliconnum;
        private long _largeiconnum;
        private string _helptext = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        #endregion
        
        #region Public Properties
        public long usercmdnum {
            get { 
                 return this._usercmdnum; 
            }
            set { 
                 base.setFieldIfDifferent(ref this._usercmdnum, value, @"usercmdnum"); 
            }
        }
        /// <summary>
        /// The column is declared VarChar with length 30 in initTableDef, and helptext with length
        /// 250. Neither setter checks or trims length itself.
        /// </summary>
        public string usercmdname {
            get { 
                 return this._usercmdname; 
            }
            set { 
                 base.setFieldIfDifferent(ref this._usercmdname, value, @"usercmdname"); 
            }
        }
        public long smalliconnum {
            get { 
                 return this._smalliconnum; 
            }
            set { 
                 base.setFieldIfDifferent(ref this._smalliconnum, value, @"smalliconnum"); 
            }
        }
        public long largeiconnum {
            get { 
                 return this._largeiconnum; 
            }
            set { 
                 base.setFieldIfDifferent(ref this._largeiconnum, value, @"largeiconnum"); 
            }
        }
        public string helptext {
            get { 
                 return this._helptext; 
            }
            set { 
                 base.setFieldIfDifferent(ref this._helptext, value, @"helptext"); 
            }
        }
        #endregion
        #region Static Properties
        private static string _tableName;
        /// <summary>
        /// Set lazily to the class name, "usercmddisplayinfo", the same string initTableDef uses as
        /// the table name. The (object) cast makes the null check a reference comparison.
        /// </summary>
        public static string TableName {
            get {
                if((object)_tableName == null) {
                    _tableName = typeof(usercmddisplayinfo).Name;
                }
                return _tableName;
            }
        }
        #endregion
    
        #region Instance Members
        #region Initialization
        /// <summary>
        /// Binds each private field by ref to its column in the same order as initTableDef, so the
        /// mapper works on the object's own fields.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(
                (objectMapper) => 
                {
                    objectMapper.MapColumn(ref _usercmdnum, Columns.USERCMDNUM);
                    objectMapper.MapColumn(ref _usercmdname, Columns.USERCMDNAME);
                    objectMapper.MapColumn(ref _smalliconnum, Columns.SMALLICONNUM);
                    objectMapper.MapColumn(ref _largeiconnum, Columns.LARGEICONNUM);
                    objectMapper.MapColumn(ref _helptext, Columns.HELPTEXT);
                });
        }
        /// <summary>
        /// Fills only a missing key. A fresh object has usercmdnum 0, so it receives the value
        /// KeyGenerator.GenerateLegacyKey returns for the given data source name and
        /// LegacyKeys.UserCmdNum. The value is stored through the property, and so through
        /// setFieldIfDifferent. If the caller already set 42, or even a negative number, nothing
        /// changes. Calling this twice on a new object generates only once, because the second call
        /// sees a nonzero value.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
            if (usercmdnum == 0) {
                this.usercmdnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.UserCmdNum);
            }
        }
        public override bool UseNonStandardKeyGeneration { get { return false; } }
        #endregion
        #endregion

        #region Static Members
        #region Table Definition
        [NonSerialized]
        static TableDefinition _tableDef = initTableDef();
    
        internal static TableDefinition initTableDef () {
            ColumnDefinition[] _cols = new ColumnDefinition[5];
            
            _cols[0] = new ColumnDefinition(@"usercmdnum", DataType.Int_32bit);
            _cols[0].Property = @"_usercmdnum";
            // usercmdnum is the primary column. It is the only column in these tables with a
            // nonzero MaxNumKey, and it is the one column SetMaxnumKey fills.
            _cols[0].IsPrimary = true;
            _cols[0].IsIdentity = false;
            _cols[0].MaxNumKey = 769;
            _cols[1] = new ColumnDefinition(@"usercmdname", DataType.VarChar, ((long)(30)));
            _cols[1].Property = @"_usercmdname";
            _cols[1].IsPrimary = false;
            _cols[1].IsIdentity = false;
            _cols[1].MaxNumKey = 0;
            _cols[2] = new ColumnDefinition(@"smalliconnum", DataType.Int_32bit);
            _cols[2].Property = @"_smalliconnum";
            _cols[2].IsPrimary = false;
            _cols[2].IsIdentity = false;
            _cols[2].MaxNumKey = 0;
            _cols[3] = new ColumnDefinition(@"largeiconnum", DataType.Int_32bit);
            _cols[3].Property = @"_largeiconnum";
            _cols[3].IsPrimary = false;
            _cols[3].IsIdentity = false;
            _cols[3].MaxNumKey = 0;
            _cols[4] = new ColumnDefinition(@"helptext", DataType.VarChar, ((long)(250)));
            _cols[4].Property = @"_helptext";
            _cols[4].IsPrimary = false;
            _cols[4].IsIdentity = false;
            _cols[4].MaxNumKey = 0;
            
            IndexDefinition[] _indexes = new IndexDefinition[1];
            
            // Flagged IsUnique, so the index on usercmdnum itself forbids two rows with the same
            // command number, on top of the column being primary.
            _indexes[0] = new IndexDefinition(@"usercmddisplayinfo1", new ColumnDefinition[] { _cols[0] }, DbSpace.USER_DATA);
            _indexes[0].IsUnique = true;
            
            return new TableDefinition(@"usercmddisplayinfo", _cols, _indexes, DbSpace.USER_DATA, typeof(usercmddisplayinfo), "dranerel");
        }
        #endregion
        #endregion
    }
}
