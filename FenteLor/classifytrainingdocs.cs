/*
 * Maps rows of the classifytrainingdocs table onto a serializable data object with three integer
 * columns. initTableDef builds one static table definition, and GetTableDefinition hands that same
 * instance to every object. The nested Columns objects are created from that definition. The
 * property setters report changes under those column names, and InitializeColumns binds the
 * backing fields to the same columns so the mapper can fill them from a row and read them back.
 */
using System;
using Common = FenteLor.Common;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    public sealed class classifytrainingdocs : DataObject
    {

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }


        public long itemnum
        {
            get { return _itemnum; }
            // The field goes by reference with the column's name, so the name used here must stay
            // equal to the one in ColumnNames.
            set { setFieldIfDifferent(ref _itemnum, value, Columns.ITEMNUM.Name); }
        }

        public long clsystemnum
        {
            get { return _clsystemnum; }
            set { setFieldIfDifferent(ref _clsystemnum, value, Columns.CLSYSTEMNUM.Name); }
        }

        public long status
        {
            get { return _status; }
            set { setFieldIfDifferent(ref _status, value, Columns.STATUS.Name); }
        }

        public static class Columns
        {
            /// <summary>
            /// These fields read _tableDef, so touching Columns first makes the outer class run its
            /// static initializer, and therefore initTableDef, before any column object is built.
            /// </summary>
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>( ColumnNames.ITEMNUM, _tableDef );
            public static readonly IntegerColumn CLSYSTEMNUM = DatabaseColumn.Create<IntegerColumn>( ColumnNames.CLSYSTEMNUM, _tableDef );
            public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>( ColumnNames.STATUS, _tableDef );
            public static readonly AllColumns All = DatabaseColumn.Create( new DatabaseColumn[] { ITEMNUM, CLSYSTEMNUM, STATUS } );
        }
        public static class ColumnNames
        {
            public const string ITEMNUM = "itemnum";
            public const string CLSYSTEMNUM = "clsystemnum";
            public const string STATUS = "status";
        }

        public static string TableName
        {
            get
            {
                // Caches the class name on first use; it is the same text as the table name given
                // to TableDefinition below.
                if ( null == _tableName ) _tableName = typeof( classifytrainingdocs ).Name;
                return _tableName;
            }
        }

        protected override void InitializeColumns( DatabaseColumnBuilder builder )
        {
            // Each backing field is bound by reference to its column object; a field left out here
            // would not be filled from a row by this mapping.
            builder.SetMapAction( objectMapper =>
            {
                objectMapper.MapColumn( ref _itemnum, Columns.ITEMNUM );
                objectMapper.MapColumn( ref _clsystemnum, Columns.CLSYSTEMNUM );
                objectMapper.MapColumn( ref _status, Columns.STATUS );
            } );
        }

        /// <summary>
        /// Empty because no column here needs a generated number: none is primary and every
        /// MaxNumKey is 0.
        /// </summary>
        public override void SetMaxnumKey( string dataSourceName ) { }
        public override bool UseNonStandardKeyGeneration { get { return false; } }

        internal static TableDefinition initTableDef()
        {
            var columns = new ColumnDefinition[ 3 ];
            columns[ 0 ] = new ColumnDefinition( "itemnum", DataType.Integer );
            // Property names the backing field as a string, so renaming _itemnum without editing
            // this text breaks the link.
            columns[ 0 ].Property = "_itemnum";
            columns[ 0 ].IsPrimary = false;
            columns[ 0 ].IsIdentity = false;
            columns[ 0 ].MaxNumKey = 0;
            columns[ 1 ] = new ColumnDefinition( "clsystemnum", DataType.Integer );
            columns[ 1 ].Property = "_clsystemnum";
            columns[ 1 ].IsPrimary = false;
            columns[ 1 ].IsIdentity = false;
            columns[ 1 ].MaxNumKey = 0;
            columns[ 2 ] = new ColumnDefinition( "status", DataType.Integer );
            columns[ 2 ].Property = "_status";
            columns[ 2 ].IsPrimary = false;
            columns[ 2 ].IsIdentity = false;
            columns[ 2 ].MaxNumKey = 0;
            var indices = new IndexDefinition[ 1 ];
            // Unique over itemnum and clsystemnum together, so the pair (5, 2) may exist once
            // while (5, 3) is still allowed; status takes no part.
            indices[ 0 ] = new IndexDefinition( "classifytrainingdocs1", new ColumnDefinition[] { columns[ 0 ], columns[ 1 ] }, DbSpace.DataDbSpace );
            indices[ 0 ].IsUnique = true;
            return new TableDefinition( "classifytrainingdocs", columns, indices, DbSpace.DataDbSpace, typeof( classifytrainingdocs ), "dranerel" );
        }
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        private long _itemnum;
        private long _clsystemnum;
        private long _status;
        private static string _tableName;
    }
}
