/*
 * Maps rows of the usercheckout table, each holding a default checkout path and a checkout
 * preference number for one user number, to objects. initTableDef builds the static schema of
 * three columns with usernum as the only primary column and one index on it, and Columns and
 * ColumnNames expose the column names for queries. Instances hold one private field per column.
 * Property setters write through the base setFieldIfDifferent call, and the map action from
 * InitializeColumns binds each field by reference to its column. SetMaxnumKey is empty, so usernum
 * is never generated here.
 */
using System;
using System.ComponentModel;
using System.CodeDom.Compiler;
using Meldanix.Data;

#pragma warning disable 1591,1573

namespace FenteLor {
    [Serializable()]
    public sealed class usercheckout : DataObject {
        #region Column Information
        /// <summary>
        /// Each column is created against _tableDef, so reading any member here runs usercheckout's
        /// static initialisation first.
        /// </summary>
        public static class Columns {
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>(@"usernum", _tableDef);
            public static readonly CharColumn DEFCHECKOUTPATH = DatabaseColumn.Create<CharColumn>(@"defcheckoutpath", _tableDef);
            public static readonly IntegerColumn CHECKOUTPREF = DatabaseColumn.Create<IntegerColumn>(@"checkoutpref", _tableDef);
            /// <summary>
            /// Represents all of the columns for this table; can be used as a Select list.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(USERNUM, DEFCHECKOUTPATH, CHECKOUTPREF);
        }
        public static class ColumnNames {
            public const string USERNUM = @"usernum";
            public const string DEFCHECKOUTPATH = @"defcheckoutpath";
            public const string CHECKOUTPREF = @"checkoutpref";
        }
        #endregion
        
        #region Static Constructor and Properties
        static usercheckout() {
        }
        #endregion
        
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        
        #region Field Declarations
        private long _usernum;
        /// <summary>
        /// The path starts at the shared default string constant rather than being left unassigned.
        /// A new object that never sets it carries that constant into mapping, while the two long
        /// fields start at 0.
        /// </summary>
        private string _defcheckoutpath = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _checkoutpref;
        #endregion
        
        #region Public Properties
        public long usernum {
            get { 
                 return this._usernum; 
            }
            set { 
                 base.setFieldIfDifferent(ref this._usernum, value, @"usernum"); 
            }
        }
        /// <summary>
        /// The column is declared VarChar with length 255 in initTableDef. This setter does no
        /// length check of its own; it passes the string straight to the base class with the column
        /// name.
        /// </summary>
        public string defcheckoutpath {
            get { 
                 return this._defcheckoutpath; 
            }
            set { 
                 base.setFieldIfDifferent(ref this._defcheckoutpath, value, @"defcheckoutpath"); 
            }
        }
        public long checkoutpref {
            get { 
                 return this._checkoutpref; 
            }
            set { 
                 base.setFieldIfDifferent(ref this._checkoutpref, value, @"checkoutpref"); 
            }
        }
        #endregion
        #region Static Properties
        private static string _tableName;
        /// <summary>
        /// Set lazily to the class name, "usercheckout", which equals the table name passed to
        /// TableDefinition. The (object) cast keeps the null test a reference comparison.
        /// </summary>
        public static string TableName {
            get {
                if((object)_tableName == null) {
                    _tableName = typeof(usercheckout).Name;
                }
                return _tableName;
            }
        }
        #endregion
    
        #region Instance Members
        #region Initialization
        /// <summary>
        /// Field order in the delegate matches the column order in initTableDef: usernum,
        /// defcheckoutpath, then checkoutpref.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(
                (objectMapper) => 
                {
                    objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                    objectMapper.MapColumn(ref _defcheckoutpath, Columns.DEFCHECKOUTPATH);
                    objectMapper.MapColumn(ref _checkoutpref, Columns.CHECKOUTPREF);
                });
        }
        /// <summary>
        /// Empty because usernum's MaxNumKey is 0, so the primary key is not generated here and
        /// keeps the value set through the property.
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
    
        internal static TableDefinition initTableDef () {
            ColumnDefinition[] _cols = new ColumnDefinition[3];
            
            _cols[0] = new ColumnDefinition(@"usernum", DataType.Int_32bit);
            _cols[0].Property = @"_usernum";
            // usernum is the only primary column, so each user number identifies at most one row
            // in this table.
            _cols[0].IsPrimary = true;
            _cols[0].IsIdentity = false;
            _cols[0].MaxNumKey = 0;
            _cols[1] = new ColumnDefinition(@"defcheckoutpath", DataType.VarChar, ((long)(255)));
            _cols[1].Property = @"_defcheckoutpath";
            _cols[1].IsPrimary = false;
            _cols[1].IsIdentity = false;
            _cols[1].MaxNumKey = 0;
            _cols[2] = new ColumnDefinition(@"checkoutpref", DataType.Int_32bit);
            _cols[2].Property = @"_checkoutpref";
            _cols[2].IsPrimary = false;
            _cols[2].IsIdentity = false;
            _cols[2].MaxNumKey = 0;
            
            IndexDefinition[] _indexes = new IndexDefinition[1];
            
            // A single-column index on the primary column. Unlike the index in usercmddisplayinfo,
            // it is not flagged IsUnique.
            _indexes[0] = new IndexDefinition(@"usercheckout1", new ColumnDefinition[] { _cols[0] }, DbSpace.USER_DATA);
            
            return new TableDefinition(@"usercheckout", _cols, _indexes, DbSpace.USER_DATA, typeof(usercheckout), "dranerel");
        }
        #endregion
        #endregion
    }
}
