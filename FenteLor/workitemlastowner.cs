/*
 * Maps one row of a table named after the class to an object with seven fields, three of which
 * (statenum, contentnum and wfcontenttype) form a composite primary key. initTableDef builds the
 * table definition once during static setup and keeps it in _tableDef, which the typed columns in
 * Columns, GetTableDefinition and the single index all share. Property setters pass each backing
 * field by reference, with its column name, to the base helper setFieldIfDifferent.
 * InitializeColumns binds the same fields to the typed columns for the data mapper.
 */
using System;
using System.Runtime.CompilerServices;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    [Serializable]
    public sealed class workitemlastowner : DataObject
    {
        #region Columns
        /// <summary>
        /// Each typed column is created against _tableDef. Reading one of these fields first runs
        /// the outer class's static initializer, so _tableDef is already built when they are
        /// created, and no cycle arises because initTableDef never touches Columns.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn STATENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.STATENUM, _tableDef);
            public static readonly IntegerColumn CONTENTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CONTENTNUM, _tableDef);
            public static readonly IntegerColumn WFCONTENTTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.WFCONTENTTYPE, _tableDef);
            public static readonly IntegerColumn OWNERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.OWNERNUM, _tableDef);
            public static readonly DateTimeColumn OWNEDSINCE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.OWNEDSINCE, _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
            public static readonly IntegerColumn CONTENTCLASSNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CONTENTCLASSNUM, _tableDef);

            /// <summary>
            /// All lists the seven columns in the same order as the field declarations and the map
            /// action, so adding a column means extending all three lists.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                STATENUM,
                CONTENTNUM,
                WFCONTENTTYPE,
                OWNERNUM,
                OWNEDSINCE,
                FLAGS,
                CONTENTCLASSNUM);
        }

        /// <summary>
        /// These strings are the column names in the database; Columns and initTableDef both read
        /// them, so renaming one here changes both places at once.
        /// </summary>
        public static class ColumnNames
        {
            public const string STATENUM = "statenum";
            public const string CONTENTNUM = "contentnum";
            public const string WFCONTENTTYPE = "wfcontenttype";
            public const string OWNERNUM = "ownernum";
            public const string OWNEDSINCE = "ownedsince";
            public const string FLAGS = "flags";
            public const string CONTENTCLASSNUM = "contentclassnum";
        }
        #endregion Columns

        #region Data Members
        long _statenum;
        long _contentnum;
        long _wfcontenttype;
        long _ownernum;
        /// <summary>
        /// Starts at the shared default date-time from Default rather than default(DateTime), so a
        /// new object that has not been loaded or set carries that value in this column.
        /// </summary>
        DateTime _ownedsince = Default.ONBASE_DEFAULT_DATETIME;
        long _flags;
        long _contentclassnum;
        #endregion Data Members

        #region Constructors
        public workitemlastowner()
        {
        }
        #endregion Constructors

        protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

        #region Properties
        /// <summary>
        /// Every setter passes the backing field by reference to the base helper, along with a text
        /// name equal to the property name; the compiler does not check that text, so it has to be
        /// changed by hand on a rename.
        /// </summary>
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

        public long ownernum
        {
            get { return _ownernum; }
            set { setFieldIfDifferent(ref _ownernum, value, "ownernum"); }
        }

        public DateTime ownedsince
        {
            get { return _ownedsince; }
            set { setFieldIfDifferent(ref _ownedsince, value, "ownedsince"); }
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
        /// Computed lazily from the class name, which gives "workitemlastowner". initTableDef calls
        /// this during static setup, and because _tableName has no initializer of its own, nothing
        /// later resets the cached value.
        /// </summary>
        public static string TableName
        {
            get
            {

                if (_tableName == null)
                {
                    _tableName = typeof(workitemlastowner).Name;
                }
                return _tableName;
            }
        }
        #endregion Properties

        #region Serialization
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The lambda captures this, so each MapColumn call works on this instance's fields;
            // passing them by ref lets the mapper read or assign them directly.
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref this._statenum, Columns.STATENUM);
                objectMapper.MapColumn(ref this._contentnum, Columns.CONTENTNUM);
                objectMapper.MapColumn(ref this._wfcontenttype, Columns.WFCONTENTTYPE);
                objectMapper.MapColumn(ref this._ownernum, Columns.OWNERNUM);
                objectMapper.MapColumn(ref this._ownedsince, Columns.OWNEDSINCE);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
                objectMapper.MapColumn(ref this._contentclassnum, Columns.CONTENTCLASSNUM);
            });
        }
        #endregion Serialization

        #region MetaData
        /// <summary>
        /// Built once by the static initializer and returned by GetTableDefinition for every
        /// instance.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName;

        /// <summary>
        /// Has an empty body, so a call has no effect for this table.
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
            // The Property strings name the private fields as text, so renaming a field also needs
            // its string changed. No column is an identity column and every MaxNumKey is 0; the
            // key is made of the three columns marked IsPrimary.
            ColumnDefinition[] columns = new ColumnDefinition[] {
                new ColumnDefinition(ColumnNames.STATENUM, DataType.Integer) { Property = "_statenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition(ColumnNames.CONTENTNUM, DataType.Integer) { Property = "_contentnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition(ColumnNames.WFCONTENTTYPE, DataType.Integer) { Property = "_wfcontenttype", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition(ColumnNames.OWNERNUM, DataType.Integer) { Property = "_ownernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition(ColumnNames.OWNEDSINCE, DataType.DateTime) { Property = "_ownedsince", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition(ColumnNames.FLAGS, DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition(ColumnNames.CONTENTCLASSNUM, DataType.Integer) { Property = "_contentclassnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
            };

            // Index columns are picked by their position in the columns array: positions 1, 6 and
            // 2 give contentnum, contentclassnum and wfcontenttype. Reordering the array would
            // therefore change the index without any compile error.
            IndexDefinition[] indexes = new IndexDefinition[] {
                new IndexDefinition("workitemlastowner2", new ColumnDefinition[] { columns[1], columns[6], columns[2] }, DbSpace.Default),
            };

            return new TableDefinition(TableName, columns, indexes, DbSpace.Default, typeof(workitemlastowner), "dranerel");
        }
        #endregion MetaData
    }
}
