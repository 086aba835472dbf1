using Meldanix.Data;
using System;

using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    ///  Data object for table PacketTemplate
    ///  Packet Template Information
    /// </summary>
    [Serializable]
    public sealed class packettemplate : DataObject
    {

        /// <summary>
        ///  The underlying backing field for the packettemplatenum value.
        /// </summary>
        private Int64 _packettemplatenum;

        /// <summary>
        ///  The underlying backing field for the packetname value.
        /// </summary>
        private String _packetname = Default.ONBASE_DEFAULT_STRING ;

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
            // One static definition is shared by every instance. The Columns entries are created
            // from this same object.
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
        /// Column definition for column  PACKETNAME
        /// </summary>
        public String packetname
        {
            get { return _packetname; }
            set { setFieldIfDifferent(ref _packetname, value, nameof(packetname)); }
        }

        /// <summary>
        /// TableName property.
        /// </summary>
        public static string TableName
        {
            get
            {
                // The name is read lazily from the type. Any number of assignments yields the same
                // string.
                if(_tableName == null)
                {
                    _tableName = typeof(packettemplate).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        ///  Class of static references to columns in the packettemplate table.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Column instance for column PACKETTEMPLATENUM.
            /// </summary>
            public static readonly IntegerColumn PACKETTEMPLATENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PACKETTEMPLATENUM, _tableDef);
        
            /// <summary>
            /// Column instance for column PACKETNAME.
            /// </summary>
            public static readonly CharColumn PACKETNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.PACKETNAME, _tableDef);
        
            /// <summary>
            ///  AllColumns instance.
            /// </summary>
            public static readonly AllColumns All =
              DatabaseColumn.Create(new DatabaseColumn[]
              {
            PACKETTEMPLATENUM,
            PACKETNAME
              });
        
        }

        /// <summary>
        ///  Class of static references to columns in the packettemplate table.
        /// </summary>
        public static class ColumnNames
        {
        
            /// <summary>
            /// ColumnName reference for column PACKETTEMPLATENUM.
            /// </summary>
            public const string PACKETTEMPLATENUM = "packettemplatenum";
        
            /// <summary>
            /// ColumnName reference for column PACKETNAME.
            /// </summary>
            public const string PACKETNAME = "packetname";
        
        }

        private static string _tableName;

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _packettemplatenum, Columns.PACKETTEMPLATENUM);
                objectMapper.MapColumn(ref _packetname, Columns.PACKETNAME);
            });
        }

        /// <summary>
        /// GenerateS MaxnumKey fields for the table.
        /// </summary>
        /// <param name="dataSourceName">The data source to generate keys from.</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero means the key is unassigned. A nonzero number set by the caller is kept, so
            // calling this twice never replaces an existing key.
            if (this.packettemplatenum == 0)
            {
                // The key comes from the data source's legacy counter for packet templates rather
                // than from an identity column.
                this.packettemplatenum = FenteLor.KeyGenerator.GenerateLegacyKey(
                    dataSourceName,
                    LegacyKeys.PacketTemplateNum);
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
              new ColumnDefinition("packettemplatenum", DataType.Integer),
              new ColumnDefinition("packetname", DataType.Char, 80L)
            };
            columns[0].Property = "_packettemplatenum";
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            // Only the column filled by SetMaxnumKey carries a nonzero MaxNumKey. The other column
            // stays 0.
            columns[0].MaxNumKey = 823;
            columns[1].Property = "_packetname";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            
            return new TableDefinition("packettemplate",
              columns,
              new IndexDefinition[]
              {
                  new IndexDefinition("packettemplate1",
                    new[] { columns[0], }, DbSpace.Index)
                  {
                      IsUnique = true
                  },
              },
              DbSpace.Index,
              typeof(packettemplate),
              "dranerel");
        }
    }
}
