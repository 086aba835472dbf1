/*
 * Maps a three-column table whose first two columns share names with the key columns of
 * zoneocrformgroup and zoneocrform, plus a seqnum. Unlike those two tables it declares no primary
 * key, no index and no key generation, so every value, keys included, must be set by the caller
 * before saving. The properties, the field-to-column mapping and the Columns class follow the same
 * pattern as the other two files.
 */
using System;
using Meldanix.Data;
using System.ComponentModel;

using FenteLor.Common;

namespace FenteLor
{
    [Serializable()]
    public sealed class zoneocrformgrpxform : DataObject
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
            /// zoneocrformnum
            /// </summary>
            public const string ZONEOCRFORMNUM = "zoneocrformnum";
            /// <summary>
            /// seqnum
            /// </summary>
            public const string SEQNUM = "seqnum";
        }
        #endregion Column Name Constants
        #region Table Definition
        /// <summary>
        /// Builds three integer column definitions with no index, and returns the TableDefinition
        /// for this type.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
                ColumnDefinition[] columns = new ColumnDefinition[3];

                columns[0] = new ColumnDefinition("zoneocrformgrpnum", DataType.INTEGER);
                columns[0].Property = "_zoneocrformgrpnum";
                // No column is primary and every MaxNumKey is 0, so the definition names no key
                // for this table.
                columns[0].IsPrimary = false;
                columns[0].IsIdentity = false;
                columns[0].MaxNumKey = 0;

                columns[1] = new ColumnDefinition("zoneocrformnum", DataType.INTEGER);
                columns[1].Property = "_zoneocrformnum";
                columns[1].IsPrimary = false;
                columns[1].IsIdentity = false;
                columns[1].MaxNumKey = 0;

                columns[2] = new ColumnDefinition("seqnum", DataType.INTEGER);
                columns[2].Property = "_seqnum";
                columns[2].IsPrimary = false;
                columns[2].IsIdentity = false;
                columns[2].MaxNumKey = 0;

                // Empty index array: no uniqueness is declared, so the definition itself does not
                // stop two rows from holding the same group, form and seqnum values.
                IndexDefinition[] indexes = new IndexDefinition[0];

            return new TableDefinition("zoneocrformgrpxform",
                                            columns,
                                            indexes,
                                            DbSpace.Data, typeof(zoneocrformgrpxform), "dranerel");
        }
        #endregion Table Definition
        #region Properties

        // Fields
        private long _zoneocrformgrpnum;
        /// <summary>
        /// All three fields start at 0; since SetMaxnumKey does nothing here, a row saved without
        /// setting them keeps 0 in each column.
        /// </summary>
        private long _zoneocrformnum;
        private long _seqnum;

        // Property Definitions

        // zoneocrformgrpnum long 
        public long zoneocrformgrpnum
        {
            get { return _zoneocrformgrpnum; }

            set { setFieldIfDifferent<long>(ref _zoneocrformgrpnum, value, "zoneocrformgrpnum"); }
        }

        // zoneocrformnum long 
        public long zoneocrformnum
        {
            get { return _zoneocrformnum; }

            set { setFieldIfDifferent<long>(ref _zoneocrformnum, value, "zoneocrformnum"); }
        }

        // seqnum long 
        public long seqnum
        {
            get { return _seqnum; }

            set { setFieldIfDifferent<long>(ref _seqnum, value, "seqnum"); }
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
                    _tableName = typeof(zoneocrformgrpxform).Name;
                }
                return _tableName; 
            }
        }
        #endregion Table Name
        
        #region Serialization/Object Initialization

        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        public zoneocrformgrpxform()
        {
        }

        protected override void InitializeColumns( DatabaseColumnBuilder builder )
        {
            builder.SetMapAction( (objectMapper) =>
            {
                objectMapper.MapColumn( ref _zoneocrformgrpnum, Columns.ZONEOCRFORMGRPNUM );
                objectMapper.MapColumn( ref _zoneocrformnum, Columns.ZONEOCRFORMNUM );
                objectMapper.MapColumn( ref _seqnum, Columns.SEQNUM );
            } );
        }

        /// <summary>
        /// Intentionally generates nothing: this table has no primary key column to fill.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Always false, the same as the other two types.
        /// </summary>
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
            /// Represents the column zoneocrformnum of type INTEGER.
            /// </summary>
            public static readonly IntegerColumn ZONEOCRFORMNUM = DatabaseColumn.Create<IntegerColumn>( "zoneocrformnum", _tableDef );
            /// <summary>
            /// Represents the column seqnum of type INTEGER.
            /// </summary>
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>( "seqnum", _tableDef );

            /// <summary>
            /// All three typed columns, in the same order as the definition array.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create( new DatabaseColumn[] {
                ZONEOCRFORMGRPNUM,
                ZONEOCRFORMNUM,
                SEQNUM,
            } );
        }
        #endregion Column Definitions
    }
}
