using System;
using Meldanix.Data;
using Meldanix.ADCU;

namespace FenteLor
{
    /// <summary>
    /// The cadmanageddocuments class provides a .NET representation of a cadmanageddocuments datatable; containing columns, indexes
    /// and foreign keys, etc.
    /// </summary>
    [global::System.Serializable]
    public sealed class cadmanageddocuments : DataObject
    {
        /// <summary>
        /// All integer fields start at 0. fullfilepath starts at the default string.
        /// </summary>
        private long _usernum;

        private long _itemnum;

        private long _docrevnum;

        private long _filetypenum;

        private long _registernum;

        private string _fullfilepath = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        private long _undousernum;

        /// <summary>
        /// flags is kept as a plain integer. Any meaning of its bits is outside this class.
        /// </summary>
        private long _flags;

        /// <summary>
        /// Shared definition, created once for the type.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        private static string _tableName = null;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Gets or sets the usernum column
        /// </summary>
        public long usernum
        {
            get
            {
                return _usernum;
            }
            set
            {
                // The column name passed must stay equal to ColumnNames.USERNUM.
                setFieldIfDifferent<long>(ref _usernum, value, "usernum");
            }
        }

        /// <summary>
        /// Gets or sets the itemnum column
        /// </summary>
        public long itemnum
        {
            get
            {
                return _itemnum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _itemnum, value, "itemnum");
            }
        }

        /// <summary>
        /// Gets or sets the docrevnum column
        /// </summary>
        public long docrevnum
        {
            get
            {
                return _docrevnum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _docrevnum, value, "docrevnum");
            }
        }

        /// <summary>
        /// Gets or sets the filetypenum column
        /// </summary>
        public long filetypenum
        {
            get
            {
                return _filetypenum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _filetypenum, value, "filetypenum");
            }
        }

        /// <summary>
        /// Gets or sets the registernum column
        /// </summary>
        public long registernum
        {
            get
            {
                return _registernum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _registernum, value, "registernum");
            }
        }

        /// <summary>
        /// Gets or sets the fullfilepath column
        /// </summary>
        public string fullfilepath
        {
            get
            {
                return _fullfilepath;
            }
            set
            {
                // Changes go through setFieldIfDifferent under the fullfilepath column name.
                setFieldIfDifferent<string>(ref _fullfilepath, value, "fullfilepath");
            }
        }

        /// <summary>
        /// Gets or sets the undousernum column
        /// </summary>
        public long undousernum
        {
            get
            {
                return _undousernum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _undousernum, value, "undousernum");
            }
        }

        /// <summary>
        /// Gets or sets the flags column
        /// </summary>
        public long flags
        {
            get
            {
                return _flags;
            }
            set
            {
                setFieldIfDifferent<long>(ref _flags, value, "flags");
            }
        }

        /// <summary>
        /// The name of the table associated with this class.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // Yields "cadmanageddocuments", matching initTableDef.
                    _tableName = typeof(cadmanageddocuments).Name;
                }

                return _tableName;
            }
        }

        /// <summary>
        /// Associates instance variables to Data Columns
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Binds all eight fields to their columns. The set must stay in step with initTableDef
            // and Columns.All.
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref _docrevnum, Columns.DOCREVNUM);
                objectMapper.MapColumn(ref _filetypenum, Columns.FILETYPENUM);
                objectMapper.MapColumn(ref _registernum, Columns.REGISTERNUM);
                objectMapper.MapColumn(ref _fullfilepath, Columns.FULLFILEPATH);
                objectMapper.MapColumn(ref _undousernum, Columns.UNDOUSERNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// No key column is generated here, so the caller supplies every value, including usernum
        /// and registernum.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Array positions matter: the index below refers to columns[0] (usernum) and columns[4]
        /// (registernum).
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[8];
            columns[0] = new ColumnDefinition("usernum", DataType.Integer);
            columns[0].Property = "_usernum";
            columns[0].IsPrimary = false;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1] = new ColumnDefinition("itemnum", DataType.Integer);
            columns[1].Property = "_itemnum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition("docrevnum", DataType.Integer);
            columns[2].Property = "_docrevnum";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new ColumnDefinition("filetypenum", DataType.Integer);
            columns[3].Property = "_filetypenum";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            columns[4] = new ColumnDefinition("registernum", DataType.Integer);
            columns[4].Property = "_registernum";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;
            // The path is limited to 255 characters. Longer full file paths do not fit the column.
            columns[5] = new ColumnDefinition("fullfilepath", DataType.Char, 255L);
            columns[5].Property = "_fullfilepath";
            columns[5].IsPrimary = false;
            columns[5].IsIdentity = false;
            columns[5].MaxNumKey = 0;
            columns[6] = new ColumnDefinition("undousernum", DataType.Integer);
            columns[6].Property = "_undousernum";
            columns[6].IsPrimary = false;
            columns[6].IsIdentity = false;
            columns[6].MaxNumKey = 0;
            columns[7] = new ColumnDefinition("flags", DataType.Integer);
            columns[7].Property = "_flags";
            columns[7].IsPrimary = false;
            columns[7].IsIdentity = false;
            columns[7].MaxNumKey = 0;
            // The composite index on usernum then registernum is not unique. The same user and
            // register may therefore have several rows, e.g. one per itemnum or revision.
            IndexDefinition[] indexes = new IndexDefinition[1];
            indexes[0] = new IndexDefinition("cadmanageddocuments1", new ColumnDefinition[]
            {
                columns[0],
                columns[4]
            }, DbSpace.ONBASE);
            // Stored in the ONBASE space.
            return new TableDefinition("cadmanageddocuments", columns, indexes, DbSpace.ONBASE, typeof(cadmanageddocuments), "dranerel");
        }

        public cadmanageddocuments()
        {
        }

        /// <summary>
        /// Class represents all the columns on the cadmanageddocuments table
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// <para>Gets an IntegerColumn representing the usernum column.</para>
            /// </summary>
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERNUM, _tableDef);
            /// <summary>
            /// <para>Gets an IntegerColumn representing the itemnum column.</para>
            /// </summary>
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ITEMNUM, _tableDef);
            /// <summary>
            /// <para>Gets an IntegerColumn representing the docrevnum column.</para>
            /// </summary>
            public static readonly IntegerColumn DOCREVNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DOCREVNUM, _tableDef);
            /// <summary>
            /// <para>Gets an IntegerColumn representing the filetypenum column.</para>
            /// </summary>
            public static readonly IntegerColumn FILETYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FILETYPENUM, _tableDef);
            /// <summary>
            /// <para>Gets an IntegerColumn representing the registernum column.</para>
            /// </summary>
            public static readonly IntegerColumn REGISTERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.REGISTERNUM, _tableDef);
            /// <summary>
            /// <para>Gets an CharColumn representing the fullfilepath column.</para>
            /// </summary>
            public static readonly CharColumn FULLFILEPATH = DatabaseColumn.Create<CharColumn>(ColumnNames.FULLFILEPATH, _tableDef);
            /// <summary>
            /// <para>Gets an IntegerColumn representing the undousernum column.</para>
            /// </summary>
            public static readonly IntegerColumn UNDOUSERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.UNDOUSERNUM, _tableDef);
            /// <summary>
            /// <para>Gets an IntegerColumn representing the flags column.</para>
            /// </summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
            /// <summary>
            /// <para>Gets an AllColumns representing all the columns on the cadmanageddocuments table.</para>
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(USERNUM, ITEMNUM, DOCREVNUM, FILETYPENUM, REGISTERNUM, FULLFILEPATH, UNDOUSERNUM, FLAGS);
        }

        /// <summary>
        /// Class represents all the column names on the cadmanageddocuments table
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// <para>The name of the usernum column.</para>
            /// </summary>
            public const string USERNUM = "usernum";
            /// <summary>
            /// <para>The name of the itemnum column.</para>
            /// </summary>
            public const string ITEMNUM = "itemnum";
            /// <summary>
            /// <para>The name of the docrevnum column.</para>
            /// </summary>
            public const string DOCREVNUM = "docrevnum";
            /// <summary>
            /// <para>The name of the filetypenum column.</para>
            /// </summary>
            public const string FILETYPENUM = "filetypenum";
            /// <summary>
            /// <para>The name of the registernum column.</para>
            /// </summary>
            public const string REGISTERNUM = "registernum";
            /// <summary>
            /// <para>The name of the fullfilepath column.</para>
            /// </summary>
            public const string FULLFILEPATH = "fullfilepath";
            /// <summary>
            /// <para>The name of the undousernum column.</para>
            /// </summary>
            public const string UNDOUSERNUM = "undousernum";
            /// <summary>
            /// <para>The name of the flags column.</para>
            /// </summary>
            public const string FLAGS = "flags";
        }
    }
}
