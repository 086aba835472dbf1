/*
 * Maps one row of the analysisjob table to a serializable data object that holds fourteen fields,
 * which the base DataObject machinery reads and writes. The static table definition built by
 * initTableDef feeds both the typed Columns objects and GetTableDefinition. InitializeColumns ties
 * each private field to its column by reference for loading and saving. Property setters pass
 * changes through setFieldIfDifferent with the column name, and SetMaxnumKey fills the primary key
 * from the legacy key generator only while it is still zero. Column names, field names and column
 * order must agree across Columns, ColumnNames, the setters, the map action and initTableDef.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Instances serialize their field values only; the table definition is static, so it is not
    /// carried with the object and is rebuilt by the type initializer in each process.
    /// </summary>
    [Serializable]
    public sealed class analysisjob : DataObject
    {
        #region comment 
        /// <summary>
        /// This table is used by the Triage Services to manage the cross referenced data being managed by the Triage Service. 
        /// The payloads in the analysis job table dictate what snapshot pools are being analyzed.
        /// </summary>

        #endregion

        public static class Columns
        {
            /// <summary>
            ///  (integer, not null)
            /// </summary>
            public static readonly IntegerColumn ANALYSISJOBNUM = DatabaseColumn.Create<IntegerColumn>("analysisjobnum", _tableDef);

            /// <summary>
            ///  (integer, not null)
            /// </summary>
            public static readonly IntegerColumn DISKGROUPNUM = DatabaseColumn.Create<IntegerColumn>("diskgroupnum", _tableDef);

            /// <summary>
            ///  (integer, not null) 
            /// </summary>
            public static readonly IntegerColumn LOGICALPLATTERNUM = DatabaseColumn.Create<IntegerColumn>("logicalplatternum", _tableDef);

            /// <summary>
            ///  (integer, not null)
            /// </summary>
            public static readonly IntegerColumn PHYSICALPLATTERNUM = DatabaseColumn.Create<IntegerColumn>("physicalplatternum", _tableDef);

            /// <summary>
            ///  (integer, not null)
            /// </summary>
            public static readonly IntegerColumn COMPARECOPY = DatabaseColumn.Create<IntegerColumn>("comparecopy", _tableDef);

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
            ///  (datetime, not null)
            /// </summary>
            public static readonly DateTimeColumn TIMEQUEUED = DatabaseColumn.Create<DateTimeColumn>("timequeued", _tableDef);

            /// <summary>
            ///  (datetime, not null)
            /// </summary>
            public static readonly DateTimeColumn LASTATTEMPT = DatabaseColumn.Create<DateTimeColumn>("lastattempt", _tableDef);

            /// <summary>
            ///  (integer, not null)
            /// </summary>
            public static readonly IntegerColumn LASTABORTREASON = DatabaseColumn.Create<IntegerColumn>("lastabortreason", _tableDef);

            /// <summary>
            ///  (integer, not null)
            /// </summary>
            public static readonly IntegerColumn DISABLED = DatabaseColumn.Create<IntegerColumn>("disabled", _tableDef);

            /// <summary>
            ///  (integer, not null)
            /// </summary>
            public static readonly IntegerColumn SOURCETYPE = DatabaseColumn.Create<IntegerColumn>("sourcetype", _tableDef);

            /// <summary>
            ///  (integer, not null)
            /// </summary>
            public static readonly IntegerColumn SOURCENUM = DatabaseColumn.Create<IntegerColumn>("sourcenum", _tableDef);

            /// <summary>
            /// All lists the fourteen columns in the same order as the column array in
            /// initTableDef, so a column added to the table must also be added here or it will be
            /// missing from All.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ANALYSISJOBNUM, DISKGROUPNUM, LOGICALPLATTERNUM, PHYSICALPLATTERNUM, COMPARECOPY, ANALYSISTYPE, ANALYSISFLAGS, ANALYSISCHECKSUMTYPE, TIMEQUEUED, LASTATTEMPT, LASTABORTREASON, DISABLED, SOURCETYPE, SOURCENUM });
        }

        /// <summary>
        /// These are const, so their values are compiled into calling code, and a rename here
        /// reaches callers only when they are rebuilt; each value must equal the name given to
        /// DatabaseColumn.Create and to ColumnDefinition for the same column.
        /// </summary>
        public static class ColumnNames
        {
            public const string ANALYSISJOBNUM = "analysisjobnum";

            public const string DISKGROUPNUM = "diskgroupnum";

            public const string LOGICALPLATTERNUM = "logicalplatternum";

            public const string PHYSICALPLATTERNUM = "physicalplatternum";

            public const string COMPARECOPY = "comparecopy";

            public const string ANALYSISTYPE = "analysistype";

            public const string ANALYSISFLAGS = "analysisflags";

            public const string ANALYSISCHECKSUMTYPE = "analysischecksumtype";

            public const string TIMEQUEUED = "timequeued";

            public const string LASTATTEMPT = "lastattempt";

            public const string LASTABORTREASON = "lastabortreason";

            public const string DISABLED = "disabled";

            public const string SOURCETYPE = "sourcetype";

            public const string SOURCENUM = "sourcenum";

        }

        /// <summary>
        /// Returns the one static definition, so every instance reports the same object that
        /// initTableDef built when the type was first initialized.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// A new object starts with key 0, which SetMaxnumKey treats as not yet assigned and
        /// replaces with a generated key.
        /// </summary>
        private long _analysisjobnum;
        private long _diskgroupnum;
        private long _logicalplatternum;
        private long _physicalplatternum;
        private long _comparecopy;
        private long _analysistype;
        private long _analysisflags;
        private long _analysischecksumtype;
        /// <summary>
        /// The two datetime fields start at the shared default datetime rather than DateTime's own
        /// default, so a new row carries that value until it is set or a row is mapped in.
        /// </summary>
        private DateTime _timequeued = Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _lastattempt = Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _lastabortreason;
        /// <summary>
        /// The flag is kept as an integer like the column it maps to, and nothing in this class
        /// reads or limits its value.
        /// </summary>
        private long _disabled;
        private long _sourcetype;
        private long _sourcenum;

        //This field is defined as the 'number'type
        public long analysisjobnum
        {
            get
            {
                return _analysisjobnum;
            }
            set
            {
                // The name passed here is both the column name and the property name, and it must
                // match the column exactly; the same pattern holds for every setter below.
                setFieldIfDifferent(ref _analysisjobnum, value, "analysisjobnum");
            }
        }

        //This field is defined as the 'number'type
        public long diskgroupnum
        {
            get
            {
                return _diskgroupnum;
            }
            set
            {
                setFieldIfDifferent(ref _diskgroupnum, value, "diskgroupnum");
            }
        }

        //This field is defined as the 'number'type
        public long logicalplatternum
        {
            get
            {
                return _logicalplatternum;
            }
            set
            {
                setFieldIfDifferent(ref _logicalplatternum, value, "logicalplatternum");
            }
        }

        //This field is defined as the 'number'type
        public long physicalplatternum
        {
            get
            {
                return _physicalplatternum;
            }
            set
            {
                setFieldIfDifferent(ref _physicalplatternum, value, "physicalplatternum");
            }
        }

        //This field is defined as the 'number'type
        public long comparecopy
        {
            get
            {
                return _comparecopy;
            }
            set
            {
                setFieldIfDifferent(ref _comparecopy, value, "comparecopy");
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

        //This field is defined as the 'datetime'type
        public DateTime timequeued
        {
            get
            {
                // Until it is set or loaded, this returns the shared default datetime given in the
                // field initializer, not DateTime.MinValue.
                return _timequeued;
            }
            set
            {
                setFieldIfDifferent(ref _timequeued, value, "timequeued");
            }
        }

        //This field is defined as the 'datetime'type
        public DateTime lastattempt
        {
            get
            {
                return _lastattempt;
            }
            set
            {
                setFieldIfDifferent(ref _lastattempt, value, "lastattempt");
            }
        }

        //This field is defined as the 'number'type
        public long lastabortreason
        {
            get
            {
                return _lastabortreason;
            }
            set
            {
                setFieldIfDifferent(ref _lastabortreason, value, "lastabortreason");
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

        //This field is defined as the 'number'type
        public long sourcetype
        {
            get
            {
                return _sourcetype;
            }
            set
            {
                setFieldIfDifferent(ref _sourcetype, value, "sourcetype");
            }
        }

        //This field is defined as the 'number'type
        public long sourcenum
        {
            get
            {
                return _sourcenum;
            }
            set
            {
                setFieldIfDifferent(ref _sourcenum, value, "sourcenum");
            }
        }

        /// <summary>
        /// The Columns class reads this field when it is initialized, so initTableDef must not
        /// refer to Columns; otherwise those columns could be created while this field is still
        /// null.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Filled on first read of TableName and reused after that.
        /// </summary>
        private static string _tableName;

        public static string TableName
        {
            get
            {
                // The check makes the reflection call happen only once; later reads return the
                // cached name.
                if (_tableName == null)
                {
                    // The class name is analysisjob, which equals the table name passed to
                    // TableDefinition; renaming the class would change TableName but not the table
                    // definition.
                    _tableName = typeof(analysisjob).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Registers a map action that binds each private field to its column by reference, so
        /// mapping works on the fields directly rather than through the property setters.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                // Every column defined in initTableDef needs a line here; a column left out has no
                // field bound to it.
                objectMapper.MapColumn(ref _analysisjobnum, Columns.ANALYSISJOBNUM);
                objectMapper.MapColumn(ref _diskgroupnum, Columns.DISKGROUPNUM);
                objectMapper.MapColumn(ref _logicalplatternum, Columns.LOGICALPLATTERNUM);
                objectMapper.MapColumn(ref _physicalplatternum, Columns.PHYSICALPLATTERNUM);
                objectMapper.MapColumn(ref _comparecopy, Columns.COMPARECOPY);
                objectMapper.MapColumn(ref _analysistype, Columns.ANALYSISTYPE);
                objectMapper.MapColumn(ref _analysisflags, Columns.ANALYSISFLAGS);
                objectMapper.MapColumn(ref _analysischecksumtype, Columns.ANALYSISCHECKSUMTYPE);
                objectMapper.MapColumn(ref _timequeued, Columns.TIMEQUEUED);
                objectMapper.MapColumn(ref _lastattempt, Columns.LASTATTEMPT);
                objectMapper.MapColumn(ref _lastabortreason, Columns.LASTABORTREASON);
                objectMapper.MapColumn(ref _disabled, Columns.DISABLED);
                objectMapper.MapColumn(ref _sourcetype, Columns.SOURCETYPE);
                objectMapper.MapColumn(ref _sourcenum, Columns.SOURCENUM);
            });
        }

        /// <summary>
        /// The data source name is passed on to the key generator, so the key drawn depends on
        /// where the row is going.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only a zero key is replaced: a row that already has a key, whether loaded or set by
            // hand, keeps it, while a new row with key 0 receives whatever the generator returns.
            if (analysisjobnum == 0)
            {
                // The key comes from the legacy generator for this data source under the
                // AnalysisJobNum entry, not from the database, which matches IsIdentity = false on
                // the key column.
                // This goes through the property setter, so the new key is recorded as a changed
                // field like any other assignment.
                analysisjobnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AnalysisJobNum);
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
            // The array length must equal the number of columns filled below, or an unset slot
            // would stay null.
            ColumnDefinition[] columns = new ColumnDefinition[14];
            // This is the only column marked primary and the only one with a nonzero MaxNumKey.
            // Property names the private backing field, not the public property, so it must match
            // the field's spelling.
            columns[0] = new ColumnDefinition("analysisjobnum", DataType.DTInteger) { Property = "_analysisjobnum", IsPrimary = true, IsIdentity = false,MaxNumKey=1325};
            // Every non-key column is an ordinary, non-primary, non-identity column with MaxNumKey
            // 0; only the data type differs.
            columns[1] = new ColumnDefinition("diskgroupnum", DataType.DTInteger) { Property = "_diskgroupnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columns[2] = new ColumnDefinition("logicalplatternum", DataType.DTInteger) { Property = "_logicalplatternum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columns[3] = new ColumnDefinition("physicalplatternum", DataType.DTInteger) { Property = "_physicalplatternum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columns[4] = new ColumnDefinition("comparecopy", DataType.DTInteger) { Property = "_comparecopy", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columns[5] = new ColumnDefinition("analysistype", DataType.DTInteger) { Property = "_analysistype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columns[6] = new ColumnDefinition("analysisflags", DataType.DTInteger) { Property = "_analysisflags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columns[7] = new ColumnDefinition("analysischecksumtype", DataType.DTInteger) { Property = "_analysischecksumtype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            // Both datetime columns use DTDateTime and map to the fields that start at the shared
            // default datetime.
            columns[8] = new ColumnDefinition("timequeued", DataType.DTDateTime) { Property = "_timequeued", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columns[9] = new ColumnDefinition("lastattempt", DataType.DTDateTime) { Property = "_lastattempt", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columns[10] = new ColumnDefinition("lastabortreason", DataType.DTInteger) { Property = "_lastabortreason", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columns[11] = new ColumnDefinition("disabled", DataType.DTInteger) { Property = "_disabled", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columns[12] = new ColumnDefinition("sourcetype", DataType.DTInteger) { Property = "_sourcetype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columns[13] = new ColumnDefinition("sourcenum", DataType.DTInteger) { Property = "_sourcenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            
            // Three indexes, all in the Data space: a unique one on the key, a two-column one on
            // disk group and logical platter, and one on the queue time.
            IndexDefinition[] indexes = new IndexDefinition[3];
            indexes[0] = new IndexDefinition("analysisjob1", new ColumnDefinition[] { columns[0]}, DbSpace.Data) { IsUnique = true };
            // The disk group comes first and the logical platter second in this index, so a lookup
            // on the disk group alone can still use its leading column.
            indexes[1] = new IndexDefinition("analysisjob2", new ColumnDefinition[] { columns[1], columns[2]}, DbSpace.Data);
            // The index is given a clone of the queue-time column with its sort direction set, not
            // columns[8] itself, and columns[8] is left untouched here.
            var timquQueued = (ColumnDefinition)columns[8].Clone();
            timquQueued.IndexSortDirection = OrderType.Ascending;
            indexes[2] = new IndexDefinition("analysisjob3", new ColumnDefinition[] { timquQueued}, DbSpace.Data);
            
            // The table is placed in DbSpace.Data, the same space as its three indexes; the last
            // argument is passed as given.
            return new TableDefinition("analysisjob", columns, indexes, DbSpace.Data, typeof(analysisjob), "dranerel");
        }
    }
}
