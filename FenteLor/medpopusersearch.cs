/*
 * Defines a table of three integer columns and one 100-character column, none marked primary, and
 * maps each row onto an instance of this class. A single static TableDefinition, built once when
 * the type initializes, is returned by GetTableDefinition and used to create the nested Columns
 * objects. InitializeColumns then ties each private field to its Columns entry, while the property
 * setters pass changes to setFieldIfDifferent under the same column-name strings. Renaming a
 * column means changing the definition, the Columns and ColumnNames entries and the setter string
 * together.
 */
using System;
using Meldanix.Data;
using Meldanix.ADCU;


namespace FenteLor
{
    #region Header, DBSpaces, Table, keygroup definitions
    [System.SerializableAttribute()]
    public sealed class medpopusersearch : DataObject
    {
        /// <summary>
        /// Set by initTableDef during static initialization; Columns reads this field, so using
        /// Columns first still builds the definition before any column object is created.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        internal static TableDefinition initTableDef()
        {
            // The indexes below refer to this array by position: columns[1] is usernum, columns[0]
            // obblobnum and columns[3] ispublic, so inserting or reordering an entry silently
            // moves an index onto a different column; searchname at columns[2] is not indexed.
            ColumnDefinition[] columns = new ColumnDefinition[]
            {
                new ColumnDefinition("obblobnum", DataType.Integer) { Property = "_obblobnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("usernum", DataType.Integer) { Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("searchname", DataType.Char, 100L) { Property = "_searchname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("ispublic", DataType.Integer) { Property = "_ispublic", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
            };

            IndexDefinition[] indexes = new IndexDefinition[]
            {
                new IndexDefinition("medpopusersearch1", new ColumnDefinition[] { columns[1] }, DbSpace.Space1),
                new IndexDefinition("medpopusersearch2", new ColumnDefinition[] { columns[0] }, DbSpace.Space1),
                new IndexDefinition("medpopusersearch3", new ColumnDefinition[] { columns[3] }, DbSpace.Space1)
            };

            // The table and all three indexes sit in DbSpace.Space1, and the first argument equals
            // the class name that TableName returns.
            return new TableDefinition("medpopusersearch", columns, indexes, DbSpace.Space1, typeof(medpopusersearch), "dranerel");
        }

        protected internal override TableDefinition GetTableDefinition() => _tableDef;

        #region database Columns
        private long _obblobnum;
        public long obblobnum
        {
            get
            {
                return _obblobnum;
            }
            set
            {
                setFieldIfDifferent(ref this._obblobnum, value, "obblobnum");
            }
        }
        private long _usernum;
        public long usernum
        {
            get
            {
                return _usernum;
            }
            set
            {
                setFieldIfDifferent(ref this._usernum, value, "usernum");
            }
        }
        /// <summary>
        /// String fields start at the shared default from Common.Default rather than the language
        /// default.
        /// </summary>
        private string _searchname = Common.Default.ONBASE_DEFAULT_STRING;
        public string searchname
        {
            get
            {
                return _searchname;
            }
            set
            {
                setFieldIfDifferent(ref this._searchname, value, "searchname");
            }
        }
        private long _ispublic;
        public long ispublic
        {
            get
            {
                return _ispublic;
            }
            set
            {
                setFieldIfDifferent(ref this._ispublic, value, "ispublic");
            }
        }
        #endregion

        public static class Columns
        {
            public static readonly IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>("obblobnum", _tableDef);
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            public static readonly CharColumn SEARCHNAME = DatabaseColumn.Create<CharColumn>("searchname", _tableDef);
            public static readonly IntegerColumn ISPUBLIC = DatabaseColumn.Create<IntegerColumn>("ispublic", _tableDef);

            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { OBBLOBNUM, USERNUM, SEARCHNAME, ISPUBLIC });
        }

        public static class ColumnNames
        {
            public const string OBBLOBNUM = "obblobnum";
            public const string USERNUM = "usernum";
            public const string SEARCHNAME = "searchname";
            public const string ISPUBLIC = "ispublic";
        }

        private static string _tableName;
        public static string TableName
        {
            get
            {
                // Filled on first read; two threads racing here both store the same type name.
                if (_tableName == null)
                {
                    _tableName = typeof(medpopusersearch).Name;
                }

                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each field is passed by ref, so anything the mapper writes lands directly in the
            // field without going through the property setter.
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _obblobnum, Columns.OBBLOBNUM);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _searchname, Columns.SEARCHNAME);
                objectMapper.MapColumn(ref _ispublic, Columns.ISPUBLIC);
            });
        }

        /// <summary>
        /// Does nothing, since no column in this table is marked primary.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName){}
        public override bool UseNonStandardKeyGeneration => false;
    }
    #endregion
}
