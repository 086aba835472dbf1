/*
 * Maps rows of the classifyverstate table onto a data object holding three integer columns. The
 * static definition from initTableDef is shared by every instance through GetTableDefinition, and
 * the Columns objects are made from it. InitializeColumns ties the backing fields to those
 * columns. The table has no primary key and no generated number, and neither of its two indexes is
 * unique.
 */
using System;
using Common = FenteLor.Common;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    public sealed class classifyverstate : DataObject
    {

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }


        public long batchnum
        {
            get { return _batchnum; }
            // The backing long starts at 0 until a row is mapped in or this setter is called, so 0
            // is what a fresh object reports.
            set { setFieldIfDifferent(ref _batchnum, value, Columns.BATCHNUM.Name); }
        }

        public long documentsetnum
        {
            get { return _documentsetnum; }
            set { setFieldIfDifferent(ref _documentsetnum, value, Columns.DOCUMENTSETNUM.Name); }
        }

        public long obblobnum
        {
            get { return _obblobnum; }
            set { setFieldIfDifferent(ref _obblobnum, value, Columns.OBBLOBNUM.Name); }
        }

        public static class Columns
        {
            /// <summary>
            /// Built from _tableDef, so the column metadata these objects carry comes from the
            /// definition in initTableDef.
            /// </summary>
            public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>( ColumnNames.BATCHNUM, _tableDef );
            public static readonly IntegerColumn DOCUMENTSETNUM = DatabaseColumn.Create<IntegerColumn>( ColumnNames.DOCUMENTSETNUM, _tableDef );
            public static readonly IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>( ColumnNames.OBBLOBNUM, _tableDef );
            public static readonly AllColumns All = DatabaseColumn.Create( new DatabaseColumn[] { BATCHNUM, DOCUMENTSETNUM, OBBLOBNUM } );
        }
        public static class ColumnNames
        {
            public const string BATCHNUM = "batchnum";
            public const string DOCUMENTSETNUM = "documentsetnum";
            public const string OBBLOBNUM = "obblobnum";
        }

        public static string TableName
        {
            get
            {
                // typeof(classifyverstate).Name yields "classifyverstate", matching the name
                // passed to TableDefinition, so both paths give the same table name.
                if ( null == _tableName ) _tableName = typeof( classifyverstate ).Name;
                return _tableName;
            }
        }

        protected override void InitializeColumns( DatabaseColumnBuilder builder )
        {
            // The three bindings use the same fields as the Property strings in initTableDef;
            // adding a column means updating both places and Columns.All.
            builder.SetMapAction( objectMapper =>
            {
                objectMapper.MapColumn( ref _batchnum, Columns.BATCHNUM );
                objectMapper.MapColumn( ref _documentsetnum, Columns.DOCUMENTSETNUM );
                objectMapper.MapColumn( ref _obblobnum, Columns.OBBLOBNUM );
            } );
        }

        /// <summary>
        /// No key is generated here, since no column is primary or has a MaxNumKey.
        /// </summary>
        public override void SetMaxnumKey( string dataSourceName ) { }
        public override bool UseNonStandardKeyGeneration { get { return false; } }

        internal static TableDefinition initTableDef()
        {
            var columns = new ColumnDefinition[ 3 ];
            columns[ 0 ] = new ColumnDefinition( "batchnum", DataType.Integer );
            columns[ 0 ].Property = "_batchnum";
            columns[ 0 ].IsPrimary = false;
            columns[ 0 ].IsIdentity = false;
            columns[ 0 ].MaxNumKey = 0;
            columns[ 1 ] = new ColumnDefinition( "documentsetnum", DataType.Integer );
            columns[ 1 ].Property = "_documentsetnum";
            columns[ 1 ].IsPrimary = false;
            columns[ 1 ].IsIdentity = false;
            columns[ 1 ].MaxNumKey = 0;
            columns[ 2 ] = new ColumnDefinition( "obblobnum", DataType.Integer );
            columns[ 2 ].Property = "_obblobnum";
            columns[ 2 ].IsPrimary = false;
            columns[ 2 ].IsIdentity = false;
            columns[ 2 ].MaxNumKey = 0;
            var indices = new IndexDefinition[ 2 ];
            // Each index covers one column and neither sets IsUnique, so many rows may share a
            // batchnum or a documentsetnum; obblobnum has no index at all.
            indices[ 0 ] = new IndexDefinition( "classifyverstate1", new ColumnDefinition[] { columns[ 0 ] }, DbSpace.DataDbSpace );
            indices[ 1 ] = new IndexDefinition( "classifyverstate2", new ColumnDefinition[] { columns[ 1 ] }, DbSpace.DataDbSpace );
            // The table and both indexes are placed in DataDbSpace.
            return new TableDefinition( "classifyverstate", columns, indices, DbSpace.DataDbSpace, typeof( classifyverstate ), "dranerel" );
        }
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Integer columns are held as long, so values wider than 32 bits fit in the object
        /// whatever the column stores.
        /// </summary>
        private long _batchnum;
        private long _documentsetnum;
        private long _obblobnum;
        private static string _tableName;
    }
}
