using Meldanix.Data;
using System;

namespace FenteLor
{
    /// <summary>
    ///  Data object for table PacketInstanceRegion
    /// </summary>
    [Serializable]
    public sealed class packetinstanceregion : DataObject
    {

        /// <summary>
        ///  The underlying backing field for the packetinstancenum value.
        /// </summary>
        private Int64 _packetinstancenum;

        /// <summary>
        ///  The underlying backing field for the itemnum value.
        /// </summary>
        private Int64 _itemnum;

        /// <summary>
        ///  The underlying backing field for the itempagenum value.
        /// </summary>
        private Int64 _itempagenum;

        /// <summary>
        ///  The underlying backing field for the imageformregnum value.
        /// </summary>
        private Int64 _imageformregnum;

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
            // Every instance shares one static definition, built once when the type is first
            // initialised.
            return _tableDef;
        }

        /// <summary>
        /// Column definition for column  PACKETINSTANCENUM
        /// Primary = true
        /// </summary>
        public Int64 packetinstancenum
        {
            get { return _packetinstancenum; }
            set { setFieldIfDifferent(ref _packetinstancenum, value, nameof(packetinstancenum)); }
        }

        /// <summary>
        /// Column definition for column  ITEMNUM
        /// </summary>
        public Int64 itemnum
        {
            get { return _itemnum; }
            set { setFieldIfDifferent(ref _itemnum, value, nameof(itemnum)); }
        }

        /// <summary>
        /// Column definition for column  ITEMPAGENUM
        /// </summary>
        public Int64 itempagenum
        {
            get { return _itempagenum; }
            set { setFieldIfDifferent(ref _itempagenum, value, nameof(itempagenum)); }
        }

        /// <summary>
        /// Column definition for column  IMAGEFORMREGNUM
        /// Primary = true
        /// </summary>
        public Int64 imageformregnum
        {
            get { return _imageformregnum; }
            set { setFieldIfDifferent(ref _imageformregnum, value, nameof(imageformregnum)); }
        }

        /// <summary>
        /// TableName property.
        /// </summary>
        public static string TableName
        {
            get
            {
                // Concurrent first callers may each assign the field, but they all store the same
                // type name, so the result does not change.
                if(_tableName == null)
                {
                    _tableName = typeof(packetinstanceregion).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        ///  Class of static references to columns in the packetinstanceregion table.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Column instance for column PACKETINSTANCENUM.
            /// </summary>
            public static readonly IntegerColumn PACKETINSTANCENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PACKETINSTANCENUM, _tableDef);
        
            /// <summary>
            /// Column instance for column ITEMNUM.
            /// </summary>
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ITEMNUM, _tableDef);
        
            /// <summary>
            /// Column instance for column ITEMPAGENUM.
            /// </summary>
            public static readonly IntegerColumn ITEMPAGENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ITEMPAGENUM, _tableDef);
        
            /// <summary>
            /// Column instance for column IMAGEFORMREGNUM.
            /// </summary>
            public static readonly IntegerColumn IMAGEFORMREGNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.IMAGEFORMREGNUM, _tableDef);
        
            /// <summary>
            ///  AllColumns instance.
            /// </summary>
            public static readonly AllColumns All =
              DatabaseColumn.Create(new DatabaseColumn[]
              {
            PACKETINSTANCENUM,
            ITEMNUM,
            ITEMPAGENUM,
            IMAGEFORMREGNUM
              });
        
        }

        /// <summary>
        ///  Class of static references to columns in the packetinstanceregion table.
        /// </summary>
        public static class ColumnNames
        {
        
            /// <summary>
            /// ColumnName reference for column PACKETINSTANCENUM.
            /// </summary>
            public const string PACKETINSTANCENUM = "packetinstancenum";
        
            /// <summary>
            /// ColumnName reference for column ITEMNUM.
            /// </summary>
            public const string ITEMNUM = "itemnum";
        
            /// <summary>
            /// ColumnName reference for column ITEMPAGENUM.
            /// </summary>
            public const string ITEMPAGENUM = "itempagenum";
        
            /// <summary>
            /// ColumnName reference for column IMAGEFORMREGNUM.
            /// </summary>
            public const string IMAGEFORMREGNUM = "imageformregnum";
        
        }

        private static string _tableName;

        /// <summary>
        /// Each MapColumn call pairs a backing field with the matching column. Adding a column
        /// means adding a field, a property, a Columns entry and a line here.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _packetinstancenum, Columns.PACKETINSTANCENUM);
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref _itempagenum, Columns.ITEMPAGENUM);
                objectMapper.MapColumn(ref _imageformregnum, Columns.IMAGEFORMREGNUM);
            });
        }

        /// <summary>
        /// Generates MaxNumKey fields for the table.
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

        /// <summary>
        /// Builds the schema for this table. Each Property string must spell the backing field name
        /// exactly, and each index must follow the array order above.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[]
            {
              new ColumnDefinition("packetinstancenum", DataType.Integer),
              new ColumnDefinition("itemnum", DataType.Integer),
              new ColumnDefinition("itempagenum", DataType.Integer),
              new ColumnDefinition("imageformregnum", DataType.Integer)
            };
            // The primary key is composite: this column together with imageformregnum (index 3).
            // Neither one is primary on its own.
            columns[0].Property = "_packetinstancenum";
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            // A MaxNumKey of zero on every column matches the empty SetMaxnumKey, so callers must
            // supply both key parts themselves.
            columns[0].MaxNumKey = 0;
            columns[1].Property = "_itemnum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2].Property = "_itempagenum";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            // This is the second half of the composite primary key. It is kept as the last column,
            // so columns[3] must stay aligned with the array.
            columns[3].Property = "_imageformregnum";
            columns[3].IsPrimary = true;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;

            // No index is declared, so the composite key is not enforced unique by this
            // definition. Storage is placed in the table space.
            return new TableDefinition("packetinstanceregion",
              columns,
              new IndexDefinition[] { },
              DbSpace.Table,
              typeof(packetinstanceregion),
              "dranerel");
        }
    }
}
