/*
 * Maps one row of the storagetemplate table onto a serializable object with five backing fields:
 * the primary key, a 255-character description and three Integer columns. The definition is built
 * once by a static initializer, shared through GetTableDefinition and reused by the Columns
 * handles. InitializeColumns registers the field-to-column map that the mapper applies by
 * reference. Setters route through setFieldIfDifferent, and SetMaxnumKey fills the key from
 * KeyGenerator for rows whose key is still zero.
 */
using System;
using Meldanix.Data;
using Logger = Microsoft.Extensions.Logging.ILogger;
using FenteLor.Common;
namespace FenteLor
{
    [Serializable]
    public sealed class storagetemplate : DataObject
    {
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        /// <summary>
        /// Primary key, spelled storagetemplatnum; every literal naming this column uses that same
        /// spelling.
        /// </summary>
        private long _storagetemplatnum;
        public long storagetemplatnum
        {
            get { return _storagetemplatnum; }
            set { setFieldIfDifferent<long>(ref _storagetemplatnum, value, "storagetemplatnum"); }
        }
        private string _description = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string description
        {
            get { return _description; }
            set { setFieldIfDifferent<string>(ref _description, value, "description"); }
        }
        /// <summary>
        /// diskgroupnum and itemtypenum are plain Integer columns; no index here covers them and
        /// nothing in this class checks their values.
        /// </summary>
        private long _diskgroupnum;
        public long diskgroupnum
        {
            get { return _diskgroupnum; }
            set { setFieldIfDifferent<long>(ref _diskgroupnum, value, "diskgroupnum"); }
        }
        private long _itemtypenum;
        public long itemtypenum
        {
            get { return _itemtypenum; }
            set { setFieldIfDifferent<long>(ref _itemtypenum, value, "itemtypenum"); }
        }
        private long _flags;
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent<long>(ref _flags, value, "flags"); }
        }
        private static string _tableName;
        /// <summary>
        /// The name of the table in the Onbase Database. <para/>
        /// </summary>
        public static string TableName
        {
            get
            {
                // The class name is read once via typeof and cached in _tableName; later reads
                // return the cached string.
                if (_tableName == null)
                {
                    _tableName = typeof(storagetemplate).Name;
                }
                return _tableName;
            }
        }
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Registration only; the delegate hands the mapper ref access to each private field,
            // so mapped values skip the public setters.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _storagetemplatnum, Columns.STORAGETEMPLATNUM);
                objectMapper.MapColumn(ref _description, Columns.DESCRIPTION);
                objectMapper.MapColumn(ref _diskgroupnum, Columns.DISKGROUPNUM);
                objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Implicit long-to-double comparison with 0d: a fresh object with key 0 receives a key
            // from the generator for dataSourceName, while a key already set, for example 7, is
            // kept, so repeated calls have no further effect.
            if (this.storagetemplatnum == 0d)
                this.storagetemplatnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.StorageTemplateNum);
        }
        /// <summary>
        /// Gets the value which indicates whether this <see cref="DataObject"/> uses
        /// non-standard key generation patterns (other than ONBASE_MAX or database identity).
        /// </summary>
        /// <value>False</value>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
        /// <summary>
        /// Static, so it is created once per type rather than per row; reading it from Columns
        /// triggers this type's static initialization first, which makes it non-null by the time
        /// the handles are built.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition _colStoragetemplatnum = new ColumnDefinition("storagetemplatnum", DataType.Integer);
            _colStoragetemplatnum.Property = "_storagetemplatnum";
            _colStoragetemplatnum.IsPrimary = true;
            _colStoragetemplatnum.IsIdentity = false;
            // The key column is primary, not an identity, and is the only one with a nonzero
            // MaxNumKey, 963.
            _colStoragetemplatnum.MaxNumKey = 963;
            // description is the only Char column, 255 wide.
            ColumnDefinition _colDescription = new ColumnDefinition("description", DataType.Char, 255);
            _colDescription.Property = "_description";
            _colDescription.IsPrimary = false;
            _colDescription.IsIdentity = false;
            _colDescription.MaxNumKey = 0;
            ColumnDefinition _colDiskgroupnum = new ColumnDefinition("diskgroupnum", DataType.Integer);
            _colDiskgroupnum.Property = "_diskgroupnum";
            _colDiskgroupnum.IsPrimary = false;
            _colDiskgroupnum.IsIdentity = false;
            _colDiskgroupnum.MaxNumKey = 0;
            ColumnDefinition _colItemtypenum = new ColumnDefinition("itemtypenum", DataType.Integer);
            _colItemtypenum.Property = "_itemtypenum";
            _colItemtypenum.IsPrimary = false;
            _colItemtypenum.IsIdentity = false;
            _colItemtypenum.MaxNumKey = 0;
            ColumnDefinition _colFlags = new ColumnDefinition("flags", DataType.Integer);
            _colFlags.Property = "_flags";
            _colFlags.IsPrimary = false;
            _colFlags.IsIdentity = false;
            _colFlags.MaxNumKey = 0;
            // storagetemplate1 is unique over the key column only.
            IndexDefinition _index = new IndexDefinition("storagetemplate1", new ColumnDefinition[] {
            _colStoragetemplatnum}, DbSpace.Index);
            _index.IsUnique = true;
            // Column order in this array matches the mapping delegate, Columns.All and
            // ColumnNames.
            return new TableDefinition("storagetemplate", new ColumnDefinition[] {
            _colStoragetemplatnum,
            _colDescription,
            _colDiskgroupnum,
            _colItemtypenum,
            _colFlags}, new IndexDefinition[] {
                _index},
          DbSpace.Index, typeof(storagetemplate), "dranerel");
        }
        public storagetemplate()
            : base()
        {
        }
        /// <summary>
        /// Table and column name container.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Handles are resolved against _tableDef by name at static initialization; All lists
            /// the five in table order.
            /// </summary>
            public static readonly IntegerColumn STORAGETEMPLATNUM = DatabaseColumn.Create<IntegerColumn>("storagetemplatnum", _tableDef);
            public static readonly CharColumn DESCRIPTION = DatabaseColumn.Create<CharColumn>("description", _tableDef);
            public static readonly IntegerColumn DISKGROUPNUM = DatabaseColumn.Create<IntegerColumn>("diskgroupnum", _tableDef);
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// All columns from the storagetemplate table.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { STORAGETEMPLATNUM, DESCRIPTION, DISKGROUPNUM, ITEMTYPENUM, FLAGS });
        }
        /// <summary>
        /// Column name container.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Compile-time copies of the column names that are not derived from _tableDef, so they
            /// must be edited by hand alongside it.
            /// </summary>
            public const string STORAGETEMPLATNUM = "storagetemplatnum";
            public const string DESCRIPTION = "description";
            public const string DISKGROUPNUM = "diskgroupnum";
            public const string ITEMTYPENUM = "itemtypenum";
            public const string FLAGS = "flags";
        }
    }
}
