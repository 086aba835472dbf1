/*
 * Maps rows of the wfdocgenerator table, kept in the Control space, to objects holding a numeric
 * key, a name, flags, an item type number, a state number, a count and a long content string. It
 * is the only class here whose SetMaxnumKey does work: while the key is still 0, it draws a value
 * from a legacy counter through KeyGenerator and assigns it through the property. The key column
 * is primary, uniquely indexed and the only column with a nonzero MaxNumKey, and a second,
 * non-unique index covers the name. The static TableDefinition, the Columns helpers and the
 * field-binding map delegate follow the same pattern as the other table classes.
 */
using System;
using Meldanix.Data;
using Meldanix.Types;

namespace FenteLor
{
    ///<summary>
    ///<para> Default values for the wfdocgenerator database object may be found in the FenteLor.Common.Default class. </para>
    ///</summary>
    [Serializable]
    public sealed class wfdocgenerator: DataObject
    {
        /// <summary>
        /// Stays 0 until SetMaxnumKey or a caller assigns it. SetMaxnumKey treats 0 as "no key
        /// yet".
        /// </summary>
        private long                           _wfitemgennum               ;
        private string                         _docgeneratorname           = Common.Default.ONBASE_DEFAULT_STRING;
        private long                           _flags                      ;
        private long                           _itemtypenum                ;
        private long                           _statenum                   ;
        private long                           _generatecount              ;
        /// <summary>
        /// Holds text of up to 64000 characters according to initTableDef. It starts from the
        /// shared default string rather than null.
        /// </summary>
        private string                         _generatecontent            = Common.Default.ONBASE_DEFAULT_STRING;
        private static string                  _tableName                  ;
        [NonSerialized]
        private static TableDefinition         _tableDef                   =   initTableDef();
        protected internal override TableDefinition GetTableDefinition() { return _tableDef; }
        public static class Columns
        {
            public static readonly IntegerColumn WFITEMGENNUM = DatabaseColumn.Create<IntegerColumn>("wfitemgennum",_tableDef);
            public static readonly CharColumn DOCGENERATORNAME = DatabaseColumn.Create<CharColumn>("docgeneratorname",_tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags",_tableDef);
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum",_tableDef);
            public static readonly IntegerColumn STATENUM = DatabaseColumn.Create<IntegerColumn>("statenum",_tableDef);
            public static readonly IntegerColumn GENERATECOUNT = DatabaseColumn.Create<IntegerColumn>("generatecount",_tableDef);
            /// <summary>
            /// DataType.String columns use VarcharColumn and DataType.Char columns use CharColumn,
            /// so a column class here must follow its type in initTableDef.
            /// </summary>
            public static readonly VarcharColumn GENERATECONTENT = DatabaseColumn.Create<VarcharColumn>("generatecontent",_tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{WFITEMGENNUM, DOCGENERATORNAME, FLAGS, ITEMTYPENUM, STATENUM, GENERATECOUNT, GENERATECONTENT});
        }
        public static class ColumnNames
        {
            /// <summary>
            /// These constants must stay equal to the names in Columns and initTableDef, because
            /// the column lookups go by name.
            /// </summary>
            public const string WFITEMGENNUM = "wfitemgennum";
            public const string DOCGENERATORNAME = "docgeneratorname";
            public const string FLAGS = "flags";
            public const string ITEMTYPENUM = "itemtypenum";
            public const string STATENUM = "statenum";
            public const string GENERATECOUNT = "generatecount";
            public const string GENERATECONTENT = "generatecontent";
        }
        public long wfitemgennum
        {
            get { return _wfitemgennum; }
            set { setFieldIfDifferent(ref _wfitemgennum, value, "wfitemgennum" ); }
        }
        public string docgeneratorname
        {
            get { return _docgeneratorname; }
            set { setFieldIfDifferent(ref _docgeneratorname, value, "docgeneratorname" ); }
        }
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags" ); }
        }
        public long itemtypenum
        {
            get { return _itemtypenum; }
            set { setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum" ); }
        }
        public long statenum
        {
            get { return _statenum; }
            set { setFieldIfDifferent(ref _statenum, value, "statenum" ); }
        }
        public long generatecount
        {
            get { return _generatecount; }
            set { setFieldIfDifferent(ref _generatecount, value, "generatecount" ); }
        }
        public string generatecontent
        {
            get { return _generatecontent; }
            set { setFieldIfDifferent(ref _generatecontent, value, "generatecontent" ); }
        }
        /// <summary> Convenience helper for referring to the table’s name in string format. </summary>
        public static string TableName
        {
            get {
                // Caches the type name "wfdocgenerator", which equals the table name given in
                // initTableDef. Renaming the class would break that match.
                if (_tableName == null)
                {
                    _tableName = typeof(wfdocgenerator).Name;
                }
                return _tableName;
            }
        }
        
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
            {
                // The key field is bound by ref like the others, so a key loaded from a row skips
                // setFieldIfDifferent. That key is nonzero, so SetMaxnumKey leaves it alone.
                objectMapper.MapColumn(ref this._wfitemgennum, Columns.WFITEMGENNUM);
                objectMapper.MapColumn(ref this._docgeneratorname, Columns.DOCGENERATORNAME);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
                objectMapper.MapColumn(ref this._itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref this._statenum, Columns.STATENUM);
                objectMapper.MapColumn(ref this._generatecount, Columns.GENERATECOUNT);
                objectMapper.MapColumn(ref this._generatecontent, Columns.GENERATECONTENT);
            });
        }

        /// <summary>
        /// Takes the data source name that selects which legacy counter the key is drawn from.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only a zero key is replaced. A caller that already set 42 keeps 42, and calling this
            // again after a key was drawn takes no second value from the counter. Because 0 means
            // unset, this method never leaves 0 in place as a real key.
            if (wfitemgennum == default(long))
            {
                // Each call takes a key from the WFItemGenNum legacy counter for the given data
                // source, so skipping this step would leave the row with key 0.
                // Going through the property marks the field as changed, so the new key is saved.
                wfitemgennum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.WFItemGenNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
        
        internal static TableDefinition initTableDef()
        {
            var wfitemgennumDef = new ColumnDefinition("wfitemgennum", DataType.Integer);
            wfitemgennumDef.Property = "_wfitemgennum";
            // This is the table's only primary column, and it is also the one SetMaxnumKey fills.
            wfitemgennumDef.IsPrimary = true;
            wfitemgennumDef.IsIdentity = false;
            // This is the only column in the table with a nonzero MaxNumKey, matching the key that
            // SetMaxnumKey draws from the counter.
            wfitemgennumDef.MaxNumKey = 788;
            // The name is limited to 255 characters and is indexed by wfdocgenerator2, which is
            // not unique, so two rows may share one name.
            var docgeneratornameDef = new ColumnDefinition("docgeneratorname", DataType.Char, 255);
            docgeneratornameDef.Property = "_docgeneratorname";
            docgeneratornameDef.IsPrimary = false;
            docgeneratornameDef.IsIdentity = false;
            docgeneratornameDef.MaxNumKey = 0;
            var flagsDef = new ColumnDefinition("flags", DataType.Integer);
            flagsDef.Property = "_flags";
            flagsDef.IsPrimary = false;
            flagsDef.IsIdentity = false;
            flagsDef.MaxNumKey = 0;
            var itemtypenumDef = new ColumnDefinition("itemtypenum", DataType.Integer);
            itemtypenumDef.Property = "_itemtypenum";
            itemtypenumDef.IsPrimary = false;
            itemtypenumDef.IsIdentity = false;
            itemtypenumDef.MaxNumKey = 0;
            var statenumDef = new ColumnDefinition("statenum", DataType.Integer);
            statenumDef.Property = "_statenum";
            statenumDef.IsPrimary = false;
            statenumDef.IsIdentity = false;
            statenumDef.MaxNumKey = 0;
            var generatecountDef = new ColumnDefinition("generatecount", DataType.Integer);
            generatecountDef.Property = "_generatecount";
            generatecountDef.IsPrimary = false;
            generatecountDef.IsIdentity = false;
            generatecountDef.MaxNumKey = 0;
            var generatecontentDef = new ColumnDefinition("generatecontent", DataType.String, 64000);
            generatecontentDef.Property = "_generatecontent";
            generatecontentDef.IsPrimary = false;
            generatecontentDef.IsIdentity = false;
            generatecontentDef.MaxNumKey = 0;
            // wfdocgenerator1 repeats the primary column as a unique index. wfdocgenerator2 has no
            // IsUnique setting, so two rows named the same both fit, while two rows with key 42 do
            // not.
            return new TableDefinition("wfdocgenerator", new ColumnDefinition[]{wfitemgennumDef,docgeneratornameDef,flagsDef,itemtypenumDef,statenumDef,generatecountDef,generatecontentDef}, new IndexDefinition[]{
                            new IndexDefinition("wfdocgenerator1", new ColumnDefinition[] {wfitemgennumDef}, DbSpace.Control){IsUnique = true},
                            new IndexDefinition("wfdocgenerator2", new ColumnDefinition[] {docgeneratornameDef}, DbSpace.Control)}, DbSpace.Control, typeof(wfdocgenerator), "dranerel");
        }
    }
}
