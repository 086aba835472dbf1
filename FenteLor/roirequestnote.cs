using Meldanix.Data;
using System;

namespace FenteLor
{
    /// <summary>
    /// Maps one note row per request number; the table has no primary key column and no unique
    /// index, so more than one note row may share a request number.
    /// </summary>
    [Serializable]
    public sealed class roirequestnote : DataObject
    {
        #region Private member variables

        /// <summary>
        /// Stays 0 until set or loaded; a save never assigns this value itself because SetMaxnumKey
        /// is empty.
        /// </summary>
        private long _roirequestnum;
        /// <summary>
        /// Starts at the shared schema default string, so an unset note is saved with that default
        /// rather than null.
        /// </summary>
        private string _requestnotetext = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        #endregion

        #region Constructors

        public roirequestnote()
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

        public long roirequestnum
        {
            get
            {
                return this._roirequestnum;
            }

            set
            {
                // Only writes and records a change under the column name when the value differs,
                // so setting the same value does not mark the object changed.
                this.setFieldIfDifferent(ref this._roirequestnum, value, "roirequestnum");
            }
        }

        public string requestnotetext
        {
            get
            {
                return this._requestnotetext;
            }

            set
            {
                this.setFieldIfDifferent(ref this._requestnotetext, value, "requestnotetext");
            }
        }

        public static string TableName
        {
            get
            {
                // Unlocked lazy fill; two threads racing here both store the same constant name,
                // so the result does not change.
                if (_tableName == null)
                {
                    _tableName = nameof(roirequestnote);
                }
                return _tableName;
            }
        }
        #endregion

        #region appserver methods
        // This function is executed after reading a row from the database. The mapper will contain the loaded column data.
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The delegate writes straight into the backing fields, skipping the setters, so
            // loading a row does not mark the fields as changed.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref this._roirequestnum, Columns.ROIREQUESTNUM);
                objectMapper.MapColumn(ref this._requestnotetext, Columns.REQUESTNOTETEXT);
                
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
        // Property names must match the private field names exactly. The 64000 size bounds the
        // note text.
        ColumnDefinition [] Columns = new ColumnDefinition []
        {
            new ColumnDefinition("roirequestnum",DataType.Integer) { Property="_roirequestnum" , MaxNumKey = 0},
            new ColumnDefinition("requestnotetext",DataType.Longchar,64000) { Property="_requestnotetext" , MaxNumKey = 0}
        };
        // Single non-unique index on the request number, kept in the DRANERELMain space like the table.
        IndexDefinition[] Indexes = new IndexDefinition[]
        {
            new IndexDefinition("roirequestnote1",new ColumnDefinition[1]{Columns[0]},DbSpace.DRANERELMain),
        };
            return new TableDefinition("roirequestnote",Columns,Indexes, DbSpace.DRANERELMain, typeof(roirequestnote),"dranerel"); 
        }
        #endregion
        #region Column and Column_name definitions for typed queries & QCL support
        public static class Columns
        {
            public static readonly IntegerColumn ROIREQUESTNUM = DatabaseColumn.Create<IntegerColumn>("roirequestnum", _tableDef);
            public static readonly VarcharColumn REQUESTNOTETEXT = DatabaseColumn.Create<VarcharColumn>("requestnotetext", _tableDef);
            
            public static readonly AllColumns All = DatabaseColumn.Create(ROIREQUESTNUM, REQUESTNOTETEXT);
        }
        
        public static class ColumnNames
        {
            public const string ROIREQUESTNUM = "roirequestnum";
            public const string REQUESTNOTETEXT = "requestnotetext";
        }
        #endregion
    }
}
