using System;

using Meldanix.ADCU;
using Meldanix.Data;
using FenteLor.Common;

using Microsoft.Extensions.Logging;

namespace FenteLor
{
    [Serializable()]
    public sealed class amdocgentemplate : DataObject
    {
        static public class Columns
        {
            public static readonly IntegerColumn DOCGENNUM = DatabaseColumn.Create<IntegerColumn>("docgennum", _tableDef);
            public static readonly CharColumn DOCGENNAME = DatabaseColumn.Create<CharColumn>("docgenname", _tableDef);
            public static readonly CharColumn DOCGENSTYLESHEET = DatabaseColumn.Create<CharColumn>("docgenstylesheet", _tableDef);
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly IntegerColumn DOCGENTYPE = DatabaseColumn.Create<IntegerColumn>("docgentype", _tableDef);
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            public static readonly IntegerColumn FILETYPENUM = DatabaseColumn.Create<IntegerColumn>("filetypenum", _tableDef);
            public static readonly CharColumn FILEEXTENSION = DatabaseColumn.Create<CharColumn>("fileextension", _tableDef);
            public static readonly CharColumn AMFILEPATH = DatabaseColumn.Create<CharColumn>("amfilepath", _tableDef);

            public static readonly AllColumns All = DatabaseColumn.Create(
                DOCGENNUM,
                DOCGENNAME,
                DOCGENSTYLESHEET,
                ITEMNUM,
                FLAGS,
                DOCGENTYPE,
                ITEMTYPENUM,
                FILETYPENUM,
                FILEEXTENSION,
                AMFILEPATH
            );
        }
        public static class ColumnNames
        {
            public const string DOCGENNUM = "docgennum";
            public const string DOCGENNAME = "docgenname";
            public const string DOCGENSTYLESHEET = "docgenstylesheet";
            public const string ITEMNUM = "itemnum";
            public const string FLAGS = "flags";
            public const string DOCGENTYPE = "docgentype";
            public const string ITEMTYPENUM = "itemtypenum";
            public const string FILETYPENUM = "filetypenum";
            public const string FILEEXTENSION = "fileextension";
            public const string AMFILEPATH = "amfilepath";
        }
        [NonSerialized()]
        static private TableDefinition _tableDef = initTableDef();
        protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

        #region Fields

        private long _docgennum;
        private string _docgenname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _docgenstylesheet = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _itemnum;
        private long _flags;
        private long _docgentype;
        private long _itemtypenum;
        private long _filetypenum;
        private string _fileextension = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _amfilepath = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        #endregion

        #region Properties

        public long docgennum
        {
            get { return _docgennum; }
            set { setFieldIfDifferent<long>(ref _docgennum, value, "docgennum"); }
        }
        public string docgenname
        {
            get { return _docgenname; }
            set { setFieldIfDifferent<string>(ref _docgenname, value, "docgenname"); }
        }
        public string docgenstylesheet
        {
            get { return _docgenstylesheet; }
            set { setFieldIfDifferent<string>(ref _docgenstylesheet, value, "docgenstylesheet"); }
        }
        public long itemnum
        {
            get { return _itemnum; }
            set { setFieldIfDifferent<long>(ref _itemnum, value, "itemnum"); }
        }
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent<long>(ref _flags, value, "flags"); }
        }
        public long docgentype
        {
            get { return _docgentype; }
            set { setFieldIfDifferent<long>(ref _docgentype, value, "docgentype"); }
        }
        public long itemtypenum
        {
            get { return _itemtypenum; }
            set { setFieldIfDifferent<long>(ref _itemtypenum, value, "itemtypenum"); }
        }
        public long filetypenum
        {
            get { return _filetypenum; }
            set { setFieldIfDifferent<long>(ref _filetypenum, value, "filetypenum"); }
        }
        public string fileextension
        {
            get { return _fileextension; }
            set { setFieldIfDifferent<string>(ref _fileextension, value, "fileextension"); }
        }
        public string amfilepath
        {
            get { return _amfilepath; }
            set { setFieldIfDifferent<string>(ref _amfilepath, value, "amfilepath"); }
        }
        #endregion

        #region Table

        private static string _tableName;
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(amdocgentemplate).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
            objectMapper.MapColumn(ref this._docgennum, Columns.DOCGENNUM);
            objectMapper.MapColumn(ref this._docgenname, Columns.DOCGENNAME);
            objectMapper.MapColumn(ref this._docgenstylesheet, Columns.DOCGENSTYLESHEET);
            objectMapper.MapColumn(ref this._itemnum, Columns.ITEMNUM);
            objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
            objectMapper.MapColumn(ref this._docgentype, Columns.DOCGENTYPE);
            objectMapper.MapColumn(ref this._itemtypenum, Columns.ITEMTYPENUM);
            objectMapper.MapColumn(ref this._filetypenum, Columns.FILETYPENUM);
            objectMapper.MapColumn(ref this._fileextension, Columns.FILEEXTENSION);
            objectMapper.MapColumn(ref this._amfilepath, Columns.AMFILEPATH);
            });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            if (this.docgennum == 0)
            {
                this.docgennum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.DocGenNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        internal static TableDefinition initTableDef()
        {
            var columns = new ColumnDefinition[]
            {
                new ColumnDefinition("docgennum", DataType.Integer) { Property = "_docgennum", IsPrimary = true, IsIdentity = false, MaxNumKey = 380 },
                new ColumnDefinition("docgenname", DataType.Char, 100) { Property = "_docgenname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("docgenstylesheet", DataType.Char, 255) { Property = "_docgenstylesheet", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("itemnum", DataType.Integer) { Property = "_itemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("docgentype", DataType.Integer) { Property = "_docgentype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("itemtypenum", DataType.Integer) { Property = "_itemtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("filetypenum", DataType.Integer) { Property = "_filetypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("fileextension", DataType.Char, 20) { Property = "_fileextension", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("amfilepath", DataType.Char, 255) { Property = "_amfilepath", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
            };
            
            var indexC = new IndexDefinition[]
            {
                new IndexDefinition("amdocgentemplate1", new ColumnDefinition[] { columns[0] }, DbSpace.SystemData) { IsUnique = true }
            };
            
            return new TableDefinition("amdocgentemplate", columns, indexC, DbSpace.SystemData, typeof(amdocgentemplate), "dranerel");
        }
        #endregion
    }
}
