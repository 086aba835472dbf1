/*
 * Maps one row of the aivisualtrainingstats table, holding eight integer columns as long fields
 * and one fixed-length text column as a string. initTableDef builds the static definition on first
 * use, Columns binds to it, and InitializeColumns links each field to its column. No column is
 * primary and SetMaxnumKey does nothing, so no key is generated for a row. The only index is
 * non-unique, over trainingjobnum, itemnum and phrasetype, and it sits with the table in the
 * legacy table space.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable()]
    public sealed class aivisualtrainingstats : Meldanix.Data.DataObject {
        /// <summary>
        /// The handles use the same literal names as initTableDef. phrasetext is the only
        /// CharColumn, matching its fixed-length string definition.
        /// </summary>
        public static class Columns {
            public static readonly IntegerColumn TRAININGJOBNUM = DatabaseColumn.Create<IntegerColumn>("trainingjobnum", _tableDef);
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
            public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
            public static readonly IntegerColumn PHRASETYPE = DatabaseColumn.Create<IntegerColumn>("phrasetype", _tableDef);
            public static readonly CharColumn PHRASETEXT = DatabaseColumn.Create<CharColumn>("phrasetext", _tableDef);
            public static readonly IntegerColumn PHRASETOP = DatabaseColumn.Create<IntegerColumn>("phrasetop", _tableDef);
            public static readonly IntegerColumn PHRASELEFT = DatabaseColumn.Create<IntegerColumn>("phraseleft", _tableDef);
            public static readonly IntegerColumn PHRASEHEIGHT = DatabaseColumn.Create<IntegerColumn>("phraseheight", _tableDef);
            public static readonly IntegerColumn PHRASEWIDTH = DatabaseColumn.Create<IntegerColumn>("phrasewidth", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { TRAININGJOBNUM, ITEMNUM, KEYTYPENUM, PHRASETYPE, PHRASETEXT, PHRASETOP, PHRASELEFT, PHRASEHEIGHT, PHRASEWIDTH });
        }

        /// <summary>
        /// These constants repeat the column names, so keep them in step with Columns and
        /// initTableDef on any rename.
        /// </summary>
        public static class ColumnNames {
            public const string TRAININGJOBNUM = "trainingjobnum";
            public const string ITEMNUM = "itemnum";
            public const string KEYTYPENUM = "keytypenum";
            public const string PHRASETYPE = "phrasetype";
            public const string PHRASETEXT = "phrasetext";
            public const string PHRASETOP = "phrasetop";
            public const string PHRASELEFT = "phraseleft";
            public const string PHRASEHEIGHT = "phraseheight";
            public const string PHRASEWIDTH = "phrasewidth";
        }


        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        private long _trainingjobnum;
        private long _itemnum;
        private long _keytypenum;
        private long _phrasetype;
        /// <summary>
        /// The field starts from a shared default string constant instead of the CLR default of
        /// null, so a new object's text holds that value until it is set or mapped.
        /// </summary>
        private string _phrasetext = Common.Default.ONBASE_DEFAULT_STRING;
        private long _phrasetop;
        private long _phraseleft;
        private long _phraseheight;
        private long _phrasewidth;
        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        public long trainingjobnum {
            get { return _trainingjobnum; }
            set { setFieldIfDifferent(ref _trainingjobnum, value, nameof(trainingjobnum)); }
        }

        public long itemnum {
            get { return _itemnum; }
            set { setFieldIfDifferent(ref _itemnum, value, nameof(itemnum)); }
        }

        public long keytypenum {
            get { return _keytypenum; }
            set { setFieldIfDifferent(ref _keytypenum, value, nameof(keytypenum)); }
        }

        public long phrasetype {
            get { return _phrasetype; }
            set { setFieldIfDifferent(ref _phrasetype, value, nameof(phrasetype)); }
        }

        /// <summary>
        /// The column is defined as a fixed-length string of 255 characters. This setter itself
        /// does not trim or check the length.
        /// </summary>
        public string phrasetext {
            get { return _phrasetext; }
            set { setFieldIfDifferent(ref _phrasetext, value, nameof(phrasetext)); }
        }

        public long phrasetop {
            get { return _phrasetop; }
            set { setFieldIfDifferent(ref _phrasetop, value, nameof(phrasetop)); }
        }

        public long phraseleft {
            get { return _phraseleft; }
            set { setFieldIfDifferent(ref _phraseleft, value, nameof(phraseleft)); }
        }

        public long phraseheight {
            get { return _phraseheight; }
            set { setFieldIfDifferent(ref _phraseheight, value, nameof(phraseheight)); }
        }

        public long phrasewidth {
            get { return _phrasewidth; }
            set { setFieldIfDifferent(ref _phrasewidth, value, nameof(phrasewidth)); }
        }

        public static string TableName {
            get { return _tableName ?? (_tableName = typeof(aivisualtrainingstats).Name); }
        }

        /// <summary>
        /// The field order here mirrors Columns.All. Each field is passed by reference so the
        /// mapper binds the field itself, and phrasetext maps a string field to the CharColumn.
        /// </summary>
        protected override void InitializeColumns( DatabaseColumnBuilder builder ) {
            builder.SetMapAction((IDataObjectMapper objectMapper) => {
                objectMapper.MapColumn(ref _trainingjobnum, Columns.TRAININGJOBNUM);
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
                objectMapper.MapColumn(ref _phrasetype, Columns.PHRASETYPE);
                objectMapper.MapColumn(ref _phrasetext, Columns.PHRASETEXT);
                objectMapper.MapColumn(ref _phrasetop, Columns.PHRASETOP);
                objectMapper.MapColumn(ref _phraseleft, Columns.PHRASELEFT);
                objectMapper.MapColumn(ref _phraseheight, Columns.PHRASEHEIGHT);
                objectMapper.MapColumn(ref _phrasewidth, Columns.PHRASEWIDTH);
            });
        }

        /// <summary>
        /// The method is empty: no column here is primary or has a nonzero MaxNumKey, so nothing is
        /// generated. trainingjobnum and the other integers keep whatever the caller assigned, or 0
        /// if nothing was assigned.
        /// </summary>
        public override void SetMaxnumKey( string dataSourceName ) {
        }

        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }

        /// <summary>
        /// This is built once during static initialization and must not read Columns. Columns'
        /// initializers read _tableDef and would see null if they were triggered from here.
        /// </summary>
        internal static TableDefinition initTableDef() {
            ColumnDefinition[] columns = new ColumnDefinition[] {
new ColumnDefinition( "trainingjobnum", DataType.Integer )
{ Property = "_trainingjobnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
new ColumnDefinition( "itemnum", DataType.Integer )
{ Property = "_itemnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
new ColumnDefinition( "keytypenum", DataType.Integer )
{ Property = "_keytypenum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
new ColumnDefinition( "phrasetype", DataType.Integer )
{ Property = "_phrasetype", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
new ColumnDefinition( "phrasetext", DataType.StringFixedLength, 255 )
{ Property = "_phrasetext", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
new ColumnDefinition( "phrasetop", DataType.Integer )
{ Property = "_phrasetop", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
new ColumnDefinition( "phraseleft", DataType.Integer )
{ Property = "_phraseleft", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
new ColumnDefinition( "phraseheight", DataType.Integer )
{ Property = "_phraseheight", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
new ColumnDefinition( "phrasewidth", DataType.Integer )
{ Property = "_phrasewidth", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
            };
            // The single index uses positions 0, 1 and 3, which are trainingjobnum, itemnum and
            // phrasetype; it skips keytypenum at position 2. Because it is not marked unique, its
            // definition allows two rows with the same three values. Reordering the column array
            // would change which columns it covers.
            IndexDefinition[] indexes = new IndexDefinition[] {
new IndexDefinition( "aivisualtrainingstats1", new ColumnDefinition[] { columns[0], columns[1], columns[3]}, DbSpace.LegacyTableSpace ),
            };
            // Both the table and its index are placed in DbSpace.LegacyTableSpace rather than
            // DbSpace.Default.
            return new TableDefinition( "aivisualtrainingstats", columns, indexes, DbSpace.LegacyTableSpace, typeof(aivisualtrainingstats), "dranerel" );
        }
    }
}
