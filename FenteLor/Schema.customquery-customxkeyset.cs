using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Data object for one saved custom query row. Every persisted field has to appear in four
    /// places that must agree: the field list, the map action in InitializeColumns, the Columns
    /// class (including All) and initTableDef. If one is missed, the field is not read, not
    /// written, or not declared.
    /// </summary>
    [Serializable()]
    public sealed class customquery : Meldanix.Data.DataObject // customquery
    {
        private long _cqnum; // cqnum
        /// <summary>
        /// String fields start at the shared default rather than null, so a new object has a
        /// defined value for every character column before anything is assigned.
        /// </summary>
        private string _cqname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING; // cqname
        private long _cqusedate; // cqusedate
        private string _cqinst = FenteLor.Common.Default.ONBASE_DEFAULT_STRING; // cqinst
        private long _cqfetchflag; // cqfetchflag
        private long _cqviewall; // cqviewall
        private long _cqsortresult; // cqsortresult
        private string _searchstr = FenteLor.Common.Default.ONBASE_DEFAULT_STRING; // searchstr
        private long _setparam; // setparam
        private long _fromcolumn; // fromcolumn
        private long _tocolumn; // tocolumn
        private long _textsearchflags; // textsearchflags
        private long _cqflags; // cqflags
        private long _usernum; // usernum
        private string _fromclause = FenteLor.Common.Default.ONBASE_DEFAULT_STRING; // fromclause
        private string _toclause = FenteLor.Common.Default.ONBASE_DEFAULT_STRING; // toclause
        private long _bitmapnum; // bitmapnum
        private long _iconnum; // iconnum
        private long _defaultdate; // defaultdate
        private long _cqusekeys; // cqusekeys
        /// <summary>
        /// Starts at the shared default date rather than DateTime.MinValue. The value only matters
        /// when defaultdate is non-zero.
        /// </summary>
        private DateTime _defaultdatevalue = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME; // defaultdatevalue
        private string _addselectclause = FenteLor.Common.Default.ONBASE_DEFAULT_STRING; // addselectclause
        private string _whereclause = FenteLor.Common.Default.ONBASE_DEFAULT_STRING; // whereclause
        private string _sortclause = FenteLor.Common.Default.ONBASE_DEFAULT_STRING; // sortclause

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// The numeric identifier of this custom query.
        /// </summary>
        public long cqnum
        {
            get
            {
                return _cqnum;
            }
            set
            {
                // Setters go through setFieldIfDifferent so that assigning the current value does
                // not mark the object as changed. The same pattern is used for every property
                // below.
                setFieldIfDifferent(ref _cqnum, value, nameof(cqnum));
            }
        }

        /// <summary>
        /// Contains the name of the custom query.
        /// </summary>
        /// <remarks>
        /// It may be null.
        /// </remarks>
        public string cqname
        {
            get
            {
                return _cqname;
            }
            set
            {
                setFieldIfDifferent(ref _cqname, value, nameof(cqname));
            }
        }

        /// <summary>
        /// Contains a date used when running this custom query.
        /// </summary>
        /// <remarks>
        /// This must be set to 0 when created.
        /// </remarks>
        public long cqusedate
        {
            get
            {
                return _cqusedate;
            }
            set
            {
                // Nothing here enforces the "0 when created" rule; a new object only satisfies it
                // because the field defaults to 0.
                setFieldIfDifferent(ref _cqusedate, value, nameof(cqusedate));
            }
        }

        /// <summary>
        /// Specifies the instance the custom query is located in.
        /// </summary>
        /// <remarks>
        /// It may be null.
        /// </remarks>
        public string cqinst
        {
            get
            {
                return _cqinst;
            }
            set
            {
                setFieldIfDifferent(ref _cqinst, value, nameof(cqinst));
            }
        }

        /// <summary>
        /// Specifies the minimum number of documents to return.
        /// </summary>
        /// <remarks>
        /// Possible values are:
        /// NOLIMIT_FETCHFLAG
        /// 	Fetch all
        /// THRE_FETCHFLAG
        /// 	Fetch threshold amount
        /// </remarks>
        public long cqfetchflag
        {
            get
            {
                return _cqfetchflag;
            }
            set
            {
                setFieldIfDifferent(ref _cqfetchflag, value, nameof(cqfetchflag));
            }
        }

        /// <summary>
        /// Specifies whether the user is allowed to select and run the custom query, or just view the Customize/Run screen.
        /// </summary>
        /// <remarks>
        /// Normally, users may not open the Customize/Run screen, just run the custom query.  This attribute acts as an override, restricting the user to just viewing the Customize/Run screen.
        /// Possible values are:
        /// CQVA_NORUN
        /// 	Don't allow run, just view
        /// CQVA_RUN
        /// 	Allow user to select and run this custom query, the one supplied by the person who created the COM object, or the default custom query
        /// </remarks>
        public long cqviewall
        {
            get
            {
                return _cqviewall;
            }
            set
            {
                setFieldIfDifferent(ref _cqviewall, value, nameof(cqviewall));
            }
        }

        /// <summary>
        /// Specifies the maximum number of documents to return
        /// </summary>
        /// <remarks>
        /// Possible values are:
        /// NOLIMIT_SORTFLAG
        /// 	Fetch all
        /// THRE_SORTFLAG
        /// 	Fetch threshold amount
        /// </remarks>
        public long cqsortresult
        {
            get
            {
                return _cqsortresult;
            }
            set
            {
                setFieldIfDifferent(ref _cqsortresult, value, nameof(cqsortresult));
            }
        }

        /// <summary>
        /// Specifies the search string, provided the CQtextsearch flag is set in cqflags
        /// </summary>
        /// <remarks>
        /// The Derived Value Query Object treats the searchstr value as an expression valid in the context of the WHERE clause.
        /// </remarks>
        public string searchstr
        {
            get
            {
                return _searchstr;
            }
            set
            {
                setFieldIfDifferent(ref _searchstr, value, nameof(searchstr));
            }
        }

        /// <summary>
        /// No description is given for setparam, fromcolumn or tocolumn. They are mapped and stored
        /// like the other numeric columns, with no extra handling.
        /// </summary>
        public long setparam
        {
            get
            {
                return _setparam;
            }
            set
            {
                setFieldIfDifferent(ref _setparam, value, nameof(setparam));
            }
        }

        public long fromcolumn
        {
            get
            {
                return _fromcolumn;
            }
            set
            {
                setFieldIfDifferent(ref _fromcolumn, value, nameof(fromcolumn));
            }
        }

        public long tocolumn
        {
            get
            {
                return _tocolumn;
            }
            set
            {
                setFieldIfDifferent(ref _tocolumn, value, nameof(tocolumn));
            }
        }

        /// <summary>
        /// If zero, a word-based search is performed.  If non-zero, a string-based search is performed.
        /// </summary>
        /// <remarks>
        /// Possible values are:
        /// CQTS_WORDSEARCH
        /// 	(00000)
        /// CQTS_STRINGSEARCH
        /// 	(00001)
        /// CQTS_STARLOOKAHEAD
        /// 	(00002)
        /// CQTS_STARLOOKATEND
        /// 	(00003)
        /// CQTS_STARLOOKATEND1
        /// 	Bit 0 = 0, Bit 1 = 0, and Bit 2 = 1
        /// CQTS_STARLOOKATEND2
        /// 	Bit 0 = 0, Bit 1 = 0, and Bit 2 = 1
        /// </remarks>
        public long textsearchflags
        {
            get
            {
                return _textsearchflags;
            }
            set
            {
                setFieldIfDifferent(ref _textsearchflags, value, nameof(textsearchflags));
            }
        }

        /// <summary>
        /// Contains various flags that direct the custom query to prompt for and use various input conditions during the run process.
        /// </summary>
        /// <remarks>
        /// Possible values are:
        /// CQsearch
        /// 	These flags can be combined, except that CQTEXTSEARCH and CQPROMPTFROM/TO are mutually exclusive.
        /// CQsort
        /// 	The flags are combinable.
        /// CQfieldsearch
        /// 	fromclause and toclause must me NULL if these are included
        /// CQtextsearch
        /// 	Has priority with respect to to the fieldsearch and sort bits.
        /// CQformsearch
        /// 	Use with any of the other inputfrom flags in cqflags. Default value is ON
        /// CQRELATIONSHIP
        /// 	No longer used but is set by default
        /// CQngn_search
        /// 	This flag, available in OnBase 5.0 SP3 and higher, indicates the custom query was run in the OnBase Server Enterprise Edition using the Server Group Type of NGN Search.
        /// </remarks>
        public long cqflags
        {
            get
            {
                return _cqflags;
            }
            set
            {
                // Stored as a plain number. Nothing in this class checks the flag combinations
                // described above, so callers must keep them consistent.
                setFieldIfDifferent(ref _cqflags, value, nameof(cqflags));
            }
        }

        /// <summary>
        /// References the user who created this custom query.
        /// </summary>
        public long usernum
        {
            get
            {
                return _usernum;
            }
            set
            {
                setFieldIfDifferent(ref _usernum, value, nameof(usernum));
            }
        }

        /// <summary>
        /// Contains a list of strings (delimited by newlines), each of which is placed into the ONBASEPARAMn, where n is a counter.
        /// </summary>
        /// <remarks>
        /// The first defined value would be present in the ONBASEPARAM1, the second in the ONBASEPARAM2, etc.
        /// If any, these are supplied to the custom query that is about to be executed.
        /// </remarks>
        public string fromclause
        {
            get
            {
                return _fromclause;
            }
            set
            {
                // The setters do not check length against the column definition (200 characters
                // here). Values longer than the declared sizes are not truncated by this class.
                setFieldIfDifferent(ref _fromclause, value, nameof(fromclause));
            }
        }

        /// <summary>
        /// Contains a list of strings (delimited by newlines), each of which is placed into the ONBASEPARAMn, where n is a counter.
        /// </summary>
        /// <remarks>
        /// The first defined value would be present in the ONBASEPARAM1, the second in the ONBASEPARAM2, etc.
        /// If any, these are supplied to the custom query that is about to be executed.
        /// </remarks>
        public string toclause
        {
            get
            {
                return _toclause;
            }
            set
            {
                setFieldIfDifferent(ref _toclause, value, nameof(toclause));
            }
        }

        /// <summary>
        /// Specifies the identifier of the bitmap resource to be used as the bitmap image for this object.
        /// </summary>
        /// <remarks>
        /// If 0, a default bitmap is used which indicates the custom query is not availble to be run due to security access restrictions or the Server Type selected in the Custom Query definition.  If non-zero, a custom bitmap is used to iindicate the custom query is not available to be run.
        /// Because custom queries are displayed as docviews in the Doc Type List, the bitmapnum value overrides a 0 value assigned to doctypes.statusbitmapnum so that the custom query will display appropriately in the Doc Type List.
        /// </remarks>
        public long bitmapnum
        {
            get
            {
                return _bitmapnum;
            }
            set
            {
                setFieldIfDifferent(ref _bitmapnum, value, nameof(bitmapnum));
            }
        }

        /// <summary>
        /// Specifies the identifier of the icon resource to be used as the icon image for this object.
        /// </summary>
        /// <remarks>
        /// If 0, a default icon is used which indicates the custom query is not availble to be run due to security access restrictions or the Server Type selected in the Custom Query definition.  If non-zero, a custom icon is used to iindicate the custom query is not available to be run.
        /// Because custom queries are displayed as docviews in the Doc Type List, the iconnum value overrides a 0 value assigned to doctypes.statusiconnum so that the custom query will display appropriately in the Doc Type List.
        /// </remarks>
        public long iconnum
        {
            get
            {
                return _iconnum;
            }
            set
            {
                setFieldIfDifferent(ref _iconnum, value, nameof(iconnum));
            }
        }

        /// <summary>
        /// Indicates whether the defaultdatevalue column is used.
        /// </summary>
        public long defaultdate
        {
            get
            {
                return _defaultdate;
            }
            set
            {
                setFieldIfDifferent(ref _defaultdate, value, nameof(defaultdate));
            }
        }

        /// <summary>
        /// Specifies whether DataKeys or keysetrows are used.
        /// </summary>
        /// <remarks>
        /// 0 means DataKeys are used.
        /// non 0 means keyset rows are used.
        /// </remarks>
        public long cqusekeys
        {
            get
            {
                return _cqusekeys;
            }
            set
            {
                setFieldIfDifferent(ref _cqusekeys, value, nameof(cqusekeys));
            }
        }

        /// <summary>
        /// Contains the default date value to display when a user is prompted for date values.
        /// </summary>
        /// <remarks>
        /// The defaultdate column must be set to non 0 for this column to be used.
        /// </remarks>
        public DateTime defaultdatevalue
        {
            get
            {
                return _defaultdatevalue;
            }
            set
            {
                // Not cleared or checked against defaultdate; the two columns are written
                // independently.
                setFieldIfDifferent(ref _defaultdatevalue, value, nameof(defaultdatevalue));
            }
        }

        /// <summary>
        /// A supplemental selectclause fragment to append to the query, useful for returning additional columns (for example, in aggregate queries).
        /// </summary>
        public string addselectclause
        {
            get
            {
                return _addselectclause;
            }
            set
            {
                setFieldIfDifferent(ref _addselectclause, value, nameof(addselectclause));
            }
        }

        /// <summary>
        /// Supplemental conditions to the query.
        /// </summary>
        /// <remarks>
        /// Occasionally one would like to specify some supplemental conditions to the query initially specified when the CQ was created.  The WHERE Clause is the first place you define a full WHERE clause to be used when executing the CQ.  If defined, it is entirely used, overriding all other WHERE supplements.
        /// If a Doc Type Name is specified, then the CQ is not safe to use temporary tables.  To handle this limitation, a WHERE clause starting with "WHERE [<database>].[dbo].Doc.DT_ID IN (SELECT ID FROM [<database>].[dbo].[#temp_table])" should be appended with AND conditions to zero in on the particular set of docids you wish.  This technique can be useful for any custom query of any other doc types.
        /// </remarks>
        public string whereclause
        {
            get
            {
                return _whereclause;
            }
            set
            {
                // Declared as Text up to 64000 and exposed as a VarcharColumn, unlike the other
                // clause columns, which are 200 to 250 character strings.
                setFieldIfDifferent(ref _whereclause, value, nameof(whereclause));
            }
        }

        /// <summary>
        /// A supplemental sort clause fragment for the query.
        /// </summary>
        public string sortclause
        {
            get
            {
                return _sortclause;
            }
            set
            {
                setFieldIfDifferent(ref _sortclause, value, nameof(sortclause));
            }
        }

        /// <summary>
        /// Returns the name of the table that this object is based on.
        /// </summary>
        public static string TableName
        {
            get
            {
                // The name comes from the class name, which equals the "customquery" table name
                // passed in initTableDef. Renaming the class would change TableName but not the
                // table definition. Two threads that initialize this at the same time both store
                // the same string.
                if (_tableName == null)
                {
                    _tableName = typeof(FenteLor.customquery).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The map action pairs each backing field with its column by reference. The order here
            // follows the column order in initTableDef.
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _cqnum, Columns.CQNUM);
                objectMapper.MapColumn(ref _cqname, Columns.CQNAME);
                objectMapper.MapColumn(ref _cqusedate, Columns.CQUSEDATE);
                objectMapper.MapColumn(ref _cqinst, Columns.CQINST);
                objectMapper.MapColumn(ref _cqfetchflag, Columns.CQFETCHFLAG);
                objectMapper.MapColumn(ref _cqviewall, Columns.CQVIEWALL);
                objectMapper.MapColumn(ref _cqsortresult, Columns.CQSORTRESULT);
                objectMapper.MapColumn(ref _searchstr, Columns.SEARCHSTR);
                objectMapper.MapColumn(ref _setparam, Columns.SETPARAM);
                objectMapper.MapColumn(ref _fromcolumn, Columns.FROMCOLUMN);
                objectMapper.MapColumn(ref _tocolumn, Columns.TOCOLUMN);
                objectMapper.MapColumn(ref _textsearchflags, Columns.TEXTSEARCHFLAGS);
                objectMapper.MapColumn(ref _cqflags, Columns.CQFLAGS);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _fromclause, Columns.FROMCLAUSE);
                objectMapper.MapColumn(ref _toclause, Columns.TOCLAUSE);
                objectMapper.MapColumn(ref _bitmapnum, Columns.BITMAPNUM);
                objectMapper.MapColumn(ref _iconnum, Columns.ICONNUM);
                objectMapper.MapColumn(ref _defaultdate, Columns.DEFAULTDATE);
                objectMapper.MapColumn(ref _cqusekeys, Columns.CQUSEKEYS);
                objectMapper.MapColumn(ref _defaultdatevalue, Columns.DEFAULTDATEVALUE);
                objectMapper.MapColumn(ref _addselectclause, Columns.ADDSELECTCLAUSE);
                objectMapper.MapColumn(ref _whereclause, Columns.WHERECLAUSE);
                objectMapper.MapColumn(ref _sortclause, Columns.SORTCLAUSE);
            });
        }

        /// <summary>
        /// A cqnum of 0 means no key has been assigned yet, and only then is a new legacy key drawn
        /// for the given data source. A key that is already set, whether loaded or chosen by the
        /// caller, is kept. Calling this again after assignment does not use up another key.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (cqnum == 0)
            {
                // Goes through the property so that the new key counts as a change and is saved
                // with the row.
                cqnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.CustomQueryNum);
            }
        }


        /// <summary>
        /// False here, so keys for this table come from SetMaxnumKey and not from a separate
        /// generation path.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
           get
           {
               return false;
           }
        }

        /// <summary>
        /// Column definitions for this table.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// The numeric identifier of this custom query.
            /// </summary>
            public const string CQNUM = "cqnum";

            /// <summary>
            /// Contains the name of the custom query.
            /// It may be null.
            /// </summary>
            public const string CQNAME = "cqname";

            /// <summary>
            /// Contains a date used when running this custom query.
            /// This must be set to 0 when created.
            /// </summary>
            public const string CQUSEDATE = "cqusedate";

            /// <summary>
            /// Specifies the instance the custom query is located in.
            /// It may be null.
            /// </summary>
            public const string CQINST = "cqinst";

            /// <summary>
            /// Specifies the minimum number of documents to return.
            /// <para>Possible values are:</para><para>NOLIMIT_FETCHFLAG
            /// 	Fetch all
            /// THRE_FETCHFLAG
            /// 	Fetch threshold amount</para>
            /// </summary>
            public const string CQFETCHFLAG = "cqfetchflag";

            /// <summary>
            /// Specifies whether the user is allowed to select and run the custom query, or just view the Customize/Run screen.
            /// Normally, users may not open the Customize/Run screen, just run the custom query.  This attribute acts as an override, restricting the user to just viewing the Customize/Run screen.
            /// <para>Possible values are:</para><para>CQVA_NORUN
            /// 	Don't allow run, just view
            /// CQVA_RUN
            /// 	Allow user to select and run this custom query, the one supplied by the person who created the COM object, or the default custom query</para>
            /// </summary>
            public const string CQVIEWALL = "cqviewall";

            /// <summary>
            /// Specifies the maximum number of documents to return
            /// <para>Possible values are:</para><para>NOLIMIT_SORTFLAG
            /// 	Fetch all
            /// THRE_SORTFLAG
            /// 	Fetch threshold amount</para>
            /// </summary>
            public const string CQSORTRESULT = "cqsortresult";

            /// <summary>
            /// Specifies the search string, provided the CQtextsearch flag is set in cqflags
            /// The Derived Value Query Object treats the searchstr value as an expression valid in the context of the WHERE clause.
            /// </summary>
            public const string SEARCHSTR = "searchstr";

            public const string SETPARAM = "setparam";

            public const string FROMCOLUMN = "fromcolumn";

            public const string TOCOLUMN = "tocolumn";

            /// <summary>
            /// If zero, a word-based search is performed.  If non-zero, a string-based search is performed.
            /// <para>Possible values are:</para><para>CQTS_WORDSEARCH
            /// 	(00000)
            /// CQTS_STRINGSEARCH
            /// 	(00001)
            /// CQTS_STARLOOKAHEAD
            /// 	(00002)
            /// CQTS_STARLOOKATEND
            /// 	(00003)
            /// CQTS_STARLOOKATEND1
            /// 	Bit 0 = 0, Bit 1 = 0, and Bit 2 = 1
            /// CQTS_STARLOOKATEND2
            /// 	Bit 0 = 0, Bit 1 = 0, and Bit 2 = 1</para>
            /// </summary>
            public const string TEXTSEARCHFLAGS = "textsearchflags";

            /// <summary>
            /// Contains various flags that direct the custom query to prompt for and use various input conditions during the run process.
            /// <para>Possible values are:</para><para>CQsearch
            /// 	These flags can be combined, except that CQTEXTSEARCH and CQPROMPTFROM/TO are mutually exclusive.
            /// CQsort
            /// 	The flags are combinable.
            /// CQfieldsearch
            /// 	fromclause and toclause must me NULL if these are included
            /// CQtextsearch
            /// 	Has priority with respect to to the fieldsearch and sort bits.
            /// CQformsearch
            /// 	Use with any of the other inputfrom flags in cqflags. Default value is ON
            /// CQRELATIONSHIP
            /// 	No longer used but is set by default
            /// CQngn_search
            /// 	This flag, available in OnBase 5.0 SP3 and higher, indicates the custom query was run in the OnBase Server Enterprise Edition using the Server Group Type of NGN Search.</para>
            /// </summary>
            public const string CQFLAGS = "cqflags";

            /// <summary>
            /// References the user who created this custom query.
            /// </summary>
            public const string USERNUM = "usernum";

            /// <summary>
            /// Contains a list of strings (delimited by newlines), each of which is placed into the ONBASEPARAMn, where n is a counter.
            /// The first defined value would be present in the ONBASEPARAM1, the second in the ONBASEPARAM2, etc.
            /// If any, these are supplied to the custom query that is about to be executed.
            /// </summary>
            public const string FROMCLAUSE = "fromclause";

            /// <summary>
            /// Contains a list of strings (delimited by newlines), each of which is placed into the ONBASEPARAMn, where n is a counter.
            /// The first defined value would be present in the ONBASEPARAM1, the second in the ONBASEPARAM2, etc.
            /// If any, these are supplied to the custom query that is about to be executed.
            /// </summary>
            public const string TOCLAUSE = "toclause";

            /// <summary>
            /// Specifies the identifier of the bitmap resource to be used as the bitmap image for this object.
            /// If 0, a default bitmap is used which indicates the custom query is not availble to be run due to security access restrictions or the Server Type selected in the Custom Query definition.  If non-zero, a custom bitmap is used to iindicate the custom query is not available to be run.
            /// Because custom queries are displayed as docviews in the Doc Type List, the bitmapnum value overrides a 0 value assigned to doctypes.statusbitmapnum so that the custom query will display appropriately in the Doc Type List.
            /// </summary>
            public const string BITMAPNUM = "bitmapnum";

            /// <summary>
            /// Specifies the identifier of the icon resource to be used as the icon image for this object.
            /// If 0, a default icon is used which indicates the custom query is not availble to be run due to security access restrictions or the Server Type selected in the Custom Query definition.  If non-zero, a custom icon is used to iindicate the custom query is not available to be run.
            /// Because custom queries are displayed as docviews in the Doc Type List, the iconnum value overrides a 0 value assigned to doctypes.statusiconnum so that the custom query will display appropriately in the Doc Type List.
            /// </summary>
            public const string ICONNUM = "iconnum";

            /// <summary>
            /// Indicates whether the defaultdatevalue column is used.
            /// </summary>
            public const string DEFAULTDATE = "defaultdate";

            /// <summary>
            /// Specifies whether DataKeys or keysetrows are used.
            /// 0 means DataKeys are used.
            /// non 0 means keyset rows are used.
            /// </summary>
            public const string CQUSEKEYS = "cqusekeys";

            /// <summary>
            /// Contains the default date value to display when a user is prompted for date values.
            /// The defaultdate column must be set to non 0 for this column to be used.
            /// </summary>
            public const string DEFAULTDATEVALUE = "defaultdatevalue";

            /// <summary>
            /// A supplemental selectclause fragment to append to the query, useful for returning additional columns (for example, in aggregate queries).
            /// </summary>
            public const string ADDSELECTCLAUSE = "addselectclause";

            /// <summary>
            /// Supplemental conditions to the query.
            /// Occasionally one would like to specify some supplemental conditions to the query initially specified when the CQ was created.  The WHERE Clause is the first place you define a full WHERE clause to be used when executing the CQ.  If defined, it is entirely used, overriding all other WHERE supplements.
            /// If a Doc Type Name is specified, then the CQ is not safe to use temporary tables.  To handle this limitation, a WHERE clause starting with "WHERE [<database>].[dbo].Doc.DT_ID IN (SELECT ID FROM [<database>].[dbo].[#temp_table])" should be appended with AND conditions to zero in on the particular set of docids you wish.  This technique can be useful for any custom query of any other doc types.
            /// </summary>
            public const string WHERECLAUSE = "whereclause";

            /// <summary>
            /// A supplemental sort clause fragment for the query.
            /// </summary>
            public const string SORTCLAUSE = "sortclause";

        }

        /// <summary>
        /// Column definitions for this table.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// The numeric identifier of this custom query.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn CQNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("cqnum", _tableDef);

            /// <summary>
            /// Contains the name of the custom query.
            /// It may be null.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn CQNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("cqname", _tableDef);

            /// <summary>
            /// Contains a date used when running this custom query.
            /// This must be set to 0 when created.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn CQUSEDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("cqusedate", _tableDef);

            /// <summary>
            /// Specifies the instance the custom query is located in.
            /// It may be null.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn CQINST = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("cqinst", _tableDef);

            /// <summary>
            /// Specifies the minimum number of documents to return.
            /// <para>Possible values are:</para><para>NOLIMIT_FETCHFLAG
            /// 	Fetch all
            /// THRE_FETCHFLAG
            /// 	Fetch threshold amount</para>
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn CQFETCHFLAG = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("cqfetchflag", _tableDef);

            /// <summary>
            /// Specifies whether the user is allowed to select and run the custom query, or just view the Customize/Run screen.
            /// Normally, users may not open the Customize/Run screen, just run the custom query.  This attribute acts as an override, restricting the user to just viewing the Customize/Run screen.
            /// <para>Possible values are:</para><para>CQVA_NORUN
            /// 	Don't allow run, just view
            /// CQVA_RUN
            /// 	Allow user to select and run this custom query, the one supplied by the person who created the COM object, or the default custom query</para>
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn CQVIEWALL = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("cqviewall", _tableDef);

            /// <summary>
            /// Specifies the maximum number of documents to return
            /// <para>Possible values are:</para><para>NOLIMIT_SORTFLAG
            /// 	Fetch all
            /// THRE_SORTFLAG
            /// 	Fetch threshold amount</para>
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn CQSORTRESULT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("cqsortresult", _tableDef);

            /// <summary>
            /// Specifies the search string, provided the CQtextsearch flag is set in cqflags
            /// The Derived Value Query Object treats the searchstr value as an expression valid in the context of the WHERE clause.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn SEARCHSTR = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("searchstr", _tableDef);

            public static readonly Meldanix.Data.IntegerColumn SETPARAM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("setparam", _tableDef);

            public static readonly Meldanix.Data.IntegerColumn FROMCOLUMN = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("fromcolumn", _tableDef);

            public static readonly Meldanix.Data.IntegerColumn TOCOLUMN = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("tocolumn", _tableDef);

            /// <summary>
            /// If zero, a word-based search is performed.  If non-zero, a string-based search is performed.
            /// <para>Possible values are:</para><para>CQTS_WORDSEARCH
            /// 	(00000)
            /// CQTS_STRINGSEARCH
            /// 	(00001)
            /// CQTS_STARLOOKAHEAD
            /// 	(00002)
            /// CQTS_STARLOOKATEND
            /// 	(00003)
            /// CQTS_STARLOOKATEND1
            /// 	Bit 0 = 0, Bit 1 = 0, and Bit 2 = 1
            /// CQTS_STARLOOKATEND2
            /// 	Bit 0 = 0, Bit 1 = 0, and Bit 2 = 1</para>
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn TEXTSEARCHFLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("textsearchflags", _tableDef);

            /// <summary>
            /// Contains various flags that direct the custom query to prompt for and use various input conditions during the run process.
            /// <para>Possible values are:</para><para>CQsearch
            /// 	These flags can be combined, except that CQTEXTSEARCH and CQPROMPTFROM/TO are mutually exclusive.
            /// CQsort
            /// 	The flags are combinable.
            /// CQfieldsearch
            /// 	fromclause and toclause must me NULL if these are included
            /// CQtextsearch
            /// 	Has priority with respect to to the fieldsearch and sort bits.
            /// CQformsearch
            /// 	Use with any of the other inputfrom flags in cqflags. Default value is ON
            /// CQRELATIONSHIP
            /// 	No longer used but is set by default
            /// CQngn_search
            /// 	This flag, available in OnBase 5.0 SP3 and higher, indicates the custom query was run in the OnBase Server Enterprise Edition using the Server Group Type of NGN Search.</para>
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn CQFLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("cqflags", _tableDef);

            /// <summary>
            /// References the user who created this custom query.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn USERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("usernum", _tableDef);

            /// <summary>
            /// Contains a list of strings (delimited by newlines), each of which is placed into the ONBASEPARAMn, where n is a counter.
            /// The first defined value would be present in the ONBASEPARAM1, the second in the ONBASEPARAM2, etc.
            /// If any, these are supplied to the custom query that is about to be executed.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn FROMCLAUSE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("fromclause", _tableDef);

            /// <summary>
            /// Contains a list of strings (delimited by newlines), each of which is placed into the ONBASEPARAMn, where n is a counter.
            /// The first defined value would be present in the ONBASEPARAM1, the second in the ONBASEPARAM2, etc.
            /// If any, these are supplied to the custom query that is about to be executed.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn TOCLAUSE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("toclause", _tableDef);

            /// <summary>
            /// Specifies the identifier of the bitmap resource to be used as the bitmap image for this object.
            /// If 0, a default bitmap is used which indicates the custom query is not availble to be run due to security access restrictions or the Server Type selected in the Custom Query definition.  If non-zero, a custom bitmap is used to iindicate the custom query is not available to be run.
            /// Because custom queries are displayed as docviews in the Doc Type List, the bitmapnum value overrides a 0 value assigned to doctypes.statusbitmapnum so that the custom query will display appropriately in the Doc Type List.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn BITMAPNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("bitmapnum", _tableDef);

            /// <summary>
            /// Specifies the identifier of the icon resource to be used as the icon image for this object.
            /// If 0, a default icon is used which indicates the custom query is not availble to be run due to security access restrictions or the Server Type selected in the Custom Query definition.  If non-zero, a custom icon is used to iindicate the custom query is not available to be run.
            /// Because custom queries are displayed as docviews in the Doc Type List, the iconnum value overrides a 0 value assigned to doctypes.statusiconnum so that the custom query will display appropriately in the Doc Type List.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn ICONNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("iconnum", _tableDef);

            /// <summary>
            /// Indicates whether the defaultdatevalue column is used.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn DEFAULTDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("defaultdate", _tableDef);

            /// <summary>
            /// Specifies whether DataKeys or keysetrows are used.
            /// 0 means DataKeys are used.
            /// non 0 means keyset rows are used.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn CQUSEKEYS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("cqusekeys", _tableDef);

            /// <summary>
            /// Contains the default date value to display when a user is prompted for date values.
            /// The defaultdate column must be set to non 0 for this column to be used.
            /// </summary>
            public static readonly Meldanix.Data.DateTimeColumn DEFAULTDATEVALUE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("defaultdatevalue", _tableDef);

            /// <summary>
            /// A supplemental selectclause fragment to append to the query, useful for returning additional columns (for example, in aggregate queries).
            /// </summary>
            public static readonly Meldanix.Data.CharColumn ADDSELECTCLAUSE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("addselectclause", _tableDef);

            /// <summary>
            /// Supplemental conditions to the query.
            /// Occasionally one would like to specify some supplemental conditions to the query initially specified when the CQ was created.  The WHERE Clause is the first place you define a full WHERE clause to be used when executing the CQ.  If defined, it is entirely used, overriding all other WHERE supplements.
            /// If a Doc Type Name is specified, then the CQ is not safe to use temporary tables.  To handle this limitation, a WHERE clause starting with "WHERE [<database>].[dbo].Doc.DT_ID IN (SELECT ID FROM [<database>].[dbo].[#temp_table])" should be appended with AND conditions to zero in on the particular set of docids you wish.  This technique can be useful for any custom query of any other doc types.
            /// </summary>
            public static readonly Meldanix.Data.VarcharColumn WHERECLAUSE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.VarcharColumn>("whereclause", _tableDef);

            /// <summary>
            /// A supplemental sort clause fragment for the query.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn SORTCLAUSE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("sortclause", _tableDef);

            /// <summary>
            /// All lists every column in the same order as the table definition. A column added
            /// elsewhere must also be added here, or queries that select All will leave it out.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[]{CQNUM, CQNAME, CQUSEDATE, CQINST, CQFETCHFLAG, CQVIEWALL, CQSORTRESULT, SEARCHSTR, SETPARAM, FROMCOLUMN, TOCOLUMN, TEXTSEARCHFLAGS, CQFLAGS, USERNUM, FROMCLAUSE, TOCLAUSE, BITMAPNUM, ICONNUM, DEFAULTDATE, CQUSEKEYS, DEFAULTDATEVALUE, ADDSELECTCLAUSE, WHERECLAUSE, SORTCLAUSE});
        }


        /// <summary>
        /// Builds the table metadata once per type. cqnum is the only primary column and the only
        /// one with a non-zero MaxNumKey, which ties it to the legacy key generation in
        /// SetMaxnumKey.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition col_cqnum = new ColumnDefinition("cqnum", DataType.Number); 
            col_cqnum.Property = "_cqnum";
            col_cqnum.IsPrimary = true;
            // Not an identity column: the database does not assign cqnum, so a new row relies on
            // SetMaxnumKey having filled it in before insert.
            col_cqnum.IsIdentity = false;
            col_cqnum.MaxNumKey = 18;
            ColumnDefinition col_cqname = new ColumnDefinition("cqname", DataType.StringFixedLength, 51); 
            col_cqname.Property = "_cqname";
            col_cqname.IsPrimary = false;
            col_cqname.IsIdentity = false;
            // Non-key columns use MaxNumKey 0, which marks them as outside key generation.
            col_cqname.MaxNumKey = 0;
            ColumnDefinition col_cqusedate = new ColumnDefinition("cqusedate", DataType.Number); 
            col_cqusedate.Property = "_cqusedate";
            col_cqusedate.IsPrimary = false;
            col_cqusedate.IsIdentity = false;
            col_cqusedate.MaxNumKey = 0;
            ColumnDefinition col_cqinst = new ColumnDefinition("cqinst", DataType.StringFixedLength, 250); 
            col_cqinst.Property = "_cqinst";
            col_cqinst.IsPrimary = false;
            col_cqinst.IsIdentity = false;
            col_cqinst.MaxNumKey = 0;
            ColumnDefinition col_cqfetchflag = new ColumnDefinition("cqfetchflag", DataType.Number); 
            col_cqfetchflag.Property = "_cqfetchflag";
            col_cqfetchflag.IsPrimary = false;
            col_cqfetchflag.IsIdentity = false;
            col_cqfetchflag.MaxNumKey = 0;
            ColumnDefinition col_cqviewall = new ColumnDefinition("cqviewall", DataType.Number); 
            col_cqviewall.Property = "_cqviewall";
            col_cqviewall.IsPrimary = false;
            col_cqviewall.IsIdentity = false;
            col_cqviewall.MaxNumKey = 0;
            ColumnDefinition col_cqsortresult = new ColumnDefinition("cqsortresult", DataType.Number); 
            col_cqsortresult.Property = "_cqsortresult";
            col_cqsortresult.IsPrimary = false;
            col_cqsortresult.IsIdentity = false;
            col_cqsortresult.MaxNumKey = 0;
            ColumnDefinition col_searchstr = new ColumnDefinition("searchstr", DataType.StringFixedLength, 200); 
            col_searchstr.Property = "_searchstr";
            col_searchstr.IsPrimary = false;
            col_searchstr.IsIdentity = false;
            col_searchstr.MaxNumKey = 0;
            ColumnDefinition col_setparam = new ColumnDefinition("setparam", DataType.Number); 
            col_setparam.Property = "_setparam";
            col_setparam.IsPrimary = false;
            col_setparam.IsIdentity = false;
            col_setparam.MaxNumKey = 0;
            ColumnDefinition col_fromcolumn = new ColumnDefinition("fromcolumn", DataType.Number); 
            col_fromcolumn.Property = "_fromcolumn";
            col_fromcolumn.IsPrimary = false;
            col_fromcolumn.IsIdentity = false;
            col_fromcolumn.MaxNumKey = 0;
            ColumnDefinition col_tocolumn = new ColumnDefinition("tocolumn", DataType.Number); 
            col_tocolumn.Property = "_tocolumn";
            col_tocolumn.IsPrimary = false;
            col_tocolumn.IsIdentity = false;
            col_tocolumn.MaxNumKey = 0;
            ColumnDefinition col_textsearchflags = new ColumnDefinition("textsearchflags", DataType.Number); 
            col_textsearchflags.Property = "_textsearchflags";
            col_textsearchflags.IsPrimary = false;
            col_textsearchflags.IsIdentity = false;
            col_textsearchflags.MaxNumKey = 0;
            ColumnDefinition col_cqflags = new ColumnDefinition("cqflags", DataType.Number); 
            col_cqflags.Property = "_cqflags";
            col_cqflags.IsPrimary = false;
            col_cqflags.IsIdentity = false;
            col_cqflags.MaxNumKey = 0;
            ColumnDefinition col_usernum = new ColumnDefinition("usernum", DataType.Number); 
            col_usernum.Property = "_usernum";
            col_usernum.IsPrimary = false;
            col_usernum.IsIdentity = false;
            col_usernum.MaxNumKey = 0;
            ColumnDefinition col_fromclause = new ColumnDefinition("fromclause", DataType.StringFixedLength, 200); 
            col_fromclause.Property = "_fromclause";
            col_fromclause.IsPrimary = false;
            col_fromclause.IsIdentity = false;
            col_fromclause.MaxNumKey = 0;
            ColumnDefinition col_toclause = new ColumnDefinition("toclause", DataType.StringFixedLength, 200); 
            col_toclause.Property = "_toclause";
            col_toclause.IsPrimary = false;
            col_toclause.IsIdentity = false;
            col_toclause.MaxNumKey = 0;
            ColumnDefinition col_bitmapnum = new ColumnDefinition("bitmapnum", DataType.Number); 
            col_bitmapnum.Property = "_bitmapnum";
            col_bitmapnum.IsPrimary = false;
            col_bitmapnum.IsIdentity = false;
            col_bitmapnum.MaxNumKey = 0;
            ColumnDefinition col_iconnum = new ColumnDefinition("iconnum", DataType.Number); 
            col_iconnum.Property = "_iconnum";
            col_iconnum.IsPrimary = false;
            col_iconnum.IsIdentity = false;
            col_iconnum.MaxNumKey = 0;
            ColumnDefinition col_defaultdate = new ColumnDefinition("defaultdate", DataType.Number); 
            col_defaultdate.Property = "_defaultdate";
            col_defaultdate.IsPrimary = false;
            col_defaultdate.IsIdentity = false;
            col_defaultdate.MaxNumKey = 0;
            ColumnDefinition col_cqusekeys = new ColumnDefinition("cqusekeys", DataType.Number); 
            col_cqusekeys.Property = "_cqusekeys";
            col_cqusekeys.IsPrimary = false;
            col_cqusekeys.IsIdentity = false;
            col_cqusekeys.MaxNumKey = 0;
            ColumnDefinition col_defaultdatevalue = new ColumnDefinition("defaultdatevalue", DataType.DateTime); 
            col_defaultdatevalue.Property = "_defaultdatevalue";
            col_defaultdatevalue.IsPrimary = false;
            col_defaultdatevalue.IsIdentity = false;
            col_defaultdatevalue.MaxNumKey = 0;
            ColumnDefinition col_addselectclause = new ColumnDefinition("addselectclause", DataType.StringFixedLength, 250); 
            col_addselectclause.Property = "_addselectclause";
            col_addselectclause.IsPrimary = false;
            col_addselectclause.IsIdentity = false;
            col_addselectclause.MaxNumKey = 0;
            // The only Text column in the table. Its 64000 limit allows a full WHERE clause,
            // whereas the select and sort fragments are capped at 250 characters.
            ColumnDefinition col_whereclause = new ColumnDefinition("whereclause", DataType.String, 64000); 
            col_whereclause.Property = "_whereclause";
            col_whereclause.IsPrimary = false;
            col_whereclause.IsIdentity = false;
            col_whereclause.MaxNumKey = 0;
            ColumnDefinition col_sortclause = new ColumnDefinition("sortclause", DataType.StringFixedLength, 250); 
            col_sortclause.Property = "_sortclause";
            col_sortclause.IsPrimary = false;
            col_sortclause.IsIdentity = false;
            col_sortclause.MaxNumKey = 0;

        
            // The single index is on the primary key cqnum, so lookups by query number use
            // customquery1.
            IndexDefinition[] indexList = new IndexDefinition[]
            { 
                new IndexDefinition("customquery1", new ColumnDefinition[] {col_cqnum}, DbSpace.ONBASE_INDEX)
            };

            // The column order here sets the order used by the map action and by Columns.All, and
            // the Property names must match the backing field names exactly.
            TableDefinition tableDef = new TableDefinition("customquery", new ColumnDefinition[] 
            { 
                col_cqnum, /* customquery:cqnum */ 
                col_cqname, /* customquery:cqname */ 
                col_cqusedate, /* customquery:cqusedate */ 
                col_cqinst, /* customquery:cqinst */ 
                col_cqfetchflag, /* customquery:cqfetchflag */ 
                col_cqviewall, /* customquery:cqviewall */ 
                col_cqsortresult, /* customquery:cqsortresult */ 
                col_searchstr, /* customquery:searchstr */ 
                col_setparam, /* customquery:setparam */ 
                col_fromcolumn, /* customquery:fromcolumn */ 
                col_tocolumn, /* customquery:tocolumn */ 
                col_textsearchflags, /* customquery:textsearchflags */ 
                col_cqflags, /* customquery:cqflags */ 
                col_usernum, /* customquery:usernum */ 
                col_fromclause, /* customquery:fromclause */ 
                col_toclause, /* customquery:toclause */ 
                col_bitmapnum, /* customquery:bitmapnum */ 
                col_iconnum, /* customquery:iconnum */ 
                col_defaultdate, /* customquery:defaultdate */ 
                col_cqusekeys, /* customquery:cqusekeys */ 
                col_defaultdatevalue, /* customquery:defaultdatevalue */ 
                col_addselectclause, /* customquery:addselectclause */ 
                col_whereclause, /* customquery:whereclause */ 
                col_sortclause, /* customquery:sortclause */ 
            }, indexList, DbSpace.ONBASE_INDEX, typeof(FenteLor.customquery), "dranerel");

            return tableDef;
        }
    }
}
namespace FenteLor
{
    /// <summary>
    /// Data object linking one custom query to one keyset table. A query can have several rows
    /// here, told apart by seqnum.
    /// </summary>
    [Serializable()]
    public sealed class customxkeyset : Meldanix.Data.DataObject // customxkeyset
    {
        private long _cqnum; // cqnum
        private long _keysettablenum; // keysettablenum
        private long _seqnum; // seqnum

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// The numeric identifier of the Custom Query.
        /// </summary>
        public long cqnum
        {
            get
            {
                return _cqnum;
            }
            set
            {
                // cqnum refers to an existing customquery row. It is never generated here, so the
                // caller copies it from the saved query.
                setFieldIfDifferent(ref _cqnum, value, nameof(cqnum));
            }
        }

        /// <summary>
        /// The keyset table.
        /// </summary>
        public long keysettablenum
        {
            get
            {
                return _keysettablenum;
            }
            set
            {
                setFieldIfDifferent(ref _keysettablenum, value, nameof(keysettablenum));
            }
        }

        /// <summary>
        /// Sequence number to allow for each custom query to have multiple keyset tables.
        /// </summary>
        public long seqnum
        {
            get
            {
                return _seqnum;
            }
            set
            {
                // seqnum is supplied by the caller. Nothing here assigns it or checks it for
                // uniqueness within a cqnum.
                setFieldIfDifferent(ref _seqnum, value, nameof(seqnum));
            }
        }

        /// <summary>
        /// Returns the name of the table that this object is based on.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // Matches the "customxkeyset" table name in initTableDef only because the
                    // class has the same name.
                    _tableName = typeof(FenteLor.customxkeyset).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _cqnum, Columns.CQNUM);
                objectMapper.MapColumn(ref _keysettablenum, Columns.KEYSETTABLENUM);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
            });
        }

        /// <summary>
        /// No key is generated for link rows: every column is set by the caller, and no column is
        /// marked primary.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Intentionally left blank
        }


        public override bool UseNonStandardKeyGeneration
        {
           get
           {
               return false;
           }
        }

        /// <summary>
        /// Column definitions for this table.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// The numeric identifier of the Custom Query.
            /// </summary>
            public const string CQNUM = "cqnum";

            /// <summary>
            /// The keyset table.
            /// </summary>
            public const string KEYSETTABLENUM = "keysettablenum";

            /// <summary>
            /// Sequence number to allow for each custom query to have multiple keyset tables.
            /// </summary>
            public const string SEQNUM = "seqnum";

        }

        /// <summary>
        /// Column definitions for this table.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// The numeric identifier of the Custom Query.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn CQNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("cqnum", _tableDef);

            /// <summary>
            /// The keyset table.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn KEYSETTABLENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("keysettablenum", _tableDef);

            /// <summary>
            /// Sequence number to allow for each custom query to have multiple keyset tables.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn SEQNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("seqnum", _tableDef);

            /// <summary>
            /// All must list the same three columns as the table definition, in the same order.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[]{CQNUM, KEYSETTABLENUM, SEQNUM});
        }


        internal static TableDefinition initTableDef()
        {
            ColumnDefinition col_cqnum = new ColumnDefinition("cqnum", DataType.Number); 
            col_cqnum.Property = "_cqnum";
            // No primary key is declared for this table, so rows are identified only by the values
            // the caller stores.
            col_cqnum.IsPrimary = false;
            col_cqnum.IsIdentity = false;
            col_cqnum.MaxNumKey = 0;
            ColumnDefinition col_keysettablenum = new ColumnDefinition("keysettablenum", DataType.Number); 
            col_keysettablenum.Property = "_keysettablenum";
            col_keysettablenum.IsPrimary = false;
            col_keysettablenum.IsIdentity = false;
            col_keysettablenum.MaxNumKey = 0;
            ColumnDefinition col_seqnum = new ColumnDefinition("seqnum", DataType.Number); 
            col_seqnum.Property = "_seqnum";
            col_seqnum.IsPrimary = false;
            col_seqnum.IsIdentity = false;
            col_seqnum.MaxNumKey = 0;

        
            // Indexed on cqnum alone, so finding all keyset links for one query uses
            // customxkeyset1. The index does not cover keysettablenum or seqnum.
            IndexDefinition[] indexList = new IndexDefinition[]
            { 
                new IndexDefinition("customxkeyset1", new ColumnDefinition[] {col_cqnum}, DbSpace.ONBASE_INDEX)
            };

            return new TableDefinition("customxkeyset", new ColumnDefinition[]
            { 
                col_cqnum, /* customxkeyset:cqnum */ 
                col_keysettablenum, /* customxkeyset:keysettablenum */ 
                col_seqnum, /* customxkeyset:seqnum */ 
            }, indexList, DbSpace.ONBASE_INDEX, typeof(FenteLor.customxkeyset), "dranerel");
        }
    }
}
