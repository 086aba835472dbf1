/*
 * Maps one row of the foldernote table onto an object and describes that table's columns, indexes
 * and storage to the data layer. A single static TableDefinition is built once by initTableDef and
 * shared by every instance, and the nested Columns class builds its column objects against that
 * same definition. Property setters route each change through setFieldIfDifferent with the column
 * name. The mapping delegate set in InitializeColumns instead binds the private fields by
 * reference. Before a new row is stored, SetMaxnumKey fills in the primary key when it is still 0.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// Instances can be serialized; every instance field is a long, string or DateTime, so only row
    /// values travel with the object.
    /// </summary>
    [Serializable]
    public sealed class foldernote : DataObject
    {
        /// <summary>
        /// Returns the shared static definition, so every foldernote instance reports the same
        /// table, columns and indexes.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Primary key; the long default of 0 is the value SetMaxnumKey treats as not yet assigned.
        /// </summary>
        private long _foldernotenum;
        /// <summary>
        /// String and DateTime fields start from the Default values rather than null or
        /// DateTime.MinValue, so an unloaded object already holds the data layer's default values.
        /// </summary>
        private string _foldernotetitle = Default.ONBASE_DEFAULT_STRING;
        private long _foldnotetplnum;
        private long _foldernum;
        private long _creatorusernum;
        private long _itemnum;
        private long _filetypenum;
        private long _itempagenum;
        private long _notexposcol;
        private long _noteyposrow;
        private DateTime _entrydate = Default.ONBASE_DEFAULT_DATETIME;
        private string _entrytext = Default.ONBASE_DEFAULT_STRING;
        private long _notefoldernum;
        private long _usernum;
        private DateTime _createdate = Default.ONBASE_DEFAULT_DATETIME;

        /// <summary>
        /// Built by the static field initializer, so the definition exists before the nested
        /// Columns class reads it when its own static fields are first touched.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Left null until TableName is first read.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Each setter passes a literal that equals the matching ColumnNames constant and the name
        /// given in initTableDef; a rename has to change all three together.
        /// </summary>
        public long foldernotenum
        {
            get { return _foldernotenum; }
            set { setFieldIfDifferent(ref _foldernotenum, value, "foldernotenum"); }
        }
        public string foldernotetitle
        {
            get { return _foldernotetitle; }
            set { setFieldIfDifferent(ref _foldernotetitle, value, "foldernotetitle"); }
        }
        public long foldnotetplnum
        {
            get { return _foldnotetplnum; }
            set { setFieldIfDifferent(ref _foldnotetplnum, value, "foldnotetplnum"); }
        }
        public long foldernum
        {
            get { return _foldernum; }
            set { setFieldIfDifferent(ref _foldernum, value, "foldernum"); }
        }
        public long creatorusernum
        {
            get { return _creatorusernum; }
            set { setFieldIfDifferent(ref _creatorusernum, value, "creatorusernum"); }
        }
        public long itemnum
        {
            get { return _itemnum; }
            set { setFieldIfDifferent(ref _itemnum, value, "itemnum"); }
        }
        public long filetypenum
        {
            get { return _filetypenum; }
            set { setFieldIfDifferent(ref _filetypenum, value, "filetypenum"); }
        }
        public long itempagenum
        {
            get { return _itempagenum; }
            set { setFieldIfDifferent(ref _itempagenum, value, "itempagenum"); }
        }
        public long notexposcol
        {
            get { return _notexposcol; }
            set { setFieldIfDifferent(ref _notexposcol, value, "notexposcol"); }
        }
        public long noteyposrow
        {
            get { return _noteyposrow; }
            set { setFieldIfDifferent(ref _noteyposrow, value, "noteyposrow"); }
        }
        public DateTime entrydate
        {
            get { return _entrydate; }
            set { setFieldIfDifferent(ref _entrydate, value, "entrydate"); }
        }
        public string entrytext
        {
            get { return _entrytext; }
            set { setFieldIfDifferent(ref _entrytext, value, "entrytext"); }
        }
        public long notefoldernum
        {
            get { return _notefoldernum; }
            set { setFieldIfDifferent(ref _notefoldernum, value, "notefoldernum"); }
        }
        public long usernum
        {
            get { return _usernum; }
            set { setFieldIfDifferent(ref _usernum, value, "usernum"); }
        }
        public DateTime createdate
        {
            get { return _createdate; }
            set { setFieldIfDifferent(ref _createdate, value, "createdate"); }
        }
        /// <summary>
        /// Computed lazily from the type name, giving "foldernote", the same name passed to the
        /// TableDefinition in initTableDef; if two threads read it at once, both store the same
        /// string.
        /// </summary>
        public static string TableName
        {
            get 
            {
                if (_tableName == null)
                {
                    _tableName = typeof(foldernote).Name;
                }
                return _tableName;
            }
        }
        /// <summary>
        /// Registers one delegate that the mapper runs against this instance; MapColumn receives
        /// the private fields by ref, so values loaded or read through it bypass the property
        /// setters and setFieldIfDifferent.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
                {
                    // The order here follows the column order in initTableDef and Columns.All;
                    // adding a column means adding a field, a MapColumn line, a Columns entry, a
                    // ColumnNames constant and a ColumnDefinition.
                    objectMapper.MapColumn(ref _foldernotenum, Columns.FOLDERNOTENUM);
                    objectMapper.MapColumn(ref _foldernotetitle, Columns.FOLDERNOTETITLE);
                    objectMapper.MapColumn(ref _foldnotetplnum, Columns.FOLDNOTETPLNUM);
                    objectMapper.MapColumn(ref _foldernum, Columns.FOLDERNUM);
                    objectMapper.MapColumn(ref _creatorusernum, Columns.CREATORUSERNUM);
                    objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                    objectMapper.MapColumn(ref _filetypenum, Columns.FILETYPENUM);
                    objectMapper.MapColumn(ref _itempagenum, Columns.ITEMPAGENUM);
                    objectMapper.MapColumn(ref _notexposcol, Columns.NOTEXPOSCOL);
                    objectMapper.MapColumn(ref _noteyposrow, Columns.NOTEYPOSROW);
                    objectMapper.MapColumn(ref _entrydate, Columns.ENTRYDATE);
                    objectMapper.MapColumn(ref _entrytext, Columns.ENTRYTEXT);
                    objectMapper.MapColumn(ref _notefoldernum, Columns.NOTEFOLDERNUM);
                    objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                    objectMapper.MapColumn(ref _createdate, Columns.CREATEDATE);
                });


        }

        /// <summary>
        /// Typed column objects for building queries, each created against the shared _tableDef;
        /// the declared type (IntegerColumn, CharColumn, VarcharColumn, DateTimeColumn) follows the
        /// DataType chosen for that column in initTableDef.
        /// </summary>
        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn FOLDERNOTENUM = DatabaseColumn.Create<IntegerColumn>("foldernotenum", _tableDef);
            public static readonly Meldanix.Data.CharColumn FOLDERNOTETITLE = DatabaseColumn.Create<CharColumn>("foldernotetitle", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FOLDNOTETPLNUM = DatabaseColumn.Create<IntegerColumn>("foldnotetplnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FOLDERNUM = DatabaseColumn.Create<IntegerColumn>("foldernum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn CREATORUSERNUM = DatabaseColumn.Create<IntegerColumn>("creatorusernum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FILETYPENUM = DatabaseColumn.Create<IntegerColumn>("filetypenum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn ITEMPAGENUM = DatabaseColumn.Create<IntegerColumn>("itempagenum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn NOTEXPOSCOL = DatabaseColumn.Create<IntegerColumn>("notexposcol", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn NOTEYPOSROW = DatabaseColumn.Create<IntegerColumn>("noteyposrow", _tableDef);
            public static readonly Meldanix.Data.DateTimeColumn ENTRYDATE = DatabaseColumn.Create<DateTimeColumn>("entrydate", _tableDef);
            public static readonly Meldanix.Data.VarcharColumn ENTRYTEXT = DatabaseColumn.Create<VarcharColumn>("entrytext", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn NOTEFOLDERNUM = DatabaseColumn.Create<IntegerColumn>("notefoldernum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            public static readonly Meldanix.Data.DateTimeColumn CREATEDATE = DatabaseColumn.Create<DateTimeColumn>("createdate", _tableDef);
            /// <summary>
            /// Groups all fifteen columns in the same order as the table definition; it is declared
            /// last so each column field it lists is already set when it runs.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { FOLDERNOTENUM, FOLDERNOTETITLE, FOLDNOTETPLNUM, FOLDERNUM, CREATORUSERNUM, ITEMNUM, FILETYPENUM, ITEMPAGENUM, NOTEXPOSCOL, NOTEYPOSROW, ENTRYDATE, ENTRYTEXT, NOTEFOLDERNUM, USERNUM, CREATEDATE });
        }
        /// <summary>
        /// Compile-time constants for places that need only the name, such as attribute arguments
        /// or switch cases, without touching the static column objects.
        /// </summary>
        public static class ColumnNames
        {
            public const string FOLDERNOTENUM = "foldernotenum";
            public const string FOLDERNOTETITLE = "foldernotetitle";
            public const string FOLDNOTETPLNUM = "foldnotetplnum";
            public const string FOLDERNUM = "foldernum";
            public const string CREATORUSERNUM = "creatorusernum";
            public const string ITEMNUM = "itemnum";
            public const string FILETYPENUM = "filetypenum";
            public const string ITEMPAGENUM = "itempagenum";
            public const string NOTEXPOSCOL = "notexposcol";
            public const string NOTEYPOSROW = "noteyposrow";
            public const string ENTRYDATE = "entrydate";
            public const string ENTRYTEXT = "entrytext";
            public const string NOTEFOLDERNUM = "notefoldernum";
            public const string USERNUM = "usernum";
            public const string CREATEDATE = "createdate";
        }

        /// <summary>
        /// Builds the fifteen column definitions and six indexes once; it runs from the _tableDef
        /// initializer, so any exception here surfaces as a type initialization failure of
        /// foldernote.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Each column is declared INT although its backing field is a long; values outside the
            // database integer range would only be caught by the database or the mapper.
            ColumnDefinition _fldfoldernotenum = new ColumnDefinition("foldernotenum", DataType.INT);
            // Property holds the exact private field name, not the public property name; a field
            // rename must update this string too.
            _fldfoldernotenum.Property = "_foldernotenum";
            // foldernotenum is the only primary column and the only one with a nonzero MaxNumKey;
            // IsIdentity is false because the key is assigned in code by SetMaxnumKey.
            _fldfoldernotenum.IsPrimary = true;
            _fldfoldernotenum.IsIdentity = false;
            _fldfoldernotenum.MaxNumKey = 319;

            // Fixed-length character column of 150, mapped as a CharColumn in Columns.
            ColumnDefinition _fldfoldernotetitle = new ColumnDefinition("foldernotetitle", DataType.StringFixedLength, 150);
            _fldfoldernotetitle.Property = "_foldernotetitle";
            _fldfoldernotetitle.IsPrimary = false;
            _fldfoldernotetitle.IsIdentity = false;
            _fldfoldernotetitle.MaxNumKey = 0;

            ColumnDefinition _fldfoldnotetplnum = new ColumnDefinition("foldnotetplnum", DataType.INT);
            _fldfoldnotetplnum.Property = "_foldnotetplnum";
            _fldfoldnotetplnum.IsPrimary = false;
            _fldfoldnotetplnum.IsIdentity = false;
            _fldfoldnotetplnum.MaxNumKey = 0;

            ColumnDefinition _fldfoldernum = new ColumnDefinition("foldernum", DataType.INT);
            _fldfoldernum.Property = "_foldernum";
            _fldfoldernum.IsPrimary = false;
            _fldfoldernum.IsIdentity = false;
            _fldfoldernum.MaxNumKey = 0;

            ColumnDefinition _fldcreatorusernum = new ColumnDefinition("creatorusernum", DataType.INT);
            _fldcreatorusernum.Property = "_creatorusernum";
            _fldcreatorusernum.IsPrimary = false;
            _fldcreatorusernum.IsIdentity = false;
            _fldcreatorusernum.MaxNumKey = 0;

            ColumnDefinition _flditemnum = new ColumnDefinition("itemnum", DataType.INT);
            _flditemnum.Property = "_itemnum";
            _flditemnum.IsPrimary = false;
            _flditemnum.IsIdentity = false;
            _flditemnum.MaxNumKey = 0;

            ColumnDefinition _fldfiletypenum = new ColumnDefinition("filetypenum", DataType.INT);
            _fldfiletypenum.Property = "_filetypenum";
            _fldfiletypenum.IsPrimary = false;
            _fldfiletypenum.IsIdentity = false;
            _fldfiletypenum.MaxNumKey = 0;

            ColumnDefinition _flditempagenum = new ColumnDefinition("itempagenum", DataType.INT);
            _flditempagenum.Property = "_itempagenum";
            _flditempagenum.IsPrimary = false;
            _flditempagenum.IsIdentity = false;
            _flditempagenum.MaxNumKey = 0;

            ColumnDefinition _fldnotexposcol = new ColumnDefinition("notexposcol", DataType.INT);
            _fldnotexposcol.Property = "_notexposcol";
            _fldnotexposcol.IsPrimary = false;
            _fldnotexposcol.IsIdentity = false;
            _fldnotexposcol.MaxNumKey = 0;

            ColumnDefinition _fldnoteyposrow = new ColumnDefinition("noteyposrow", DataType.INT);
            _fldnoteyposrow.Property = "_noteyposrow";
            _fldnoteyposrow.IsPrimary = false;
            _fldnoteyposrow.IsIdentity = false;
            _fldnoteyposrow.MaxNumKey = 0;

            ColumnDefinition _fldentrydate = new ColumnDefinition("entrydate", DataType.DATETIME);
            _fldentrydate.Property = "_entrydate";
            _fldentrydate.IsPrimary = false;
            _fldentrydate.IsIdentity = false;
            _fldentrydate.MaxNumKey = 0;

            // The only variable-length text column, sized 64000, and mapped as a VarcharColumn.
            ColumnDefinition _fldentrytext = new ColumnDefinition("entrytext", DataType.NVARCHAR, 64000);
            _fldentrytext.Property = "_entrytext";
            _fldentrytext.IsPrimary = false;
            _fldentrytext.IsIdentity = false;
            _fldentrytext.MaxNumKey = 0;

            ColumnDefinition _fldnotefoldernum = new ColumnDefinition("notefoldernum", DataType.INT);
            _fldnotefoldernum.Property = "_notefoldernum";
            _fldnotefoldernum.IsPrimary = false;
            _fldnotefoldernum.IsIdentity = false;
            _fldnotefoldernum.MaxNumKey = 0;

            ColumnDefinition _fldusernum = new ColumnDefinition("usernum", DataType.INT);
            _fldusernum.Property = "_usernum";
            _fldusernum.IsPrimary = false;
            _fldusernum.IsIdentity = false;
            _fldusernum.MaxNumKey = 0;

            ColumnDefinition _fldcreatedate = new ColumnDefinition("createdate", DataType.DATETIME);
            _fldcreatedate.Property = "_createdate";
            _fldcreatedate.IsPrimary = false;
            _fldcreatedate.IsIdentity = false;
            _fldcreatedate.MaxNumKey = 0;

            // foldernote1 is the only index marked unique, and it covers just the primary key; the
            // other indexes keep the default uniqueness of IndexDefinition.
            IndexDefinition _idffoldernote1 = new IndexDefinition("foldernote1", new ColumnDefinition[] { _fldfoldernotenum }, DbSpace.DSI);
            _idffoldernote1.IsUnique = true;
            IndexDefinition _idffoldernote2 = new IndexDefinition("foldernote2", new ColumnDefinition[] { _fldfoldernum }, DbSpace.DSI);
            // Composite index with itemnum first, so lookups by itemnum alone or by itemnum with
            // filetypenum can use it, while filetypenum alone matches only its second position.
            IndexDefinition _idffoldernote3 = new IndexDefinition("foldernote3", new ColumnDefinition[] { _flditemnum, _fldfiletypenum }, DbSpace.DSI);
            IndexDefinition _idffoldernote4 = new IndexDefinition("foldernote4", new ColumnDefinition[] { _fldentrydate }, DbSpace.DSI);
            IndexDefinition _idffoldernote5 = new IndexDefinition("foldernote5", new ColumnDefinition[] { _fldnotefoldernum }, DbSpace.DSI);
            // Composite index leading with usernum, then createdate, which suits queries for one
            // user's notes ordered or filtered by creation date.
            IndexDefinition _idffoldernote6 = new IndexDefinition("foldernote6", new ColumnDefinition[] { _fldusernum, _fldcreatedate }, DbSpace.DSI);


            // The column and index arrays passed here are the same ColumnDefinition objects
            // created above, so each index refers to the very columns in the table's list.
            return new TableDefinition("foldernote",
            new ColumnDefinition[] { _fldfoldernotenum, _fldfoldernotetitle, _fldfoldnotetplnum, _fldfoldernum, _fldcreatorusernum, _flditemnum, _fldfiletypenum, _flditempagenum, _fldnotexposcol, _fldnoteyposrow, _fldentrydate, _fldentrytext, _fldnotefoldernum, _fldusernum, _fldcreatedate },
            new IndexDefinition[] { _idffoldernote1, _idffoldernote2, _idffoldernote3, _idffoldernote4, _idffoldernote5, _idffoldernote6 },
            DbSpace.DSI, typeof(foldernote), "dranerel");
        }

        /// <summary>
        /// Called with the data source name before a row is stored; for example a new note still
        /// holding foldernotenum 0 receives the next counter value, while a note loaded with key 42
        /// keeps 42.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero is the unassigned marker, so an existing row whose key really is 0 would be
            // given a new key here.
            if (this.foldernotenum == 0)
            {
                // The key comes from the legacy counter named FolderNoteNum for this data source,
                // not from an identity column, which matches IsIdentity being false on
                // foldernotenum.
                // Setting the key through the property instead of the field lets
                // setFieldIfDifferent record the change, so the new key is written with the row.
                this.foldernotenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.FolderNoteNum);
            }
        }
        /// <summary>
        /// Returning false keeps this type on the data layer's standard key path, the one that goes
        /// through SetMaxnumKey above.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
    }
}
