/*
 * Maps one row of the notetype table onto a serializable DataObject, with one backing field per
 * column. A single static TableDefinition, built by initTableDef when the type is first used,
 * supplies the schema. GetTableDefinition hands that schema to the base class, the nested Columns
 * class builds typed column handles against it, and InitializeColumns binds each backing field to
 * its handle through the builder's map action. Property setters pass each write through
 * setFieldIfDifferent with the column name. SetMaxnumKey fills the primary key from the legacy key
 * generator only while that key is still zero.
 */
using System;
using Meldanix.Data;

/// <summary>
/// Hyperdata persistence object for table notetype
/// </summary>
namespace FenteLor
{
    [Serializable]
    public sealed class notetype : DataObject
    {
        #region members
        /// <summary>
        /// String columns start at the shared Common.Default.ONBASE_DEFAULT_STRING value rather
        /// than null, and numeric columns start at zero. A notetype that no caller has given a key
        /// therefore reaches SetMaxnumKey with notetypenum equal to 0.
        /// </summary>
        private string _notetypename = Common.Default.ONBASE_DEFAULT_STRING;
        private string _autonamestring = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Every numeric column is declared Int32 in initTableDef but held here as long. The
        /// schema's 32-bit definition, not this field type, describes the range the column is
        /// defined to store.
        /// </summary>
        private long _notetypenum = default(long);
        private long _bitmapnum = default(long);
        private long _iconnum = default(long);
        private long _notecolor = default(long);
        private long _notedisplayflag = default(long);
        private long _noteflavor = default(long);
        private string _defaultnotetext = Common.Default.ONBASE_DEFAULT_STRING;
        private long _sanntype = default(long);
        private long _fontnum = default(long);
        private long _linewidth = default(long);
        private long _linestyle = default(long);
        private long _switchnotetypenum = default(long);
        private long _createshortcutkey = default(long);

        /// <summary>
        /// The static initializer builds this once, when notetype is first touched. The Columns
        /// class reads it by name, and any read from the nested class first runs notetype's static
        /// initializer, so the handles see the built definition.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        #endregion

        #region Table Definition

        //returns the TableDefinition for this table
        protected internal override TableDefinition GetTableDefinition()
        {
            // Returns the one shared instance, so every notetype object reports the same schema
            // object; nothing here builds a per-instance copy.
            return _tableDef;
        }

        #endregion

        #region Constructor(s)
        /// <summary>
        /// Leaves every field at its declared default, so a new object has notetypenum 0 until a
        /// caller sets it or SetMaxnumKey runs.
        /// </summary>
        public notetype() : base()
        {
        }
        #endregion

        #region accessors

        /// <summary>
        /// Primary key, backed by the only column marked IsPrimary and by the unique notetype1
        /// index. The value 0 is the case that SetMaxnumKey fills in.
        /// </summary>
        public long notetypenum
        {
            get { return _notetypenum; }
            // Writes go through the base class with the column name instead of straight to the
            // field. This name is the same string used for the column in ColumnNames, Columns and
            // initTableDef, so keep all four identical when renaming a column.
            set { base.setFieldIfDifferent(ref _notetypenum, value, "notetypenum"); }
        }

        public string notetypename
        {
            get { return _notetypename; }
            // Defined as a Char column of length 50 in initTableDef; this setter neither trims nor
            // checks length.
            set { base.setFieldIfDifferent(ref _notetypename, value, "notetypename"); }
        }

        public string autonamestring
        {
            get { return _autonamestring; }
            // Defined as a Char column of length 150 in initTableDef; no length check happens
            // here.
            set { base.setFieldIfDifferent(ref _autonamestring, value, "autonamestring"); }
        }

        public long bitmapnum
        {
            get { return _bitmapnum; }
            set { base.setFieldIfDifferent(ref _bitmapnum, value, "bitmapnum"); }
        }

        public long iconnum
        {
            get { return _iconnum; }
            set { base.setFieldIfDifferent(ref _iconnum, value, "iconnum"); }
        }

        public long notecolor
        {
            get { return _notecolor; }
            set { base.setFieldIfDifferent(ref _notecolor, value, "notecolor"); }
        }

        public long notedisplayflag
        {
            get { return _notedisplayflag; }
            set { base.setFieldIfDifferent(ref _notedisplayflag, value, "notedisplayflag"); }
        }

        public long noteflavor
        {
            get { return _noteflavor; }
            set { base.setFieldIfDifferent(ref _noteflavor, value, "noteflavor"); }
        }

        public string defaultnotetext
        {
            get { return _defaultnotetext; }
            // Defined as a Char column of length 250 in initTableDef; no length check happens
            // here.
            set { base.setFieldIfDifferent(ref _defaultnotetext, value, "defaultnotetext"); }
        }

        public long sanntype
        {
            get { return _sanntype; }
            set { base.setFieldIfDifferent(ref _sanntype, value, "sanntype"); }
        }

        public long fontnum
        {
            get { return _fontnum; }
            set { base.setFieldIfDifferent(ref _fontnum, value, "fontnum"); }
        }

        public long linewidth
        {
            get { return _linewidth; }
            set { base.setFieldIfDifferent(ref _linewidth, value, "linewidth"); }
        }

        public long linestyle
        {
            get { return _linestyle; }
            set { base.setFieldIfDifferent(ref _linestyle, value, "linestyle"); }
        }

        public long switchnotetypenum
        {
            get { return _switchnotetypenum; }
            set { base.setFieldIfDifferent(ref _switchnotetypenum, value, "switchnotetypenum"); }
        }

        public long createshortcutkey
        {
            get { return _createshortcutkey; }
            set { base.setFieldIfDifferent(ref _createshortcutkey, value, "createshortcutkey"); }
        }
        
        #endregion

        /// <summary>
        /// Table name
        /// </summary>
        public static string TableName
        {
            // Computed lazily from the CLR type name, so it yields "notetype" only while the class
            // name matches the table name string passed to TableDefinition in initTableDef.
            // Nothing in code ties the two together. Concurrent first reads may each assign, but
            // all of them store the same string.
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(notetype).Name;
                }
                return _tableName;
            }
        }
        /// <summary>
        /// Cache for TableName; null until the first read fills it.
        /// </summary>
        private static string _tableName = null;

        #region Table Structure static class

        /// <summary>
        /// Defines the table's schema
        /// Used to generate SQL statements (e.g., queries, parameter binding)
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Each handle is created against the shared _tableDef by column name, and that name
            /// matches a ColumnDefinition in initTableDef. Int32 columns get IntegerColumn handles
            /// and Char columns get CharColumn handles.
            /// </summary>
            public static readonly IntegerColumn NOTETYPENUM = DatabaseColumn.Create<IntegerColumn>("notetypenum", _tableDef);
            public static readonly CharColumn NOTETYPENAME = DatabaseColumn.Create<CharColumn>("notetypename", _tableDef);
            public static readonly CharColumn AUTONAMESTRING = DatabaseColumn.Create<CharColumn>("autonamestring", _tableDef);
            public static readonly IntegerColumn BITMAPNUM = DatabaseColumn.Create<IntegerColumn>("bitmapnum", _tableDef);
            public static readonly IntegerColumn ICONNUM = DatabaseColumn.Create<IntegerColumn>("iconnum", _tableDef);
            public static readonly IntegerColumn NOTECOLOR = DatabaseColumn.Create<IntegerColumn>("notecolor", _tableDef);
            public static readonly IntegerColumn NOTEDISPLAYFLAG = DatabaseColumn.Create<IntegerColumn>("notedisplayflag", _tableDef);
            public static readonly IntegerColumn NOTEFLAVOR = DatabaseColumn.Create<IntegerColumn>("noteflavor", _tableDef);
            public static readonly CharColumn DEFAULTNOTETEXT = DatabaseColumn.Create<CharColumn>("defaultnotetext", _tableDef);
            public static readonly IntegerColumn SANNTYPE = DatabaseColumn.Create<IntegerColumn>("sanntype", _tableDef);
            public static readonly IntegerColumn FONTNUM = DatabaseColumn.Create<IntegerColumn>("fontnum", _tableDef);
            public static readonly IntegerColumn LINEWIDTH = DatabaseColumn.Create<IntegerColumn>("linewidth", _tableDef);
            public static readonly IntegerColumn LINESTYLE = DatabaseColumn.Create<IntegerColumn>("linestyle", _tableDef);
            public static readonly IntegerColumn SWITCHNOTETYPENUM = DatabaseColumn.Create<IntegerColumn>("switchnotetypenum", _tableDef);
            public static readonly IntegerColumn CREATESHORTCUTKEY = DatabaseColumn.Create<IntegerColumn>("createshortcutkey", _tableDef);

            /// <summary>
            /// Groups all fifteen handles in table order. Keep this list in step with the
            /// individual fields above when a column is added or removed.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                NOTETYPENUM,
                NOTETYPENAME,
                AUTONAMESTRING,
                BITMAPNUM,
                ICONNUM,
                NOTECOLOR,
                NOTEDISPLAYFLAG,
                NOTEFLAVOR,
                DEFAULTNOTETEXT,
                SANNTYPE,
                FONTNUM,
                LINEWIDTH,
                LINESTYLE,
                SWITCHNOTETYPENUM,
                CREATESHORTCUTKEY
            );
        }
        #endregion

        #region Column Name static class

        /// <summary>
        /// Defines a string constant for each column's name
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// These are compile-time constants repeating the column strings. Because they are
            /// const, their values are copied into any calling assembly when it compiles, so
            /// renaming one requires rebuilding those callers.
            /// </summary>
            public const string NOTETYPENUM = "notetypenum";
            public const string NOTETYPENAME = "notetypename";
            public const string AUTONAMESTRING = "autonamestring";
            public const string BITMAPNUM = "bitmapnum";
            public const string ICONNUM = "iconnum";
            public const string NOTECOLOR = "notecolor";
            public const string NOTEDISPLAYFLAG = "notedisplayflag";
            public const string NOTEFLAVOR = "noteflavor";
            public const string DEFAULTNOTETEXT = "defaultnotetext";
            public const string SANNTYPE = "sanntype";
            public const string FONTNUM = "fontnum";
            public const string LINEWIDTH = "linewidth";
            public const string LINESTYLE = "linestyle";
            public const string SWITCHNOTETYPENUM = "switchnotetypenum";
            public const string CREATESHORTCUTKEY = "createshortcutkey";
        }
        #endregion

        /// <summary>
        /// Initialize column properties
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Registers a delegate instead of mapping at once. The lambda captures this, and each
            // MapColumn call passes a backing field by ref, so the mapper works on the field
            // itself without going through the property setters.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref this._notetypenum, Columns.NOTETYPENUM);
                objectMapper.MapColumn(ref this._notetypename, Columns.NOTETYPENAME);
                objectMapper.MapColumn(ref this._autonamestring, Columns.AUTONAMESTRING);
                objectMapper.MapColumn(ref this._bitmapnum, Columns.BITMAPNUM);
                objectMapper.MapColumn(ref this._iconnum, Columns.ICONNUM);
                objectMapper.MapColumn(ref this._notecolor, Columns.NOTECOLOR);
                objectMapper.MapColumn(ref this._notedisplayflag, Columns.NOTEDISPLAYFLAG);
                objectMapper.MapColumn(ref this._noteflavor, Columns.NOTEFLAVOR);
                objectMapper.MapColumn(ref this._defaultnotetext, Columns.DEFAULTNOTETEXT);
                objectMapper.MapColumn(ref this._sanntype, Columns.SANNTYPE);
                objectMapper.MapColumn(ref this._fontnum, Columns.FONTNUM);
                objectMapper.MapColumn(ref this._linewidth, Columns.LINEWIDTH);
                objectMapper.MapColumn(ref this._linestyle, Columns.LINESTYLE);
                objectMapper.MapColumn(ref this._switchnotetypenum, Columns.SWITCHNOTETYPENUM);
                objectMapper.MapColumn(ref this._createshortcutkey, Columns.CREATESHORTCUTKEY);
            });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only a zero key is replaced. For example, a new notetype with notetypenum 0 gets a
            // generated key, while one already holding 7 keeps 7.
            if (this.notetypenum == 0)
            {
                // Assigns through the property, so the generated key passes through
                // setFieldIfDifferent like any other write.
                notetypenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.NoteType);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        /// <summary>
        /// Table definition for notetype
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Array order matters, because the index below picks columns by position;
            // columnDefinitions[0] must stay the notetypenum definition. Each Property string
            // names the private backing field, not the public property.
            ColumnDefinition[] columnDefinitions = new ColumnDefinition[]
			{
new ColumnDefinition("notetypenum",Meldanix.Data.DataType.Int32){
			        // notetypenum is the only column with IsPrimary set and the only one with a
			        // nonzero MaxNumKey.
			        Property="_notetypenum",
			        IsPrimary=true,
			        IsIdentity = false,
			        MaxNumKey=44},
new ColumnDefinition("notetypename",Meldanix.Data.DataType.Char,50){
			        Property="_notetypename",
			        IsPrimary=false,
			        IsIdentity = false,
			        MaxNumKey=0},
new ColumnDefinition("autonamestring",Meldanix.Data.DataType.Char,150){
			        Property="_autonamestring",
			        IsPrimary=false,
			        IsIdentity = false,
			        MaxNumKey=0},
new ColumnDefinition("bitmapnum",Meldanix.Data.DataType.Int32){
			        Property="_bitmapnum",
			        IsPrimary=false,
			        IsIdentity = false,
			        MaxNumKey=0},
new ColumnDefinition("iconnum",Meldanix.Data.DataType.Int32){
			        Property="_iconnum",
			        IsPrimary=false,
			        IsIdentity = false,
			        MaxNumKey=0},
new ColumnDefinition("notecolor",Meldanix.Data.DataType.Int32){
			        Property="_notecolor",
			        IsPrimary=false,
			        IsIdentity = false,
			        MaxNumKey=0},
new ColumnDefinition("notedisplayflag",Meldanix.Data.DataType.Int32){
			        Property="_notedisplayflag",
			        IsPrimary=false,
			        IsIdentity = false,
			        MaxNumKey=0},
new ColumnDefinition("noteflavor",Meldanix.Data.DataType.Int32){
			        Property="_noteflavor",
			        IsPrimary=false,
			        IsIdentity = false,
			        MaxNumKey=0},
new ColumnDefinition("defaultnotetext",Meldanix.Data.DataType.Char,250){
			        Property="_defaultnotetext",
			        IsPrimary=false,
			        IsIdentity = false,
			        MaxNumKey=0},
new ColumnDefinition("sanntype",Meldanix.Data.DataType.Int32){
			        Property="_sanntype",
			        IsPrimary=false,
			        IsIdentity = false,
			        MaxNumKey=0},
new ColumnDefinition("fontnum",Meldanix.Data.DataType.Int32){
			        Property="_fontnum",
			        IsPrimary=false,
			        IsIdentity = false,
			        MaxNumKey=0},
new ColumnDefinition("linewidth",Meldanix.Data.DataType.Int32){
			        Property="_linewidth",
			        IsPrimary=false,
			        IsIdentity = false,
			        MaxNumKey=0},
new ColumnDefinition("linestyle",Meldanix.Data.DataType.Int32){
			        Property="_linestyle",
			        IsPrimary=false,
			        IsIdentity = false,
			        MaxNumKey=0},
new ColumnDefinition("switchnotetypenum",Meldanix.Data.DataType.Int32){
			        Property="_switchnotetypenum",
			        IsPrimary=false,
			        IsIdentity = false,
			        MaxNumKey=0},
new ColumnDefinition("createshortcutkey",Meldanix.Data.DataType.Int32){
			        Property="_createshortcutkey",
			        IsPrimary=false,
			        IsIdentity = false,
			        MaxNumKey=0}
			};

            // notetype1 is a unique index on the primary key column alone, placed in TableSpace
            // like the table.
            IndexDefinition[] indexDefinitions = new IndexDefinition[]
            {
new IndexDefinition
                    (
                        "notetype1",
                        new ColumnDefinition[] { 
                            columnDefinitions[0]},
                        Meldanix.Data.DbSpace.TableSpace)
		{
			        IsUnique = true
		}
            };

            // The table is stored in TableSpace, under the "dranerel" owner or schema passed in here.
            return new TableDefinition("notetype", columnDefinitions, indexDefinitions, Meldanix.Data.DbSpace.TableSpace, typeof(notetype), "dranerel");
        }
    }

}
