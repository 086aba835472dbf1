using Meldanix.Data;
using System;

using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    ///  Data object for table Page
    ///  table of existing pages
    /// </summary>
    [Serializable]
    public sealed class page : DataObject
    {

        /// <summary>
        ///  The underlying backing field for the pagenum value.
        /// </summary>
        private Int64 _pagenum;

        /// <summary>
        ///  The underlying backing field for the pagename value.
        /// </summary>
        private String _pagename = Default.ONBASE_DEFAULT_STRING ;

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
            // Every instance returns the same static definition.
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
        /// Column definition for column  PAGENAME
        /// </summary>
        public String pagename
        {
            get { return _pagename; }
            set { setFieldIfDifferent(ref _pagename, value, nameof(pagename)); }
        }

        /// <summary>
        /// TableName property.
        /// </summary>
        public static string TableName
        {
            get
            {
                // The type name is cached on first use. Repeated or concurrent assignment stores
                // the same value.
                if(_tableName == null)
                {
                    _tableName = typeof(page).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        ///  Class of static references to columns in the page table.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Column instance for column PAGENUM.
            /// </summary>
            public static readonly IntegerColumn PAGENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PAGENUM, _tableDef);
        
            /// <summary>
            /// Column instance for column PAGENAME.
            /// </summary>
            public static readonly CharColumn PAGENAME = DatabaseColumn.Create<CharColumn>(ColumnNames.PAGENAME, _tableDef);
        
            /// <summary>
            ///  AllColumns instance.
            /// </summary>
            public static readonly AllColumns All =
              DatabaseColumn.Create(new DatabaseColumn[]
              {
            PAGENUM,
            PAGENAME
              });
        
        }

        /// <summary>
        ///  Class of static references to columns in the page table.
        /// </summary>
        public static class ColumnNames
        {
        
            /// <summary>
            /// ColumnName reference for column PAGENUM.
            /// </summary>
            public const string PAGENUM = "pagenum";
        
            /// <summary>
            /// ColumnName reference for column PAGENAME.
            /// </summary>
            public const string PAGENAME = "pagename";
        
        }

        private static string _tableName;

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _pagenum, Columns.PAGENUM);
                objectMapper.MapColumn(ref _pagename, Columns.PAGENAME);
            });
        }

        /// <summary>
        /// GenerateS MaxnumKey fields for the table.
        /// </summary>
        /// <param name="dataSourceName">The data source to generate keys from.</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // A pagenum of 0 is treated as not yet assigned. A preset number is never overwritten.
            if (this.pagenum == 0)
            {
                // The number is drawn from the legacy counter for pages in the named data source.
                this.pagenum = FenteLor.KeyGenerator.GenerateLegacyKey(
                    dataSourceName,
                    LegacyKeys.Page);
            }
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
              new ColumnDefinition("pagename", DataType.Char, 20L)
            };
            columns[0].Property = "_pagenum";
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            // The column that SetMaxnumKey fills is the only one with a nonzero MaxNumKey.
            columns[0].MaxNumKey = 41;
            columns[1].Property = "_pagename";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            
            return new TableDefinition("page",
              columns,
              new IndexDefinition[]
              {
                  new IndexDefinition("page1",
                    new[] { columns[0], }, DbSpace.Index)
              },
              DbSpace.Index,
              typeof(page),
              "dranerel");
        }
    }
}
