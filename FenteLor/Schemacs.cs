/*
 * Defines two persistence mappings for the Meldanix data layer, each pairing a sealed DataObject
 * with the table it is stored in. For each class, the static initializer builds one
 * TableDefinition through initTableDef. The nested Columns class then creates typed column objects
 * against that definition, and InitializeColumns binds each backing field by reference to its
 * column. Property setters go through setFieldIfDifferent with the column name, so the same name
 * strings appear in the table definition, the setters, the map action and ColumnNames, and all of
 * them must change together when a column is renamed or added.
 */
using System;
using System.Data.Common;
using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;
using Microsoft.Extensions.Logging;

namespace FenteLor
{
    /// <summary>
    /// Row of the rcmarprocess table: five integer columns held as long, with a single index on
    /// parsefilenum.
    /// </summary>
    [Serializable]
    public sealed class rcmarprocess : DataObject 
    {
        #region Fields

        private long _parsefilenum;
        private long _rcmhostsystemnum;
        private long _rcmfacilitynum;
        private long _rcmbillingtypenum;
        private long _flags;

        #endregion

        #region Properties

        /// <summary>
        /// Returns the one static definition, so every instance reports the same object instead of
        /// building its own.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }


        public long parsefilenum
        { 
            get { return _parsefilenum; } 
            // The name string passed here must equal the column name in initTableDef and
            // ColumnNames; the same pattern holds for every setter below.
            set { setFieldIfDifferent<long>(ref _parsefilenum, value, "parsefilenum"); }
        }

        public long rcmhostsystemnum
        { 
            get { return _rcmhostsystemnum; } 
            set { setFieldIfDifferent<long>(ref _rcmhostsystemnum, value, "rcmhostsystemnum"); }
        }

        public long rcmfacilitynum
        { 
            get { return _rcmfacilitynum; } 
            set { setFieldIfDifferent<long>(ref _rcmfacilitynum, value, "rcmfacilitynum"); }
        }

        public long rcmbillingtypenum
        { 
            get { return _rcmbillingtypenum; } 
            set { setFieldIfDifferent<long>(ref _rcmbillingtypenum, value, "rcmbillingtypenum"); }
        }

        public long flags
        { 
            get { return _flags; } 
            set { setFieldIfDifferent<long>(ref _flags, value, "flags"); }
        }

        #endregion

        private static string _tableName;
        
        /// <summary>
        /// Built lazily from the type name, which yields "rcmarprocess", the same text as the table
        /// name given in initTableDef; renaming the class changes this value but not the
        /// definition.
        /// </summary>
        public static string TableName 
        { 
            get 
            { 
            	if ( _tableName == null )
            		_tableName = typeof( rcmarprocess ).Name;
                return _tableName; 
            }

        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Fields are passed by reference rather than through the properties, so the mapper can
            // read and write them directly.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _parsefilenum, Columns.PARSEFILENUM);
                objectMapper.MapColumn(ref _rcmhostsystemnum, Columns.RCMHOSTSYSTEMNUM);
                objectMapper.MapColumn(ref _rcmfacilitynum, Columns.RCMFACILITYNUM);
                objectMapper.MapColumn(ref _rcmbillingtypenum, Columns.RCMBILLINGTYPENUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);

            });
        }

        /// <summary>
        /// Left empty; no column here is marked primary or identity, and every MaxNumKey is 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

		public override bool UseNonStandardKeyGeneration
		{ 
			get { return false; }
		}

        internal static Meldanix.Data.TableDefinition initTableDef()
        {
		    // Each definition names its backing field in Property; IsPrimary and IsIdentity are
		    // false for all five columns, so the table declares no primary key.
		    var ColumnDef0 = new Meldanix.Data.ColumnDefinition( "parsefilenum", DataType.Integer ) { Property = "_parsefilenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
		    var ColumnDef1 = new Meldanix.Data.ColumnDefinition( "rcmhostsystemnum", DataType.Integer ) { Property = "_rcmhostsystemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
		    var ColumnDef2 = new Meldanix.Data.ColumnDefinition( "rcmfacilitynum", DataType.Integer ) { Property = "_rcmfacilitynum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
		    var ColumnDef3 = new Meldanix.Data.ColumnDefinition( "rcmbillingtypenum", DataType.Integer ) { Property = "_rcmbillingtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
		    var ColumnDef4 = new Meldanix.Data.ColumnDefinition( "flags", DataType.Integer ) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };

		    // Only parsefilenum is indexed; lookups by the other columns have no index in this
		    // definition.
		    var indexDef0 = new IndexDefinition( "rcmarprocess1", new[] { ColumnDef0 }, DbSpace.MAIN );


            // The column order here matches Columns.All and the map action.
            return new Meldanix.Data.TableDefinition(
			              "rcmarprocess",
			              new[] { ColumnDef0, ColumnDef1, ColumnDef2, ColumnDef3, ColumnDef4 },
			              new[] { indexDef0 },
			              DbSpace.MAIN,
			              typeof( rcmarprocess ),
			              "dranerel" 
			              );
        }


        [NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Typed column handles used by the map action; All lists them in the same order as the
        /// definition.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn PARSEFILENUM = DatabaseColumn.Create<IntegerColumn>( "parsefilenum", _tableDef );
            public static readonly IntegerColumn RCMHOSTSYSTEMNUM = DatabaseColumn.Create<IntegerColumn>( "rcmhostsystemnum", _tableDef );
            public static readonly IntegerColumn RCMFACILITYNUM = DatabaseColumn.Create<IntegerColumn>( "rcmfacilitynum", _tableDef );
            public static readonly IntegerColumn RCMBILLINGTYPENUM = DatabaseColumn.Create<IntegerColumn>( "rcmbillingtypenum", _tableDef );
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>( "flags", _tableDef );
            public static readonly AllColumns All = DatabaseColumn.Create( new DatabaseColumn[] { PARSEFILENUM, RCMHOSTSYSTEMNUM, RCMFACILITYNUM, RCMBILLINGTYPENUM, FLAGS } );

        }

        /// <summary>
        /// Plain string constants for places that need a compile-time constant, such as attribute
        /// arguments or switch labels.
        /// </summary>
        public static class ColumnNames 
        {
			public const string PARSEFILENUM = "parsefilenum";
			public const string RCMHOSTSYSTEMNUM = "rcmhostsystemnum";
			public const string RCMFACILITYNUM = "rcmfacilitynum";
			public const string RCMBILLINGTYPENUM = "rcmbillingtypenum";
			public const string FLAGS = "flags";
		}

    }


    /// <summary>
    /// Row of rcmartransacthash: pairs a transaction number with a 64-character hash string, and
    /// each of the two is indexed on its own.
    /// </summary>
    [Serializable]
    public sealed class rcmartransacthash : DataObject 
    {
        #region Fields

        private long _rcmartransactnum;
        /// <summary>
        /// Starts at a shared default string instead of null.
        /// </summary>
        private string _rcmartransacthash = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        #endregion

        #region Properties

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }


        public long rcmartransactnum
        { 
            get { return _rcmartransactnum; } 
            set { setFieldIfDifferent<long>(ref _rcmartransactnum, value, "rcmartransactnum"); }
        }

        /// <summary>
        /// Trailing underscore because C# does not allow a member to share its enclosing type's
        /// name; the setter still passes the column name without it.
        /// </summary>
        public string rcmartransacthash_
        { 
            get { return _rcmartransacthash; } 
            set { setFieldIfDifferent<string>(ref _rcmartransacthash, value, "rcmartransacthash"); }
        }

        #endregion

        private static string _tableName;
        
        public static string TableName 
        { 
            get 
            { 
            	if ( _tableName == null )
            		_tableName = typeof( rcmartransacthash ).Name;
                return _tableName; 
            }

        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _rcmartransactnum, Columns.RCMARTRANSACTNUM);
                objectMapper.MapColumn(ref _rcmartransacthash, Columns.RCMARTRANSACTHASH);

            });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
        }

		public override bool UseNonStandardKeyGeneration
		{ 
			get { return false; }
		}

        internal static Meldanix.Data.TableDefinition initTableDef()
        {
		    var ColumnDef0 = new Meldanix.Data.ColumnDefinition( "rcmartransactnum", DataType.Integer ) { Property = "_rcmartransactnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
		    // Fixed-width Char column of length 64, while the mapped field is an ordinary string.
		    var ColumnDef1 = new Meldanix.Data.ColumnDefinition( "rcmartransacthash", DataType.Char, 64 ) { Property = "_rcmartransacthash", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };

		    // Both indexes and the table itself are placed in DbSpace.LOB, unlike rcmarprocess,
		    // which uses MAIN.
		    var indexDef0 = new IndexDefinition( "rcmartransacthash1", new[] { ColumnDef0 }, DbSpace.LOB );
		    var indexDef1 = new IndexDefinition( "rcmartransacthash2", new[] { ColumnDef1 }, DbSpace.LOB );


            return new Meldanix.Data.TableDefinition(
			              "rcmartransacthash",
			              new[] { ColumnDef0, ColumnDef1 },
			              new[] { indexDef0, indexDef1 },
			              DbSpace.LOB,
			              typeof( rcmartransacthash ),
			              "dranerel" 
			              );
        }


        [NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        public static class Columns
        {
            public static readonly IntegerColumn RCMARTRANSACTNUM = DatabaseColumn.Create<IntegerColumn>( "rcmartransactnum", _tableDef );
            /// <summary>
            /// CharColumn matches the Char type declared for this column in initTableDef.
            /// </summary>
            public static readonly CharColumn RCMARTRANSACTHASH = DatabaseColumn.Create<CharColumn>( "rcmartransacthash", _tableDef );
            public static readonly AllColumns All = DatabaseColumn.Create( new DatabaseColumn[] { RCMARTRANSACTNUM, RCMARTRANSACTHASH } );

        }

        public static class ColumnNames 
        {
			public const string RCMARTRANSACTNUM = "rcmartransactnum";
			/// <summary>
			/// Same text as the column definition, without the property's trailing underscore.
			/// </summary>
			public const string RCMARTRANSACTHASH = "rcmartransacthash";
		}

    }

}
