/*
 * Maps rows of the phrsettings table onto a data object with three fixed-width text columns and
 * one integer flags column. initTableDef builds the static definition once and places it in the
 * configuration space with no index at all. The nested Columns objects come from that definition
 * and give the setters and InitializeColumns their column names. No key column or generated number
 * exists.
 */
using System;
using Common = FenteLor.Common;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    public sealed class phrsettings : DataObject
    {
        /// <summary>
        /// All three text fields start at the shared default string from Common.Default, so a fresh
        /// object never holds null in them.
        /// </summary>
        private string _phrnavbarmessage = Common.Default.ONBASE_DEFAULT_STRING;
        private string _phrprimarycolor = Common.Default.ONBASE_DEFAULT_STRING;
        private string _phrsecondarycolor = Common.Default.ONBASE_DEFAULT_STRING;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }


        public string phrnavbarmessage
        {
            get { return _phrnavbarmessage; }
            // Text properties go through the same setFieldIfDifferent call as the integer flags,
            // with the column name taken from Columns.
            set { setFieldIfDifferent(ref _phrnavbarmessage, value, Columns.PHRNAVBARMESSAGE.Name); }
        }

        public string phrprimarycolor
        {
            get { return _phrprimarycolor; }
            set { setFieldIfDifferent(ref _phrprimarycolor, value, Columns.PHRPRIMARYCOLOR.Name); }
        }

        public string phrsecondarycolor
        {
            get { return _phrsecondarycolor; }
            set { setFieldIfDifferent(ref _phrsecondarycolor, value, Columns.PHRSECONDARYCOLOR.Name); }
        }

        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, Columns.FLAGS.Name); }
        }

        public static class Columns
        {
            /// <summary>
            /// CharColumn matches the DataType.Char entries in initTableDef; switching to
            /// VarcharColumn would need both places changed.
            /// </summary>
            public static readonly CharColumn PHRNAVBARMESSAGE = DatabaseColumn.Create<CharColumn>( ColumnNames.PHRNAVBARMESSAGE, _tableDef );
            public static readonly CharColumn PHRPRIMARYCOLOR = DatabaseColumn.Create<CharColumn>( ColumnNames.PHRPRIMARYCOLOR, _tableDef );
            public static readonly CharColumn PHRSECONDARYCOLOR = DatabaseColumn.Create<CharColumn>( ColumnNames.PHRSECONDARYCOLOR, _tableDef );
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>( ColumnNames.FLAGS, _tableDef );
            public static readonly AllColumns All = DatabaseColumn.Create( new DatabaseColumn[] { PHRNAVBARMESSAGE, PHRPRIMARYCOLOR, PHRSECONDARYCOLOR, FLAGS } );
        }
        public static class ColumnNames
        {
            public const string PHRNAVBARMESSAGE = "phrnavbarmessage";
            public const string PHRPRIMARYCOLOR = "phrprimarycolor";
            public const string PHRSECONDARYCOLOR = "phrsecondarycolor";
            public const string FLAGS = "flags";
        }

        public static string TableName
        {
            get
            {
                // Cached on the first read, giving "phrsettings", the same name given to
                // TableDefinition.
                if ( null == _tableName ) _tableName = typeof( phrsettings ).Name;
                return _tableName;
            }
        }

        protected override void InitializeColumns( DatabaseColumnBuilder builder )
        {
            // The binding order follows the columns array, with flags last, the same order as
            // Columns.All.
            builder.SetMapAction( objectMapper =>
            {
                objectMapper.MapColumn( ref _phrnavbarmessage, Columns.PHRNAVBARMESSAGE );
                objectMapper.MapColumn( ref _phrprimarycolor, Columns.PHRPRIMARYCOLOR );
                objectMapper.MapColumn( ref _phrsecondarycolor, Columns.PHRSECONDARYCOLOR );
                objectMapper.MapColumn( ref _flags, Columns.FLAGS );
            } );
        }

        /// <summary>
        /// No column is primary and none has a MaxNumKey, so nothing is generated here.
        /// </summary>
        public override void SetMaxnumKey( string dataSourceName ) { }
        public override bool UseNonStandardKeyGeneration { get { return false; } }

        internal static TableDefinition initTableDef()
        {
            var columns = new ColumnDefinition[ 4 ];
            // Fixed-width text of 50 characters; the two color columns below are 8 wide.
            columns[ 0 ] = new ColumnDefinition( "phrnavbarmessage", DataType.Char, 50 );
            columns[ 0 ].Property = "_phrnavbarmessage";
            columns[ 0 ].IsPrimary = false;
            columns[ 0 ].IsIdentity = false;
            columns[ 0 ].MaxNumKey = 0;
            columns[ 1 ] = new ColumnDefinition( "phrprimarycolor", DataType.Char, 8 );
            columns[ 1 ].Property = "_phrprimarycolor";
            columns[ 1 ].IsPrimary = false;
            columns[ 1 ].IsIdentity = false;
            columns[ 1 ].MaxNumKey = 0;
            columns[ 2 ] = new ColumnDefinition( "phrsecondarycolor", DataType.Char, 8 );
            columns[ 2 ].Property = "_phrsecondarycolor";
            columns[ 2 ].IsPrimary = false;
            columns[ 2 ].IsIdentity = false;
            columns[ 2 ].MaxNumKey = 0;
            // Flags is the only integer column and is not indexed, so filtering on it cannot use
            // an index.
            columns[ 3 ] = new ColumnDefinition( "flags", DataType.Integer );
            columns[ 3 ].Property = "_flags";
            columns[ 3 ].IsPrimary = false;
            columns[ 3 ].IsIdentity = false;
            columns[ 3 ].MaxNumKey = 0;
            // An empty index array means no index and no unique rule, so nothing here stops more
            // than one row from being stored; the table goes in ConfigDbSpace.
            return new TableDefinition( "phrsettings", columns, new IndexDefinition[ 0 ], DbSpace.ConfigDbSpace, typeof( phrsettings ), "dranerel" );
        }
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// The long field for flags is declared here, apart from the text fields at the top, and
        /// starts at 0.
        /// </summary>
        private long _flags;
        private static string _tableName;
    }
}
