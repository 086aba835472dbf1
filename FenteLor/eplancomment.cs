/*
 * Maps one row of the eplancomment table onto seventeen private long fields, all stored as integer
 * columns. Each public property returns its field and writes through setFieldIfDifferent with the
 * matching ColumnNames constant. InitializeColumns gives the framework a delegate that binds every
 * field by reference to its Columns entry. The static initTableDef describes the same columns, the
 * primary key and three indexes. Its result, held in _tableDef, is what GetTableDefinition returns
 * and what every Columns entry is built against. SetMaxnumKey fills the primary key with a
 * generated number only while that key is still zero.
 */
using System;
using Meldanix.Data;

#nullable disable

namespace FenteLor {
    #region class eplancomment

    [Serializable]
    public sealed class eplancomment : DataObject {

        #region Instance Fields
        /// <summary>
        /// Primary key of the row; a value of zero means no key has been assigned yet, and
        /// SetMaxnumKey uses exactly that test to decide whether to generate one.
        /// </summary>
        private long _epcommentnum;
        /// <summary>
        /// Indexed alone by eplancomment3, and as the second column of eplancomment2 after
        /// _itemnum.
        /// </summary>
        private long _epprojectnum;
        private long _itemnum;
        private long _docrevnum;
        private long _usernum;
        private long _pagenum;
        private long _epdisciplinenum;
        private long _eptextnum;
        private long _epresolvednum;
        private long _resolvedrevnum;
        private long _resolvedusernum;
        private long _eplandocnum;
        private long _flags;
        private long _status;
        private long _epsubtypenum;
        private long _epdepartmentnum;
        private long _epdisplayidpart;
        /// <summary>
        /// Stays null until TableName is first read, then holds the cached class name.
        /// </summary>
        private static string _tableName;
        #endregion

        /// <summary>
        /// Every instance returns the same static definition, built once by initTableDef when the
        /// type is initialized.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() => _tableDef;

        /// <summary>
        /// Primary key property; leaving it at zero keeps the row eligible for key generation in
        /// SetMaxnumKey, while any nonzero value assigned here is kept as the key.
        /// </summary>
        public long epcommentnum
        {
            get
            {
                return _epcommentnum;
            }
            set
            {
                // Every setter in this class follows this pattern: the field goes by reference
                // together with the ColumnNames constant of the same column. Renaming a column
                // therefore means changing the constant, the Columns entry, the map action and the
                // definition in initTableDef together.
                setFieldIfDifferent(ref _epcommentnum, value, ColumnNames.EPCOMMENTNUM);
            }
        }

        public long epprojectnum
        {
            get
            {
                return _epprojectnum;
            }
            set
            {
                setFieldIfDifferent(ref _epprojectnum, value, ColumnNames.EPPROJECTNUM);
            }
        }

        public long itemnum
        {
            get
            {
                return _itemnum;
            }
            set
            {
                setFieldIfDifferent(ref _itemnum, value, ColumnNames.ITEMNUM);
            }
        }

        public long docrevnum
        {
            get
            {
                return _docrevnum;
            }
            set
            {
                setFieldIfDifferent(ref _docrevnum, value, ColumnNames.DOCREVNUM);
            }
        }

        public long usernum
        {
            get
            {
                return _usernum;
            }
            set
            {
                setFieldIfDifferent(ref _usernum, value, ColumnNames.USERNUM);
            }
        }

        public long pagenum
        {
            get
            {
                return _pagenum;
            }
            set
            {
                setFieldIfDifferent(ref _pagenum, value, ColumnNames.PAGENUM);
            }
        }

        public long epdisciplinenum
        {
            get
            {
                return _epdisciplinenum;
            }
            set
            {
                setFieldIfDifferent(ref _epdisciplinenum, value, ColumnNames.EPDISCIPLINENUM);
            }
        }

        public long eptextnum
        {
            get
            {
                return _eptextnum;
            }
            set
            {
                setFieldIfDifferent(ref _eptextnum, value, ColumnNames.EPTEXTNUM);
            }
        }

        public long epresolvednum
        {
            get
            {
                return _epresolvednum;
            }
            set
            {
                setFieldIfDifferent(ref _epresolvednum, value, ColumnNames.EPRESOLVEDNUM);
            }
        }

        public long resolvedrevnum
        {
            get
            {
                return _resolvedrevnum;
            }
            set
            {
                setFieldIfDifferent(ref _resolvedrevnum, value, ColumnNames.RESOLVEDREVNUM);
            }
        }

        public long resolvedusernum
        {
            get
            {
                return _resolvedusernum;
            }
            set
            {
                setFieldIfDifferent(ref _resolvedusernum, value, ColumnNames.RESOLVEDUSERNUM);
            }
        }

        public long eplandocnum
        {
            get
            {
                return _eplandocnum;
            }
            set
            {
                setFieldIfDifferent(ref _eplandocnum, value, ColumnNames.EPLANDOCNUM);
            }
        }

        public long flags
        {
            get
            {
                return _flags;
            }
            set
            {
                setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS);
            }
        }

        public long status
        {
            get
            {
                return _status;
            }
            set
            {
                setFieldIfDifferent(ref _status, value, ColumnNames.STATUS);
            }
        }

        public long epsubtypenum
        {
            get
            {
                return _epsubtypenum;
            }
            set
            {
                setFieldIfDifferent(ref _epsubtypenum, value, ColumnNames.EPSUBTYPENUM);
            }
        }

        public long epdepartmentnum
        {
            get
            {
                return _epdepartmentnum;
            }
            set
            {
                setFieldIfDifferent(ref _epdepartmentnum, value, ColumnNames.EPDEPARTMENTNUM);
            }
        }

        public long epdisplayidpart
        {
            get
            {
                return _epdisplayidpart;
            }
            set
            {
                setFieldIfDifferent(ref _epdisplayidpart, value, ColumnNames.EPDISPLAYIDPART);
            }
        }

        /// <summary>
        /// Typed column handles built against _tableDef. Reading any of them first runs the outer
        /// class's static initialization, so _tableDef is already set. initTableDef must not touch
        /// Columns, because during that initialization _tableDef would still be null.
        /// </summary>
        public static class Columns {
            public readonly static IntegerColumn EPCOMMENTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EPCOMMENTNUM, _tableDef);
            public readonly static IntegerColumn EPPROJECTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EPPROJECTNUM, _tableDef);
            public readonly static IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ITEMNUM, _tableDef);
            public readonly static IntegerColumn DOCREVNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DOCREVNUM, _tableDef);
            public readonly static IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERNUM, _tableDef);
            public readonly static IntegerColumn PAGENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PAGENUM, _tableDef);
            public readonly static IntegerColumn EPDISCIPLINENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EPDISCIPLINENUM, _tableDef);
            public readonly static IntegerColumn EPTEXTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EPTEXTNUM, _tableDef);
            public readonly static IntegerColumn EPRESOLVEDNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EPRESOLVEDNUM, _tableDef);
            public readonly static IntegerColumn RESOLVEDREVNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RESOLVEDREVNUM, _tableDef);
            public readonly static IntegerColumn RESOLVEDUSERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RESOLVEDUSERNUM, _tableDef);
            public readonly static IntegerColumn EPLANDOCNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EPLANDOCNUM, _tableDef);
            public readonly static IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
            public readonly static IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.STATUS, _tableDef);
            public readonly static IntegerColumn EPSUBTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EPSUBTYPENUM, _tableDef);
            public readonly static IntegerColumn EPDEPARTMENTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EPDEPARTMENTNUM, _tableDef);
            public readonly static IntegerColumn EPDISPLAYIDPART = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EPDISPLAYIDPART, _tableDef);

            /// <summary>
            /// All lists the seventeen columns in the same order as the fields, the map action and
            /// the definitions in initTableDef; a new column must be added in each of these places.
            /// </summary>
            public readonly static AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { EPCOMMENTNUM, EPPROJECTNUM, ITEMNUM, DOCREVNUM, USERNUM, PAGENUM, EPDISCIPLINENUM, EPTEXTNUM, EPRESOLVEDNUM, RESOLVEDREVNUM, RESOLVEDUSERNUM, EPLANDOCNUM, FLAGS, STATUS, EPSUBTYPENUM, EPDEPARTMENTNUM, EPDISPLAYIDPART });
        }

        /// <summary>
        /// Names shared by the setters and by Columns. initTableDef writes the same names as
        /// literals rather than using these constants, so the two must be kept equal by hand.
        /// </summary>
        public static class ColumnNames {
            public const string EPCOMMENTNUM = "epcommentnum";
            public const string EPPROJECTNUM = "epprojectnum";
            public const string ITEMNUM = "itemnum";
            public const string DOCREVNUM = "docrevnum";
            public const string USERNUM = "usernum";
            public const string PAGENUM = "pagenum";
            public const string EPDISCIPLINENUM = "epdisciplinenum";
            public const string EPTEXTNUM = "eptextnum";
            public const string EPRESOLVEDNUM = "epresolvednum";
            public const string RESOLVEDREVNUM = "resolvedrevnum";
            public const string RESOLVEDUSERNUM = "resolvedusernum";
            public const string EPLANDOCNUM = "eplandocnum";
            public const string FLAGS = "flags";
            public const string STATUS = "status";
            public const string EPSUBTYPENUM = "epsubtypenum";
            public const string EPDEPARTMENTNUM = "epdepartmentnum";
            public const string EPDISPLAYIDPART = "epdisplayidpart";
        }

        /// <summary>
        /// Returns the class name, "eplancomment", computed on the first read and then cached. It
        /// matches the literal table name in initTableDef only while the class keeps that name.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(eplancomment).Name;
                }
                return _tableName;
            }
        }

        #region Constructor
        /// <summary> Do not call, frameWork use only</summary>
        protected override void InitializeColumns( DatabaseColumnBuilder builder ) {
           
            // Each MapColumn call pairs one field of this instance, passed by reference, with its
            // Columns entry. The calls follow the same column order as initTableDef and
            // Columns.All, which makes a missing or misplaced field easy to spot.
            builder.SetMapAction(delegate ( IDataObjectMapper objectMapper ) {
                objectMapper.MapColumn(ref _epcommentnum, Columns.EPCOMMENTNUM);
                objectMapper.MapColumn(ref _epprojectnum, Columns.EPPROJECTNUM);
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref _docrevnum, Columns.DOCREVNUM);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _pagenum, Columns.PAGENUM);
                objectMapper.MapColumn(ref _epdisciplinenum, Columns.EPDISCIPLINENUM);
                objectMapper.MapColumn(ref _eptextnum, Columns.EPTEXTNUM);
                objectMapper.MapColumn(ref _epresolvednum, Columns.EPRESOLVEDNUM);
                objectMapper.MapColumn(ref _resolvedrevnum, Columns.RESOLVEDREVNUM);
                objectMapper.MapColumn(ref _resolvedusernum, Columns.RESOLVEDUSERNUM);
                objectMapper.MapColumn(ref _eplandocnum, Columns.EPLANDOCNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _status, Columns.STATUS);
                objectMapper.MapColumn(ref _epsubtypenum, Columns.EPSUBTYPENUM);
                objectMapper.MapColumn(ref _epdepartmentnum, Columns.EPDEPARTMENTNUM);
                objectMapper.MapColumn(ref _epdisplayidpart, Columns.EPDISPLAYIDPART);
            });
        }

        /// <summary>Generate the 'Next' number for any MAXNUM columns.</summary>
        /// <param name="dataSourceName">Database connection name</param>
        public override void SetMaxnumKey(string dataSourceName) {
            // Only a zero key is replaced. A row that already holds, say, 42 keeps 42, and a
            // second call after a key was generated finds it nonzero and generates nothing more.
            if (this.epcommentnum == 0) {
                // The local name shadows the field on purpose of nothing more than holding the
                // result; the assignment goes through the property below so the change is recorded
                // like any other set.
                // Setting through the property rather than the field lets setFieldIfDifferent mark
                // the column as changed, so the new key is written when the record is saved.
                this.epcommentnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.EPCommentNum);
            }
        }
        /// <summary>
        /// Returns false for this type, as eplancommentkey does too.
        /// </summary>
        public override bool UseNonStandardKeyGeneration => false;
        #endregion

        /// <summary>
        /// Set once by the type initializer; GetTableDefinition and every Columns entry read this
        /// same instance.
        /// </summary>
        [NonSerialized]
        static TableDefinition _tableDef = initTableDef(); 

        #region TableDef
        /// <summary>
        /// Builds the schema description: seventeen integer columns in field order, each naming
        /// through Property the private field it maps to.
        /// </summary>
        internal static TableDefinition initTableDef() {
            var columns = new ColumnDefinition[] {
                new ColumnDefinition( @"epcommentnum", DataType.Integer ) {
                    // This is the only column marked primary and the only one with a nonzero
                    // MaxNumKey; every other column uses 0. That matches SetMaxnumKey, which fills
                    // nothing but epcommentnum.
                    Property = @"_epcommentnum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 615
                },
                new ColumnDefinition( @"epprojectnum", DataType.Integer ) {
                    Property = @"_epprojectnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition( @"itemnum", DataType.Integer ) {
                    Property = @"_itemnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition( @"docrevnum", DataType.Integer ) {
                    Property = @"_docrevnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition( @"usernum", DataType.Integer ) {
                    Property = @"_usernum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition( @"pagenum", DataType.Integer ) {
                    Property = @"_pagenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition( @"epdisciplinenum", DataType.Integer ) {
                    Property = @"_epdisciplinenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition( @"eptextnum", DataType.Integer ) {
                    Property = @"_eptextnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition( @"epresolvednum", DataType.Integer ) {
                    Property = @"_epresolvednum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition( @"resolvedrevnum", DataType.Integer ) {
                    Property = @"_resolvedrevnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition( @"resolvedusernum", DataType.Integer ) {
                    Property = @"_resolvedusernum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition( @"eplandocnum", DataType.Integer ) {
                    Property = @"_eplandocnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition( @"flags", DataType.Integer ) {
                    Property = @"_flags",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition( @"status", DataType.Integer ) {
                    Property = @"_status",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition( @"epsubtypenum", DataType.Integer ) {
                    Property = @"_epsubtypenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition( @"epdepartmentnum", DataType.Integer ) {
                    Property = @"_epdepartmentnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition( @"epdisplayidpart", DataType.Integer ) {
                    Property = @"_epdisplayidpart",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                } };

            // Indexes refer to columns by array position, so reordering the columns array silently
            // changes what they cover. Here position 0 is epcommentnum, 1 is epprojectnum and 2 is
            // itemnum.
            var indexes = new IndexDefinition[] {
                new IndexDefinition(@"eplancomment1", new ColumnDefinition[] { columns[0] }, DbSpace.DataDictionary ) {
                    // Unique on the primary key alone, so no two stored rows can share an
                    // epcommentnum.
                    IsUnique = true
                },
                new IndexDefinition(@"eplancomment2", new ColumnDefinition[] { columns[2], columns[1] }, DbSpace.DataDictionary ),
                new IndexDefinition(@"eplancomment3", new ColumnDefinition[] { columns[1] }, DbSpace.DataDictionary ) };

            // The table name is given here as a literal rather than through TableName, and
            // DbSpace.DataDictionary is used for the table just as for every index above.
            return new TableDefinition( @"eplancomment", columns, indexes, DbSpace.DataDictionary, typeof(eplancomment), @"dranerel" );
        }

        #endregion
    }
    #endregion
}
