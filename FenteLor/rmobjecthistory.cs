/*
 * Maps one row of the rmobjecthistory table onto a serializable object holding transactionid,
 * objectid, attributeid and classid numbers, start and end text values, a user name and a
 * transaction date. The static definition from initTableDef is created first, the typed handles in
 * Columns are built from it, and InitializeColumns binds each backing field by reference to its
 * handle so the mapper reads and writes the fields directly. Public setters route every assignment
 * through setFieldIfDifferent with the column name as text. No method here produces a key value,
 * so whoever inserts a row supplies transactionid.
 */
using System;

namespace FenteLor
{
    /// <summary>
    /// Instances serialize with their eight instance fields; the definition, column handles and
    /// cached table name are static, so they belong to the type and not to any serialized instance.
    /// </summary>
    [Serializable()]
    public sealed class rmobjecthistory : Meldanix.Data.DataObject
    {
        /// <summary>
        /// Starts at 0, and nothing in this class replaces it; roirequest, by contrast, swaps a 0
        /// key for a generated number.
        /// </summary>
        private long _transactionid;
        /// <summary>
        /// Long fields all start at 0, so an object whose attributeid, objectid or classid is never
        /// assigned is saved with 0 in those columns rather than an empty value.
        /// </summary>
        private long _attributeid;
        private string _endvalue = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _objectid;
        private string _startvalue = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Starts at the shared default date, like the three strings, rather than the type's own
        /// default, so unassigned dates match how the other tables in this namespace initialize
        /// theirs.
        /// </summary>
        private DateTime _transactiondate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private string _username = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _classid;

        /// <summary>
        /// Must precede Columns in the file so the static column handles bind to a non-null
        /// definition.
        /// </summary>
        [NonSerialized()] private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Has no initializer; it stays null until TableName is first read.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Each handle is created from a ColumnNames constant and _tableDef, so the same lower-case
        /// string must also appear as a ColumnDefinition name in initTableDef for the handle to
        /// correspond to a defined column.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// The handle type follows the DataType in initTableDef: Long columns get
            /// IntegerColumn, StringFixedLength columns get CharColumn and the DateTime column gets
            /// DateTimeColumn.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn TRANSACTIONID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.TRANSACTIONID, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn ATTRIBUTEID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.ATTRIBUTEID, _tableDef);
            public static readonly Meldanix.Data.CharColumn ENDVALUE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.ENDVALUE, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn OBJECTID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.OBJECTID, _tableDef);
            public static readonly Meldanix.Data.CharColumn STARTVALUE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.STARTVALUE, _tableDef);
            public static readonly Meldanix.Data.DateTimeColumn TRANSACTIONDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>(ColumnNames.TRANSACTIONDATE, _tableDef);
            public static readonly Meldanix.Data.CharColumn USERNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.USERNAME, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn CLASSID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.CLASSID, _tableDef);
            /// <summary>
            /// Order follows initTableDef, where objectid is position 3 and feeds the second index.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(TRANSACTIONID, ATTRIBUTEID, ENDVALUE, OBJECTID, STARTVALUE, TRANSACTIONDATE, USERNAME, CLASSID);
        }

        /// <summary>
        /// These constants carry the same literals used by initTableDef and by each setter's third
        /// argument; being const, their values are compiled into any caller.
        /// </summary>
        public static class ColumnNames
        {
            public const string TRANSACTIONID = "transactionid";
            public const string ATTRIBUTEID = "attributeid";
            public const string ENDVALUE = "endvalue";
            public const string OBJECTID = "objectid";
            public const string STARTVALUE = "startvalue";
            public const string TRANSACTIONDATE = "transactiondate";
            public const string USERNAME = "username";
            public const string CLASSID = "classid";
        }

        /// <summary>
        /// Every instance returns the same static definition object.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Does no work; the fields keep their initializers, 0 for the four longs and the shared
        /// defaults for the three strings and the date.
        /// </summary>
        public rmobjecthistory()
        {
        }


        /// <summary>
        /// transactionid is the key and must be assigned before insert, since it is neither
        /// identity nor counter-based.
        /// </summary>
        public long transactionid
        {
            get
            {
                return _transactionid;
            }
            set
            {
                // The third argument is the column name as text and must equal
                // ColumnNames.TRANSACTIONID exactly; each setter below follows the same pattern
                // with its own column name.
                setFieldIfDifferent(ref _transactionid, value, "transactionid");
            }
        }
        public long attributeid
        {
            get
            {
                return _attributeid;
            }
            set
            {
                setFieldIfDifferent(ref _attributeid, value, "attributeid");
            }
        }
        /// <summary>
        /// endvalue and startvalue are each limited to 255 characters in the table definition;
        /// longer text does not fit the column.
        /// </summary>
        public string endvalue
        {
            get
            {
                return _endvalue;
            }
            set
            {
                setFieldIfDifferent(ref _endvalue, value, "endvalue");
            }
        }
        public long objectid
        {
            get
            {
                return _objectid;
            }
            set
            {
                setFieldIfDifferent(ref _objectid, value, "objectid");
            }
        }
        public string startvalue
        {
            get
            {
                return _startvalue;
            }
            set
            {
                setFieldIfDifferent(ref _startvalue, value, "startvalue");
            }
        }
        public DateTime transactiondate
        {
            get
            {
                return _transactiondate;
            }
            set
            {
                setFieldIfDifferent(ref _transactiondate, value, "transactiondate");
            }
        }
        public string username
        {
            get
            {
                return _username;
            }
            set
            {
                setFieldIfDifferent(ref _username, value, "username");
            }
        }
        public long classid
        {
            get
            {
                return _classid;
            }
            set
            {
                setFieldIfDifferent(ref _classid, value, "classid");
            }
        }
        public static string TableName
        {
            get
            {
                // Computed on first use from the class name, giving rmobjecthistory, the same text
                // as the literal in initTableDef; two threads racing here both store that
                // identical string.
                if (_tableName == null)
                {
                    _tableName = typeof(rmobjecthistory).Name;
                }
                return _tableName;
            }
        }
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // The lambda captures this instance, so every ref points at this object's own fields
            // whenever the mapper runs it; the lines follow the column order of initTableDef.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _transactionid, Columns.TRANSACTIONID);
                objectMapper.MapColumn(ref _attributeid, Columns.ATTRIBUTEID);
                objectMapper.MapColumn(ref _endvalue, Columns.ENDVALUE);
                objectMapper.MapColumn(ref _objectid, Columns.OBJECTID);
                objectMapper.MapColumn(ref _startvalue, Columns.STARTVALUE);
                objectMapper.MapColumn(ref _transactiondate, Columns.TRANSACTIONDATE);
                objectMapper.MapColumn(ref _username, Columns.USERNAME);
                objectMapper.MapColumn(ref _classid, Columns.CLASSID);
            });

        }

        /// <summary>
        /// Empty since keys are not drawn from a max-number counter here.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// roirequest returns false here and fills its key in SetMaxnumKey.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Positions matter: _columns[0] is transactionid and _columns[3] is objectid. username is
        /// limited to 75 characters.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // Only transactionid is primary and every MaxNumKey is 0, consistent with the empty
            // SetMaxnumKey; each Property string names the backing field that column binds to.
            var _columns = new Meldanix.Data.ColumnDefinition[]
            {
                new Meldanix.Data.ColumnDefinition("transactionid", Meldanix.Data.DataType.Long) {Property = "_transactionid", IsPrimary=true, IsIdentity=false, MaxNumKey=0},
                new Meldanix.Data.ColumnDefinition("attributeid", Meldanix.Data.DataType.Long) {Property = "_attributeid", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                new Meldanix.Data.ColumnDefinition("endvalue", Meldanix.Data.DataType.StringFixedLength, 255) {Property = "_endvalue", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                new Meldanix.Data.ColumnDefinition("objectid", Meldanix.Data.DataType.Long) {Property = "_objectid", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                new Meldanix.Data.ColumnDefinition("startvalue", Meldanix.Data.DataType.StringFixedLength, 255) {Property = "_startvalue", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                new Meldanix.Data.ColumnDefinition("transactiondate", Meldanix.Data.DataType.DateTime) {Property = "_transactiondate", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                new Meldanix.Data.ColumnDefinition("username", Meldanix.Data.DataType.StringFixedLength, 75) {Property = "_username", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                new Meldanix.Data.ColumnDefinition("classid", Meldanix.Data.DataType.Long) {Property = "_classid", IsPrimary=false, IsIdentity=false, MaxNumKey=0}
            };
            // Neither index is marked unique, including the one on the primary-key column;
            // rmobjecthistory2 serves lookups of all history rows for one objectid.
            var _indexes = new Meldanix.Data.IndexDefinition[]
            {
                new Meldanix.Data.IndexDefinition("rmobjecthistory1", new[] { _columns[0] }, Meldanix.Data.DbSpace.Index),
                new Meldanix.Data.IndexDefinition("rmobjecthistory2", new[] { _columns[3] }, Meldanix.Data.DbSpace.Index)
            };
            // The table name is a literal, independent of TableName; the table uses DbSpace.Data
            // while both indexes use DbSpace.Index.
            return new Meldanix.Data.TableDefinition("rmobjecthistory", _columns, _indexes, Meldanix.Data.DbSpace.Data,
                 typeof(rmobjecthistory), "dranerel");
        }
    }
}
