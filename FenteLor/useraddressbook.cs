/*
 * Maps rows of the useraddressbook table, each linking a user number to a communication number,
 * with a default phone string of up to 30 characters. Both numbers together form the primary key.
 * SetMaxnumKey does nothing, so no key is generated here and callers must supply both values. The
 * column names recur in initTableDef, Columns, ColumnNames and the map action in
 * InitializeColumns, and must be edited together.
 */
using Meldanix.Data;
using System;

namespace FenteLor
{

    [Serializable()]

    public sealed class useraddressbook : DataObject
    {

        #region COLUMN DEFINITION

        public static class Columns
        {

            /// <summary>
            /// These handles read _tableDef, so the static table definition is built before any of
            /// them exists.
            /// </summary>
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            public static readonly IntegerColumn COMMNUM = DatabaseColumn.Create<IntegerColumn>("commnum", _tableDef);
            public static readonly CharColumn DEFAULTPHONE = DatabaseColumn.Create<CharColumn>("defaultphone", _tableDef);

            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                        USERNUM,
                        COMMNUM,
                        DEFAULTPHONE});
        }

        /// <summary>
        /// Mainly used with the <see cref="DataOnDemand"/> to speed up loading of <see cref="DataObject"/>s by only loading the 
        /// specified <see cref="DataColumns"/>.
        /// </summary>
        public static class ColumnNames
        {

            public const string USERNUM = "usernum";
            public const string COMMNUM = "commnum";
            public const string DEFAULTPHONE = "defaultphone";

        }
        #endregion

        #region MEMBERS

        /// <summary>
        /// The two key fields start at zero until they are set or mapped.
        /// </summary>
        private long _usernum;
        private long _commnum;
        /// <summary>
        /// New objects start from the shared default string rather than the language default.
        /// </summary>
        private string _defaultphone = Common.Default.ONBASE_DEFAULT_STRING;
        private static string _tableName;

        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        public useraddressbook() { }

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
            set { setFieldIfDifferent(ref _usernum, value, "usernum"); }
        }


        public long commnum
        {
            get { return _commnum; }
            set { setFieldIfDifferent(ref _commnum, value, "commnum"); }
        }


        public string defaultphone
        {
            get { return _defaultphone; }
            // Like the other setters, this passes the change and the column name to
            // setFieldIfDifferent instead of assigning the field directly.
            set { setFieldIfDifferent(ref _defaultphone, value, "defaultphone"); }
        }

        /// <summary>
        /// The name of the table in the database.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null) _tableName = typeof(useraddressbook).Name;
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
            // Binds each field by reference to its column. The list has to match Columns and
            // initTableDef.
            builder.SetMapAction((objectMapper) =>
            {

                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _commnum, Columns.COMMNUM);
                objectMapper.MapColumn(ref _defaultphone, Columns.DEFAULTPHONE);
			});
        }

        #endregion

        #region KEYS

        /// <summary>
        /// Does nothing, because neither key column has a MaxNumKey and neither is an identity
        /// column. Whatever values the caller set are used as they are.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
	    public override Boolean UseNonStandardKeyGeneration { get { return false; } }

        #endregion

        internal static TableDefinition initTableDef()
        {

            // usernum and commnum are both marked primary, which makes the pair the key.
            var columns = new ColumnDefinition[]{
            new ColumnDefinition("usernum", DataType.Integer) { MaxNumKey=0, Property="_usernum", IsPrimary=true, IsIdentity=false },
            new ColumnDefinition("commnum", DataType.Integer) { MaxNumKey=0, Property="_commnum", IsPrimary=true, IsIdentity=false },
            new ColumnDefinition("defaultphone", DataType.Char, 30) { Property="_defaultphone" } };


            // This index covers usernum alone and is not marked unique. Lookups by user are
            // indexed while several rows may share a usernum. It refers to the column by its
            // position, columns[0].
            var indexes = new IndexDefinition[]{
                new IndexDefinition("useraddressbook1", new ColumnDefinition[] { columns[0] }, DbSpace.Data) };

            return new TableDefinition(
                "useraddressbook",
                columns,
                indexes,
                DbSpace.Data, typeof(useraddressbook)
                , schemaName: "dranerel"
                );

        }
    }
}
