/*
 * Maps one row of a thirteen-column table, named after the class, to an object whose composite
 * primary key is lcnum, statenum, contentnum and wfcontenttype. Seven of its column names match
 * those in workitemlastowner; the others are lcnum, transdate, priority, versionid, ownedstatus
 * and lastupdated. initTableDef builds a single static table definition, and the typed columns,
 * GetTableDefinition and five indexes all use it. Setters pass backing fields by reference, with
 * their column names, to the base helper, while InitializeColumns binds the same fields to the
 * typed columns for the mapper.
 */
using System;
using System.Runtime.CompilerServices;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    [Serializable]
    public sealed class workitemlc : DataObject
    {
        #region Columns
        /// <summary>
        /// Each typed column is bound to _tableDef. Reading any of these fields runs the outer
        /// class's static initializer first, so the definition exists before the columns are
        /// created.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn LCNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.LCNUM, _tableDef);
            public static readonly IntegerColumn STATENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.STATENUM, _tableDef);
            public static readonly IntegerColumn CONTENTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CONTENTNUM, _tableDef);
            public static readonly IntegerColumn WFCONTENTTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.WFCONTENTTYPE, _tableDef);
            public static readonly DateTimeColumn TRANSDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.TRANSDATE, _tableDef);
            public static readonly IntegerColumn PRIORITY = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PRIORITY, _tableDef);
            public static readonly IntegerColumn VERSIONID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.VERSIONID, _tableDef);
            public static readonly IntegerColumn OWNERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.OWNERNUM, _tableDef);
            public static readonly IntegerColumn OWNEDSTATUS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.OWNEDSTATUS, _tableDef);
            public static readonly DateTimeColumn OWNEDSINCE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.OWNEDSINCE, _tableDef);
            public static readonly DateTimeColumn LASTUPDATED = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.LASTUPDATED, _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
            public static readonly IntegerColumn CONTENTCLASSNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CONTENTCLASSNUM, _tableDef);

            /// <summary>
            /// All holds the thirteen columns in declaration order, which matches both the field
            /// list and the map action.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                LCNUM,
                STATENUM,
                CONTENTNUM,
                WFCONTENTTYPE,
                TRANSDATE,
                PRIORITY,
                VERSIONID,
                OWNERNUM,
                OWNEDSTATUS,
                OWNEDSINCE,
                LASTUPDATED,
                FLAGS,
                CONTENTCLASSNUM);
        }

        /// <summary>
        /// These strings are the column names in the database and are shared by Columns and
        /// initTableDef, so a change here reaches both.
        /// </summary>
        public static class ColumnNames
        {
            public const string LCNUM = "lcnum";
            public const string STATENUM = "statenum";
            public const string CONTENTNUM = "contentnum";
            public const string WFCONTENTTYPE = "wfcontenttype";
            public const string TRANSDATE = "transdate";
            public const string PRIORITY = "priority";
            public const string VERSIONID = "versionid";
            public const string OWNERNUM = "ownernum";
            public const string OWNEDSTATUS = "ownedstatus";
            public const string OWNEDSINCE = "ownedsince";
            public const string LASTUPDATED = "lastupdated";
            public const string FLAGS = "flags";
            public const string CONTENTCLASSNUM = "contentclassnum";
        }
        #endregion Columns

        #region Data Members
        long _lcnum;
        long _statenum;
        long _contentnum;
        long _wfcontenttype;
        /// <summary>
        /// transdate, ownedsince and lastupdated all start at the shared default date-time from
        /// Default rather than default(DateTime), so a fresh object carries that value until it is
        /// set or loaded.
        /// </summary>
        DateTime _transdate = Default.ONBASE_DEFAULT_DATETIME;
        long _priority;
        long _versionid;
        long _ownernum;
        long _ownedstatus;
        DateTime _ownedsince = Default.ONBASE_DEFAULT_DATETIME;
        DateTime _lastupdated = Default.ONBASE_DEFAULT_DATETIME;
        long _flags;
        long _contentclassnum;
        #endregion Data Members

        #region Constructors
        public workitemlc()
        {
        }
        #endregion Constructors

        protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

        #region Properties
        /// <summary>
        /// Each setter hands its backing field by reference to the base helper, together with the
        /// property name as text; that string is not checked by the compiler and must follow any
        /// rename.
        /// </summary>
        public long lcnum
        {
            get { return _lcnum; }
            set { setFieldIfDifferent(ref _lcnum, value, "lcnum"); }
        }

        public long statenum
        {
            get { return _statenum; }
            set { setFieldIfDifferent(ref _statenum, value, "statenum"); }
        }

        public long contentnum
        {
            get { return _contentnum; }
            set { setFieldIfDifferent(ref _contentnum, value, "contentnum"); }
        }

        public long wfcontenttype
        {
            get { return _wfcontenttype; }
            set { setFieldIfDifferent(ref _wfcontenttype, value, "wfcontenttype"); }
        }

        public DateTime transdate
        {
            get { return _transdate; }
            set { setFieldIfDifferent(ref _transdate, value, "transdate"); }
        }

        public long priority
        {
            get { return _priority; }
            set { setFieldIfDifferent(ref _priority, value, "priority"); }
        }

        public long versionid
        {
            get { return _versionid; }
            set { setFieldIfDifferent(ref _versionid, value, "versionid"); }
        }

        public long ownernum
        {
            get { return _ownernum; }
            set { setFieldIfDifferent(ref _ownernum, value, "ownernum"); }
        }

        public long ownedstatus
        {
            get { return _ownedstatus; }
            set { setFieldIfDifferent(ref _ownedstatus, value, "ownedstatus"); }
        }

        public DateTime ownedsince
        {
            get { return _ownedsince; }
            set { setFieldIfDifferent(ref _ownedsince, value, "ownedsince"); }
        }

        public DateTime lastupdated
        {
            get { return _lastupdated; }
            set { setFieldIfDifferent(ref _lastupdated, value, "lastupdated"); }
        }

        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        public long contentclassnum
        {
            get { return _contentclassnum; }
            set { setFieldIfDifferent(ref _contentclassnum, value, "contentclassnum"); }
        }

        /// <summary>
        /// Computed lazily from the class name, which gives "workitemlc". initTableDef reads it
        /// during static setup, and since _tableName has no initializer, nothing later resets the
        /// cached value.
        /// </summary>
        public static string TableName
        {
            get
            {

                if (_tableName == null)
                {
                    _tableName = typeof(workitemlc).Name;
                }
                return _tableName;
            }
        }
        #endregion Properties

        #region Serialization
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The lambda captures this, so each call works on this instance's fields, and ref lets
            // the mapper read or assign them. The thirteen calls follow the order of Columns.All;
            // a field left out here would not be bound by this action.
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref this._lcnum, Columns.LCNUM);
                objectMapper.MapColumn(ref this._statenum, Columns.STATENUM);
                objectMapper.MapColumn(ref this._contentnum, Columns.CONTENTNUM);
                objectMapper.MapColumn(ref this._wfcontenttype, Columns.WFCONTENTTYPE);
                objectMapper.MapColumn(ref this._transdate, Columns.TRANSDATE);
                objectMapper.MapColumn(ref this._priority, Columns.PRIORITY);
                objectMapper.MapColumn(ref this._versionid, Columns.VERSIONID);
                objectMapper.MapColumn(ref this._ownernum, Columns.OWNERNUM);
                objectMapper.MapColumn(ref this._ownedstatus, Columns.OWNEDSTATUS);
                objectMapper.MapColumn(ref this._ownedsince, Columns.OWNEDSINCE);
                objectMapper.MapColumn(ref this._lastupdated, Columns.LASTUPDATED);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
                objectMapper.MapColumn(ref this._contentclassnum, Columns.CONTENTCLASSNUM);
            });
        }
        #endregion Serialization

        #region MetaData
        /// <summary>
        /// Created once by the static initializer; every instance returns this same object from
        /// GetTableDefinition.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName;

        /// <summary>
        /// The body is empty, so calling it does nothing for this table.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        internal static TableDefinition initTableDef()
        {
            // Property strings name the private fields as text, so a field rename needs the string
            // updated too. The four IsPrimary columns (positions 0 to 3) form the key; no column
            // is an identity column, and every MaxNumKey is 0.
            ColumnDefinition[] columns = new ColumnDefinition[] {
                new ColumnDefinition(ColumnNames.LCNUM, DataType.Integer) { Property = "_lcnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition(ColumnNames.STATENUM, DataType.Integer) { Property = "_statenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition(ColumnNames.CONTENTNUM, DataType.Integer) { Property = "_contentnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition(ColumnNames.WFCONTENTTYPE, DataType.Integer) { Property = "_wfcontenttype", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition(ColumnNames.TRANSDATE, DataType.DateTime) { Property = "_transdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition(ColumnNames.PRIORITY, DataType.Integer) { Property = "_priority", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition(ColumnNames.VERSIONID, DataType.Integer) { Property = "_versionid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition(ColumnNames.OWNERNUM, DataType.Integer) { Property = "_ownernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition(ColumnNames.OWNEDSTATUS, DataType.Integer) { Property = "_ownedstatus", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition(ColumnNames.OWNEDSINCE, DataType.DateTime) { Property = "_ownedsince", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition(ColumnNames.LASTUPDATED, DataType.DateTime) { Property = "_lastupdated", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition(ColumnNames.FLAGS, DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition(ColumnNames.CONTENTCLASSNUM, DataType.Integer) { Property = "_contentclassnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
            };

            // Indexes pick columns by array position: 0 lcnum, 1 statenum, 2 contentnum, 3
            // wfcontenttype, 4 transdate, 7 ownernum, 8 ownedstatus, 12 contentclassnum. All five
            // contain statenum, contentnum, contentclassnum and wfcontenttype; they differ in the
            // leading columns, and reordering the array above changes them silently.
            IndexDefinition[] indexes = new IndexDefinition[] {
                new IndexDefinition("workitemlc7", new ColumnDefinition[] { columns[2], columns[12], columns[0], columns[1], columns[3] }, DbSpace.Default),
                new IndexDefinition("workitemlc8", new ColumnDefinition[] { columns[1], columns[2], columns[12], columns[3] }, DbSpace.Default),
                new IndexDefinition("workitemlc9", new ColumnDefinition[] { columns[1], columns[4], columns[2], columns[12], columns[3] }, DbSpace.Default),
                new IndexDefinition("workitemlc10", new ColumnDefinition[] { columns[8], columns[1], columns[2], columns[12], columns[3] }, DbSpace.Default),
                new IndexDefinition("workitemlc11", new ColumnDefinition[] { columns[7], columns[1], columns[2], columns[12], columns[3] }, DbSpace.Default),
            };

            // The schema string "dranerel" is passed for the table owner, and indexes use the default
            // space like the table.
            return new TableDefinition(TableName, columns, indexes, DbSpace.Default, typeof(workitemlc), "dranerel");
        }
        #endregion MetaData
    }
}
