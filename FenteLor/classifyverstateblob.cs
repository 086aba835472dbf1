/*
 * Maps rows of the classifyverstateblob table onto a data object with two integer columns and one
 * long text column. initTableDef defines the columns and a single index once, and every instance
 * returns that shared definition. The Columns objects built from it name the columns for the
 * setters and for the field bindings in InitializeColumns. No number is generated for new rows.
 */
using System;
using Common = FenteLor.Common;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    public sealed class classifyverstateblob : DataObject
    {
        /// <summary>
        /// Starts at the shared default string from Common.Default rather than null, so a new
        /// object carries that value in obblobdata until it is set or mapped.
        /// </summary>
        private string _obblobdata = Common.Default.ONBASE_DEFAULT_STRING;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }


        public long obblobnum
        {
            get { return _obblobnum; }
            set { setFieldIfDifferent(ref _obblobnum, value, Columns.OBBLOBNUM.Name); }
        }

        public long seqnum
        {
            get { return _seqnum; }
            set { setFieldIfDifferent(ref _seqnum, value, Columns.SEQNUM.Name); }
        }

        public string obblobdata
        {
            get { return _obblobdata; }
            // String values take the same path as the integer ones, so the setter reports under
            // the obblobdata column name.
            set { setFieldIfDifferent(ref _obblobdata, value, Columns.OBBLOBDATA.Name); }
        }

        public static class Columns
        {
            public static readonly IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>( ColumnNames.OBBLOBNUM, _tableDef );
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>( ColumnNames.SEQNUM, _tableDef );
            /// <summary>
            /// A VarcharColumn here matches the DataType.String column in initTableDef, unlike the
            /// fixed-width Char columns used by other tables.
            /// </summary>
            public static readonly VarcharColumn OBBLOBDATA = DatabaseColumn.Create<VarcharColumn>( ColumnNames.OBBLOBDATA, _tableDef );
            public static readonly AllColumns All = DatabaseColumn.Create( new DatabaseColumn[] { OBBLOBNUM, SEQNUM, OBBLOBDATA } );
        }
        public static class ColumnNames
        {
            public const string OBBLOBNUM = "obblobnum";
            public const string SEQNUM = "seqnum";
            public const string OBBLOBDATA = "obblobdata";
        }

        public static string TableName
        {
            get
            {
                // Cached after the first call; later calls return the stored string without
                // another type lookup.
                if ( null == _tableName ) _tableName = typeof( classifyverstateblob ).Name;
                return _tableName;
            }
        }

        protected override void InitializeColumns( DatabaseColumnBuilder builder )
        {
            // All three fields, text included, are bound by reference, so the mapper writes
            // straight into them.
            builder.SetMapAction( objectMapper =>
            {
                objectMapper.MapColumn( ref _obblobnum, Columns.OBBLOBNUM );
                objectMapper.MapColumn( ref _seqnum, Columns.SEQNUM );
                objectMapper.MapColumn( ref _obblobdata, Columns.OBBLOBDATA );
            } );
        }

        /// <summary>
        /// Empty: no column is primary and each MaxNumKey is 0, so new rows get their numbers from
        /// the caller.
        /// </summary>
        public override void SetMaxnumKey( string dataSourceName ) { }
        public override bool UseNonStandardKeyGeneration { get { return false; } }

        internal static TableDefinition initTableDef()
        {
            var columns = new ColumnDefinition[ 3 ];
            columns[ 0 ] = new ColumnDefinition( "obblobnum", DataType.Integer );
            columns[ 0 ].Property = "_obblobnum";
            columns[ 0 ].IsPrimary = false;
            columns[ 0 ].IsIdentity = false;
            columns[ 0 ].MaxNumKey = 0;
            columns[ 1 ] = new ColumnDefinition( "seqnum", DataType.Integer );
            columns[ 1 ].Property = "_seqnum";
            columns[ 1 ].IsPrimary = false;
            columns[ 1 ].IsIdentity = false;
            columns[ 1 ].MaxNumKey = 0;
            // The text column allows up to 64000 characters, the only length given in this
            // definition.
            columns[ 2 ] = new ColumnDefinition( "obblobdata", DataType.String, 64000 );
            columns[ 2 ].Property = "_obblobdata";
            columns[ 2 ].IsPrimary = false;
            columns[ 2 ].IsIdentity = false;
            columns[ 2 ].MaxNumKey = 0;
            var indices = new IndexDefinition[ 1 ];
            // The index is on obblobnum alone and not unique, so many rows may share one
            // obblobnum; seqnum is neither indexed nor part of a key.
            indices[ 0 ] = new IndexDefinition( "classifyverstateblob1", new ColumnDefinition[] { columns[ 0 ] }, DbSpace.DataDbSpace );
            // Table and index both go in DataDbSpace.
            return new TableDefinition( "classifyverstateblob", columns, indices, DbSpace.DataDbSpace, typeof( classifyverstateblob ), "dranerel" );
        }
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        private long _obblobnum;
        private long _seqnum;
        private static string _tableName;
    }
}
