using Meldanix.Data;
using System;

using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    ///  Data object for table PageID
    /// </summary>
    [Serializable]
    public sealed class pageid : DataObject
    {

        /// <summary>
        ///  The underlying backing field for the pagenum value.
        /// </summary>
        private Int64 _pagenum;

        /// <summary>
        ///  The underlying backing field for the idstring value.
        /// </summary>
        private String _idstring = Default.ONBASE_DEFAULT_STRING ;

        /// <summary>
        ///  The underlying backing field for the length value.
        /// </summary>
        private Int64 _length;

        /// <summary>
        ///  The underlying backing field for the tw_xpos value.
        /// </summary>
        private Int64 _tw_xpos;

        /// <summary>
        ///  The underlying backing field for the tw_ypos value.
        /// </summary>
        private Int64 _tw_ypos;

        /// <summary>
        ///  Table definition object.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

          /// <summary>
        ///  Method to return the table definition object
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            // Returns the shared static definition built once by initTableDef.
            return _tableDef;
        }

        /// <summary>
        /// Column definition for column  PAGENUM
        /// Primary = true
        /// </summary>
        public Int64 pagenum
        {
            get { return _pagenum; }
            set { setFieldIfDifferent(ref _pagenum, value, nameof(pagenum)); }
        }

        /// <summary>
        /// Column definition for column  IDSTRING
        /// </summary>
        public String idstring
        {
            // idstring starts from the shared default string instead of null, which matches the
            // Char column defined with length 10.
            get { return _idstring; }
            set { setFieldIfDifferent(ref _idstring, value, nameof(idstring)); }
        }

        /// <summary>
        /// Column definition for column  LENGTH
        /// </summary>
        public Int64 length
        {
            get { return _length; }
            set { setFieldIfDifferent(ref _length, value, nameof(length)); }
        }

        /// <summary>
        /// Column definition for column  TW_XPOS
        /// </summary>
        public Int64 tw_xpos
        {
            get { return _tw_xpos; }
            set { setFieldIfDifferent(ref _tw_xpos, value, nameof(tw_xpos)); }
        }

        /// <summary>
        /// Column definition for column  TW_YPOS
        /// </summary>
        public Int64 tw_ypos
        {
            get { return _tw_ypos; }
            set { setFieldIfDifferent(ref _tw_ypos, value, nameof(tw_ypos)); }
        }

        /// <summary>
        /// TableName property.
        /// </summary>
        public static string TableName
        {
            get
            {
                // The type name is cached lazily, and every assignment writes the same value.
                if(_tableName == null)
                {
                    _tableName = typeof(pageid).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        ///  Class of static references to columns in the pageid table.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Column instance for column PAGENUM.
            /// </summary>
            public static readonly IntegerColumn PAGENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PAGENUM, _tableDef);
        
            /// <summary>
            /// Column instance for column IDSTRING.
            /// </summary>
            public static readonly CharColumn IDSTRING = DatabaseColumn.Create<CharColumn>(ColumnNames.IDSTRING, _tableDef);
        
            /// <summary>
            /// Column instance for column LENGTH.
            /// </summary>
            public static readonly IntegerColumn LENGTH = DatabaseColumn.Create<IntegerColumn>(ColumnNames.LENGTH, _tableDef);
        
            /// <summary>
            /// Column instance for column TW_XPOS.
            /// </summary>
            public static readonly IntegerColumn TW_XPOS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.TW_XPOS, _tableDef);
        
            /// <summary>
            /// Column instance for column TW_YPOS.
            /// </summary>
            public static readonly IntegerColumn TW_YPOS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.TW_YPOS, _tableDef);
        
            /// <summary>
            ///  AllColumns instance.
            /// </summary>
            public static readonly AllColumns All =
              DatabaseColumn.Create(new DatabaseColumn[]
              {
            PAGENUM,
            IDSTRING,
            LENGTH,
            TW_XPOS,
            TW_YPOS
              });
        
        }

        /// <summary>
        ///  Class of static references to columns in the pageid table.
        /// </summary>
        public static class ColumnNames
        {
        
            /// <summary>
            /// ColumnName reference for column PAGENUM.
            /// </summary>
            public const string PAGENUM = "pagenum";
        
            /// <summary>
            /// ColumnName reference for column IDSTRING.
            /// </summary>
            public const string IDSTRING = "idstring";
        
            /// <summary>
            /// ColumnName reference for column LENGTH.
            /// </summary>
            public const string LENGTH = "length";
        
            /// <summary>
            /// ColumnName reference for column TW_XPOS.
            /// </summary>
            public const string TW_XPOS = "tw_xpos";
        
            /// <summary>
            /// ColumnName reference for column TW_YPOS.
            /// </summary>
            public const string TW_YPOS = "tw_ypos";
        
        }

        private static string _tableName;

        /// <summary>
        /// The five MapColumn calls must stay in step with the five fields and with the column
        /// array. A field left out here is not mapped.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _pagenum, Columns.PAGENUM);
                objectMapper.MapColumn(ref _idstring, Columns.IDSTRING);
                objectMapper.MapColumn(ref _length, Columns.LENGTH);
                objectMapper.MapColumn(ref _tw_xpos, Columns.TW_XPOS);
                objectMapper.MapColumn(ref _tw_ypos, Columns.TW_YPOS);
            });
        }

        /// <summary>
        /// Generates MaxnumKey fields for the table.
        /// </summary>
        /// <param name="dataSourceName">The data source to generate keys from.</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[]
            {
              new ColumnDefinition("pagenum", DataType.Integer),
              new ColumnDefinition("idstring", DataType.Char, 10L),
              new ColumnDefinition("length", DataType.Integer),
              new ColumnDefinition("tw_xpos", DataType.Integer),
              new ColumnDefinition("tw_ypos", DataType.Integer)
            };
            columns[0].Property = "_pagenum";
            // pagenum is the only primary column, so each page has a single identification row.
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1].Property = "_idstring";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2].Property = "_length";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3].Property = "_tw_xpos";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            columns[4].Property = "_tw_ypos";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;
            
            // Index pageid1 covers pagenum without IsUnique, so this definition alone does not
            // reject duplicate page numbers.
            return new TableDefinition("pageid",
              columns,
              new IndexDefinition[]
              {
                  new IndexDefinition("pageid1",
                    new[] { columns[0], }, DbSpace.Index)
              },
              DbSpace.Index,
              typeof(pageid),
              "dranerel");
        }
    }
}
