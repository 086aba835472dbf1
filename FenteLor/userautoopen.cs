/*
 * Maps rows of the userautoopen table, each linking a user number to an object type and an object
 * number. All three columns are marked primary, so the full triple is the key and the row carries
 * no other data. SetMaxnumKey is empty, so nothing is generated and callers set every value. The
 * column names recur in initTableDef, Columns, ColumnNames and InitializeColumns, and must be
 * changed together.
 */
using Meldanix.Data;
using System;

namespace FenteLor
{

    [Serializable()]

    public sealed class userautoopen : DataObject
    {

        #region COLUMN DEFINITION

        public static class Columns
        {

            /// <summary>
            /// Creating these handles reads _tableDef, which forces initTableDef to run first.
            /// </summary>
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            public static readonly IntegerColumn OBJECTTYPE = DatabaseColumn.Create<IntegerColumn>("objecttype", _tableDef);
            public static readonly IntegerColumn OBJECTNUM = DatabaseColumn.Create<IntegerColumn>("objectnum", _tableDef);

            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                        USERNUM,
                        OBJECTTYPE,
                        OBJECTNUM});
        }

        /// <summary>
        /// Mainly used with the <see cref="DataOnDemand"/> to speed up loading of <see cref="DataObject"/>s by only loading the 
        /// specified <see cref="DataColumns"/>.
        /// </summary>
        public static class ColumnNames
        {

            public const string USERNUM = "usernum";
            public const string OBJECTTYPE = "objecttype";
            public const string OBJECTNUM = "objectnum";

        }
        #endregion

        #region MEMBERS

        /// <summary>
        /// All three backing fields are key parts, and they stay at zero until set or mapped.
        /// </summary>
        private long _usernum;
        private long _objecttype;
        private long _objectnum;
        private static string _tableName;

        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        public userautoopen() { }

        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }


        #region FIELDS

        public long usernum
        {
            get { return _usernum; }
            // Each setter hands the change and its column name to setFieldIfDifferent instead of
            // writing the field directly.
            set { setFieldIfDifferent(ref _usernum, value, "usernum"); }
        }


        public long objecttype
        {
            get { return _objecttype; }
            set { setFieldIfDifferent(ref _objecttype, value, "objecttype"); }
        }


        public long objectnum
        {
            get { return _objectnum; }
            set { setFieldIfDifferent(ref _objectnum, value, "objectnum"); }
        }

        /// <summary>
        /// The name of the table in the database.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null) _tableName = typeof(userautoopen).Name;
                return _tableName;
            }
        }

        #endregion

        #region INITIALIZATION

        /// <summary>
        /// Initializes the column definitions used to map to the database.
        /// </summary>
        /// <param name="builder"></param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Binds each key field by reference to its column. The list must match Columns and
            // initTableDef.
            builder.SetMapAction((objectMapper) =>
            {

                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _objecttype, Columns.OBJECTTYPE);
                objectMapper.MapColumn(ref _objectnum, Columns.OBJECTNUM);
			});
        }

        #endregion

        #region KEYS

        /// <summary>
        /// Empty, because every column has MaxNumKey 0 and none is an identity column. Key values
        /// are never filled in here.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
	    public override Boolean UseNonStandardKeyGeneration { get { return false; } }

        #endregion

        internal static TableDefinition initTableDef()
        {

            // Every column is primary and none is identity, so the whole triple together forms the
            // key.
            var columns = new ColumnDefinition[]{
            new ColumnDefinition("usernum", DataType.Integer) { MaxNumKey=0, Property="_usernum", IsPrimary=true, IsIdentity=false },
            new ColumnDefinition("objecttype", DataType.Integer) { MaxNumKey=0, Property="_objecttype", IsPrimary=true, IsIdentity=false },
            new ColumnDefinition("objectnum", DataType.Integer) { MaxNumKey=0, Property="_objectnum", IsPrimary=true, IsIdentity=false } };


            // A non-unique index on usernum alone supports looking up one user's rows. It refers
            // to the column by its position, columns[0].
            var indexes = new IndexDefinition[]{
                new IndexDefinition("userautoopen1", new ColumnDefinition[] { columns[0] }, DbSpace.Data) };

            return new TableDefinition(
                "userautoopen",
                columns,
                indexes,
                DbSpace.Data, typeof(userautoopen)
                , schemaName: "dranerel"
                );

        }
    }
}
