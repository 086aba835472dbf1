/*
 * Maps rows of the prfpacket table onto a data object whose prfpacketnum is a primary key made by
 * a key generator. initTableDef marks that column primary, gives it a MaxNumKey and backs it with
 * a unique index. Like the other columns, it lives in the configuration space. SetMaxnumKey fills
 * the key only while it is still 0, writing through the same setter used by callers. The other
 * columns are a name, flags, a type and a disabled marker.
 */
using System;
using Common = FenteLor.Common;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    public sealed class prfpacket : DataObject
    {
        /// <summary>
        /// The name starts at the shared default string from Common.Default instead of null.
        /// </summary>
        private string _prfpacketname = Common.Default.ONBASE_DEFAULT_STRING;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }


        public long prfpacketnum
        {
            get { return _prfpacketnum; }
            // Both callers and SetMaxnumKey assign the key through this setter, so a generated
            // number is reported like any other change.
            set { setFieldIfDifferent(ref _prfpacketnum, value, Columns.PRFPACKETNUM.Name); }
        }

        public string prfpacketname
        {
            get { return _prfpacketname; }
            set { setFieldIfDifferent(ref _prfpacketname, value, Columns.PRFPACKETNAME.Name); }
        }

        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, Columns.FLAGS.Name); }
        }

        public long prfpackettype
        {
            get { return _prfpackettype; }
            set { setFieldIfDifferent(ref _prfpackettype, value, Columns.PRFPACKETTYPE.Name); }
        }

        /// <summary>
        /// The disabled marker is stored as a long, not a bool, so any nonzero value reaches the
        /// column as is.
        /// </summary>
        public long prfpacketisdisabled
        {
            get { return _prfpacketisdisabled; }
            set { setFieldIfDifferent(ref _prfpacketisdisabled, value, Columns.PRFPACKETISDISABLED.Name); }
        }

        public static class Columns
        {
            public static readonly IntegerColumn PRFPACKETNUM = DatabaseColumn.Create<IntegerColumn>( ColumnNames.PRFPACKETNUM, _tableDef );
            /// <summary>
            /// The name is a CharColumn, matching the 255-wide Char column defined below.
            /// </summary>
            public static readonly CharColumn PRFPACKETNAME = DatabaseColumn.Create<CharColumn>( ColumnNames.PRFPACKETNAME, _tableDef );
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>( ColumnNames.FLAGS, _tableDef );
            public static readonly IntegerColumn PRFPACKETTYPE = DatabaseColumn.Create<IntegerColumn>( ColumnNames.PRFPACKETTYPE, _tableDef );
            public static readonly IntegerColumn PRFPACKETISDISABLED = DatabaseColumn.Create<IntegerColumn>( ColumnNames.PRFPACKETISDISABLED, _tableDef );
            public static readonly AllColumns All = DatabaseColumn.Create( new DatabaseColumn[] { PRFPACKETNUM, PRFPACKETNAME, FLAGS, PRFPACKETTYPE, PRFPACKETISDISABLED } );
        }
        public static class ColumnNames
        {
            public const string PRFPACKETNUM = "prfpacketnum";
            public const string PRFPACKETNAME = "prfpacketname";
            public const string FLAGS = "flags";
            public const string PRFPACKETTYPE = "prfpackettype";
            public const string PRFPACKETISDISABLED = "prfpacketisdisabled";
        }

        public static string TableName
        {
            get
            {
                // Cached after the first read; "prfpacket" serves both as the class name and as
                // the table name.
                if ( null == _tableName ) _tableName = typeof( prfpacket ).Name;
                return _tableName;
            }
        }

        protected override void InitializeColumns( DatabaseColumnBuilder builder )
        {
            // The key field is bound like the rest, so a key read from a row lands in
            // _prfpacketnum and SetMaxnumKey then leaves it alone.
            builder.SetMapAction( objectMapper =>
            {
                objectMapper.MapColumn( ref _prfpacketnum, Columns.PRFPACKETNUM );
                objectMapper.MapColumn( ref _prfpacketname, Columns.PRFPACKETNAME );
                objectMapper.MapColumn( ref _flags, Columns.FLAGS );
                objectMapper.MapColumn( ref _prfpackettype, Columns.PRFPACKETTYPE );
                objectMapper.MapColumn( ref _prfpacketisdisabled, Columns.PRFPACKETISDISABLED );
            } );
        }

        public override void SetMaxnumKey( string dataSourceName )
        {
            // Only 0 counts as unassigned: a new object with 0 gets a key, one already holding 12
            // keeps 12, and a second call does nothing because the key is no longer 0.
            if ( prfpacketnum == 0 )
            {
                // The key comes from GenerateLegacyKey for the given data source under
                // LegacyKeys.PrfPacketNum and is stored through the property setter.
                prfpacketnum = KeyGenerator.GenerateLegacyKey( dataSourceName, LegacyKeys.PrfPacketNum );
            }
        }
        public override bool UseNonStandardKeyGeneration { get { return false; } }

        internal static TableDefinition initTableDef()
        {
            var columns = new ColumnDefinition[ 5 ];
            columns[ 0 ] = new ColumnDefinition( "prfpacketnum", DataType.Integer );
            columns[ 0 ].Property = "_prfpacketnum";
            // The only primary column in this definition and the only one with a nonzero
            // MaxNumKey.
            columns[ 0 ].IsPrimary = true;
            columns[ 0 ].IsIdentity = false;
            columns[ 0 ].MaxNumKey = 948;
            columns[ 1 ] = new ColumnDefinition( "prfpacketname", DataType.Char, 255 );
            columns[ 1 ].Property = "_prfpacketname";
            columns[ 1 ].IsPrimary = false;
            columns[ 1 ].IsIdentity = false;
            columns[ 1 ].MaxNumKey = 0;
            columns[ 2 ] = new ColumnDefinition( "flags", DataType.Integer );
            columns[ 2 ].Property = "_flags";
            columns[ 2 ].IsPrimary = false;
            columns[ 2 ].IsIdentity = false;
            columns[ 2 ].MaxNumKey = 0;
            columns[ 3 ] = new ColumnDefinition( "prfpackettype", DataType.Integer );
            columns[ 3 ].Property = "_prfpackettype";
            columns[ 3 ].IsPrimary = false;
            columns[ 3 ].IsIdentity = false;
            columns[ 3 ].MaxNumKey = 0;
            columns[ 4 ] = new ColumnDefinition( "prfpacketisdisabled", DataType.Integer );
            columns[ 4 ].Property = "_prfpacketisdisabled";
            columns[ 4 ].IsPrimary = false;
            columns[ 4 ].IsIdentity = false;
            columns[ 4 ].MaxNumKey = 0;
            // A single unique index on prfpacketnum, so two packets cannot share a key; the name
            // column has no index and need not be unique.
            var indices = new IndexDefinition[ 1 ];
            indices[ 0 ] = new IndexDefinition( "prfpacket1", new ColumnDefinition[] { columns[ 0 ] }, DbSpace.ConfigDbSpace );
            indices[ 0 ].IsUnique = true;
            // Table and index both go in ConfigDbSpace.
            return new TableDefinition( "prfpacket", columns, indices, DbSpace.ConfigDbSpace, typeof( prfpacket ), "dranerel" );
        }
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Starts at 0, the value SetMaxnumKey treats as needing a generated key.
        /// </summary>
        private long _prfpacketnum;
        private long _flags;
        private long _prfpackettype;
        private long _prfpacketisdisabled;
        private static string _tableName;
    }
}
