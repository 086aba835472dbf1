/*
 * Maps the two-column prdeliverymethod table onto a DataObject using the same pattern as
 * prcheckout: a static TableDefinition from initTableDef, typed Columns bound to it, and a map
 * action that binds both backing fields by reference. delivmethodnum is the primary key, filled by
 * SetMaxnumKey only while it is 0, and delivmethodname is a Char column of length 30.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Represents the prdeliverymethod Table.
    /// </summary>
    [Serializable]
    public sealed class prdeliverymethod : DataObject
    {
        #region Variables

        /// <summary>
        /// Primary key; stays 0 until it is set or SetMaxnumKey generates it.
        /// </summary>
        private long _delivmethodnum;
        /// <summary>
        /// Starts at the shared Common.Default string rather than null.
        /// </summary>
        private string _delivmethodname = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Single definition shared by all instances and used by the Columns class below.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        private static string _tableName = null;

        #endregion Variables

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the prdeliverymethod class.
        /// </summary>
        public prdeliverymethod()
        {
        }

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #endregion Constructors


        #region Generated Public Properties

        public long delivmethodnum
        {
            get
            {
                return _delivmethodnum;
            }
            
            set
            {
                setFieldIfDifferent(ref _delivmethodnum, value, nameof(delivmethodnum));
            }
        }
        
        public string delivmethodname
        {
            get
            {
                return _delivmethodname;
            }
            
            set
            {
                setFieldIfDifferent(ref _delivmethodname, value, nameof(delivmethodname));
            }
        }
        
        
        #endregion Public Properties

        #region Standard Public Properties


        public static class Columns
        {
            /// <summary>
            /// The names passed to Create must match the column names in initTableDef.
            /// </summary>
            public static readonly IntegerColumn DELIVMETHODNUM = DatabaseColumn.Create<IntegerColumn>("delivmethodnum", _tableDef);
            public static readonly CharColumn DELIVMETHODNAME = DatabaseColumn.Create<CharColumn>("delivmethodname", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{ DELIVMETHODNUM, DELIVMETHODNAME });
        }

        public static class ColumnNames
        {
            public const string DELIVMETHODNUM = "delivmethodnum";
            public const string DELIVMETHODNAME = "delivmethodname";
         }

        /// <summary>
        /// nameof gives "prdeliverymethod", the same text as the tableName literal in initTableDef;
        /// after the first read the cached value is returned.
        /// </summary>
        public static string TableName => 
            _tableName ?? ( _tableName = nameof(prdeliverymethod) );

        protected override void InitializeColumns( DatabaseColumnBuilder builder )
        {
            builder.SetMapAction( objectMapper =>
            {
                objectMapper.MapColumn( ref _delivmethodnum, Columns.DELIVMETHODNUM );
                objectMapper.MapColumn( ref _delivmethodname, Columns.DELIVMETHODNAME );
            } );
        }

        /// <summary>
        /// Keeps any nonzero delivmethodnum; a value of 0 is replaced through the property setter
        /// by the value GenerateLegacyKey returns for the data source under
        /// LegacyKeys.PRDeliveryMethodNum.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (delivmethodnum == 0)
            {
                delivmethodnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.PRDeliveryMethodNum);
            }
        }

        public override bool UseNonStandardKeyGeneration => false;

        internal static TableDefinition initTableDef()
        {
            var _columns = new ColumnDefinition[] {
                new ColumnDefinition("delivmethodnum", DataType.Integer)
                {
                    // The only primary-key column, and the only one with a nonzero MaxNumKey.
                    Property = "_delivmethodnum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 159
                },
                new ColumnDefinition("delivmethodname", DataType.Char, 30)
                {
                    Property = "_delivmethodname",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };
            
            // Empty array: this table declares no secondary indexes.
            var _indexes = new IndexDefinition[] {
            };
            
            // Unlike prcheckout, this table goes in DbSpace.MetaCfg, while staying under the same
            // "dranerel" schema.
            return new TableDefinition(
                tableName: "prdeliverymethod",
                columns: _columns,
                indexes: _indexes,
                dbspace: DbSpace.MetaCfg,
                dataObjectType: typeof(prdeliverymethod),
                schemaName: "dranerel");
        }
        #endregion Standard Public Properties

    }
}
