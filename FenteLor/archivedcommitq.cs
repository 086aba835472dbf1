/*
 * Maps rows of the archivedcommitq table onto a sealed DataObject subclass, with one private field
 * and one public property for each of its twenty columns. initTableDef builds a single static
 * TableDefinition when the type initializes, and GetTableDefinition hands it to the base class.
 * That definition holds the columns, the batchnum primary key and four indexes. Setters send
 * changes through the base-class setFieldIfDifferent helper, keyed by a ColumnNames constant.
 * InitializeColumns binds each field to its typed column in Columns. The same names recur in the
 * fields, ColumnNames, Columns, Columns.All, the map action and initTableDef, so a column added or
 * renamed must change all of them together.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Represents a record in the 'archivedcommitq' table.
    /// </summary>
    [Serializable]
    public sealed class archivedcommitq : DataObject
    {
        /// <summary>
        /// Overrides the base-class hook with the one static definition shared by every instance,
        /// so no object builds its own copy; it is ready as soon as the type's static
        /// initialization has finished.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #region [ Properties ]
        #region [ batchnum ]
        /// <summary>
        /// Backing field for the only primary-key column in initTableDef, which index
        /// archivedcommitq3 also makes unique. Long fields default to 0 in C#, so a new instance
        /// holds 0 until it is set or mapped.
        /// </summary>
        private long _batchnum;

        /// <summary>
        /// Gets/sets the value for the _batchnum member.
        /// </summary>
        public long batchnum
        {
            get
            {
                // Getters return the stored field directly, with no lazy load or check.
                return _batchnum;
            }
            set
            {
                // The setter never assigns the field itself. It passes the field by reference to
                // the base-class helper along with the ColumnNames string, so that string must be
                // this column's own name or the helper is handed the wrong column.
                setFieldIfDifferent(ref _batchnum, value, ColumnNames.BATCHNUM);
            }
        }
        #endregion
        #region [ queuenum ]
        /// <summary>
        /// queuenum leads two indexes, archivedcommitq4 and archivedcommitq5, and is the second key
        /// of archivedcommitq6.
        /// </summary>
        private long _queuenum;

        /// <summary>
        /// Gets/sets the value for the _queuenum member.
        /// </summary>
        public long queuenum
        {
            get
            {
                return _queuenum;
            }
            set
            {
                setFieldIfDifferent(ref _queuenum, value, ColumnNames.QUEUENUM);
            }
        }
        #endregion
        #region [ queuename ]
        /// <summary>
        /// String fields start from the Common.Default string constant rather than null;
        /// initTableDef declares queuename as a Char column of length 100.
        /// </summary>
        private string _queuename = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Gets/sets the value for the _queuename member.
        /// </summary>
        public string queuename
        {
            get
            {
                return _queuename;
            }
            set
            {
                setFieldIfDifferent(ref _queuename, value, ColumnNames.QUEUENAME);
            }
        }
        #endregion
        #region [ batchname ]
        /// <summary>
        /// Same starting value as _queuename; the matching column is declared as Char of length
        /// 200.
        /// </summary>
        private string _batchname = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Gets/sets the value for the _batchname member.
        /// </summary>
        public string batchname
        {
            get
            {
                return _batchname;
            }
            set
            {
                setFieldIfDifferent(ref _batchname, value, ColumnNames.BATCHNAME);
            }
        }
        #endregion
        #region [ tmpdiskgroupnum ]
        private long _tmpdiskgroupnum;

        /// <summary>
        /// Gets/sets the value for the _tmpdiskgroupnum member.
        /// </summary>
        public long tmpdiskgroupnum
        {
            get
            {
                return _tmpdiskgroupnum;
            }
            set
            {
                setFieldIfDifferent(ref _tmpdiskgroupnum, value, ColumnNames.TMPDISKGROUPNUM);
            }
        }
        #endregion
        #region [ tmplogicalplttrnum ]
        /// <summary>
        /// tmplogicalplttrnum is spelled this way in the field, the property, ColumnNames, Columns
        /// and initTableDef alike; changing the spelling in only one place would break the match
        /// between them.
        /// </summary>
        private long _tmplogicalplttrnum;

        /// <summary>
        /// Gets/sets the value for the _tmplogicalplttrnum member.
        /// </summary>
        public long tmplogicalplttrnum
        {
            get
            {
                return _tmplogicalplttrnum;
            }
            set
            {
                setFieldIfDifferent(ref _tmplogicalplttrnum, value, ColumnNames.TMPLOGICALPLTTRNUM);
            }
        }
        #endregion
        #region [ diskgroupnum ]
        private long _diskgroupnum;

        /// <summary>
        /// Gets/sets the value for the _diskgroupnum member.
        /// </summary>
        public long diskgroupnum
        {
            get
            {
                return _diskgroupnum;
            }
            set
            {
                setFieldIfDifferent(ref _diskgroupnum, value, ColumnNames.DISKGROUPNUM);
            }
        }
        #endregion
        #region [ logicalplatternum ]
        private long _logicalplatternum;

        /// <summary>
        /// Gets/sets the value for the _logicalplatternum member.
        /// </summary>
        public long logicalplatternum
        {
            get
            {
                return _logicalplatternum;
            }
            set
            {
                setFieldIfDifferent(ref _logicalplatternum, value, ColumnNames.LOGICALPLATTERNUM);
            }
        }
        #endregion
        #region [ usernum ]
        private long _usernum;

        /// <summary>
        /// Gets/sets the value for the _usernum member.
        /// </summary>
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
        #endregion
        #region [ datestarted ]
        /// <summary>
        /// DateTime fields start from the Common.Default date constant rather than
        /// default(DateTime); the same applies to dateended, printeddate and commitdate.
        /// </summary>
        private System.DateTime _datestarted = Common.Default.ONBASE_DEFAULT_DATETIME;

        /// <summary>
        /// Gets/sets the value for the _datestarted member.
        /// </summary>
        public System.DateTime datestarted
        {
            get
            {
                return _datestarted;
            }
            set
            {
                setFieldIfDifferent(ref _datestarted, value, ColumnNames.DATESTARTED);
            }
        }
        #endregion
        #region [ dateended ]
        private System.DateTime _dateended = Common.Default.ONBASE_DEFAULT_DATETIME;

        /// <summary>
        /// Gets/sets the value for the _dateended member.
        /// </summary>
        public System.DateTime dateended
        {
            get
            {
                return _dateended;
            }
            set
            {
                setFieldIfDifferent(ref _dateended, value, ColumnNames.DATEENDED);
            }
        }
        #endregion
        #region [ numberdocuments ]
        /// <summary>
        /// Stored independently of totaldocuments; nothing in this class links the two counts.
        /// </summary>
        private long _numberdocuments;

        /// <summary>
        /// Gets/sets the value for the _numberdocuments member.
        /// </summary>
        public long numberdocuments
        {
            get
            {
                return _numberdocuments;
            }
            set
            {
                setFieldIfDifferent(ref _numberdocuments, value, ColumnNames.NUMBERDOCUMENTS);
            }
        }
        #endregion
        #region [ archiveflags ]
        /// <summary>
        /// Held as a plain long; nothing in this class reads or sets individual bits of it.
        /// </summary>
        private long _archiveflags;

        /// <summary>
        /// Gets/sets the value for the _archiveflags member.
        /// </summary>
        public long archiveflags
        {
            get
            {
                return _archiveflags;
            }
            set
            {
                setFieldIfDifferent(ref _archiveflags, value, ColumnNames.ARCHIVEFLAGS);
            }
        }
        #endregion
        #region [ bitmapnum ]
        private long _bitmapnum;

        /// <summary>
        /// Gets/sets the value for the _bitmapnum member.
        /// </summary>
        public long bitmapnum
        {
            get
            {
                return _bitmapnum;
            }
            set
            {
                setFieldIfDifferent(ref _bitmapnum, value, ColumnNames.BITMAPNUM);
            }
        }
        #endregion
        #region [ iconnum ]
        private long _iconnum;

        /// <summary>
        /// Gets/sets the value for the _iconnum member.
        /// </summary>
        public long iconnum
        {
            get
            {
                return _iconnum;
            }
            set
            {
                setFieldIfDifferent(ref _iconnum, value, ColumnNames.ICONNUM);
            }
        }
        #endregion
        #region [ lastusedplatter ]
        private long _lastusedplatter;

        /// <summary>
        /// Gets/sets the value for the _lastusedplatter member.
        /// </summary>
        public long lastusedplatter
        {
            get
            {
                return _lastusedplatter;
            }
            set
            {
                setFieldIfDifferent(ref _lastusedplatter, value, ColumnNames.LASTUSEDPLATTER);
            }
        }
        #endregion
        #region [ totalpages ]
        private long _totalpages;

        /// <summary>
        /// Gets/sets the value for the _totalpages member.
        /// </summary>
        public long totalpages
        {
            get
            {
                return _totalpages;
            }
            set
            {
                setFieldIfDifferent(ref _totalpages, value, ColumnNames.TOTALPAGES);
            }
        }
        #endregion
        #region [ printeddate ]
        private System.DateTime _printeddate = Common.Default.ONBASE_DEFAULT_DATETIME;

        /// <summary>
        /// Gets/sets the value for the _printeddate member.
        /// </summary>
        public System.DateTime printeddate
        {
            get
            {
                return _printeddate;
            }
            set
            {
                setFieldIfDifferent(ref _printeddate, value, ColumnNames.PRINTEDDATE);
            }
        }
        #endregion
        #region [ totaldocuments ]
        private long _totaldocuments;

        /// <summary>
        /// Gets/sets the value for the _totaldocuments member.
        /// </summary>
        public long totaldocuments
        {
            get
            {
                return _totaldocuments;
            }
            set
            {
                setFieldIfDifferent(ref _totaldocuments, value, ColumnNames.TOTALDOCUMENTS);
            }
        }
        #endregion
        #region [ commitdate ]
        /// <summary>
        /// commitdate is the last entry of initTableDef's columns array, position 19, and the index
        /// definitions there refer to it by that number.
        /// </summary>
        private System.DateTime _commitdate = Common.Default.ONBASE_DEFAULT_DATETIME;

        /// <summary>
        /// Gets/sets the value for the _commitdate member.
        /// </summary>
        public System.DateTime commitdate
        {
            get
            {
                return _commitdate;
            }
            set
            {
                setFieldIfDifferent(ref _commitdate, value, ColumnNames.COMMITDATE);
            }
        }
        #endregion
        #endregion
        #region TableName
        private static string _tableName = null;
        /// <summary>
        /// Gets the name of the table that this class represents.
        /// </summary>
        public static string TableName
        {
            get
            {
                // Computed on first read and then cached. Two threads reading at once may both
                // compute it, but both store the same string.
                if (_tableName == null)
                {
                    // Type.Name gives the unqualified class name, "archivedcommitq", which matches
                    // the literal table name passed to TableDefinition. Renaming the class would
                    // change this value but not that literal.
                    _tableName = typeof(archivedcommitq).Name;
                }
                return _tableName;
            }
        }
        #endregion
        #region InitializeColumns

        /// <summary>
        /// Passes a mapping lambda to the builder's SetMapAction. The lambda gives each backing
        /// field by reference, so the mapper works on the field itself rather than a copy. There is
        /// one MapColumn call per column, in the same order as initTableDef's columns.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                // The lambda captures this instance, so each ref refers to this object's own
                // fields and not to any other instance's.
                objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
                objectMapper.MapColumn(ref _queuenum, Columns.QUEUENUM);
                objectMapper.MapColumn(ref _queuename, Columns.QUEUENAME);
                objectMapper.MapColumn(ref _batchname, Columns.BATCHNAME);
                objectMapper.MapColumn(ref _tmpdiskgroupnum, Columns.TMPDISKGROUPNUM);
                objectMapper.MapColumn(ref _tmplogicalplttrnum, Columns.TMPLOGICALPLTTRNUM);
                objectMapper.MapColumn(ref _diskgroupnum, Columns.DISKGROUPNUM);
                objectMapper.MapColumn(ref _logicalplatternum, Columns.LOGICALPLATTERNUM);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _datestarted, Columns.DATESTARTED);
                objectMapper.MapColumn(ref _dateended, Columns.DATEENDED);
                objectMapper.MapColumn(ref _numberdocuments, Columns.NUMBERDOCUMENTS);
                objectMapper.MapColumn(ref _archiveflags, Columns.ARCHIVEFLAGS);
                objectMapper.MapColumn(ref _bitmapnum, Columns.BITMAPNUM);
                objectMapper.MapColumn(ref _iconnum, Columns.ICONNUM);
                objectMapper.MapColumn(ref _lastusedplatter, Columns.LASTUSEDPLATTER);
                objectMapper.MapColumn(ref _totalpages, Columns.TOTALPAGES);
                objectMapper.MapColumn(ref _printeddate, Columns.PRINTEDDATE);
                objectMapper.MapColumn(ref _totaldocuments, Columns.TOTALDOCUMENTS);
                // A column added to initTableDef needs its own MapColumn line here too; nothing in
                // this method checks that every definition is mapped.
                objectMapper.MapColumn(ref _commitdate, Columns.COMMITDATE);
            });
        }
        #endregion
        #region [ Columns ]
        /// <summary>
        /// Provides a matching set of columns that represent the columns of the table 
        /// that this object represents.  Provides type safe column access that can be
        /// then used with Meldanix.Data.DataSelect, Meldanix.Data.DataUpdate, and others.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Every column object is created against the outer class's _tableDef. Reading that
            /// field first runs the outer type's static initialization, including initTableDef.
            /// initTableDef must therefore never read Columns, or these initializers could run
            /// while _tableDef is still null.
            /// </summary>
            public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);
            public static readonly IntegerColumn QUEUENUM = DatabaseColumn.Create<IntegerColumn>("queuenum", _tableDef);
            /// <summary>
            /// The two Char columns are the string fields; their lengths, 100 and 200, are set in
            /// initTableDef, not on these column objects.
            /// </summary>
            public static readonly CharColumn QUEUENAME = DatabaseColumn.Create<CharColumn>("queuename", _tableDef);
            public static readonly CharColumn BATCHNAME = DatabaseColumn.Create<CharColumn>("batchname", _tableDef);
            public static readonly IntegerColumn TMPDISKGROUPNUM = DatabaseColumn.Create<IntegerColumn>("tmpdiskgroupnum", _tableDef);
            public static readonly IntegerColumn TMPLOGICALPLTTRNUM = DatabaseColumn.Create<IntegerColumn>("tmplogicalplttrnum", _tableDef);
            public static readonly IntegerColumn DISKGROUPNUM = DatabaseColumn.Create<IntegerColumn>("diskgroupnum", _tableDef);
            public static readonly IntegerColumn LOGICALPLATTERNUM = DatabaseColumn.Create<IntegerColumn>("logicalplatternum", _tableDef);
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            public static readonly DateTimeColumn DATESTARTED = DatabaseColumn.Create<DateTimeColumn>("datestarted", _tableDef);
            public static readonly DateTimeColumn DATEENDED = DatabaseColumn.Create<DateTimeColumn>("dateended", _tableDef);
            public static readonly IntegerColumn NUMBERDOCUMENTS = DatabaseColumn.Create<IntegerColumn>("numberdocuments", _tableDef);
            public static readonly IntegerColumn ARCHIVEFLAGS = DatabaseColumn.Create<IntegerColumn>("archiveflags", _tableDef);
            public static readonly IntegerColumn BITMAPNUM = DatabaseColumn.Create<IntegerColumn>("bitmapnum", _tableDef);
            public static readonly IntegerColumn ICONNUM = DatabaseColumn.Create<IntegerColumn>("iconnum", _tableDef);
            public static readonly IntegerColumn LASTUSEDPLATTER = DatabaseColumn.Create<IntegerColumn>("lastusedplatter", _tableDef);
            public static readonly IntegerColumn TOTALPAGES = DatabaseColumn.Create<IntegerColumn>("totalpages", _tableDef);
            public static readonly DateTimeColumn PRINTEDDATE = DatabaseColumn.Create<DateTimeColumn>("printeddate", _tableDef);
            public static readonly IntegerColumn TOTALDOCUMENTS = DatabaseColumn.Create<IntegerColumn>("totaldocuments", _tableDef);
            public static readonly DateTimeColumn COMMITDATE = DatabaseColumn.Create<DateTimeColumn>("commitdate", _tableDef);

            /// <summary>
            /// All lists the twenty columns in the same order as initTableDef's array. Static
            /// initializers run in textual order, so every field above is already assigned when
            /// this array is built; moving All above them would capture nulls.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { BATCHNUM
             , QUEUENUM
             , QUEUENAME
             , BATCHNAME
             , TMPDISKGROUPNUM
             , TMPLOGICALPLTTRNUM
             , DISKGROUPNUM
             , LOGICALPLATTERNUM
             , USERNUM
             , DATESTARTED
             , DATEENDED
             , NUMBERDOCUMENTS
             , ARCHIVEFLAGS
             , BITMAPNUM
             , ICONNUM
             , LASTUSEDPLATTER
             , TOTALPAGES
             , PRINTEDDATE
             , TOTALDOCUMENTS
             , COMMITDATE });
        }
        #endregion
        #region [ ColumnNames ]
        /// <summary>
        /// String constants that represent the column names of the table 
        /// that this class represents.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// These constants repeat the names passed to DatabaseColumn.Create and
            /// ColumnDefinition. Being const, they are copied into calling code at compile time, so
            /// other assemblies keep an old value until they are rebuilt.
            /// </summary>
            public const string BATCHNUM = "batchnum";
            public const string QUEUENUM = "queuenum";
            public const string QUEUENAME = "queuename";
            public const string BATCHNAME = "batchname";
            public const string TMPDISKGROUPNUM = "tmpdiskgroupnum";
            public const string TMPLOGICALPLTTRNUM = "tmplogicalplttrnum";
            public const string DISKGROUPNUM = "diskgroupnum";
            public const string LOGICALPLATTERNUM = "logicalplatternum";
            public const string USERNUM = "usernum";
            public const string DATESTARTED = "datestarted";
            public const string DATEENDED = "dateended";
            public const string NUMBERDOCUMENTS = "numberdocuments";
            public const string ARCHIVEFLAGS = "archiveflags";
            public const string BITMAPNUM = "bitmapnum";
            public const string ICONNUM = "iconnum";
            public const string LASTUSEDPLATTER = "lastusedplatter";
            public const string TOTALPAGES = "totalpages";
            public const string PRINTEDDATE = "printeddate";
            public const string TOTALDOCUMENTS = "totaldocuments";
            public const string COMMITDATE = "commitdate";
        }
        #endregion
        #region [ MaxnumKey ]

        /// <summary>
        /// This table has no columns that are applicable for initializing the dictionary.
        /// Do not call this method!
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// This table does not support MaxnumKey.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                // Returns a constant false. Every ColumnDefinition in initTableDef sets MaxNumKey
                // to 0 and IsIdentity to false, so this class sets up no key generation for
                // batchnum.
                return false;
            }
        }
        #endregion
        #region [ initTableDef ]
        /// <summary>
        /// Initializes the table definition.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Array order matters, because the index definitions below pick columns by position:
            // columns[0] is batchnum, columns[1] is queuenum and columns[19] is commitdate.
            // Inserting a column before commitdate would shift it to position 20, and columns[19]
            // would then point the indexes at totaldocuments instead.
            ColumnDefinition[] columns =
            {
                new ColumnDefinition("batchnum", DataType.Integer){Property = "_batchnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("queuenum", DataType.Integer){Property = "_queuenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("queuename", DataType.Char, 100){Property = "_queuename", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("batchname", DataType.Char, 200){Property = "_batchname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("tmpdiskgroupnum", DataType.Integer){Property = "_tmpdiskgroupnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("tmplogicalplttrnum", DataType.Integer){Property = "_tmplogicalplttrnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("diskgroupnum", DataType.Integer){Property = "_diskgroupnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("logicalplatternum", DataType.Integer){Property = "_logicalplatternum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("usernum", DataType.Integer){Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("datestarted", DataType.DateTime){Property = "_datestarted", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("dateended", DataType.DateTime){Property = "_dateended", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("numberdocuments", DataType.Integer){Property = "_numberdocuments", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("archiveflags", DataType.Integer){Property = "_archiveflags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("bitmapnum", DataType.Integer){Property = "_bitmapnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("iconnum", DataType.Integer){Property = "_iconnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("lastusedplatter", DataType.Integer){Property = "_lastusedplatter", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("totalpages", DataType.Integer){Property = "_totalpages", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("printeddate", DataType.DateTime){Property = "_printeddate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("totaldocuments", DataType.Integer){Property = "_totaldocuments", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("commitdate", DataType.DateTime){Property = "_commitdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}
            };

            // Index archivedcommitq5 needs commitdate sorted descending, so a clone carries that
            // direction and Clone's result is cast back to ColumnDefinition. Setting the direction
            // on columns[19] itself would also change the table's own column entry and the copy
            // used by archivedcommitq6, since they are the same object.
            ColumnDefinition commitdateDescending = (ColumnDefinition)columns[19].Clone();
            commitdateDescending.IndexSortDirection = OrderType.Descending;

            // Four indexes are placed in DbSpace.Index. archivedcommitq3 is unique on batchnum,
            // archivedcommitq4 covers queuenum then batchnum, archivedcommitq5 covers queuenum
            // then commitdate descending, and archivedcommitq6 covers commitdate then queuenum.
            // Only the first is unique, so repeated queuenum or commitdate values are allowed by
            // these definitions.
            IndexDefinition[] indexes =
            {
                new IndexDefinition("archivedcommitq3", new ColumnDefinition[] { columns[0] }, DbSpace.Index){IsUnique = true},
                new IndexDefinition("archivedcommitq4", new ColumnDefinition[] { columns[1], columns[0] }, DbSpace.Index),
                new IndexDefinition("archivedcommitq5", new ColumnDefinition[] { columns[1], commitdateDescending }, DbSpace.Index),
                new IndexDefinition("archivedcommitq6", new ColumnDefinition[] { columns[19], columns[1] }, DbSpace.Index)
            };

            // The table name is given as a literal rather than through TableName. The table-level
            // space is DbSpace.Index, the same space given to each index, and
            // typeof(archivedcommitq) ties the definition back to this class.
            return new TableDefinition("archivedcommitq", columns, indexes, DbSpace.Index, typeof(archivedcommitq), "dranerel");
        }
        /// <summary>
        /// Assigned by initTableDef during static initialization, after _tableName. Being static,
        /// it is shared by every instance and is not part of any instance's serialized fields.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        #endregion
    }
}
