/*
 * Maps one row of the analysisrule table to a serializable data object with eleven columns, one of
 * them a fifty-character rule name. The static Columns objects and GetTableDefinition share the
 * definition that initTableDef builds once. InitializeColumns binds each private field to its
 * column by reference, and the property setters record changes through setFieldIfDifferent.
 * SetMaxnumKey assigns the key from the legacy generator under its own entry, and only while the
 * key is zero. The table and its single index are placed in the Config space.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Instances serialize their field values only; the static table definition is rebuilt by the
    /// type initializer in each process and is not carried with the object.
    /// </summary>
    [Serializable]
    public sealed class analysisrule : DataObject
    {
        #region comment 
        /// <summary>
        /// this table defines any alerting rules as configured in configurations service.  These
        /// rules are used to generate alerts if they are defined.
        /// </summary>

        #endregion

        public static class Columns
        {
            /// <summary>
            ///  (integer, not null) This is the only index in this table.
            /// </summary>
            public static readonly IntegerColumn ANALYSISRULENUM = DatabaseColumn.Create<IntegerColumn>("analysisrulenum", _tableDef);

            /// <summary>
            ///  (char(50), not null)
            /// </summary>
            public static readonly CharColumn RULENAME = DatabaseColumn.Create<CharColumn>("rulename", _tableDef);

            /// <summary>
            ///  (integer, not null)
            /// </summary>
            public static readonly IntegerColumn RULETYPE = DatabaseColumn.Create<IntegerColumn>("ruletype", _tableDef);

            /// <summary>
            ///  (integer, not null)
            /// </summary>
            public static readonly IntegerColumn CLOSEDVOLUMETHRESHOLD = DatabaseColumn.Create<IntegerColumn>("closedvolumethreshold", _tableDef);

            /// <summary>
            ///  (integer, not null)
            /// </summary>
            public static readonly IntegerColumn STARTTHRESHOLD = DatabaseColumn.Create<IntegerColumn>("startthreshold", _tableDef);

            /// <summary>
            ///  (integer, not null)
            /// </summary>
            public static readonly IntegerColumn RECURRENCEDAYS = DatabaseColumn.Create<IntegerColumn>("recurrencedays", _tableDef);

            /// <summary>
            ///  (integer, not null)
            /// </summary>
            public static readonly IntegerColumn ENDTHRESHOLD = DatabaseColumn.Create<IntegerColumn>("endthreshold", _tableDef);

            /// <summary>
            ///  (integer, not null)
            /// </summary>
            public static readonly IntegerColumn ANALYSISTYPE = DatabaseColumn.Create<IntegerColumn>("analysistype", _tableDef);

            /// <summary>
            ///  (integer, not null)
            /// </summary>
            public static readonly IntegerColumn ANALYSISFLAGS = DatabaseColumn.Create<IntegerColumn>("analysisflags", _tableDef);

            /// <summary>
            ///  (integer, not null)
            /// </summary>
            public static readonly IntegerColumn ANALYSISCHECKSUMTYPE = DatabaseColumn.Create<IntegerColumn>("analysischecksumtype", _tableDef);

            /// <summary>
            ///  (integer, not null)
            /// </summary>
            public static readonly IntegerColumn DISABLED = DatabaseColumn.Create<IntegerColumn>("disabled", _tableDef);

            /// <summary>
            /// All lists the eleven columns in the same order as the column array in initTableDef,
            /// so a new column must be added to both.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ANALYSISRULENUM, RULENAME, RULETYPE, CLOSEDVOLUMETHRESHOLD, STARTTHRESHOLD, RECURRENCEDAYS, ENDTHRESHOLD, ANALYSISTYPE, ANALYSISFLAGS, ANALYSISCHECKSUMTYPE, DISABLED });
        }

        /// <summary>
        /// These are const, so the strings are compiled into calling code; each must equal the name
        /// used for the same column in Columns and initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string ANALYSISRULENUM = "analysisrulenum";

            public const string RULENAME = "rulename";

            public const string RULETYPE = "ruletype";

            public const string CLOSEDVOLUMETHRESHOLD = "closedvolumethreshold";

            public const string STARTTHRESHOLD = "startthreshold";

            public const string RECURRENCEDAYS = "recurrencedays";

            public const string ENDTHRESHOLD = "endthreshold";

            public const string ANALYSISTYPE = "analysistype";

            public const string ANALYSISFLAGS = "analysisflags";

            public const string ANALYSISCHECKSUMTYPE = "analysischecksumtype";

            public const string DISABLED = "disabled";

        }

        /// <summary>
        /// Every instance returns the same static definition built once by initTableDef.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// A new object starts with key 0, which SetMaxnumKey reads as not yet assigned.
        /// </summary>
        private long _analysisrulenum;
        /// <summary>
        /// The rule name starts at the shared default string, so a new object carries that value
        /// until rulename is set or a row is mapped in.
        /// </summary>
        private string _rulename = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// The type, the three thresholds and the recurrence count are plain integers that start at
        /// 0. Neither the fields nor the setters check their range, so zero or negative values pass
        /// through unchanged.
        /// </summary>
        private long _ruletype;
        private long _closedvolumethreshold;
        private long _startthreshold;
        private long _recurrencedays;
        private long _endthreshold;
        private long _analysistype;
        private long _analysisflags;
        private long _analysischecksumtype;
        private long _disabled;

        //This field is defined as the 'number'type
        public long analysisrulenum
        {
            get
            {
                return _analysisrulenum;
            }
            set
            {
                // The name passed is both the column and property name; it must match the column
                // exactly, as in every setter here.
                setFieldIfDifferent(ref _analysisrulenum, value, "analysisrulenum");
            }
        }

        //This field is defined as the 'char'type
        public string rulename
        {
            get
            {
                return _rulename;
            }
            set
            {
                // No length check is made against the fifty-character column, so a longer string
                // is handed to setFieldIfDifferent unchanged.
                setFieldIfDifferent(ref _rulename, value, "rulename");
            }
        }

        //This field is defined as the 'number'type
        public long ruletype
        {
            get
            {
                return _ruletype;
            }
            set
            {
                setFieldIfDifferent(ref _ruletype, value, "ruletype");
            }
        }

        //This field is defined as the 'number'type
        public long closedvolumethreshold
        {
            get
            {
                return _closedvolumethreshold;
            }
            set
            {
                setFieldIfDifferent(ref _closedvolumethreshold, value, "closedvolumethreshold");
            }
        }

        //This field is defined as the 'number'type
        public long startthreshold
        {
            get
            {
                return _startthreshold;
            }
            set
            {
                setFieldIfDifferent(ref _startthreshold, value, "startthreshold");
            }
        }

        //This field is defined as the 'number'type
        public long recurrencedays
        {
            get
            {
                return _recurrencedays;
            }
            set
            {
                setFieldIfDifferent(ref _recurrencedays, value, "recurrencedays");
            }
        }

        //This field is defined as the 'number'type
        public long endthreshold
        {
            get
            {
                return _endthreshold;
            }
            set
            {
                setFieldIfDifferent(ref _endthreshold, value, "endthreshold");
            }
        }

        //This field is defined as the 'number'type
        public long analysistype
        {
            get
            {
                return _analysistype;
            }
            set
            {
                setFieldIfDifferent(ref _analysistype, value, "analysistype");
            }
        }

        //This field is defined as the 'number'type
        public long analysisflags
        {
            get
            {
                return _analysisflags;
            }
            set
            {
                setFieldIfDifferent(ref _analysisflags, value, "analysisflags");
            }
        }

        //This field is defined as the 'number'type
        public long analysischecksumtype
        {
            get
            {
                return _analysischecksumtype;
            }
            set
            {
                setFieldIfDifferent(ref _analysischecksumtype, value, "analysischecksumtype");
            }
        }

        //This field is defined as the 'number'type
        public long disabled
        {
            get
            {
                return _disabled;
            }
            set
            {
                setFieldIfDifferent(ref _disabled, value, "disabled");
            }
        }

        /// <summary>
        /// The Columns class reads this field when it is initialized, so initTableDef must not
        /// refer to Columns, or those columns could be created while this field is still null.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        private static string _tableName;

        public static string TableName
        {
            get
            {
                // The reflection call happens only on the first read; later reads return the
                // cached name.
                if (_tableName == null)
                {
                    // The class name is analysisrule, the same name passed to TableDefinition;
                    // renaming the class would change only this value.
                    _tableName = typeof(analysisrule).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// The map action binds the private fields themselves by reference, so loading and saving
        /// work on the fields and not through the property setters.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                // Every column defined in initTableDef needs a matching line here, or no field is
                // bound to it.
                objectMapper.MapColumn(ref _analysisrulenum, Columns.ANALYSISRULENUM);
                objectMapper.MapColumn(ref _rulename, Columns.RULENAME);
                objectMapper.MapColumn(ref _ruletype, Columns.RULETYPE);
                objectMapper.MapColumn(ref _closedvolumethreshold, Columns.CLOSEDVOLUMETHRESHOLD);
                objectMapper.MapColumn(ref _startthreshold, Columns.STARTTHRESHOLD);
                objectMapper.MapColumn(ref _recurrencedays, Columns.RECURRENCEDAYS);
                objectMapper.MapColumn(ref _endthreshold, Columns.ENDTHRESHOLD);
                objectMapper.MapColumn(ref _analysistype, Columns.ANALYSISTYPE);
                objectMapper.MapColumn(ref _analysisflags, Columns.ANALYSISFLAGS);
                objectMapper.MapColumn(ref _analysischecksumtype, Columns.ANALYSISCHECKSUMTYPE);
                objectMapper.MapColumn(ref _disabled, Columns.DISABLED);
            });
        }

        /// <summary>
        /// The data source name is passed on to the generator together with the AnalysisRuleNum
        /// entry, so rule keys are drawn from their own entry and not from the job table's.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // A rule that already has a key keeps it; only a new rule with key 0 is given the
            // value the generator returns.
            if (analysisrulenum == 0)
            {
                analysisrulenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AnalysisRuleNum);
            }
        }

        /// <summary>
        /// Fixed at false, so this class never asks for non-standard key generation.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Generates the table definition for this class.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // The array length must equal the eleven columns filled below.
            ColumnDefinition[] columns = new ColumnDefinition[11];
            // This is the only primary column and the only one with a nonzero MaxNumKey. Property
            // names the private backing field, so it must match that field's spelling.
            columns[0] = new ColumnDefinition("analysisrulenum", DataType.DTInteger) { Property = "_analysisrulenum", IsPrimary = true, IsIdentity = false,MaxNumKey=1327};
            // The third argument, 50, sets the char length; this is the only column in the table
            // given a length.
            columns[1] = new ColumnDefinition("rulename", DataType.DTChar, 50) { Property = "_rulename", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            // Every remaining column is a non-primary, non-identity integer with MaxNumKey 0.
            columns[2] = new ColumnDefinition("ruletype", DataType.DTInteger) { Property = "_ruletype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columns[3] = new ColumnDefinition("closedvolumethreshold", DataType.DTInteger) { Property = "_closedvolumethreshold", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columns[4] = new ColumnDefinition("startthreshold", DataType.DTInteger) { Property = "_startthreshold", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columns[5] = new ColumnDefinition("recurrencedays", DataType.DTInteger) { Property = "_recurrencedays", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columns[6] = new ColumnDefinition("endthreshold", DataType.DTInteger) { Property = "_endthreshold", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columns[7] = new ColumnDefinition("analysistype", DataType.DTInteger) { Property = "_analysistype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columns[8] = new ColumnDefinition("analysisflags", DataType.DTInteger) { Property = "_analysisflags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columns[9] = new ColumnDefinition("analysischecksumtype", DataType.DTInteger) { Property = "_analysischecksumtype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columns[10] = new ColumnDefinition("disabled", DataType.DTInteger) { Property = "_disabled", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            
            // This definition has only one index, the unique key index, so it gives lookups by
            // rule name, type or flags no index of their own.
            IndexDefinition[] indexes = new IndexDefinition[1];
            // The index is placed in DbSpace.Config, the same space as the table.
            indexes[0] = new IndexDefinition("analysisrule1", new ColumnDefinition[] { columns[0]}, DbSpace.Config) { IsUnique = true };
            
            // The table itself goes in DbSpace.Config, while the job table uses DbSpace.Data; the
            // last argument is passed as given.
            return new TableDefinition("analysisrule", columns, indexes, DbSpace.Config, typeof(analysisrule), "dranerel");
        }
    }
}
