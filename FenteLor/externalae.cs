/*
 * Maps one row of the externalae table onto a serializable object that holds one backing field per
 * column. A static TableDefinition is built once when the type initializes and is returned by
 * GetTableDefinition. The nested Columns class binds typed handles to that same definition.
 * InitializeColumns registers a delegate that pairs each field with its Columns handle, so the
 * mapper can move values in and out by reference. Setters go through setFieldIfDifferent with the
 * column name, and SetMaxnumKey assigns the primary key from KeyGenerator only while the key is
 * still zero.
 */
using System;
using Meldanix.Data;
using Logger = Microsoft.Extensions.Logging.ILogger;
using FenteLor.Common;
namespace FenteLor
{
    [Serializable]
    public sealed class externalae : DataObject
    {
        /// <summary>
        /// Hands back the one static definition shared by every instance, so altering that object
        /// alters the layout for all externalae rows.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        /// <summary>
        /// Primary key value; zero stands for not yet assigned, which is the state SetMaxnumKey
        /// looks for.
        /// </summary>
        private long _externalaenum;
        public long externalaenum
        {
            get { return _externalaenum; }
            // Each setter passes its column name as a literal string, which has to stay identical
            // to the name in initTableDef and ColumnNames if a column is renamed.
            set { setFieldIfDifferent<long>(ref _externalaenum, value, "externalaenum"); }
        }
        /// <summary>
        /// String fields start at Default.ONBASE_DEFAULT_STRING, so a new object carries that value
        /// until a setter or the mapper replaces it.
        /// </summary>
        private string _aetitle = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string aetitle
        {
            get { return _aetitle; }
            set { setFieldIfDifferent<string>(ref _aetitle, value, "aetitle"); }
        }
        private string _aemachine = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string aemachine
        {
            get { return _aemachine; }
            set { setFieldIfDifferent<string>(ref _aemachine, value, "aemachine"); }
        }
        private long _aeport;
        public long aeport
        {
            get { return _aeport; }
            set { setFieldIfDifferent<long>(ref _aeport, value, "aeport"); }
        }
        private string _description = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string description
        {
            get { return _description; }
            set { setFieldIfDifferent<string>(ref _description, value, "description"); }
        }
        private long _aetemplatenum;
        public long aetemplatenum
        {
            get { return _aetemplatenum; }
            set { setFieldIfDifferent<long>(ref _aetemplatenum, value, "aetemplatenum"); }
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
                // Computed on first read and cached afterwards; typeof(externalae).Name yields the
                // class name, which matches the table name given to TableDefinition only as long
                // as the two are kept the same.
                if (_tableName == null)
                {
                    _tableName = typeof(externalae).Name;
                }
                return _tableName;
            }
        }
        /// <summary>
        /// The delegate is only registered here and runs when the mapper calls it; it passes fields
        /// by ref rather than properties, so values the mapper writes do not go through the
        /// setters.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                // Every field is paired with the Columns handle of the same column; adding a
                // column needs a field, a ColumnDefinition, a Columns handle, a ColumnNames
                // constant and a line here.
                objectMapper.MapColumn(ref _externalaenum, Columns.EXTERNALAENUM);
                objectMapper.MapColumn(ref _aetitle, Columns.AETITLE);
                objectMapper.MapColumn(ref _aemachine, Columns.AEMACHINE);
                objectMapper.MapColumn(ref _aeport, Columns.AEPORT);
                objectMapper.MapColumn(ref _description, Columns.DESCRIPTION);
                objectMapper.MapColumn(ref _aetemplatenum, Columns.AETEMPLATENUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }
        public override void SetMaxnumKey(string dataSourceName)
        {
            // The long is compared with 0d after implicit conversion: a key of 0 is replaced by a
            // generated value, while a preset key such as 42 stays as it is, so a second call
            // never overwrites the first key.
            if (this.externalaenum == 0d)
                this.externalaenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ExternalApplicationEntityNum);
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
        /// Set by the static initializer when the type is first used; Columns reads it, and because
        /// initTableDef never touches Columns the two initializers cannot cycle and leave Columns
        /// with a null definition.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition _colExternalaenum = new ColumnDefinition("externalaenum", DataType.Integer);
            _colExternalaenum.Property = "_externalaenum";
            _colExternalaenum.IsPrimary = true;
            _colExternalaenum.IsIdentity = false;
            // Only the primary column gets a nonzero MaxNumKey, 961; every other column here sets
            // 0.
            _colExternalaenum.MaxNumKey = 961;
            // Char columns carry fixed widths: 30 for aetitle, 80 for aemachine and 255 for
            // description.
            ColumnDefinition _colAetitle = new ColumnDefinition("aetitle", DataType.Char, 30);
            _colAetitle.Property = "_aetitle";
            _colAetitle.IsPrimary = false;
            _colAetitle.IsIdentity = false;
            _colAetitle.MaxNumKey = 0;
            ColumnDefinition _colAemachine = new ColumnDefinition("aemachine", DataType.Char, 80);
            _colAemachine.Property = "_aemachine";
            _colAemachine.IsPrimary = false;
            _colAemachine.IsIdentity = false;
            _colAemachine.MaxNumKey = 0;
            ColumnDefinition _colAeport = new ColumnDefinition("aeport", DataType.Integer);
            _colAeport.Property = "_aeport";
            _colAeport.IsPrimary = false;
            _colAeport.IsIdentity = false;
            _colAeport.MaxNumKey = 0;
            ColumnDefinition _colDescription = new ColumnDefinition("description", DataType.Char, 255);
            _colDescription.Property = "_description";
            _colDescription.IsPrimary = false;
            _colDescription.IsIdentity = false;
            _colDescription.MaxNumKey = 0;
            ColumnDefinition _colAetemplatenum = new ColumnDefinition("aetemplatenum", DataType.Integer);
            _colAetemplatenum.Property = "_aetemplatenum";
            _colAetemplatenum.IsPrimary = false;
            _colAetemplatenum.IsIdentity = false;
            _colAetemplatenum.MaxNumKey = 0;
            ColumnDefinition _colFlags = new ColumnDefinition("flags", DataType.Integer);
            _colFlags.Property = "_flags";
            _colFlags.IsPrimary = false;
            _colFlags.IsIdentity = false;
            _colFlags.MaxNumKey = 0;
            // A single unique index, externalae1, covers the primary key alone; no other column is
            // indexed or held unique.
            IndexDefinition _index = new IndexDefinition("externalae1", new ColumnDefinition[] {
            _colExternalaenum}, DbSpace.Index);
            _index.IsUnique = true;
            return new TableDefinition("externalae", new ColumnDefinition[] {
            _colExternalaenum,
            _colAetitle,
            _colAemachine,
            _colAeport,
            _colDescription,
            _colAetemplatenum,
            _colFlags}, new IndexDefinition[] {
                _index},
          DbSpace.Index, typeof(externalae), "dranerel");
        }
        public externalae()
            : base()
        {
        }
        /// <summary>
        /// Table and column name container.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Each handle is looked up in _tableDef by column name, so these strings must match
            /// the ColumnDefinition names; All groups the seven handles in table order.
            /// </summary>
            public static readonly IntegerColumn EXTERNALAENUM = DatabaseColumn.Create<IntegerColumn>("externalaenum", _tableDef);
            public static readonly CharColumn AETITLE = DatabaseColumn.Create<CharColumn>("aetitle", _tableDef);
            public static readonly CharColumn AEMACHINE = DatabaseColumn.Create<CharColumn>("aemachine", _tableDef);
            public static readonly IntegerColumn AEPORT = DatabaseColumn.Create<IntegerColumn>("aeport", _tableDef);
            public static readonly CharColumn DESCRIPTION = DatabaseColumn.Create<CharColumn>("description", _tableDef);
            public static readonly IntegerColumn AETEMPLATENUM = DatabaseColumn.Create<IntegerColumn>("aetemplatenum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// All columns from the externalae table.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { EXTERNALAENUM, AETITLE, AEMACHINE, AEPORT, DESCRIPTION, AETEMPLATENUM, FLAGS });
        }
        /// <summary>
        /// Column name container.
        /// </summary>
        public static class ColumnNames
        {
            public const string EXTERNALAENUM = "externalaenum";
            public const string AETITLE = "aetitle";
            public const string AEMACHINE = "aemachine";
            public const string AEPORT = "aeport";
            public const string DESCRIPTION = "description";
            public const string AETEMPLATENUM = "aetemplatenum";
            public const string FLAGS = "flags";
        }
    }
}
