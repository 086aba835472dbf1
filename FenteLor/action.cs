/*
 * Maps one row of the action table onto an object. There are 28 private fields for the column
 * values, and a table definition is built once in the type initializer. That definition describes
 * the column names, data types, character lengths, primary key and index. The nested Columns
 * objects are created against that shared definition, and InitializeColumns binds each field to
 * its column object by reference. The public properties read the fields and write them through
 * setFieldIfDifferent. SetMaxnumKey fills actionnum from a legacy key sequence while it is still
 * 0. The same column name strings are repeated in Columns, ColumnNames, the mapping and
 * initTableDef, so they must be changed together.
 */
using System;
using System.IO;

using Meldanix.Data;
using Meldanix.ADCU;
using FenteLor.Common;
namespace FenteLor
{
    /// <summary>
    /// Action class. Inherits from Meldanix.Data.DataObject.
    /// </summary>
    [Serializable]
    public sealed class action : DataObject
    {
        #region Fields

        /// <summary>
        /// Primary key value. It starts at 0, the default for a long, and 0 is the only value
        /// SetMaxnumKey treats as unassigned. For example, a new action has 0 here and gets a
        /// generated key, while an action whose key was set to 12 keeps 12.
        /// </summary>
        private long _actionnum;
        /// <summary>
        /// Text columns start at Default.ONBASE_DEFAULT_STRING rather than null, so a new object
        /// has that shared default in every text column it was never given. The numeric fields
        /// start at 0.
        /// </summary>
        private string _actionname = Default.ONBASE_DEFAULT_STRING;
        private string _actiondesc = Default.ONBASE_DEFAULT_STRING;
        private string _actionhelp = Default.ONBASE_DEFAULT_STRING;
        private long _actiontype;
        private long _itemtypenum;
        private long _keytypenum;
        private long _keyoperator;
        private string _keyvaluechar = Default.ONBASE_DEFAULT_STRING;
        private long _keywordnum;
        private long _lcnum;
        private long _notetypenum;
        private long _notilistnum;
        private long _statenumfrom;
        private long _statenumto;
        private long _rulenum;
        private long _scope;
        private long _flags;
        private long _formnum;
        private string _dllname = Default.ONBASE_DEFAULT_STRING;
        private string _functionname = Default.ONBASE_DEFAULT_STRING;
        private long _keytypenum2;
        private long _pqueuenum;
        private long _flags2;
        private string _addintypeid = Default.ONBASE_DEFAULT_STRING;
        private long _wfcontenttype;
        private long _configversion;
        private long _subscope;
        /// <summary>
        /// Built once by initTableDef when the type is initialized and shared by every instance.
        /// GetTableDefinition and every Columns entry refer to this one object.
        /// </summary>
        [NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        #endregion

        // Table Definition Methods

        #region Methods
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            // Returns the cached definition, so asking for it on many instances never rebuilds the
            // 28 column definitions.
            return _tableDef;
        }
        #endregion // Methods


        // Column definition objects
        #region Definition Class
        public static class Columns
        {

            /// <summary>
            /// Columns is a separate nested type with its own initializer. Reading action's
            /// _tableDef here first runs action's initializer, so each column object is created
            /// against a fully built definition. Each name string here must match the one passed to
            /// ColumnDefinition in initTableDef.
            /// </summary>
            public static readonly IntegerColumn ACTIONNUM = DatabaseColumn.Create<IntegerColumn>("actionnum", _tableDef);
            public static readonly CharColumn ACTIONNAME = DatabaseColumn.Create<CharColumn>("actionname", _tableDef);
            public static readonly CharColumn ACTIONDESC = DatabaseColumn.Create<CharColumn>("actiondesc", _tableDef);
            public static readonly CharColumn ACTIONHELP = DatabaseColumn.Create<CharColumn>("actionhelp", _tableDef);
            public static readonly IntegerColumn ACTIONTYPE = DatabaseColumn.Create<IntegerColumn>("actiontype", _tableDef);
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
            public static readonly IntegerColumn KEYOPERATOR = DatabaseColumn.Create<IntegerColumn>("keyoperator", _tableDef);
            public static readonly CharColumn KEYVALUECHAR = DatabaseColumn.Create<CharColumn>("keyvaluechar", _tableDef);
            public static readonly IntegerColumn KEYWORDNUM = DatabaseColumn.Create<IntegerColumn>("keywordnum", _tableDef);
            public static readonly IntegerColumn LCNUM = DatabaseColumn.Create<IntegerColumn>("lcnum", _tableDef);
            public static readonly IntegerColumn NOTETYPENUM = DatabaseColumn.Create<IntegerColumn>("notetypenum", _tableDef);
            public static readonly IntegerColumn NOTILISTNUM = DatabaseColumn.Create<IntegerColumn>("notilistnum", _tableDef);
            public static readonly IntegerColumn STATENUMFROM = DatabaseColumn.Create<IntegerColumn>("statenumfrom", _tableDef);
            public static readonly IntegerColumn STATENUMTO = DatabaseColumn.Create<IntegerColumn>("statenumto", _tableDef);
            public static readonly IntegerColumn RULENUM = DatabaseColumn.Create<IntegerColumn>("rulenum", _tableDef);
            public static readonly IntegerColumn SCOPE = DatabaseColumn.Create<IntegerColumn>("scope", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly IntegerColumn FORMNUM = DatabaseColumn.Create<IntegerColumn>("formnum", _tableDef);
            public static readonly CharColumn DLLNAME = DatabaseColumn.Create<CharColumn>("dllname", _tableDef);
            public static readonly CharColumn FUNCTIONNAME = DatabaseColumn.Create<CharColumn>("functionname", _tableDef);
            public static readonly IntegerColumn KEYTYPENUM2 = DatabaseColumn.Create<IntegerColumn>("keytypenum2", _tableDef);
            public static readonly IntegerColumn PQUEUENUM = DatabaseColumn.Create<IntegerColumn>("pqueuenum", _tableDef);
            public static readonly IntegerColumn FLAGS2 = DatabaseColumn.Create<IntegerColumn>("flags2", _tableDef);
            public static readonly CharColumn ADDINTYPEID = DatabaseColumn.Create<CharColumn>("addintypeid", _tableDef);
            public static readonly IntegerColumn WFCONTENTTYPE = DatabaseColumn.Create<IntegerColumn>("wfcontenttype", _tableDef);
            public static readonly IntegerColumn CONFIGVERSION = DatabaseColumn.Create<IntegerColumn>("configversion", _tableDef);
            public static readonly IntegerColumn SUBSCOPE = DatabaseColumn.Create<IntegerColumn>("subscope", _tableDef);
            /// <summary>
            /// All lists every column object in the same order as the ColumnDefinition array in
            /// initTableDef and the map action in InitializeColumns. A new column has to be added
            /// to each of these lists in the same position.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
                                                                          {
                                                                            ACTIONNUM
                                                                          , ACTIONNAME
                                                                          , ACTIONDESC
                                                                          , ACTIONHELP
                                                                          , ACTIONTYPE
                                                                          , ITEMTYPENUM
                                                                          , KEYTYPENUM
                                                                          , KEYOPERATOR
                                                                          , KEYVALUECHAR
                                                                          , KEYWORDNUM
                                                                          , LCNUM
                                                                          , NOTETYPENUM
                                                                          , NOTILISTNUM
                                                                          , STATENUMFROM
                                                                          , STATENUMTO
                                                                          , RULENUM
                                                                          , SCOPE
                                                                          , FLAGS
                                                                          , FORMNUM
                                                                          , DLLNAME
                                                                          , FUNCTIONNAME
                                                                          , KEYTYPENUM2
                                                                          , PQUEUENUM
                                                                          , FLAGS2
                                                                          , ADDINTYPEID
                                                                          , WFCONTENTTYPE
                                                                          , CONFIGVERSION
                                                                          , SUBSCOPE
                                                                          });

        }

        /// <summary>
        /// Compile-time copies of the column names, for places where a constant string is needed.
        /// They are not linked to _tableDef, so renaming a column means changing these, the Columns
        /// strings and initTableDef together.
        /// </summary>
        public static class ColumnNames
        {
            public const string ACTIONNUM = "actionnum";
            public const string ACTIONNAME = "actionname";
            public const string ACTIONDESC = "actiondesc";
            public const string ACTIONHELP = "actionhelp";
            public const string ACTIONTYPE = "actiontype";
            public const string ITEMTYPENUM = "itemtypenum";
            public const string KEYTYPENUM = "keytypenum";
            public const string KEYOPERATOR = "keyoperator";
            public const string KEYVALUECHAR = "keyvaluechar";
            public const string KEYWORDNUM = "keywordnum";
            public const string LCNUM = "lcnum";
            public const string NOTETYPENUM = "notetypenum";
            public const string NOTILISTNUM = "notilistnum";
            public const string STATENUMFROM = "statenumfrom";
            public const string STATENUMTO = "statenumto";
            public const string RULENUM = "rulenum";
            public const string SCOPE = "scope";
            public const string FLAGS = "flags";
            public const string FORMNUM = "formnum";
            public const string DLLNAME = "dllname";
            public const string FUNCTIONNAME = "functionname";
            public const string KEYTYPENUM2 = "keytypenum2";
            public const string PQUEUENUM = "pqueuenum";
            public const string FLAGS2 = "flags2";
            public const string ADDINTYPEID = "addintypeid";
            public const string WFCONTENTTYPE = "wfcontenttype";
            public const string CONFIGVERSION = "configversion";
            public const string SUBSCOPE = "subscope";

        }


        #endregion // Definition Class

        #region Properties
        /// <summary>
        /// Every property follows this pattern: the getter returns the backing field, and the
        /// setter passes the field by reference, with the property name, to setFieldIfDifferent
        /// instead of assigning it. Int64 and long are the same type, so no conversion happens
        /// between property and field.
        /// </summary>
        public Int64 actionnum
        {
            get { return _actionnum; }
            set { setFieldIfDifferent(ref _actionnum, value, nameof(actionnum)); }
        }

        /// <summary>
        /// Defined as a CHAR column of length 50 in initTableDef. This setter does not trim or
        /// check the length of the value it is given.
        /// </summary>
        public string actionname
        {
            get { return _actionname; }
            set { setFieldIfDifferent(ref _actionname, value, nameof(actionname)); }
        }

        /// <summary>
        /// Defined as CHAR of length 80, and actionhelp below as CHAR of length 250. Neither setter
        /// checks length.
        /// </summary>
        public string actiondesc
        {
            get { return _actiondesc; }
            set { setFieldIfDifferent(ref _actiondesc, value, nameof(actiondesc)); }
        }

        public string actionhelp
        {
            get { return _actionhelp; }
            set { setFieldIfDifferent(ref _actionhelp, value, nameof(actionhelp)); }
        }

        public Int64 actiontype
        {
            get { return _actiontype; }
            set { setFieldIfDifferent(ref _actiontype, value, nameof(actiontype)); }
        }

        public Int64 itemtypenum
        {
            get { return _itemtypenum; }
            set { setFieldIfDifferent(ref _itemtypenum, value, nameof(itemtypenum)); }
        }

        public Int64 keytypenum
        {
            get { return _keytypenum; }
            set { setFieldIfDifferent(ref _keytypenum, value, nameof(keytypenum)); }
        }

        public Int64 keyoperator
        {
            get { return _keyoperator; }
            set { setFieldIfDifferent(ref _keyoperator, value, nameof(keyoperator)); }
        }

        /// <summary>
        /// Defined as CHAR of length 250 in initTableDef, the same length as actionhelp.
        /// </summary>
        public string keyvaluechar
        {
            get { return _keyvaluechar; }
            set { setFieldIfDifferent(ref _keyvaluechar, value, nameof(keyvaluechar)); }
        }

        public Int64 keywordnum
        {
            get { return _keywordnum; }
            set { setFieldIfDifferent(ref _keywordnum, value, nameof(keywordnum)); }
        }

        public Int64 lcnum
        {
            get { return _lcnum; }
            set { setFieldIfDifferent(ref _lcnum, value, nameof(lcnum)); }
        }

        public Int64 notetypenum
        {
            get { return _notetypenum; }
            set { setFieldIfDifferent(ref _notetypenum, value, nameof(notetypenum)); }
        }

        public Int64 notilistnum
        {
            get { return _notilistnum; }
            set { setFieldIfDifferent(ref _notilistnum, value, nameof(notilistnum)); }
        }

        public Int64 statenumfrom
        {
            get { return _statenumfrom; }
            set { setFieldIfDifferent(ref _statenumfrom, value, nameof(statenumfrom)); }
        }

        public Int64 statenumto
        {
            get { return _statenumto; }
            set { setFieldIfDifferent(ref _statenumto, value, nameof(statenumto)); }
        }

        public Int64 rulenum
        {
            get { return _rulenum; }
            set { setFieldIfDifferent(ref _rulenum, value, nameof(rulenum)); }
        }

        public Int64 scope
        {
            get { return _scope; }
            set { setFieldIfDifferent(ref _scope, value, nameof(scope)); }
        }

        public Int64 flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, nameof(flags)); }
        }

        public Int64 formnum
        {
            get { return _formnum; }
            set { setFieldIfDifferent(ref _formnum, value, nameof(formnum)); }
        }

        /// <summary>
        /// dllname and functionname are both CHAR columns of length 30 in initTableDef.
        /// </summary>
        public string dllname
        {
            get { return _dllname; }
            set { setFieldIfDifferent(ref _dllname, value, nameof(dllname)); }
        }

        public string functionname
        {
            get { return _functionname; }
            set { setFieldIfDifferent(ref _functionname, value, nameof(functionname)); }
        }

        /// <summary>
        /// A second integer key-type column with its own field and column object. It is separate
        /// from keytypenum, and the two must not be swapped in the mapping.
        /// </summary>
        public Int64 keytypenum2
        {
            get { return _keytypenum2; }
            set { setFieldIfDifferent(ref _keytypenum2, value, nameof(keytypenum2)); }
        }

        public Int64 pqueuenum
        {
            get { return _pqueuenum; }
            set { setFieldIfDifferent(ref _pqueuenum, value, nameof(pqueuenum)); }
        }

        public Int64 flags2
        {
            get { return _flags2; }
            set { setFieldIfDifferent(ref _flags2, value, nameof(flags2)); }
        }

        /// <summary>
        /// Defined as CHAR of length 40 in initTableDef, the only text column with that length.
        /// </summary>
        public string addintypeid
        {
            get { return _addintypeid; }
            set { setFieldIfDifferent(ref _addintypeid, value, nameof(addintypeid)); }
        }

        public Int64 wfcontenttype
        {
            get { return _wfcontenttype; }
            set { setFieldIfDifferent(ref _wfcontenttype, value, nameof(wfcontenttype)); }
        }

        public Int64 configversion
        {
            get { return _configversion; }
            set { setFieldIfDifferent(ref _configversion, value, nameof(configversion)); }
        }

        public Int64 subscope
        {
            get { return _subscope; }
            set { setFieldIfDifferent(ref _subscope, value, nameof(subscope)); }
        }

        /// <summary>
        /// Holds the table name, filled on the first read of TableName and reused after that.
        /// </summary>
        private static string _tableName;

        public static string TableName
        {
            get
            {
                // typeof(action).Name yields "action", the same string given as the table name in
                // initTableDef. The two agree only while the class and the table keep the same
                // name.
                if (_tableName == null)
                    _tableName = typeof(action).Name;
                return _tableName;
            }
        }

        /// <summary>
        /// Receives a builder from the base class. The lambda is handed to SetMapAction rather than
        /// run in this method. It takes each field by ref, so the mapper works on the field itself
        /// and not on a copy.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                // Each line pairs a field with the Columns object of the same name. If two
                // pairings of the same type were crossed, for example _keytypenum with
                // KEYTYPENUM2, values would move between columns without a compile error.
                objectMapper.MapColumn(ref _actionnum, Columns.ACTIONNUM);
                objectMapper.MapColumn(ref _actionname, Columns.ACTIONNAME);
                objectMapper.MapColumn(ref _actiondesc, Columns.ACTIONDESC);
                objectMapper.MapColumn(ref _actionhelp, Columns.ACTIONHELP);
                objectMapper.MapColumn(ref _actiontype, Columns.ACTIONTYPE);
                objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
                objectMapper.MapColumn(ref _keyoperator, Columns.KEYOPERATOR);
                objectMapper.MapColumn(ref _keyvaluechar, Columns.KEYVALUECHAR);
                objectMapper.MapColumn(ref _keywordnum, Columns.KEYWORDNUM);
                objectMapper.MapColumn(ref _lcnum, Columns.LCNUM);
                objectMapper.MapColumn(ref _notetypenum, Columns.NOTETYPENUM);
                objectMapper.MapColumn(ref _notilistnum, Columns.NOTILISTNUM);
                objectMapper.MapColumn(ref _statenumfrom, Columns.STATENUMFROM);
                objectMapper.MapColumn(ref _statenumto, Columns.STATENUMTO);
                objectMapper.MapColumn(ref _rulenum, Columns.RULENUM);
                objectMapper.MapColumn(ref _scope, Columns.SCOPE);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _formnum, Columns.FORMNUM);
                objectMapper.MapColumn(ref _dllname, Columns.DLLNAME);
                objectMapper.MapColumn(ref _functionname, Columns.FUNCTIONNAME);
                objectMapper.MapColumn(ref _keytypenum2, Columns.KEYTYPENUM2);
                objectMapper.MapColumn(ref _pqueuenum, Columns.PQUEUENUM);
                objectMapper.MapColumn(ref _flags2, Columns.FLAGS2);
                objectMapper.MapColumn(ref _addintypeid, Columns.ADDINTYPEID);
                objectMapper.MapColumn(ref _wfcontenttype, Columns.WFCONTENTTYPE);
                objectMapper.MapColumn(ref _configversion, Columns.CONFIGVERSION);
                objectMapper.MapColumn(ref _subscope, Columns.SUBSCOPE);
            });
        }

        /// <summary>
        /// Changes only the key, and only while it is 0. Once a key is set, calling this again does
        /// nothing, so one object never draws two keys from the sequence. dataSourceName picks the
        /// data source whose sequence supplies the key.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (actionnum == 0)
            {
                // The key comes from the legacy key sequence for action numbers in the named data
                // source, not from a database identity, which matches IsIdentity being false on
                // the key column.
                // This is assigned through the property, not the field, so the new key is recorded
                // as a change and is written with the row.
                actionnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ActionNum);
            }
        }

        /// <summary>
        /// Always returns false, so this type reports the standard key generation path and relies
        /// on SetMaxnumKey for its key.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Builds the 28 column definitions in table order, one index on actionnum, and the table
        /// definition. It runs once, from the initializer of _tableDef. Property holds the name of
        /// the backing field, with its leading underscore, and not the public property name.
        /// </summary>
        internal static TableDefinition initTableDef()
        {

            // INTEGER columns get no length argument; only the CHAR columns pass one.
            ColumnDefinition col0 = new ColumnDefinition("actionnum", DataType.INTEGER);
            col0.Property = "_actionnum";
            col0.IsPrimary = true;
            col0.IsIdentity = false;
            // The key column is the only one here with a MaxNumKey other than 0; every other
            // column sets 0.
            col0.MaxNumKey = 35;
            // Convert.ToInt64 turns the int literal into the long length argument. The CHAR
            // lengths in this table, in column order, are 50, 80, 250, 250, 30, 30 and 40.
            ColumnDefinition col1 = new ColumnDefinition("actionname", DataType.CHAR, Convert.ToInt64(50));
            col1.Property = "_actionname";
            col1.IsPrimary = false;
            col1.IsIdentity = false;
            col1.MaxNumKey = 0;
            ColumnDefinition col2 = new ColumnDefinition("actiondesc", DataType.CHAR, Convert.ToInt64(80));
            col2.Property = "_actiondesc";
            col2.IsPrimary = false;
            col2.IsIdentity = false;
            col2.MaxNumKey = 0;
            ColumnDefinition col3 = new ColumnDefinition("actionhelp", DataType.CHAR, Convert.ToInt64(250));
            col3.Property = "_actionhelp";
            col3.IsPrimary = false;
            col3.IsIdentity = false;
            col3.MaxNumKey = 0;
            ColumnDefinition col4 = new ColumnDefinition("actiontype", DataType.INTEGER);
            col4.Property = "_actiontype";
            col4.IsPrimary = false;
            col4.IsIdentity = false;
            col4.MaxNumKey = 0;
            ColumnDefinition col5 = new ColumnDefinition("itemtypenum", DataType.INTEGER);
            col5.Property = "_itemtypenum";
            col5.IsPrimary = false;
            col5.IsIdentity = false;
            col5.MaxNumKey = 0;
            ColumnDefinition col6 = new ColumnDefinition("keytypenum", DataType.INTEGER);
            col6.Property = "_keytypenum";
            col6.IsPrimary = false;
            col6.IsIdentity = false;
            col6.MaxNumKey = 0;
            ColumnDefinition col7 = new ColumnDefinition("keyoperator", DataType.INTEGER);
            col7.Property = "_keyoperator";
            col7.IsPrimary = false;
            col7.IsIdentity = false;
            col7.MaxNumKey = 0;
            ColumnDefinition col8 = new ColumnDefinition("keyvaluechar", DataType.CHAR, Convert.ToInt64(250));
            col8.Property = "_keyvaluechar";
            col8.IsPrimary = false;
            col8.IsIdentity = false;
            col8.MaxNumKey = 0;
            ColumnDefinition col9 = new ColumnDefinition("keywordnum", DataType.INTEGER);
            col9.Property = "_keywordnum";
            col9.IsPrimary = false;
            col9.IsIdentity = false;
            col9.MaxNumKey = 0;
            ColumnDefinition col10 = new ColumnDefinition("lcnum", DataType.INTEGER);
            col10.Property = "_lcnum";
            col10.IsPrimary = false;
            col10.IsIdentity = false;
            col10.MaxNumKey = 0;
            ColumnDefinition col11 = new ColumnDefinition("notetypenum", DataType.INTEGER);
            col11.Property = "_notetypenum";
            col11.IsPrimary = false;
            col11.IsIdentity = false;
            col11.MaxNumKey = 0;
            ColumnDefinition col12 = new ColumnDefinition("notilistnum", DataType.INTEGER);
            col12.Property = "_notilistnum";
            col12.IsPrimary = false;
            col12.IsIdentity = false;
            col12.MaxNumKey = 0;
            ColumnDefinition col13 = new ColumnDefinition("statenumfrom", DataType.INTEGER);
            col13.Property = "_statenumfrom";
            col13.IsPrimary = false;
            col13.IsIdentity = false;
            col13.MaxNumKey = 0;
            ColumnDefinition col14 = new ColumnDefinition("statenumto", DataType.INTEGER);
            col14.Property = "_statenumto";
            col14.IsPrimary = false;
            col14.IsIdentity = false;
            col14.MaxNumKey = 0;
            ColumnDefinition col15 = new ColumnDefinition("rulenum", DataType.INTEGER);
            col15.Property = "_rulenum";
            col15.IsPrimary = false;
            col15.IsIdentity = false;
            col15.MaxNumKey = 0;
            ColumnDefinition col16 = new ColumnDefinition("scope", DataType.INTEGER);
            col16.Property = "_scope";
            col16.IsPrimary = false;
            col16.IsIdentity = false;
            col16.MaxNumKey = 0;
            ColumnDefinition col17 = new ColumnDefinition("flags", DataType.INTEGER);
            col17.Property = "_flags";
            col17.IsPrimary = false;
            col17.IsIdentity = false;
            col17.MaxNumKey = 0;
            ColumnDefinition col18 = new ColumnDefinition("formnum", DataType.INTEGER);
            col18.Property = "_formnum";
            col18.IsPrimary = false;
            col18.IsIdentity = false;
            col18.MaxNumKey = 0;
            ColumnDefinition col19 = new ColumnDefinition("dllname", DataType.CHAR, Convert.ToInt64(30));
            col19.Property = "_dllname";
            col19.IsPrimary = false;
            col19.IsIdentity = false;
            col19.MaxNumKey = 0;
            ColumnDefinition col20 = new ColumnDefinition("functionname", DataType.CHAR, Convert.ToInt64(30));
            col20.Property = "_functionname";
            col20.IsPrimary = false;
            col20.IsIdentity = false;
            col20.MaxNumKey = 0;
            ColumnDefinition col21 = new ColumnDefinition("keytypenum2", DataType.INTEGER);
            col21.Property = "_keytypenum2";
            col21.IsPrimary = false;
            col21.IsIdentity = false;
            col21.MaxNumKey = 0;
            ColumnDefinition col22 = new ColumnDefinition("pqueuenum", DataType.INTEGER);
            col22.Property = "_pqueuenum";
            col22.IsPrimary = false;
            col22.IsIdentity = false;
            col22.MaxNumKey = 0;
            ColumnDefinition col23 = new ColumnDefinition("flags2", DataType.INTEGER);
            col23.Property = "_flags2";
            col23.IsPrimary = false;
            col23.IsIdentity = false;
            col23.MaxNumKey = 0;
            ColumnDefinition col24 = new ColumnDefinition("addintypeid", DataType.CHAR, Convert.ToInt64(40));
            col24.Property = "_addintypeid";
            col24.IsPrimary = false;
            col24.IsIdentity = false;
            col24.MaxNumKey = 0;
            ColumnDefinition col25 = new ColumnDefinition("wfcontenttype", DataType.INTEGER);
            col25.Property = "_wfcontenttype";
            col25.IsPrimary = false;
            col25.IsIdentity = false;
            col25.MaxNumKey = 0;
            ColumnDefinition col26 = new ColumnDefinition("configversion", DataType.INTEGER);
            col26.Property = "_configversion";
            col26.IsPrimary = false;
            col26.IsIdentity = false;
            col26.MaxNumKey = 0;
            ColumnDefinition col27 = new ColumnDefinition("subscope", DataType.INTEGER);
            col27.Property = "_subscope";
            col27.IsPrimary = false;
            col27.IsIdentity = false;
            col27.MaxNumKey = 0;

            // Index action1 covers actionnum alone and is placed in DbSpace.DATA, the same space
            // as the table.
            IndexDefinition index0 = new IndexDefinition("action1", new ColumnDefinition[] { col0 }, DbSpace.DATA);
            // Marked unique, so no two rows may share an actionnum, in line with IsPrimary on the
            // same column.
            index0.IsUnique = true;
            // The order of this column array must match Columns.All and the map action.
            // typeof(action) ties the definition back to this class, and the single index is
            // passed in its own array.
            return new TableDefinition("action", new ColumnDefinition[] { col0, col1, col2, col3,
                col4, col5, col6, col7, col8, col9, col10, col11, col12, col13, col14, col15, col16, col17, col18,
                col19, col20, col21, col22, col23, col24, col25, col26, col27 },
                new IndexDefinition[] { index0 }, DbSpace.DATA, typeof(action), "dranerel");
        }
        #endregion // Properties

    } // End action CLASS
}
