/*
 * Maps rows of the saprepository table onto a serializable DataObject keyed by repositorynum.
 * initTableDef builds the static TableDefinition once, the nested Columns class derives typed
 * column handles from it, and InitializeColumns binds each private field to its handle by
 * reference. Setters report changes through setFieldIfDifferent under the property's name.
 * SetMaxnumKey does nothing, so repositorynum keeps whatever value the caller assigns, or 0 if
 * none.
 */
using System;
using Meldanix.Data;
using Meldanix.ADCU;
using FenteLor;

namespace FenteLor
{
    [Serializable]
    public sealed class saprepository : DataObject
    {
        #region Accessors

        /// <summary>
        /// Primary key. Nothing in this class assigns it, and its column definition has MaxNumKey
        /// 0.
        /// </summary>
        private long _repositorynum;
        /// <summary>
        /// Character fields default to the shared default string constant instead of null.
        /// </summary>
        private string _saprepositoryname = Common.Default.ONBASE_DEFAULT_STRING;
        private string _repositorydescr = Common.Default.ONBASE_DEFAULT_STRING;
        private long _itemtypenum;
        /// <summary>
        /// Held as a long and stored in an Integer column. This class reads no individual bits from
        /// it.
        /// </summary>
        private long _flags;
        private string _docclass = Common.Default.ONBASE_DEFAULT_STRING;
        private long _destinationnum;

        public long repositorynum
        {
            get { return _repositorynum; }
            // The property name is passed through nameof, so it follows a rename of the property.
            // The other setters work the same way.
            set { setFieldIfDifferent(ref _repositorynum, value, nameof(repositorynum)); }
        }

        public string saprepositoryname
        {
            get { return _saprepositoryname; }
            set { setFieldIfDifferent(ref _saprepositoryname, value, nameof(saprepositoryname)); }
        }

        public string repositorydescr
        {
            get { return _repositorydescr; }
            set { setFieldIfDifferent(ref _repositorydescr, value, nameof(repositorydescr)); }
        }

        public long itemtypenum
        {
            get { return _itemtypenum; }
            set { setFieldIfDifferent(ref _itemtypenum, value, nameof(itemtypenum)); }
        }

        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, nameof(flags)); }
        }

        public string docclass
        {
            get { return _docclass; }
            set { setFieldIfDifferent(ref _docclass, value, nameof(docclass)); }
        }

        public long destinationnum
        {
            get { return _destinationnum; }
            set { setFieldIfDifferent(ref _destinationnum, value, nameof(destinationnum)); }
        }

        #endregion Accessors

        /// <summary>
        /// Creating these handles reads _tableDef, which forces the outer class's static
        /// initializer, and with it initTableDef, to run first. initTableDef does not reference
        /// Columns, and that keeps this order valid.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn REPOSITORYNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.REPOSITORYNUM, _tableDef);

            public static readonly CharColumn SAPREPOSITORYNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.SAPREPOSITORYNAME, _tableDef);

            public static readonly CharColumn REPOSITORYDESCR = DatabaseColumn.Create<CharColumn>(ColumnNames.REPOSITORYDESCR, _tableDef);

            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ITEMTYPENUM, _tableDef);

            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);

            public static readonly CharColumn DOCCLASS = DatabaseColumn.Create<CharColumn>(ColumnNames.DOCCLASS, _tableDef);

            public static readonly IntegerColumn DESTINATIONNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DESTINATIONNUM, _tableDef);

            /// <summary>
            /// The array order matches the column order in initTableDef and in InitializeColumns.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { REPOSITORYNUM, SAPREPOSITORYNAME, REPOSITORYDESCR, ITEMTYPENUM, FLAGS, DOCCLASS, DESTINATIONNUM });
        }

        /// <summary>
        /// initTableDef spells these names out again as literals instead of using these constants,
        /// so the two must be edited together.
        /// </summary>
        public static class ColumnNames
        {
            public const string REPOSITORYNUM = "repositorynum";
            public const string SAPREPOSITORYNAME = "saprepositoryname";
            public const string REPOSITORYDESCR = "repositorydescr";
            public const string ITEMTYPENUM = "itemtypenum";
            public const string FLAGS = "flags";
            public const string DOCCLASS = "docclass";
            public const string DESTINATIONNUM = "destinationnum";
        }

        #region Instance and Table Definitions

        /// <summary>
        /// A single definition is built when the type is initialized and returned by
        /// GetTableDefinition for every instance.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        protected internal override TableDefinition GetTableDefinition() => _tableDef;

        #endregion

        private static string _tableName;

        /// <summary>
        /// Cached after the first read. Because it comes from typeof(saprepository).Name, it
        /// matches the table name literal in initTableDef only while the class keeps its name.
        /// </summary>
        public static string TableName =>
            _tableName ??= typeof(saprepository).Name;

        #region IDataObject Methods

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each field goes by reference to the mapper paired with its column handle, so loading
            // a row writes the fields directly and bypasses setFieldIfDifferent.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _repositorynum, Columns.REPOSITORYNUM);
                objectMapper.MapColumn(ref _saprepositoryname, Columns.SAPREPOSITORYNAME);
                objectMapper.MapColumn(ref _repositorydescr, Columns.REPOSITORYDESCR);
                objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _docclass, Columns.DOCCLASS);
                objectMapper.MapColumn(ref _destinationnum, Columns.DESTINATIONNUM);
            });
        }
        /// <summary>
        /// Unlike lbimsbankdda.SetMaxnumKey, which fills a zero key from KeyGenerator, this leaves
        /// repositorynum unchanged, even at 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) { }
        public override bool UseNonStandardKeyGeneration => false;

        #endregion IDataObject Methods

        internal static TableDefinition initTableDef()
        {
            var columns = new[] {
                new ColumnDefinition("repositorynum", DataType.Integer)
                {
                    // Property strings must match the private field names exactly.
                    // saprepositoryname is declared only 2 characters wide, against 100 for
                    // repositorydescr and 40 for docclass.
                    Property = "_repositorynum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("saprepositoryname", DataType.Char, 2)
                {
                    Property = "_saprepositoryname",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("repositorydescr", DataType.Char, 100)
                {
                    Property = "_repositorydescr",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("itemtypenum", DataType.Integer)
                {
                    Property = "_itemtypenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("flags", DataType.Integer)
                {
                    Property = "_flags",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("docclass", DataType.Char, 40)
                {
                    Property = "_docclass",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("destinationnum", DataType.Integer)
                {
                    Property = "_destinationnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };

            // Indexes refer to columns by position. saprepository2 covers itemtypenum at
            // columns[3], so reordering the array would move it to a different column.
            var indexes = new[] {
                new IndexDefinition(
                    "saprepository2",
                    new[] { columns[3] },
                    DbSpace.IndexSpace),
                new IndexDefinition(
                    "saprepository3",
                    new[] { columns[0] },
                    DbSpace.IndexSpace)
                {
                    // saprepository3 covers repositorynum at columns[0], which is also the primary
                    // key, and is declared unique.
                    IsUnique = true
                }
            };

            // The table and its indexes use DbSpace.IndexSpace, and the type argument links the
            // definition back to this class.
            return new TableDefinition(
                "saprepository",
                columns,
                indexes,
                DbSpace.IndexSpace,
                typeof(saprepository),
                "dranerel");
        }
    }
}
