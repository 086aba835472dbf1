using Meldanix.Data;
using System;

namespace FenteLor
{
    /// <summary>
    /// Link rows between a request type and a flat fee. There is no key and no unique index, so the
    /// same pair can be stored twice, and one type can link to many fees or one fee to many types.
    /// </summary>
    [Serializable]
    public sealed class roirequesttxfft : DataObject
    {
        #region Private member variables

        /// <summary>
        /// 0 until set or loaded; SetMaxnumKey leaves it alone, so the caller must set both link
        /// values before saving.
        /// </summary>
        private long _roirequesttypenum;
        private long _roiflatfeenum;
        
        #endregion

        #region Constructors

        public roirequesttxfft()
            : base()
        {
        }

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #endregion

        #region Public properties

        public long roirequesttypenum
        {
            get
            {
                return this._roirequesttypenum;
            }

            set
            {
                this.setFieldIfDifferent(ref this._roirequesttypenum, value, "roirequesttypenum");
            }
        }

        public long roiflatfeenum
        {
            get
            {
                return this._roiflatfeenum;
            }

            set
            {
                this.setFieldIfDifferent(ref this._roiflatfeenum, value, "roiflatfeenum");
            }
        }

        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = nameof(roirequesttxfft);
                }
                return _tableName;
            }
        }
        #endregion

        #region appserver methods
        // This function is executed after reading a row from the database. The mapper will contain the loaded column data.
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref this._roirequesttypenum, Columns.ROIREQUESTTYPENUM);
                objectMapper.MapColumn(ref this._roiflatfeenum, Columns.ROIFLATFEENUM);
                
            });
        }

        /// <summary>
        /// This function will set the primary key for the object.
        /// It should only be called if the object being saved does not have a primary key already set, and will set the
        /// primary key to the next Maxnum key value for this table, in the format of:
        /// (Keyname, Checkdigit).
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// This property defines whether or not the object being saved needs to have its primary key set in a non-standard fashion,
        /// i.e. the object cannot use the SetMaxnumKey() method to handle key generation.
        /// By default this returns false;
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        private static string _tableName = null;

        internal static TableDefinition initTableDef()
        {
        ColumnDefinition [] Columns = new ColumnDefinition []
        {
            new ColumnDefinition("roirequesttypenum",DataType.Integer) { Property="_roirequesttypenum" , MaxNumKey = 0},
            new ColumnDefinition("roiflatfeenum",DataType.Integer) { Property="_roiflatfeenum" , MaxNumKey = 0}
        };
        // One non-unique index on each side of the link, so lookups by type or by fee each use an
        // index. Both are in the DRANERELMain space.
        IndexDefinition[] Indexes = new IndexDefinition[]
        {
            new IndexDefinition("roirequesttxfft1",new ColumnDefinition[1]{Columns[0]},DbSpace.DRANERELMain),
            new IndexDefinition("roirequesttxfft2",new ColumnDefinition[1]{Columns[1]},DbSpace.DRANERELMain),
        };
            return new TableDefinition("roirequesttxfft",Columns,Indexes, DbSpace.DRANERELMain, typeof(roirequesttxfft),"dranerel"); 
        }
        #endregion
        #region Column and Column_name definitions for typed queries & QCL support
        public static class Columns
        {
            public static readonly IntegerColumn ROIREQUESTTYPENUM = DatabaseColumn.Create<IntegerColumn>("roirequesttypenum", _tableDef);
            public static readonly IntegerColumn ROIFLATFEENUM = DatabaseColumn.Create<IntegerColumn>("roiflatfeenum", _tableDef);
            
            /// <summary>
            /// Lists both link columns in the same order as the column array.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(ROIREQUESTTYPENUM, ROIFLATFEENUM);
        }
        
        public static class ColumnNames
        {
            public const string ROIREQUESTTYPENUM = "roirequesttypenum";
            public const string ROIFLATFEENUM = "roiflatfeenum";
        }
        #endregion
    }
}
