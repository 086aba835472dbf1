/*
 * Maps one row of the rcmcaptureclasstags table. Six private fields hold the row, the properties
 * send every write through setFieldIfDifferent with the column name, and a by-ref map action fills
 * the fields when a row is loaded. The schema comes from initTableDef and is built once into the
 * static _tableDef, which GetTableDefinition and every Columns handle share. No column is marked
 * primary and SetMaxnumKey does nothing, so a row is told apart only by the values the caller
 * sets.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Table mapping for the weighted text tags that classify captured pages by document capture
    /// type, page type and language.
    /// </summary>
    [Serializable]
    public sealed class rcmcaptureclasstags : Meldanix.Data.DataObject
    {
        #region Private Fields

        /// <summary>
        /// Starts at 0 like the other long fields. Only the two strings start at the shared default
        /// string.
        /// </summary>
        private long _doccapturetypenum;
        private long _pagetypenum;
        private string _texttag = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// A long stored in an Integer column. The setter places no range on it, so 0 and negative
        /// weights are kept as given.
        /// </summary>
        private long _tagweight;
        private long _languagetype;
        private string _aggregateguid = Common.Default.ONBASE_DEFAULT_STRING;

        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// Adds nothing to the base constructor. Because the field initializers have already run,
        /// texttag and aggregateguid hold the shared default string from the start.
        /// </summary>
        public rcmcaptureclasstags() : base()
        {
        }

        #endregion Public Constructors

        #region Public Properties

        public long doccapturetypenum
        {
            get { return this._doccapturetypenum; }
            set { this.setFieldIfDifferent(ref this._doccapturetypenum, value, "doccapturetypenum"); }
        }

        public long pagetypenum
        {
            get { return this._pagetypenum; }
            set { this.setFieldIfDifferent(ref this._pagetypenum, value, "pagetypenum"); }
        }

        public string texttag
        {
            get { return this._texttag; }
            set { this.setFieldIfDifferent(ref this._texttag, value, "texttag"); }
        }

        public long tagweight
        {
            get { return this._tagweight; }
            set { this.setFieldIfDifferent(ref this._tagweight, value, "tagweight"); }
        }

        public long languagetype
        {
            get { return this._languagetype; }
            set { this.setFieldIfDifferent(ref this._languagetype, value, "languagetype"); }
        }

        public string aggregateguid
        {
            get { return this._aggregateguid; }
            set { this.setFieldIfDifferent(ref this._aggregateguid, value, "aggregateguid"); }
        }

        /// <summary>
        /// Computed on first read from typeof(rcmcaptureclasstags).Name and then reused. That text
        /// equals the table name passed to TableDefinition in initTableDef.
        /// </summary>
        public new static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(rcmcaptureclasstags).Name;
                }
                return _tableName;
            }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Every instance returns the one static definition instead of building its own.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Maps the columns in the same order as initTableDef and Columns.All.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Maps by ref straight into the backing fields, so a load does not pass through the
            // change-tracking setters.
            builder.SetMapAction((IDataObjectMapper objectMapper) => {
                objectMapper.MapColumn(ref this._doccapturetypenum, rcmcaptureclasstags.Columns.DOCCAPTURETYPENUM);
                objectMapper.MapColumn(ref this._pagetypenum, rcmcaptureclasstags.Columns.PAGETYPENUM);
                objectMapper.MapColumn(ref this._texttag, rcmcaptureclasstags.Columns.TEXTTAG);
                objectMapper.MapColumn(ref this._tagweight, rcmcaptureclasstags.Columns.TAGWEIGHT);
                objectMapper.MapColumn(ref this._languagetype, rcmcaptureclasstags.Columns.LANGUAGETYPE);
                objectMapper.MapColumn(ref this._aggregateguid, rcmcaptureclasstags.Columns.AGGREGATEGUID);
            });
        }

        /// <summary>
        /// Left empty, so this table never generates a key itself. Any identity a row has comes
        /// from the values the caller sets.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {

        }

        #endregion Public Methods

        #region Schema Definition

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName;
        /// <summary>
        /// The handles must stay above All, because static initializers run in textual order and
        /// All reads them when it is built.
        /// </summary>
        public static class Columns
        {
            public readonly static Meldanix.Data.IntegerColumn DOCCAPTURETYPENUM = DatabaseColumn.Create<IntegerColumn>("doccapturetypenum", _tableDef);
            public readonly static Meldanix.Data.IntegerColumn PAGETYPENUM = DatabaseColumn.Create<IntegerColumn>("pagetypenum", _tableDef);
            public readonly static Meldanix.Data.CharColumn TEXTTAG = DatabaseColumn.Create<CharColumn>("texttag", _tableDef);
            public readonly static Meldanix.Data.IntegerColumn TAGWEIGHT = DatabaseColumn.Create<IntegerColumn>("tagweight", _tableDef);
            public readonly static Meldanix.Data.IntegerColumn LANGUAGETYPE = DatabaseColumn.Create<IntegerColumn>("languagetype", _tableDef);
            public readonly static Meldanix.Data.CharColumn AGGREGATEGUID = DatabaseColumn.Create<CharColumn>("aggregateguid", _tableDef);

            public readonly static Meldanix.Data.AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                DOCCAPTURETYPENUM,
                PAGETYPENUM,
                TEXTTAG,
                TAGWEIGHT,
                LANGUAGETYPE,
                AGGREGATEGUID,
            });
        }

        /// <summary>
        /// Const copies of the column names for places that need compile-time strings. They must
        /// change together with Columns and initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string DOCCAPTURETYPENUM = "doccapturetypenum";
            public const string PAGETYPENUM = "pagetypenum";
            public const string TEXTTAG = "texttag";
            public const string TAGWEIGHT = "tagweight";
            public const string LANGUAGETYPE = "languagetype";
            public const string AGGREGATEGUID = "aggregateguid";
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        #endregion

        /// <summary>
        /// Builds the six column definitions in field order, each with Property naming its private
        /// backing field. It then adds two indexes, and no column sets IsPrimary.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            var _column_DOCCAPTURETYPENUM = new ColumnDefinition("doccapturetypenum", DataType.Integer)
            {
                Property = "_doccapturetypenum",
            };
            var _column_PAGETYPENUM = new ColumnDefinition("pagetypenum", DataType.Integer)
            {
                Property = "_pagetypenum",
            };
            // A text tag holds at most 255 characters, and aggregateguid holds at most 50.
            var _column_TEXTTAG = new ColumnDefinition("texttag", DataType.StringFixedLength, 255)
            {
                Property = "_texttag",
            };
            var _column_TAGWEIGHT = new ColumnDefinition("tagweight", DataType.Integer)
            {
                Property = "_tagweight",
            };
            var _column_LANGUAGETYPE = new ColumnDefinition("languagetype", DataType.Integer)
            {
                Property = "_languagetype",
            };
            var _column_AGGREGATEGUID = new ColumnDefinition("aggregateguid", DataType.StringFixedLength, 50)
            {
                Property = "_aggregateguid",
            };
            // Neither index is unique, so the same document type and page type may hold many tags.
            // Both indexes and the table are placed in the DRANEREL_INDEXES space.
            var _indexes = new IndexDefinition[]
            {
                new IndexDefinition("rcmcaptureclasstags1", new ColumnDefinition[] { _column_DOCCAPTURETYPENUM }, DbSpace.DRANEREL_INDEXES),
                new IndexDefinition("rcmcaptureclasstags2", new ColumnDefinition[] { _column_PAGETYPENUM }, DbSpace.DRANEREL_INDEXES),
            };
            // Returns the definition directly instead of keeping it in a local. The column array
            // order matches the fields and Columns.All.
            return new TableDefinition(
                "rcmcaptureclasstags",
                new ColumnDefinition[] {
                    _column_DOCCAPTURETYPENUM,
                    _column_PAGETYPENUM,
                    _column_TEXTTAG,
                    _column_TAGWEIGHT,
                    _column_LANGUAGETYPE,
                    _column_AGGREGATEGUID,
            }, _indexes, DbSpace.DRANEREL_INDEXES, typeof(rcmcaptureclasstags), "dranerel");
        }
    }
}
