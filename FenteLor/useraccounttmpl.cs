/*
 * Maps each row of the useraccounttmpl table onto a DataObject whose eighteen columns are
 * described once, in initTableDef, and then referenced three more ways: as typed column objects in
 * Columns, as string constants in ColumnNames, and as by-reference field bindings in
 * InitializeColumns. The static table definition is built when the type initializes and is handed
 * back to the base class through GetTableDefinition. Each property setter passes the change
 * through setFieldIfDifferent together with the column name. SetMaxnumKey fills a zero usertmplnum
 * from the legacy key generator. Adding or renaming a column means editing all of these lists
 * together.
 */
using Meldanix.Data;
using System;

namespace FenteLor
{

    /// <summary>
    /// Maps one row of the useraccounttmpl table in the dranerel schema; every column is stored as a
    /// long except the template name, which is a string.
    /// </summary>
    [Serializable()]

    public sealed class useraccounttmpl : DataObject
    {

        #region COLUMN DEFINITION

        /// <summary>
        /// Typed column handles for building queries. Each one is created against _tableDef, so
        /// reading any of them forces the outer class's static initializer, and with it
        /// initTableDef, to run first. The name strings here match those given in initTableDef.
        /// </summary>
        public static class Columns
        {

            /// <summary>
            /// usertmplnum is the primary key column, and it is not an identity column. Its values
            /// come from SetMaxnumKey rather than from the database.
            /// </summary>
            public static readonly IntegerColumn USERTMPLNUM = DatabaseColumn.Create<IntegerColumn>("usertmplnum", _tableDef);
            /// <summary>
            /// This is the only character column, and initTableDef gives it a length of 30.
            /// </summary>
            public static readonly CharColumn USERTMPLNAME = DatabaseColumn.Create<CharColumn>("usertmplname", _tableDef);
            public static readonly IntegerColumn DEFAULTDATE = DatabaseColumn.Create<IntegerColumn>("defaultdate", _tableDef);
            public static readonly IntegerColumn DISABLELOGIN = DatabaseColumn.Create<IntegerColumn>("disablelogin", _tableDef);
            public static readonly IntegerColumn INSTITUTION = DatabaseColumn.Create<IntegerColumn>("institution", _tableDef);
            public static readonly IntegerColumn MAINFRAMEUPDATE = DatabaseColumn.Create<IntegerColumn>("mainframeupdate", _tableDef);
            public static readonly IntegerColumn OBREFRESH = DatabaseColumn.Create<IntegerColumn>("obrefresh", _tableDef);
            public static readonly IntegerColumn USERPREF1 = DatabaseColumn.Create<IntegerColumn>("userpref1", _tableDef);
            public static readonly IntegerColumn USERPREF2 = DatabaseColumn.Create<IntegerColumn>("userpref2", _tableDef);
            public static readonly IntegerColumn AUTODISPLAYWIN = DatabaseColumn.Create<IntegerColumn>("autodisplaywin", _tableDef);
            public static readonly IntegerColumn HELPWINDOWTYPE = DatabaseColumn.Create<IntegerColumn>("helpwindowtype", _tableDef);
            public static readonly IntegerColumn HELPWINDOWLOC = DatabaseColumn.Create<IntegerColumn>("helpwindowloc", _tableDef);
            public static readonly IntegerColumn DEFPRINTFORMATNUM = DatabaseColumn.Create<IntegerColumn>("defprintformatnum", _tableDef);
            public static readonly IntegerColumn LICENSEFLAG = DatabaseColumn.Create<IntegerColumn>("licenseflag", _tableDef);
            public static readonly IntegerColumn PRIMARYUSERGROUP = DatabaseColumn.Create<IntegerColumn>("primaryusergroup", _tableDef);
            public static readonly IntegerColumn USERPREF3 = DatabaseColumn.Create<IntegerColumn>("userpref3", _tableDef);
            public static readonly IntegerColumn DEFPROCESSDATE = DatabaseColumn.Create<IntegerColumn>("defprocessdate", _tableDef);
            /// <summary>
            /// qapercent is held as a plain integer like the others, and no range is checked
            /// anywhere in this class.
            /// </summary>
            public static readonly IntegerColumn QAPERCENT = DatabaseColumn.Create<IntegerColumn>("qapercent", _tableDef);

            /// <summary>
            /// Collects every column in the same order as initTableDef, for callers that want the
            /// whole row. A column added above must also be added here.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                        USERTMPLNUM,
                        USERTMPLNAME,
                        DEFAULTDATE,
                        DISABLELOGIN,
                        INSTITUTION,
                        MAINFRAMEUPDATE,
                        OBREFRESH,
                        USERPREF1,
                        USERPREF2,
                        AUTODISPLAYWIN,
                        HELPWINDOWTYPE,
                        HELPWINDOWLOC,
                        DEFPRINTFORMATNUM,
                        LICENSEFLAG,
                        PRIMARYUSERGROUP,
                        USERPREF3,
                        DEFPROCESSDATE,
                        QAPERCENT});
        }

        /// <summary>
        /// Mainly used with the <see cref="DataOnDemand"/> to speed up loading of <see cref="DataObject"/>s by only loading the 
        /// specified <see cref="DataColumns"/>.
        /// </summary>
        public static class ColumnNames
        {

            /// <summary>
            /// These constants repeat the column names so they can be used where a compile-time
            /// string is required. They have to stay equal to the strings in Columns and
            /// initTableDef.
            /// </summary>
            public const string USERTMPLNUM = "usertmplnum";
            public const string USERTMPLNAME = "usertmplname";
            public const string DEFAULTDATE = "defaultdate";
            public const string DISABLELOGIN = "disablelogin";
            public const string INSTITUTION = "institution";
            public const string MAINFRAMEUPDATE = "mainframeupdate";
            public const string OBREFRESH = "obrefresh";
            public const string USERPREF1 = "userpref1";
            public const string USERPREF2 = "userpref2";
            public const string AUTODISPLAYWIN = "autodisplaywin";
            public const string HELPWINDOWTYPE = "helpwindowtype";
            public const string HELPWINDOWLOC = "helpwindowloc";
            public const string DEFPRINTFORMATNUM = "defprintformatnum";
            public const string LICENSEFLAG = "licenseflag";
            public const string PRIMARYUSERGROUP = "primaryusergroup";
            public const string USERPREF3 = "userpref3";
            public const string DEFPROCESSDATE = "defprocessdate";
            public const string QAPERCENT = "qapercent";

        }
        #endregion

        #region MEMBERS

        /// <summary>
        /// The backing fields are private. They are read and written both by the properties and, by
        /// reference, by the map action in InitializeColumns.
        /// </summary>
        private long _usertmplnum;
        /// <summary>
        /// Starts from the shared default string instead of the language default, so a new object
        /// that has not been mapped already holds that value.
        /// </summary>
        private string _usertmplname = Common.Default.ONBASE_DEFAULT_STRING;
        private long _defaultdate;
        private long _disablelogin;
        private long _institution;
        private long _mainframeupdate;
        private long _obrefresh;
        private long _userpref1;
        private long _userpref2;
        private long _autodisplaywin;
        private long _helpwindowtype;
        private long _helpwindowloc;
        private long _defprintformatnum;
        private long _licenseflag;
        private long _primaryusergroup;
        private long _userpref3;
        private long _defprocessdate;
        private long _qapercent;
        /// <summary>
        /// Cache for TableName, filled on its first read.
        /// </summary>
        private static string _tableName;

        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        public useraccounttmpl() { }

        /// <summary>
        /// Assigned once from initTableDef when the type initializes. The one definition is shared
        /// by every instance and by the Columns handles.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Hands the shared definition to the base class, so every instance returns the same
        /// object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }


        #region FIELDS

        /// <summary>
        /// The primary key. Leaving it at zero leaves it open for SetMaxnumKey to assign.
        /// </summary>
        public long usertmplnum
        {
            get { return _usertmplnum; }
            // Every setter in this class goes through setFieldIfDifferent, passing the field by
            // reference along with the column name, instead of assigning the field directly. The
            // base class therefore receives each change together with the database column it
            // belongs to.
            set { setFieldIfDifferent(ref _usertmplnum, value, "usertmplnum"); }
        }


        public string usertmplname
        {
            get { return _usertmplname; }
            set { setFieldIfDifferent(ref _usertmplname, value, "usertmplname"); }
        }


        public long defaultdate
        {
            get { return _defaultdate; }
            set { setFieldIfDifferent(ref _defaultdate, value, "defaultdate"); }
        }


        public long disablelogin
        {
            get { return _disablelogin; }
            set { setFieldIfDifferent(ref _disablelogin, value, "disablelogin"); }
        }


        public long institution
        {
            get { return _institution; }
            set { setFieldIfDifferent(ref _institution, value, "institution"); }
        }


        public long mainframeupdate
        {
            get { return _mainframeupdate; }
            set { setFieldIfDifferent(ref _mainframeupdate, value, "mainframeupdate"); }
        }


        public long obrefresh
        {
            get { return _obrefresh; }
            set { setFieldIfDifferent(ref _obrefresh, value, "obrefresh"); }
        }


        public long userpref1
        {
            get { return _userpref1; }
            set { setFieldIfDifferent(ref _userpref1, value, "userpref1"); }
        }


        public long userpref2
        {
            get { return _userpref2; }
            set { setFieldIfDifferent(ref _userpref2, value, "userpref2"); }
        }


        public long autodisplaywin
        {
            get { return _autodisplaywin; }
            set { setFieldIfDifferent(ref _autodisplaywin, value, "autodisplaywin"); }
        }


        public long helpwindowtype
        {
            get { return _helpwindowtype; }
            set { setFieldIfDifferent(ref _helpwindowtype, value, "helpwindowtype"); }
        }


        public long helpwindowloc
        {
            get { return _helpwindowloc; }
            set { setFieldIfDifferent(ref _helpwindowloc, value, "helpwindowloc"); }
        }


        public long defprintformatnum
        {
            get { return _defprintformatnum; }
            set { setFieldIfDifferent(ref _defprintformatnum, value, "defprintformatnum"); }
        }


        public long licenseflag
        {
            get { return _licenseflag; }
            set { setFieldIfDifferent(ref _licenseflag, value, "licenseflag"); }
        }


        public long primaryusergroup
        {
            get { return _primaryusergroup; }
            set { setFieldIfDifferent(ref _primaryusergroup, value, "primaryusergroup"); }
        }


        public long userpref3
        {
            get { return _userpref3; }
            set { setFieldIfDifferent(ref _userpref3, value, "userpref3"); }
        }


        public long defprocessdate
        {
            get { return _defprocessdate; }
            set { setFieldIfDifferent(ref _defprocessdate, value, "defprocessdate"); }
        }


        public long qapercent
        {
            get { return _qapercent; }
            set { setFieldIfDifferent(ref _qapercent, value, "qapercent"); }
        }

        /// <summary>
        /// The name of the table in the database.
        /// </summary>
        public static string TableName
        {
            get
            {
                // Resolves to the class name, "useraccounttmpl", which is the same text as the
                // table name given in initTableDef. Two first reads running at once simply compute
                // the same string.
                if (_tableName == null) _tableName = typeof(useraccounttmpl).Name;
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
            // The map action binds each private field by reference to its typed column. A field
            // missing from this list is not bound by it, so the list must stay in step with
            // Columns and initTableDef.
            builder.SetMapAction((objectMapper) =>
            {

                objectMapper.MapColumn(ref _usertmplnum, Columns.USERTMPLNUM);
                objectMapper.MapColumn(ref _usertmplname, Columns.USERTMPLNAME);
                objectMapper.MapColumn(ref _defaultdate, Columns.DEFAULTDATE);
                objectMapper.MapColumn(ref _disablelogin, Columns.DISABLELOGIN);
                objectMapper.MapColumn(ref _institution, Columns.INSTITUTION);
                objectMapper.MapColumn(ref _mainframeupdate, Columns.MAINFRAMEUPDATE);
                objectMapper.MapColumn(ref _obrefresh, Columns.OBREFRESH);
                objectMapper.MapColumn(ref _userpref1, Columns.USERPREF1);
                objectMapper.MapColumn(ref _userpref2, Columns.USERPREF2);
                objectMapper.MapColumn(ref _autodisplaywin, Columns.AUTODISPLAYWIN);
                objectMapper.MapColumn(ref _helpwindowtype, Columns.HELPWINDOWTYPE);
                objectMapper.MapColumn(ref _helpwindowloc, Columns.HELPWINDOWLOC);
                objectMapper.MapColumn(ref _defprintformatnum, Columns.DEFPRINTFORMATNUM);
                objectMapper.MapColumn(ref _licenseflag, Columns.LICENSEFLAG);
                objectMapper.MapColumn(ref _primaryusergroup, Columns.PRIMARYUSERGROUP);
                objectMapper.MapColumn(ref _userpref3, Columns.USERPREF3);
                objectMapper.MapColumn(ref _defprocessdate, Columns.DEFPROCESSDATE);
                objectMapper.MapColumn(ref _qapercent, Columns.QAPERCENT);
			});
        }

        #endregion

        #region KEYS

        // Max Num Key for usertmplnum is 231

        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero is treated as "no key yet". An object whose key was set to a nonzero value
            // keeps it, and only an object still at zero draws the next legacy key for this table
            // from the named data source.
            if (this.usertmplnum == 0)
            {

                // Assigned through the property rather than the field, so the generated key passes
                // through setFieldIfDifferent like any other change.
                this.usertmplnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.UserTmplNum);
            }
        }
	    public override Boolean UseNonStandardKeyGeneration { get { return false; } }

        #endregion

        /// <summary>
        /// Builds the one table definition for the type. It holds the column names, their types and
        /// the fields they back (named in Property), plus the primary key and its unique index, all
        /// in the dranerel schema.
        /// </summary>
        internal static TableDefinition initTableDef()
        {

            // The indexes below refer to columns by their position in this array. usertmplnum is
            // marked primary and not identity, and it is the only column here with a nonzero
            // MaxNumKey.
            var columns = new ColumnDefinition[]{
            new ColumnDefinition("usertmplnum", DataType.Integer) { MaxNumKey=231, Property="_usertmplnum", IsPrimary=true, IsIdentity=false },
            new ColumnDefinition("usertmplname", DataType.Char, 30) { Property="_usertmplname" },
            new ColumnDefinition("defaultdate", DataType.Integer) { Property="_defaultdate" },
            new ColumnDefinition("disablelogin", DataType.Integer) { Property="_disablelogin" },
            new ColumnDefinition("institution", DataType.Integer) { Property="_institution" },
            new ColumnDefinition("mainframeupdate", DataType.Integer) { Property="_mainframeupdate" },
            new ColumnDefinition("obrefresh", DataType.Integer) { Property="_obrefresh" },
            new ColumnDefinition("userpref1", DataType.Integer) { Property="_userpref1" },
            new ColumnDefinition("userpref2", DataType.Integer) { Property="_userpref2" },
            new ColumnDefinition("autodisplaywin", DataType.Integer) { Property="_autodisplaywin" },
            new ColumnDefinition("helpwindowtype", DataType.Integer) { Property="_helpwindowtype" },
            new ColumnDefinition("helpwindowloc", DataType.Integer) { Property="_helpwindowloc" },
            new ColumnDefinition("defprintformatnum", DataType.Integer) { Property="_defprintformatnum" },
            new ColumnDefinition("licenseflag", DataType.Integer) { Property="_licenseflag" },
            new ColumnDefinition("primaryusergroup", DataType.Integer) { Property="_primaryusergroup" },
            new ColumnDefinition("userpref3", DataType.Integer) { Property="_userpref3" },
            new ColumnDefinition("defprocessdate", DataType.Integer) { Property="_defprocessdate" },
            new ColumnDefinition("qapercent", DataType.Integer) { Property="_qapercent" } };


            // The unique index points at columns[0]. Inserting a column ahead of usertmplnum in
            // the array above would move this index onto a different column without any other
            // change.
            var indexes = new IndexDefinition[]{
                new IndexDefinition("useraccounttmpl1", new ColumnDefinition[] { columns[0] }, DbSpace.Data) { IsUnique=true }};

            // The table name, columns and indexes are placed in DbSpace.Data and tied back to this
            // class through typeof.
            return new TableDefinition(
                "useraccounttmpl",
                columns,
                indexes,
                DbSpace.Data, typeof(useraccounttmpl)
                , schemaName: "dranerel"
                );

        }
    }
}
