/*
 * Maps rows of the wfdocgenxkeywordconfig table, kept in the Control space. Each row holds a
 * wfitemgennum value, flags, a keytypenum and three 255-character strings for a constant, a range
 * start and a range end. No column is primary, and the only index, on wfitemgennum, is not unique,
 * so any number of rows may share one wfitemgennum value. Nothing in the class assigns a key,
 * because SetMaxnumKey is empty and every MaxNumKey is 0. The static TableDefinition, the Columns
 * helpers, the setters that go through setFieldIfDifferent and the by-reference map delegate
 * follow the other table classes.
 */
using System;
using Meldanix.Data;
using Meldanix.Types;

namespace FenteLor
{
    ///<summary>
    ///<para> Default values for the wfdocgenxkeywordconfig database object may be found in the FenteLor.Common.Default class. </para>
    ///</summary>
    [Serializable]
    public sealed class wfdocgenxkeywordconfig: DataObject
    {
        /// <summary>
        /// Shares its column name with wfdocgenerator's generated key, but nothing in this class
        /// links or checks the two. A value left at 0 stays 0, since SetMaxnumKey does not replace
        /// it.
        /// </summary>
        private long                           _wfitemgennum               ;
        private long                           _flags                      ;
        private long                           _keytypenum                 ;
        /// <summary>
        /// The three strings start from the shared default string rather than null. Each column is
        /// limited to 255 characters by initTableDef.
        /// </summary>
        private string                         _genkeyconstant             = Common.Default.ONBASE_DEFAULT_STRING;
        private string                         _genkeyrangestart           = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// The start and end of the range are stored as separate text values. The setters do not
        /// compare them, so an end that sorts before its start is accepted here.
        /// </summary>
        private string                         _genkeyrangeend             = Common.Default.ONBASE_DEFAULT_STRING;
        private static string                  _tableName                  ;
        [NonSerialized]
        private static TableDefinition         _tableDef                   =   initTableDef();
        protected internal override TableDefinition GetTableDefinition() { return _tableDef; }
        public static class Columns
        {
            public static readonly IntegerColumn WFITEMGENNUM = DatabaseColumn.Create<IntegerColumn>("wfitemgennum",_tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags",_tableDef);
            public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum",_tableDef);
            /// <summary>
            /// All three text columns use CharColumn because initTableDef declares them as
            /// DataType.Char.
            /// </summary>
            public static readonly CharColumn GENKEYCONSTANT = DatabaseColumn.Create<CharColumn>("genkeyconstant",_tableDef);
            public static readonly CharColumn GENKEYRANGESTART = DatabaseColumn.Create<CharColumn>("genkeyrangestart",_tableDef);
            public static readonly CharColumn GENKEYRANGEEND = DatabaseColumn.Create<CharColumn>("genkeyrangeend",_tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{WFITEMGENNUM, FLAGS, KEYTYPENUM, GENKEYCONSTANT, GENKEYRANGESTART, GENKEYRANGEEND});
        }
        public static class ColumnNames
        {
            /// <summary>
            /// These constants must stay equal to the names used in Columns and initTableDef, since
            /// columns are resolved by name.
            /// </summary>
            public const string WFITEMGENNUM = "wfitemgennum";
            public const string FLAGS = "flags";
            public const string KEYTYPENUM = "keytypenum";
            public const string GENKEYCONSTANT = "genkeyconstant";
            public const string GENKEYRANGESTART = "genkeyrangestart";
            public const string GENKEYRANGEEND = "genkeyrangeend";
        }
        public long wfitemgennum
        {
            get { return _wfitemgennum; }
            set { setFieldIfDifferent(ref _wfitemgennum, value, "wfitemgennum" ); }
        }
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags" ); }
        }
        public long keytypenum
        {
            get { return _keytypenum; }
            set { setFieldIfDifferent(ref _keytypenum, value, "keytypenum" ); }
        }
        public string genkeyconstant
        {
            get { return _genkeyconstant; }
            set { setFieldIfDifferent(ref _genkeyconstant, value, "genkeyconstant" ); }
        }
        public string genkeyrangestart
        {
            get { return _genkeyrangestart; }
            set { setFieldIfDifferent(ref _genkeyrangestart, value, "genkeyrangestart" ); }
        }
        public string genkeyrangeend
        {
            get { return _genkeyrangeend; }
            set { setFieldIfDifferent(ref _genkeyrangeend, value, "genkeyrangeend" ); }
        }
        /// <summary> Convenience helper for referring to the table’s name in string format. </summary>
        public static string TableName
        {
            get {
                // Caches typeof(wfdocgenxkeywordconfig).Name, which equals the table name
                // "wfdocgenxkeywordconfig" in initTableDef.
                if (_tableName == null)
                {
                    _tableName = typeof(wfdocgenxkeywordconfig).Name;
                }
                return _tableName;
            }
        }
        
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
            {
                // Fields are bound by ref in definition order, so values loaded through the mapper
                // skip the property setters.
                objectMapper.MapColumn(ref this._wfitemgennum, Columns.WFITEMGENNUM);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
                objectMapper.MapColumn(ref this._keytypenum, Columns.KEYTYPENUM);
                objectMapper.MapColumn(ref this._genkeyconstant, Columns.GENKEYCONSTANT);
                objectMapper.MapColumn(ref this._genkeyrangestart, Columns.GENKEYRANGESTART);
                objectMapper.MapColumn(ref this._genkeyrangeend, Columns.GENKEYRANGEEND);
            });
        }

        /// <summary>
        /// This method is empty because no column is counter-keyed. The caller must set
        /// wfitemgennum, or it stays at the initial 0.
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
            var wfitemgennumDef = new ColumnDefinition("wfitemgennum", DataType.Integer);
            wfitemgennumDef.Property = "_wfitemgennum";
            // wfitemgennum is not primary here, unlike the column of the same name in
            // wfdocgenerator.
            wfitemgennumDef.IsPrimary = false;
            wfitemgennumDef.IsIdentity = false;
            wfitemgennumDef.MaxNumKey = 0;
            var flagsDef = new ColumnDefinition("flags", DataType.Integer);
            flagsDef.Property = "_flags";
            flagsDef.IsPrimary = false;
            flagsDef.IsIdentity = false;
            flagsDef.MaxNumKey = 0;
            var keytypenumDef = new ColumnDefinition("keytypenum", DataType.Integer);
            keytypenumDef.Property = "_keytypenum";
            keytypenumDef.IsPrimary = false;
            keytypenumDef.IsIdentity = false;
            keytypenumDef.MaxNumKey = 0;
            // The third argument gives the length of 255, the same limit used for the range
            // columns below.
            var genkeyconstantDef = new ColumnDefinition("genkeyconstant", DataType.Char, 255);
            genkeyconstantDef.Property = "_genkeyconstant";
            genkeyconstantDef.IsPrimary = false;
            genkeyconstantDef.IsIdentity = false;
            genkeyconstantDef.MaxNumKey = 0;
            var genkeyrangestartDef = new ColumnDefinition("genkeyrangestart", DataType.Char, 255);
            genkeyrangestartDef.Property = "_genkeyrangestart";
            genkeyrangestartDef.IsPrimary = false;
            genkeyrangestartDef.IsIdentity = false;
            genkeyrangestartDef.MaxNumKey = 0;
            var genkeyrangeendDef = new ColumnDefinition("genkeyrangeend", DataType.Char, 255);
            genkeyrangeendDef.Property = "_genkeyrangeend";
            genkeyrangeendDef.IsPrimary = false;
            genkeyrangeendDef.IsIdentity = false;
            genkeyrangeendDef.MaxNumKey = 0;
            // The single wfdocgenxkeywordconfig1 index is not unique. Rows with wfitemgennum 12
            // and keytypenum 1, 2 and 3 all fit, and so do two rows that both have (12, 1), since
            // no column or index enforces uniqueness.
            return new TableDefinition("wfdocgenxkeywordconfig", new ColumnDefinition[]{wfitemgennumDef,flagsDef,keytypenumDef,genkeyconstantDef,genkeyrangestartDef,genkeyrangeendDef}, new IndexDefinition[]{
                            new IndexDefinition("wfdocgenxkeywordconfig1", new ColumnDefinition[] {wfitemgennumDef}, DbSpace.Control)}, DbSpace.Control, typeof(wfdocgenxkeywordconfig), "dranerel");
        }
    }
}
