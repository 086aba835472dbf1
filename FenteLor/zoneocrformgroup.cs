/*
 * Maps a two-column table: an integer key zoneocrformgrpnum and a 255-character name. The static
 * definition, the properties, the field-to-column mapping and the Columns class follow the same
 * pattern as zoneocrform, and a new object gets its key from SetMaxnumKey only while the key is
 * still 0.
 */
using System;
using Meldanix.Data;
using System.ComponentModel;

using FenteLor.Common;

namespace FenteLor
{
    [Serializable()]
    public sealed class zoneocrformgroup : DataObject
    {
        #region DatabaseTable
                
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #endregion
        
        #region Column Name Constants
        public static class ColumnNames
        {
            /// <summary>
            /// zoneocrformgrpnum
            /// </summary>
            public const string ZONEOCRFORMGRPNUM = "zoneocrformgrpnum";
            /// <summary>
            /// zoneocrformgrpname
            /// </summary>
            public const string ZONEOCRFORMGRPNAME = "zoneocrformgrpname";
        }
        #endregion Column Name Constants
        #region Table Definition
        /// <summary>
        /// Builds two column definitions, a unique index on the key, and the TableDefinition
        /// linking them to this type; the array length 2 must equal the slots filled.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
                ColumnDefinition[] columns = new ColumnDefinition[2];

                columns[0] = new ColumnDefinition("zoneocrformgrpnum", DataType.INTEGER);
                columns[0].Property = "_zoneocrformgrpnum";
                columns[0].IsPrimary = true;
                columns[0].IsIdentity = false;
                // The only primary column and the only nonzero MaxNumKey; IsIdentity is false, so
                // the key is set by SetMaxnumKey, not by the database.
                columns[0].MaxNumKey = 1130;

                columns[1] = new ColumnDefinition("zoneocrformgrpname", DataType.CHAR, 255);
                columns[1].Property = "_zoneocrformgrpname";
                columns[1].IsPrimary = false;
                columns[1].IsIdentity = false;
                columns[1].MaxNumKey = 0;

                IndexDefinition[] indexes = new IndexDefinition[1];

                // Unique index over the key column alone, so no two groups can share a
                // zoneocrformgrpnum.
                indexes[0] = new IndexDefinition("zoneocrformgroup1", new ColumnDefinition[] {columns[0]}, DbSpace.Data);
                indexes[0].IsUnique = true;

            return new TableDefinition("zoneocrformgroup",
                                            columns,
                                            indexes,
                                            DbSpace.Data, typeof(zoneocrformgroup), "dranerel");
        }
        #endregion Table Definition
        #region Properties

        // Fields
        private long _zoneocrformgrpnum;
        /// <summary>
        /// The name starts at the shared default string, not null, while the key starts at 0.
        /// </summary>
        private string _zoneocrformgrpname = Common.Default.ONBASE_DEFAULT_STRING;

        // Property Definitions

        // zoneocrformgrpnum long 
        public long zoneocrformgrpnum
        {
            get { return _zoneocrformgrpnum; }

            set { setFieldIfDifferent<long>(ref _zoneocrformgrpnum, value, "zoneocrformgrpnum"); }
        }

        // zoneocrformgrpname string 
        public string zoneocrformgrpname
        {
            get { return _zoneocrformgrpname; }

            set { setFieldIfDifferent<string>(ref _zoneocrformgrpname, value, "zoneocrformgrpname"); }
        }
        #endregion Properties
        #region Table Name
        private static string _tableName;

        public static string TableName
        {
            get 
            {
                // NOTE: ClassName and TableName are always matching
                if (_tableName == null)
                {
                    _tableName = typeof(zoneocrformgroup).Name;
                }
                return _tableName; 
            }
        }
        #endregion Table Name
        
        #region Serialization/Object Initialization

        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        public zoneocrformgroup()
        {
        }

        protected override void InitializeColumns( DatabaseColumnBuilder builder )
        {
            builder.SetMapAction( (objectMapper) =>
            {
                objectMapper.MapColumn( ref _zoneocrformgrpnum, Columns.ZONEOCRFORMGRPNUM );
                objectMapper.MapColumn( ref _zoneocrformgrpname, Columns.ZONEOCRFORMGRPNAME );
            } );
        }

        /// <summary>
        /// Leaves a nonzero key untouched and generates one only for 0; the result is assigned
        /// through the property setter.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Special case for legacy apps: both globals and dictionary must agree for this sequence.
            if ( zoneocrformgrpnum == 0 )
            {
                // Draws on a LegacyKeys entry separate from the form table's, so group keys and
                // form keys are numbered independently.
                zoneocrformgrpnum = KeyGenerator.GenerateLegacyKey( dataSourceName, LegacyKeys.ZoneOCRFormGroupNum );
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
        #endregion Serialization
        #region Defaults
        #endregion Defaults
        #region Column Definitions
        public static class Columns
        {
            /// <summary>
            /// Represents the column zoneocrformgrpnum of type INTEGER.
            /// </summary>
            public static readonly IntegerColumn ZONEOCRFORMGRPNUM = DatabaseColumn.Create<IntegerColumn>( "zoneocrformgrpnum", _tableDef );
            /// <summary>
            /// Represents the column zoneocrformgrpname of type CHAR.
            /// </summary>
            public static readonly CharColumn ZONEOCRFORMGRPNAME = DatabaseColumn.Create<CharColumn>( "zoneocrformgrpname", _tableDef );

            /// <summary>
            /// Both typed columns in definition order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create( new DatabaseColumn[] {
                ZONEOCRFORMGRPNUM,
                ZONEOCRFORMGRPNAME,
            } );
        }
        #endregion Column Definitions
    }
}
