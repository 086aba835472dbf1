/*
 * Maps one row of the tagstorage table, whose nine columns are all Integer, onto a serializable
 * object of long fields. Its storagetemplatnum column carries the same name as the storagetemplate
 * table's key, though the definition here declares no link or index for it. A static
 * TableDefinition built once feeds GetTableDefinition and the Columns handles. InitializeColumns
 * registers the by-reference field map, and SetMaxnumKey draws the tagstoragenum key from
 * KeyGenerator when it is still zero.
 */
using System;
using Meldanix.Data;
using Logger = Microsoft.Extensions.Logging.ILogger;
using FenteLor.Common;
namespace FenteLor
{
    [Serializable]
    public sealed class tagstorage : DataObject
    {
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        /// <summary>
        /// Primary key; 0 marks a row with no key yet.
        /// </summary>
        private long _tagstoragenum;
        public long tagstoragenum
        {
            get { return _tagstoragenum; }
            set { setFieldIfDifferent<long>(ref _tagstoragenum, value, "tagstoragenum"); }
        }
        /// <summary>
        /// Same column name as the storagetemplate key, but stored here as an ordinary Integer with
        /// no index or uniqueness, so many tagstorage rows can hold one value.
        /// </summary>
        private long _storagetemplatnum;
        public long storagetemplatnum
        {
            get { return _storagetemplatnum; }
            set { setFieldIfDifferent<long>(ref _storagetemplatnum, value, "storagetemplatnum"); }
        }
        /// <summary>
        /// dicomtagnum and keytypenum are plain Integer values; this class gives them no index and
        /// no validation.
        /// </summary>
        private long _dicomtagnum;
        public long dicomtagnum
        {
            get { return _dicomtagnum; }
            set { setFieldIfDifferent<long>(ref _dicomtagnum, value, "dicomtagnum"); }
        }
        private long _keytypenum;
        public long keytypenum
        {
            get { return _keytypenum; }
            set { setFieldIfDifferent<long>(ref _keytypenum, value, "keytypenum"); }
        }
        private long _flags;
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent<long>(ref _flags, value, "flags"); }
        }
        /// <summary>
        /// parenttagnum is an ordinary Integer column; the definition declares no constraint tying
        /// it to tagstoragenum.
        /// </summary>
        private long _parenttagnum;
        public long parenttagnum
        {
            get { return _parenttagnum; }
            set { setFieldIfDifferent<long>(ref _parenttagnum, value, "parenttagnum"); }
        }
        /// <summary>
        /// seqnum is stored as given; no index or uniqueness rule applies, so duplicate values are
        /// not rejected here.
        /// </summary>
        private long _seqnum;
        public long seqnum
        {
            get { return _seqnum; }
            set { setFieldIfDifferent<long>(ref _seqnum, value, "seqnum"); }
        }
        private long _dicomtagvaluenum;
        public long dicomtagvaluenum
        {
            get { return _dicomtagvaluenum; }
            set { setFieldIfDifferent<long>(ref _dicomtagvaluenum, value, "dicomtagvaluenum"); }
        }
        /// <summary>
        /// dicomlevel is also a bare Integer; no allowed range is enforced in this class.
        /// </summary>
        private long _dicomlevel;
        public long dicomlevel
        {
            get { return _dicomlevel; }
            set { setFieldIfDifferent<long>(ref _dicomlevel, value, "dicomlevel"); }
        }
        private static string _tableName;
        /// <summary>
        /// The name of the table in the Onbase Database. <para/>
        /// </summary>
        public static string TableName
        {
            get
            {
                // Lazily filled with typeof(tagstorage).Name on first read, then returned from the
                // cache.
                if (_tableName == null)
                {
                    _tableName = typeof(tagstorage).Name;
                }
                return _tableName;
            }
        }
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Registers, without running, the delegate that maps all nine fields; the mapper
            // receives refs to the fields, so setter logic is not involved.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                // Mapping order follows the column order in initTableDef; each of the nine lines
                // must name a field and a handle for the same column.
                objectMapper.MapColumn(ref _tagstoragenum, Columns.TAGSTORAGENUM);
                objectMapper.MapColumn(ref _storagetemplatnum, Columns.STORAGETEMPLATNUM);
                objectMapper.MapColumn(ref _dicomtagnum, Columns.DICOMTAGNUM);
                objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _parenttagnum, Columns.PARENTTAGNUM);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref _dicomtagvaluenum, Columns.DICOMTAGVALUENUM);
                objectMapper.MapColumn(ref _dicomlevel, Columns.DICOMLEVEL);
            });
        }
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Compared with 0d after conversion from long: with tagstoragenum at 0 the generator
            // supplies a key for dataSourceName, and with any other value, say 15, nothing
            // changes.
            if (this.tagstoragenum == 0d)
                this.tagstoragenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.TagStorageNum);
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
        /// Created once by the static initializer; each Columns handle depends on it being non-null
        /// when Columns initializes, which holds because initTableDef does not reach back into
        /// Columns.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        internal static TableDefinition initTableDef()
        {
            // Each ColumnDefinition gets the backing field name as Property, so renaming a field
            // means updating that string too.
            ColumnDefinition _colTagstoragenum = new ColumnDefinition("tagstoragenum", DataType.Integer);
            _colTagstoragenum.Property = "_tagstoragenum";
            _colTagstoragenum.IsPrimary = true;
            _colTagstoragenum.IsIdentity = false;
            // Only the key column sets MaxNumKey to a nonzero value, 964.
            _colTagstoragenum.MaxNumKey = 964;
            ColumnDefinition _colStoragetemplatnum = new ColumnDefinition("storagetemplatnum", DataType.Integer);
            _colStoragetemplatnum.Property = "_storagetemplatnum";
            _colStoragetemplatnum.IsPrimary = false;
            _colStoragetemplatnum.IsIdentity = false;
            _colStoragetemplatnum.MaxNumKey = 0;
            ColumnDefinition _colDicomtagnum = new ColumnDefinition("dicomtagnum", DataType.Integer);
            _colDicomtagnum.Property = "_dicomtagnum";
            _colDicomtagnum.IsPrimary = false;
            _colDicomtagnum.IsIdentity = false;
            _colDicomtagnum.MaxNumKey = 0;
            ColumnDefinition _colKeytypenum = new ColumnDefinition("keytypenum", DataType.Integer);
            _colKeytypenum.Property = "_keytypenum";
            _colKeytypenum.IsPrimary = false;
            _colKeytypenum.IsIdentity = false;
            _colKeytypenum.MaxNumKey = 0;
            ColumnDefinition _colFlags = new ColumnDefinition("flags", DataType.Integer);
            _colFlags.Property = "_flags";
            _colFlags.IsPrimary = false;
            _colFlags.IsIdentity = false;
            _colFlags.MaxNumKey = 0;
            ColumnDefinition _colParenttagnum = new ColumnDefinition("parenttagnum", DataType.Integer);
            _colParenttagnum.Property = "_parenttagnum";
            _colParenttagnum.IsPrimary = false;
            _colParenttagnum.IsIdentity = false;
            _colParenttagnum.MaxNumKey = 0;
            ColumnDefinition _colSeqnum = new ColumnDefinition("seqnum", DataType.Integer);
            _colSeqnum.Property = "_seqnum";
            _colSeqnum.IsPrimary = false;
            _colSeqnum.IsIdentity = false;
            _colSeqnum.MaxNumKey = 0;
            ColumnDefinition _colDicomtagvaluenum = new ColumnDefinition("dicomtagvaluenum", DataType.Integer);
            _colDicomtagvaluenum.Property = "_dicomtagvaluenum";
            _colDicomtagvaluenum.IsPrimary = false;
            _colDicomtagvaluenum.IsIdentity = false;
            _colDicomtagvaluenum.MaxNumKey = 0;
            ColumnDefinition _colDicomlevel = new ColumnDefinition("dicomlevel", DataType.Integer);
            _colDicomlevel.Property = "_dicomlevel";
            _colDicomlevel.IsPrimary = false;
            _colDicomlevel.IsIdentity = false;
            _colDicomlevel.MaxNumKey = 0;
            // tagstorage1, the table's only index, is unique over tagstoragenum alone; lookups by
            // template, parent or tag get no index from this definition.
            IndexDefinition _index = new IndexDefinition("tagstorage1", new ColumnDefinition[] {
            _colTagstoragenum}, DbSpace.Index);
            _index.IsUnique = true;
            // The nine columns are passed in the same order used by Columns.All and the map
            // delegate.
            return new TableDefinition("tagstorage", new ColumnDefinition[] {
            _colTagstoragenum,
            _colStoragetemplatnum,
            _colDicomtagnum,
            _colKeytypenum,
            _colFlags,
            _colParenttagnum,
            _colSeqnum,
            _colDicomtagvaluenum,
            _colDicomlevel}, new IndexDefinition[] {
                _index},
          DbSpace.Index, typeof(tagstorage), "dranerel");
        }
        public tagstorage()
            : base()
        {
        }
        /// <summary>
        /// Table and column name container.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Every handle is resolved by name against _tableDef; All groups the nine handles in
            /// table order.
            /// </summary>
            public static readonly IntegerColumn TAGSTORAGENUM = DatabaseColumn.Create<IntegerColumn>("tagstoragenum", _tableDef);
            public static readonly IntegerColumn STORAGETEMPLATNUM = DatabaseColumn.Create<IntegerColumn>("storagetemplatnum", _tableDef);
            public static readonly IntegerColumn DICOMTAGNUM = DatabaseColumn.Create<IntegerColumn>("dicomtagnum", _tableDef);
            public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly IntegerColumn PARENTTAGNUM = DatabaseColumn.Create<IntegerColumn>("parenttagnum", _tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            public static readonly IntegerColumn DICOMTAGVALUENUM = DatabaseColumn.Create<IntegerColumn>("dicomtagvaluenum", _tableDef);
            public static readonly IntegerColumn DICOMLEVEL = DatabaseColumn.Create<IntegerColumn>("dicomlevel", _tableDef);
            /// <summary>
            /// All columns from the tagstorage table.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { TAGSTORAGENUM, STORAGETEMPLATNUM, DICOMTAGNUM, KEYTYPENUM, FLAGS, PARENTTAGNUM, SEQNUM, DICOMTAGVALUENUM, DICOMLEVEL });
        }
        /// <summary>
        /// Column name container.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Hand-maintained name constants; nothing ties them to _tableDef, so a rename must
            /// touch both.
            /// </summary>
            public const string TAGSTORAGENUM = "tagstoragenum";
            public const string STORAGETEMPLATNUM = "storagetemplatnum";
            public const string DICOMTAGNUM = "dicomtagnum";
            public const string KEYTYPENUM = "keytypenum";
            public const string FLAGS = "flags";
            public const string PARENTTAGNUM = "parenttagnum";
            public const string SEQNUM = "seqnum";
            public const string DICOMTAGVALUENUM = "dicomtagvaluenum";
            public const string DICOMLEVEL = "dicomlevel";
        }
    }
}
