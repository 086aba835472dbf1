/*
 * Maps one row of the omrrule table, seven integer columns held in long fields, to a serializable
 * object. Type initialization builds the schema through initTableDef before the nested Columns
 * objects read it. InitializeColumns binds each field by reference to its column, and the property
 * setters write through setFieldIfDifferent. The key omrrulenum is filled by SetMaxnumKey only
 * while it is zero. The omrmarknum column, named like omrmark's key column, has a second index of
 * its own.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Represents the contents of a row in the omrrule table.
    /// </summary>
    [Serializable]
    public sealed class omrrule: DataObject{

        /// <summary>
        /// Definition of all columns in the omrrule table.
        /// </summary>
        public static class Columns 
        {
            /// <summary>
            /// Each column object reads _tableDef, so touching any Columns member first runs
            /// omrrule's static initializers and the definition is ready.
            /// </summary>
            public static readonly IntegerColumn OMRRULENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.OMRRULENUM, _tableDef);

            public static readonly IntegerColumn OMRMARKNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.OMRMARKNUM, _tableDef);

            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);

            public static readonly IntegerColumn RULETYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RULETYPE, _tableDef);

            public static readonly IntegerColumn LEFTOPERAND = DatabaseColumn.Create<IntegerColumn>(ColumnNames.LEFTOPERAND, _tableDef);

            public static readonly IntegerColumn RIGHTOPERAND = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RIGHTOPERAND, _tableDef);

            public static readonly IntegerColumn OMRRESULTVALUE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.OMRRESULTVALUE, _tableDef);

            /// <summary>
            /// All keeps the same order as the fields, the MapColumn calls and the ColumnDefinition
            /// array.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(OMRRULENUM, OMRMARKNUM, FLAGS, RULETYPE, LEFTOPERAND, RIGHTOPERAND, OMRRESULTVALUE);
        }
        
        /// <summary>
        /// Collection of constants for the table's column names
        /// for use in indexing and queries
        /// </summary>
        public static class ColumnNames 
        {
            /// <summary>
            /// These are const, so compiled callers embed the values; each value is its property
            /// name in lower case.
            /// </summary>
            public const string OMRRULENUM = "omrrulenum";

            /// <summary>
            /// This is the same text as omrmark.ColumnNames.OMRMARKNUM; both tables use the column
            /// name "omrmarknum".
            /// </summary>
            public const string OMRMARKNUM = "omrmarknum";

            public const string FLAGS = "flags";

            public const string RULETYPE = "ruletype";

            public const string LEFTOPERAND = "leftoperand";

            public const string RIGHTOPERAND = "rightoperand";

            public const string OMRRESULTVALUE = "omrresultvalue";
        }
        /// <summary>
        /// There are no string fields here, so every field starts at 0. A zero _omrrulenum is the
        /// unkeyed state that SetMaxnumKey checks for.
        /// </summary>
        long _omrrulenum;
        long _omrmarknum;
        long _flags;
        long _ruletype;
        long _leftoperand;
        long _rightoperand;
        long _omrresultvalue;

        [NonSerialized]
        static string _tableName;

        /// <summary>
        /// Built once at type initialization and shared by GetTableDefinition and all Columns
        /// members.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <inheritdoc />
        protected internal override TableDefinition GetTableDefinition()
        {
            // Returns the cached definition, the same object for every row, rather than rebuilding
            // it.
            return _tableDef;
        }

        /// <summary>
        /// System generated unique ID number.
        /// </summary>
        public long omrrulenum
        {
            get
            {
                return _omrrulenum;
            }
            set
            {
                // Like every setter in this class, this one writes through the inherited
                // setFieldIfDifferent helper instead of assigning directly.
                setFieldIfDifferent(ref _omrrulenum, value);
            }
        }

        /// <summary>
        /// Reference to the omrmarknum that this rule is checking
        /// </summary>
        public long omrmarknum
        {
            get
            {
                return _omrmarknum;
            }
            set
            {
                setFieldIfDifferent(ref _omrmarknum, value);
            }
        }

        /// <summary>
        /// Flags that represent how this rule should be handled and applied.
        /// </summary>
        public long flags
        {
            get
            {
                return _flags;
            }
            set
            {
                setFieldIfDifferent(ref _flags, value);
            }
        }

        /// <summary>
        /// Whether this is a 0 (two operator) or 1 (single operator) rule that can’t use left hand operand.
        /// </summary>
        public long ruletype
        {
            get
            {
                return _ruletype;
            }
            set
            {
                setFieldIfDifferent(ref _ruletype, value);
            }
        }

        /// <summary>
        /// Left hand Operand, usually a Mark (if less than 100) or a minimum (if 100 or greater).
        /// </summary>
        public long leftoperand
        {
            get
            {
                return _leftoperand;
            }
            set
            {
                setFieldIfDifferent(ref _leftoperand, value);
            }
        }

        /// <summary>
        /// Right hand Operand, usually a minimum.
        /// </summary>
        public long rightoperand
        {
            get
            {
                return _rightoperand;
            }
            set
            {
                setFieldIfDifferent(ref _rightoperand, value);
            }
        }

        /// <summary>
        /// Result value written to the mark if the criteria in this rule is met.
        /// </summary>
        public long omrresultvalue
        {
            get
            {
                return _omrresultvalue;
            }
            set
            {
                setFieldIfDifferent(ref _omrresultvalue, value);
            }
        }
        
        /// <summary>
        /// The name of the omrrule table in the database
        /// </summary>
        public static string TableName
        {
            get
            {
                if(_tableName == null)
                {
                    // Yields "omrrule", matching the table name that initTableDef passes to
                    // TableDefinition. Racing first reads all store the same string.
                    _tableName = typeof(omrrule).Name;
                }
                return _tableName;
            }
        }

        /// <inheritdoc />
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Fields are passed by ref, so the mapper works on the fields themselves rather than
            // through the property setters.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _omrrulenum, Columns.OMRRULENUM);
                objectMapper.MapColumn(ref _omrmarknum, Columns.OMRMARKNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _ruletype, Columns.RULETYPE);
                objectMapper.MapColumn(ref _leftoperand, Columns.LEFTOPERAND);
                objectMapper.MapColumn(ref _rightoperand, Columns.RIGHTOPERAND);
                objectMapper.MapColumn(ref _omrresultvalue, Columns.OMRRESULTVALUE);
            });
        }

        /// <inheritdoc />
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only a zero key is replaced. An omrrulenum that was loaded or set by a caller is
            // kept.
            if(omrrulenum == 0)
            {
                // The generated key is assigned through the property setter, so it passes through
                // setFieldIfDifferent.
                omrrulenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.OMRRuleNum);
            }
        }

        /// <inheritdoc />
        public override bool UseNonStandardKeyGeneration { get { return false; } }

        /// <summary>
        /// Returns a new definition on each call; _tableDef holds the single one the class uses.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // omrrulenum is the only primary column and the only one with a nonzero MaxNumKey. No
            // column is an identity or char column. Property strings name the backing fields and
            // do not follow a rename.
            ColumnDefinition[] columns =  
                {new ColumnDefinition(ColumnNames.OMRRULENUM, DataType.Integer) { Property = "_omrrulenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 528 },
                 new ColumnDefinition(ColumnNames.OMRMARKNUM, DataType.Integer) { Property = "_omrmarknum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                 new ColumnDefinition(ColumnNames.FLAGS, DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                 new ColumnDefinition(ColumnNames.RULETYPE, DataType.Integer) { Property = "_ruletype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                 new ColumnDefinition(ColumnNames.LEFTOPERAND, DataType.Integer) { Property = "_leftoperand", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                 new ColumnDefinition(ColumnNames.RIGHTOPERAND, DataType.Integer) { Property = "_rightoperand", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                 new ColumnDefinition(ColumnNames.OMRRESULTVALUE, DataType.Integer) { Property = "_omrresultvalue", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 } };

               
            // Unlike the omrmark and omrtable definitions, the key index omrrule1 sets IsUnique.
            // omrrule2 indexes columns[1], omrmarknum, without it. Both indexes refer to columns
            // by their position in the array above.
            return new TableDefinition("omrrule", columns, 
                new [] {new IndexDefinition("omrrule1", new [] {columns[0]}, DbSpace.Default) { IsUnique = true }, new IndexDefinition("omrrule2", new [] {columns[1]}, DbSpace.Default) },
                DbSpace.Default, typeof(omrrule), "dranerel"); 
        }
    }
}
