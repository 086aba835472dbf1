/*
 * Maps rows of the prfdocumenthist table onto a data object with three integer columns and one
 * date column. initTableDef defines the columns and two non-unique indexes and puts the table and
 * indexes in the log space; that one static definition serves every instance. The Columns objects
 * built from it give the setters and InitializeColumns their column names. No number is generated
 * for new rows.
 */
using System;
using Common = FenteLor.Common;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    public sealed class prfdocumenthist : DataObject
    {
        /// <summary>
        /// The date starts at the shared default value from Common.Default rather than
        /// DateTime.MinValue, so an unset datesigned carries that value.
        /// </summary>
        private DateTime _datesigned = Common.Default.ONBASE_DEFAULT_DATETIME;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }


        public long prfpendingsetnum
        {
            get { return _prfpendingsetnum; }
            set { setFieldIfDifferent(ref _prfpendingsetnum, value, Columns.PRFPENDINGSETNUM.Name); }
        }

        public long itemnum
        {
            get { return _itemnum; }
            set { setFieldIfDifferent(ref _itemnum, value, Columns.ITEMNUM.Name); }
        }

        public long itemtypenum
        {
            get { return _itemtypenum; }
            set { setFieldIfDifferent(ref _itemtypenum, value, Columns.ITEMTYPENUM.Name); }
        }

        public DateTime datesigned
        {
            get { return _datesigned; }
            // DateTime values are passed by reference like the integer fields, under the
            // datesigned column name.
            set { setFieldIfDifferent(ref _datesigned, value, Columns.DATESIGNED.Name); }
        }

        public static class Columns
        {
            public static readonly IntegerColumn PRFPENDINGSETNUM = DatabaseColumn.Create<IntegerColumn>( ColumnNames.PRFPENDINGSETNUM, _tableDef );
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>( ColumnNames.ITEMNUM, _tableDef );
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>( ColumnNames.ITEMTYPENUM, _tableDef );
            /// <summary>
            /// A DateTimeColumn, matching the DataType.DateTime entry in initTableDef.
            /// </summary>
            public static readonly DateTimeColumn DATESIGNED = DatabaseColumn.Create<DateTimeColumn>( ColumnNames.DATESIGNED, _tableDef );
            public static readonly AllColumns All = DatabaseColumn.Create( new DatabaseColumn[] { PRFPENDINGSETNUM, ITEMNUM, ITEMTYPENUM, DATESIGNED } );
        }
        public static class ColumnNames
        {
            public const string PRFPENDINGSETNUM = "prfpendingsetnum";
            public const string ITEMNUM = "itemnum";
            public const string ITEMTYPENUM = "itemtypenum";
            public const string DATESIGNED = "datesigned";
        }

        public static string TableName
        {
            get
            {
                // Cached on first read; the class name and the table name are both
                // "prfdocumenthist".
                if ( null == _tableName ) _tableName = typeof( prfdocumenthist ).Name;
                return _tableName;
            }
        }

        protected override void InitializeColumns( DatabaseColumnBuilder builder )
        {
            // The four bindings follow the columns array order; a new column needs a binding here,
            // a ColumnDefinition, a Columns entry and a place in Columns.All.
            builder.SetMapAction( objectMapper =>
            {
                objectMapper.MapColumn( ref _prfpendingsetnum, Columns.PRFPENDINGSETNUM );
                objectMapper.MapColumn( ref _itemnum, Columns.ITEMNUM );
                objectMapper.MapColumn( ref _itemtypenum, Columns.ITEMTYPENUM );
                objectMapper.MapColumn( ref _datesigned, Columns.DATESIGNED );
            } );
        }

        /// <summary>
        /// Nothing to generate: every column has IsPrimary false and MaxNumKey 0.
        /// </summary>
        public override void SetMaxnumKey( string dataSourceName ) { }
        public override bool UseNonStandardKeyGeneration { get { return false; } }

        internal static TableDefinition initTableDef()
        {
            var columns = new ColumnDefinition[ 4 ];
            columns[ 0 ] = new ColumnDefinition( "prfpendingsetnum", DataType.Integer );
            columns[ 0 ].Property = "_prfpendingsetnum";
            columns[ 0 ].IsPrimary = false;
            columns[ 0 ].IsIdentity = false;
            columns[ 0 ].MaxNumKey = 0;
            columns[ 1 ] = new ColumnDefinition( "itemnum", DataType.Integer );
            columns[ 1 ].Property = "_itemnum";
            columns[ 1 ].IsPrimary = false;
            columns[ 1 ].IsIdentity = false;
            columns[ 1 ].MaxNumKey = 0;
            columns[ 2 ] = new ColumnDefinition( "itemtypenum", DataType.Integer );
            columns[ 2 ].Property = "_itemtypenum";
            columns[ 2 ].IsPrimary = false;
            columns[ 2 ].IsIdentity = false;
            columns[ 2 ].MaxNumKey = 0;
            // The only date column, and the second part of the first index below.
            columns[ 3 ] = new ColumnDefinition( "datesigned", DataType.DateTime );
            columns[ 3 ].Property = "_datesigned";
            columns[ 3 ].IsPrimary = false;
            columns[ 3 ].IsIdentity = false;
            columns[ 3 ].MaxNumKey = 0;
            var indices = new IndexDefinition[ 2 ];
            // Covers prfpendingsetnum then datesigned, so lookups by prfpendingsetnum, or by
            // prfpendingsetnum and a date range, can use it; a lookup by datesigned alone does not
            // lead with it.
            indices[ 0 ] = new IndexDefinition( "prfdocumenthist1", new ColumnDefinition[] { columns[ 0 ], columns[ 3 ] }, DbSpace.LogDbSpace );
            // Indexes itemnum by itself; itemtypenum has no index, and neither index is unique, so
            // one document may appear in many history rows.
            indices[ 1 ] = new IndexDefinition( "prfdocumenthist2", new ColumnDefinition[] { columns[ 1 ] }, DbSpace.LogDbSpace );
            // The table and both indexes use LogDbSpace, unlike the data and configuration tables.
            return new TableDefinition( "prfdocumenthist", columns, indices, DbSpace.LogDbSpace, typeof( prfdocumenthist ), "dranerel" );
        }
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        private long _prfpendingsetnum;
        private long _itemnum;
        private long _itemtypenum;
        private static string _tableName;
    }
}
