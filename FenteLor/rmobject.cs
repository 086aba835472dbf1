/*
 * Maps one row of the rmobject table to a serializable data object with nine fields, built on the
 * Meldanix.Data base class. initTableDef builds the table schema once, when the type is first
 * used. The nested Columns class then creates typed column objects from that schema, and
 * InitializeColumns binds each private field by reference to its column. Property setters send
 * every change through setFieldIfDifferent together with the column name. The same nine names
 * appear in ColumnNames, in the setter calls and in the column definitions.
 */
using System;

namespace FenteLor
{
    [Serializable()]
    public sealed class rmobject : Meldanix.Data.DataObject
    {
        private long _objectid;
        private long _activestatus;
        private long _classid;
        /// <summary>
        /// The two string fields and the date start from the shared defaults in
        /// FenteLor.Common.Default rather than from null or DateTime.MinValue, so a freshly
        /// constructed object already carries those values; the long fields start at 0.
        /// </summary>
        private string _rmcreatedby = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private DateTime _createddate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private string _rmobjectname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _parentobjectid;
        private long _statusid;
        private long _writestatus;

        /// <summary>
        /// Built by the static initializer before any instance or the Columns class reads it; being
        /// static, it is shared by every instance and is not part of an object's serialized state.
        /// </summary>
        [NonSerialized()] private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Stays null until the first read of TableName fills it.
        /// </summary>
        private static string _tableName;

        public static class Columns
        {
            /// <summary>
            /// Columns is a separate static class, so its fields are created on first access to it;
            /// reading _tableDef there runs rmobject's static initialization first, so the
            /// definition already exists when these columns are created.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn OBJECTID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.OBJECTID, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn ACTIVESTATUS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.ACTIVESTATUS, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn CLASSID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.CLASSID, _tableDef);
            public static readonly Meldanix.Data.CharColumn RMCREATEDBY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.RMCREATEDBY, _tableDef);
            public static readonly Meldanix.Data.DateTimeColumn CREATEDDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>(ColumnNames.CREATEDDATE, _tableDef);
            public static readonly Meldanix.Data.CharColumn RMOBJECTNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.RMOBJECTNAME, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn PARENTOBJECTID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.PARENTOBJECTID, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn STATUSID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.STATUSID, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn WRITESTATUS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.WRITESTATUS, _tableDef);
            /// <summary>
            /// Static initializers run in textual order, so All has to stay below the nine columns
            /// it gathers; placed above them, it would receive null references.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(OBJECTID, ACTIVESTATUS, CLASSID, RMCREATEDBY, CREATEDDATE, RMOBJECTNAME, PARENTOBJECTID, STATUSID, WRITESTATUS);
        }

        public static class ColumnNames
        {
            /// <summary>
            /// These strings are the database column names; initTableDef and the property setters
            /// repeat the same text as literals, so a rename has to be made in all three places to
            /// keep them matching.
            /// </summary>
            public const string OBJECTID = "objectid";
            public const string ACTIVESTATUS = "activestatus";
            public const string CLASSID = "classid";
            public const string RMCREATEDBY = "rmcreatedby";
            public const string CREATEDDATE = "createddate";
            public const string RMOBJECTNAME = "rmobjectname";
            public const string PARENTOBJECTID = "parentobjectid";
            public const string STATUSID = "statusid";
            public const string WRITESTATUS = "writestatus";
        }

        /// <summary>
        /// Returns the shared static definition rather than building a new one, so every instance
        /// reports the same schema object.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public rmobject()
        {
        }


        public long objectid
        {
            get
            {
                return _objectid;
            }
            set
            {
                // Hands the backing field by reference, the new value and the column name to the
                // base class instead of assigning directly; the other eight setters follow the
                // same pattern, each with its own field and name.
                setFieldIfDifferent(ref _objectid, value, "objectid");
            }
        }
        public long activestatus
        {
            get
            {
                return _activestatus;
            }
            set
            {
                setFieldIfDifferent(ref _activestatus, value, "activestatus");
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
        public string rmcreatedby
        {
            get
            {
                return _rmcreatedby;
            }
            set
            {
                setFieldIfDifferent(ref _rmcreatedby, value, "rmcreatedby");
            }
        }
        public DateTime createddate
        {
            get
            {
                return _createddate;
            }
            set
            {
                setFieldIfDifferent(ref _createddate, value, "createddate");
            }
        }
        public string rmobjectname
        {
            get
            {
                return _rmobjectname;
            }
            set
            {
                setFieldIfDifferent(ref _rmobjectname, value, "rmobjectname");
            }
        }
        public long parentobjectid
        {
            get
            {
                return _parentobjectid;
            }
            set
            {
                setFieldIfDifferent(ref _parentobjectid, value, "parentobjectid");
            }
        }
        public long statusid
        {
            get
            {
                return _statusid;
            }
            set
            {
                setFieldIfDifferent(ref _statusid, value, "statusid");
            }
        }
        public long writestatus
        {
            get
            {
                return _writestatus;
            }
            set
            {
                setFieldIfDifferent(ref _writestatus, value, "writestatus");
            }
        }
        public static string TableName
        {
            get
            {
                // On the first read the name is taken from the type itself, giving "rmobject",
                // which is the same text initTableDef passes as the table name; later reads return
                // the cached string.
                if (_tableName == null)
                {
                    _tableName = typeof(rmobject).Name;
                }
                return _tableName;
            }
        }
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // The map action pairs each field, by reference, with its typed column from Columns,
            // in the same order as the column definitions; a field left out here would have no
            // mapping to its column.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _objectid, Columns.OBJECTID);
                objectMapper.MapColumn(ref _activestatus, Columns.ACTIVESTATUS);
                objectMapper.MapColumn(ref _classid, Columns.CLASSID);
                objectMapper.MapColumn(ref _rmcreatedby, Columns.RMCREATEDBY);
                objectMapper.MapColumn(ref _createddate, Columns.CREATEDDATE);
                objectMapper.MapColumn(ref _rmobjectname, Columns.RMOBJECTNAME);
                objectMapper.MapColumn(ref _parentobjectid, Columns.PARENTOBJECTID);
                objectMapper.MapColumn(ref _statusid, Columns.STATUSID);
                objectMapper.MapColumn(ref _writestatus, Columns.WRITESTATUS);
            });

        }

        /// <summary>
        /// The body is empty, so dataSourceName is ignored; in initTableDef no column is an
        /// identity column and every MaxNumKey is 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return true;
            }
        }

        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // Each entry ties a column name and data type to the private field it fills through
            // Property; only objectid is marked as the primary key, and the two string columns are
            // fixed-length at 30 and 255 characters.
            var _columns = new Meldanix.Data.ColumnDefinition[]
            {
                new Meldanix.Data.ColumnDefinition("objectid", Meldanix.Data.DataType.Long) {Property = "_objectid", IsPrimary=true, IsIdentity=false, MaxNumKey=0},
                new Meldanix.Data.ColumnDefinition("activestatus", Meldanix.Data.DataType.Long) {Property = "_activestatus", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                new Meldanix.Data.ColumnDefinition("classid", Meldanix.Data.DataType.Long) {Property = "_classid", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                new Meldanix.Data.ColumnDefinition("rmcreatedby", Meldanix.Data.DataType.StringFixedLength, 30) {Property = "_rmcreatedby", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                new Meldanix.Data.ColumnDefinition("createddate", Meldanix.Data.DataType.DateTime) {Property = "_createddate", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                new Meldanix.Data.ColumnDefinition("rmobjectname", Meldanix.Data.DataType.StringFixedLength, 255) {Property = "_rmobjectname", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                new Meldanix.Data.ColumnDefinition("parentobjectid", Meldanix.Data.DataType.Long) {Property = "_parentobjectid", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                new Meldanix.Data.ColumnDefinition("statusid", Meldanix.Data.DataType.Long) {Property = "_statusid", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                new Meldanix.Data.ColumnDefinition("writestatus", Meldanix.Data.DataType.Long) {Property = "_writestatus", IsPrimary=false, IsIdentity=false, MaxNumKey=0}
            };
            // A single unique index, rmobject1, covers objectid (the first column definition,
            // _columns[0]) and is placed in the index space.
            var _indexes = new Meldanix.Data.IndexDefinition[]
            {
                new Meldanix.Data.IndexDefinition("rmobject1", new[] { _columns[0] }, Meldanix.Data.DbSpace.Index) { IsUnique = true }
            };
            // The finished definition names the table rmobject, places it in the data space, links
            // it back to the rmobject type and passes "dranerel" as it stands.
            return new Meldanix.Data.TableDefinition("rmobject", _columns, _indexes, Meldanix.Data.DbSpace.Data,
                 typeof(rmobject), "dranerel");
        }
    }
}
