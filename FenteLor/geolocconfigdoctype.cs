/*
 * Represents one row of geolocconfigdoctype, whose first column, geoloccfgdtnum, is the table's
 * primary key and the only column given a MaxNumKey. Row values are held in private fields behind
 * properties that write through setFieldIfDifferent. SetMaxnumKey is the one place a key is
 * produced: when the key is still zero, it asks KeyGenerator for a legacy key from the named data
 * source. The shared static TableDefinition from initTableDef backs GetTableDefinition and the
 * Columns objects, and through them the map callback in InitializeColumns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// Schema-level representation for the database table geolocconfigdoctype.
    /// COLUMNS:
    /// geoloccfgdtnum, gismapcfglayernum, itemtypenum, flags
    /// 
    /// </summary>
    [Serializable]
    public sealed class geolocconfigdoctype : DataObject
    {
        /// <summary>
        /// geoloccfgdtnum holds the row key; zero means none has been assigned yet, which
        /// SetMaxnumKey checks.
        /// </summary>
        private long _geoloccfgdtnum;
        private long _gismapcfglayernum;
        private long _itemtypenum;
        private long _flags;

        private static string _tableName;
        
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #region Properties

        public long geoloccfgdtnum
        {
            get { return _geoloccfgdtnum; }
            // The column name string must match ColumnNames.GEOLOCCFGDTNUM, as it does for each
            // setter here.
            set { setFieldIfDifferent(ref _geoloccfgdtnum, value, "geoloccfgdtnum"); }
        }
        
        public long gismapcfglayernum
        {
            get { return _gismapcfglayernum; }
            set { setFieldIfDifferent(ref _gismapcfglayernum, value, "gismapcfglayernum"); }
        }
        
		public long itemtypenum
		{
			get { return _itemtypenum; }
            set { setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum"); }
		}
		
		public long flags
		{
			get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}
		
        #endregion
        #region Constuctors & Initialization

        public geolocconfigdoctype()
        {
        }

        public static string TableName
        {
            get
            {
                // Cached on first read; typeof(...).Name yields the same text as the table name in
                // initTableDef.
                if (_tableName == null)
                    _tableName = typeof( geolocconfigdoctype ).Name;
                return _tableName;
            }
        }

        protected override void InitializeColumns( DatabaseColumnBuilder builder )
        {
            // Fields are handed over by reference with their column objects, in the same order as
            // allColumnDefs.
            builder.SetMapAction( ( IDataObjectMapper objectMapper ) =>
            {
                objectMapper.MapColumn( ref _geoloccfgdtnum, Columns.GEOLOCCFGDTNUM );
                objectMapper.MapColumn( ref _gismapcfglayernum, Columns.GISMAPCFGLAYERNUM );
                objectMapper.MapColumn( ref _itemtypenum, Columns.ITEMTYPENUM );
                objectMapper.MapColumn( ref _flags, Columns.FLAGS );
            } );
        }

        public override void SetMaxnumKey( string dataSourceName )
        {
            // Only a zero key is replaced. A row that already has geoloccfgdtnum 42 keeps 42 and
            // no key is drawn, while a row with 0 receives the generated value.
            if (geoloccfgdtnum == 0)
            {
                // Assigned through the property, so the new key goes through setFieldIfDifferent
                // like any other change. dataSourceName is passed straight to KeyGenerator
                // together with the LegacyKeys entry for this table.
                geoloccfgdtnum = KeyGenerator.GenerateLegacyKey( dataSourceName, LegacyKeys.GeoLocationConfigDocTypeNum );
            }
            
        }

        public override bool UseNonStandardKeyGeneration 
        { 
            get 
            { 
                // Returns false here even though SetMaxnumKey assigns a key.
                return false;
		    }
        }

        /// <summary>
        /// Built during type initialization and reached by Columns, which forces that
        /// initialization to run first.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        #endregion

        #region Static methods


        
        public static class Columns
        {
            /// <summary>
            /// Column objects are bound to _tableDef by the names in ColumnNames.
            /// </summary>
            public static readonly IntegerColumn GEOLOCCFGDTNUM = DatabaseColumn.Create<IntegerColumn>( ColumnNames.GEOLOCCFGDTNUM, _tableDef );
            public static readonly IntegerColumn GISMAPCFGLAYERNUM = DatabaseColumn.Create<IntegerColumn>( ColumnNames.GISMAPCFGLAYERNUM, _tableDef );
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>( ColumnNames.ITEMTYPENUM, _tableDef );
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>( ColumnNames.FLAGS, _tableDef );
            public static readonly AllColumns All = DatabaseColumn.Create( (IEnumerable<DatabaseColumn>)new DatabaseColumn[] { GEOLOCCFGDTNUM, GISMAPCFGLAYERNUM, ITEMTYPENUM, FLAGS } );
        }

        public static class ColumnNames
        {
            public const string GEOLOCCFGDTNUM = "geoloccfgdtnum";
            public const string GISMAPCFGLAYERNUM = "gismapcfglayernum";
            public const string ITEMTYPENUM = "itemtypenum";
            public const string FLAGS = "flags";
        }

        internal static TableDefinition initTableDef()
        {
            // Entry 0 is the primary key, with MaxNumKey 1321; the other columns are plain, with
            // MaxNumKey 0. The index below refers to entry 0 by position.
            ColumnDefinition[] allColumnDefs = {
                                    new ColumnDefinition( "geoloccfgdtnum", DataType.Integer)
									{ 
										Property = "_geoloccfgdtnum",
                                        IsPrimary = true,
                                        IsIdentity = false,
										MaxNumKey = 1321
									},
                                    new ColumnDefinition( "gismapcfglayernum", DataType.Integer)
									{ 
										Property = "_gismapcfglayernum",
                                        IsPrimary = false,
                                        IsIdentity = false,
										MaxNumKey = 0
									},
                                    new ColumnDefinition( "itemtypenum", DataType.Integer)
									{ 
										Property = "_itemtypenum",
                                        IsPrimary = false,
                                        IsIdentity = false,
										MaxNumKey = 0
									},
                                    new ColumnDefinition( "flags", DataType.Integer)
									{ 
										Property = "_flags",
                                        IsPrimary = false,
                                        IsIdentity = false,
										MaxNumKey = 0
									},
                                                };
            // The only index is geolocconfigdoctype1 on the key column, explicitly marked unique,
            // so each geoloccfgdtnum value can appear once.
            IndexDefinition[] allIndexDefs = {
                                    new IndexDefinition("geolocconfigdoctype1", new ColumnDefinition[] {
                                                allColumnDefs[0]}, DbSpace.Index){IsUnique=true},
                                };
            return new TableDefinition("geolocconfigdoctype", allColumnDefs, allIndexDefs, DbSpace.Index, typeof(geolocconfigdoctype), "dranerel");
        }
        #endregion
    }

}
