using Meldanix.Data;
using System;

namespace FenteLor
{
    /// <summary>
    ///  Data object for table PageReference
    /// </summary>
    [Serializable]
    public sealed class pagereference : DataObject
    {

        /// <summary>
        ///  The underlying backing field for the itemnum value.
        /// </summary>
        private Int64 _itemnum;

        /// <summary>
        ///  The underlying backing field for the docrevnum value.
        /// </summary>
        private Int64 _docrevnum;

        /// <summary>
        ///  The underlying backing field for the pagenum value.
        /// </summary>
        private Int64 _pagenum;

        /// <summary>
        ///  The underlying backing field for the firstlinenum value.
        /// </summary>
        private Int64 _firstlinenum;

        /// <summary>
        ///  The underlying backing field for the offset value.
        /// </summary>
        private Int64 _offset;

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
            // Returns the shared static definition.
            return _tableDef;
        }

        /// <summary>
        /// Column definition for column  ITEMNUM
        /// Primary = true
        /// </summary>
        public Int64 itemnum
        {
            get { return _itemnum; }
            set { setFieldIfDifferent(ref _itemnum, value, nameof(itemnum)); }
        }

        /// <summary>
        /// Column definition for column  DOCREVNUM
        /// Primary = true
        /// </summary>
        public Int64 docrevnum
        {
            get { return _docrevnum; }
            set { setFieldIfDifferent(ref _docrevnum, value, nameof(docrevnum)); }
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
        /// Column definition for column  FIRSTLINENUM
        /// </summary>
        public Int64 firstlinenum
        {
            get { return _firstlinenum; }
            set { setFieldIfDifferent(ref _firstlinenum, value, nameof(firstlinenum)); }
        }

        /// <summary>
        /// Column definition for column  OFFSET
        /// </summary>
        public Int64 offset
        {
            get { return _offset; }
            set { setFieldIfDifferent(ref _offset, value, nameof(offset)); }
        }

        /// <summary>
        /// TableName property.
        /// </summary>
        public static string TableName
        {
            get
            {
                // The type name is cached on first use. Concurrent callers store the same string.
                if(_tableName == null)
                {
                    _tableName = typeof(pagereference).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        ///  Class of static references to columns in the pagereference table.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Column instance for column ITEMNUM.
            /// </summary>
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ITEMNUM, _tableDef);
        
            /// <summary>
            /// Column instance for column DOCREVNUM.
            /// </summary>
            public static readonly IntegerColumn DOCREVNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DOCREVNUM, _tableDef);
        
            /// <summary>
            /// Column instance for column PAGENUM.
            /// </summary>
            public static readonly IntegerColumn PAGENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PAGENUM, _tableDef);
        
            /// <summary>
            /// Column instance for column FIRSTLINENUM.
            /// </summary>
            public static readonly IntegerColumn FIRSTLINENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FIRSTLINENUM, _tableDef);
        
            /// <summary>
            /// Column instance for column OFFSET.
            /// </summary>
            public static readonly IntegerColumn OFFSET = DatabaseColumn.Create<IntegerColumn>(ColumnNames.OFFSET, _tableDef);
        
            /// <summary>
            ///  AllColumns instance.
            /// </summary>
            public static readonly AllColumns All =
              DatabaseColumn.Create(new DatabaseColumn[]
              {
            ITEMNUM,
            DOCREVNUM,
            PAGENUM,
            FIRSTLINENUM,
            OFFSET
              });
        
        }

        /// <summary>
        ///  Class of static references to columns in the pagereference table.
        /// </summary>
        public static class ColumnNames
        {
        
            /// <summary>
            /// ColumnName reference for column ITEMNUM.
            /// </summary>
            public const string ITEMNUM = "itemnum";
        
            /// <summary>
            /// ColumnName reference for column DOCREVNUM.
            /// </summary>
            public const string DOCREVNUM = "docrevnum";
        
            /// <summary>
            /// ColumnName reference for column PAGENUM.
            /// </summary>
            public const string PAGENUM = "pagenum";
        
            /// <summary>
            /// ColumnName reference for column FIRSTLINENUM.
            /// </summary>
            public const string FIRSTLINENUM = "firstlinenum";
        
            /// <summary>
            /// ColumnName reference for column offset.
            /// </summary>
            public const string OFFSET = "offset";
        
        }

        private static string _tableName;

        /// <summary>
        /// The mapping order matches the column array: three key columns first, then firstlinenum
        /// and offset.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref _docrevnum, Columns.DOCREVNUM);
                objectMapper.MapColumn(ref _pagenum, Columns.PAGENUM);
                objectMapper.MapColumn(ref _firstlinenum, Columns.FIRSTLINENUM);
                objectMapper.MapColumn(ref _offset, Columns.OFFSET);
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
              new ColumnDefinition("itemnum", DataType.Integer),
              new ColumnDefinition("docrevnum", DataType.Integer),
              new ColumnDefinition("pagenum", DataType.Integer),
              new ColumnDefinition("firstlinenum", DataType.Integer),
              new ColumnDefinition("offset", DataType.Integer)
            };
            // The primary key spans itemnum, docrevnum and pagenum, so the same page may appear
            // once per item and revision.
            columns[0].Property = "_itemnum";
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1].Property = "_docrevnum";
            columns[1].IsPrimary = true;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2].Property = "_pagenum";
            columns[2].IsPrimary = true;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3].Property = "_firstlinenum";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            // offset and firstlinenum are not part of the key. Changing them updates a row rather
            // than adding one.
            columns[4].Property = "_offset";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;
            
            return new TableDefinition("pagereference",
              columns,
              new IndexDefinition[]
              {
                  new IndexDefinition("pagereference1",
                    new[] { columns[0], columns[1], columns[2], }, DbSpace.Table)
                  {
                      IsUnique = true
                  },
              },
              DbSpace.Table,
              typeof(pagereference),
              "dranerel");
        }
    }
}
