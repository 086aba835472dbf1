using Meldanix.Data;
using System;

namespace FenteLor
{
    /// <summary>
    ///  Data object for table PacketTemplateXContents
    ///  Packet Template Information
    /// </summary>
    [Serializable]
    public sealed class packettemplatexcontents : DataObject
    {

        /// <summary>
        ///  The underlying backing field for the packettemplatenum value.
        /// </summary>
        private Int64 _packettemplatenum;

        /// <summary>
        ///  The underlying backing field for the packetcontentsnum value.
        /// </summary>
        private Int64 _packetcontentsnum;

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
            // Returns the single shared static definition.
            return _tableDef;
        }

        /// <summary>
        /// Column definition for column  PACKETTEMPLATENUM
        /// Primary = true
        /// </summary>
        public Int64 packettemplatenum
        {
            get { return _packettemplatenum; }
            set { setFieldIfDifferent(ref _packettemplatenum, value, nameof(packettemplatenum)); }
        }

        /// <summary>
        /// Column definition for column  PACKETCONTENTSNUM
        /// </summary>
        public Int64 packetcontentsnum
        {
            get { return _packetcontentsnum; }
            set { setFieldIfDifferent(ref _packetcontentsnum, value, nameof(packetcontentsnum)); }
        }

        /// <summary>
        /// TableName property.
        /// </summary>
        public static string TableName
        {
            get
            {
                // Lazily caches the type name. A race between callers only repeats the same
                // assignment.
                if(_tableName == null)
                {
                    _tableName = typeof(packettemplatexcontents).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        ///  Class of static references to columns in the packettemplatexcontents table.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Column instance for column PACKETTEMPLATENUM.
            /// </summary>
            public static readonly IntegerColumn PACKETTEMPLATENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PACKETTEMPLATENUM, _tableDef);
        
            /// <summary>
            /// Column instance for column PACKETCONTENTSNUM.
            /// </summary>
            public static readonly IntegerColumn PACKETCONTENTSNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PACKETCONTENTSNUM, _tableDef);
        
            /// <summary>
            ///  AllColumns instance.
            /// </summary>
            public static readonly AllColumns All =
              DatabaseColumn.Create(new DatabaseColumn[]
              {
            PACKETTEMPLATENUM,
            PACKETCONTENTSNUM
              });
        
        }

        /// <summary>
        ///  Class of static references to columns in the packettemplatexcontents table.
        /// </summary>
        public static class ColumnNames
        {
        
            /// <summary>
            /// ColumnName reference for column PACKETTEMPLATENUM.
            /// </summary>
            public const string PACKETTEMPLATENUM = "packettemplatenum";
        
            /// <summary>
            /// ColumnName reference for column PACKETCONTENTSNUM.
            /// </summary>
            public const string PACKETCONTENTSNUM = "packetcontentsnum";
        
        }

        private static string _tableName;

        /// <summary>
        /// The two MapColumn calls mirror the two backing fields. Their order follows the column
        /// array in initTableDef.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _packettemplatenum, Columns.PACKETTEMPLATENUM);
                objectMapper.MapColumn(ref _packetcontentsnum, Columns.PACKETCONTENTSNUM);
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

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[]
            {
              new ColumnDefinition("packettemplatenum", DataType.Integer),
              new ColumnDefinition("packetcontentsnum", DataType.Integer)
            };
            columns[0].Property = "_packettemplatenum";
            // Both packettemplatenum and packetcontentsnum are primary. The pair identifies a row, so a
            // template may link to many packetcontentsnum values under this definition.
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1].Property = "_packetcontentsnum";
            columns[1].IsPrimary = true;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            
            // No index is declared, even though the table storage is placed in the index space.
            return new TableDefinition("packettemplatexcontents",
              columns,
              new IndexDefinition[] { },
              DbSpace.Index,
              typeof(packettemplatexcontents),
              "dranerel");
        }
    }
}
