/*
 * Maps a row of the geoadditemtypekeys table, with three integer columns and no primary key, onto
 * a DataObject subclass. Values live in private fields: reading a property returns the field,
 * while writing one calls setFieldIfDifferent with the column name. initTableDef runs once when
 * the type initializes, and its result is the one TableDefinition returned by GetTableDefinition.
 * The Columns objects are bound to that definition, and the callback from InitializeColumns pairs
 * each field with one of them.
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
    /// Schema-level representation for the database table geoadditemtypekeys.
    /// COLUMNS:
    /// itemtypenum, keytypenum, seqnum
    /// 
    /// </summary>
    [Serializable]
    public sealed class geoadditemtypekeys : DataObject
    {
        /// <summary>
        /// Per-row values, zero until they are assigned or filled through the mapper.
        /// </summary>
        private long _itemtypenum;
        private long _keytypenum;
        private long _seqnum;

        private static string _tableName;
        
        /// <summary>
        /// Hands back the single shared definition rather than building one per instance.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #region Properties

        public long itemtypenum
        {
            get { return _itemtypenum; }
            // The string argument must equal ColumnNames.ITEMTYPENUM; keytypenum and seqnum use
            // their own names the same way.
            set { setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum"); }
        }
        
        public long keytypenum
        {
            get { return _keytypenum; }
            set { setFieldIfDifferent(ref _keytypenum, value, "keytypenum"); }
        }
        
        public long seqnum
        {
            get { return _seqnum; }
            set { setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
        }
        
        #endregion
        #region Constuctors & Initialization

        public geoadditemtypekeys()
        {
        }

        public static string TableName
        {
            get
            {
                // The first read stores the class name, which is the same text as the table name
                // in initTableDef.
                if (_tableName == null)
                    _tableName = typeof( geoadditemtypekeys ).Name;
                return _tableName;
            }
        }

        protected override void InitializeColumns( DatabaseColumnBuilder builder )
        {
            // Only registers the callback. The callback passes each field by reference with its
            // column object, ordered as in allColumnDefs.
            builder.SetMapAction( ( IDataObjectMapper objectMapper ) =>
            {
                objectMapper.MapColumn( ref _itemtypenum, Columns.ITEMTYPENUM );
                objectMapper.MapColumn( ref _keytypenum, Columns.KEYTYPENUM );
                objectMapper.MapColumn( ref _seqnum, Columns.SEQNUM );
            } );
        }

        /// <summary>
        /// No key is produced: no column is primary and all have MaxNumKey 0.
        /// </summary>
        public override void SetMaxnumKey( string dataSourceName )
        {
            
            
        }

        public override bool UseNonStandardKeyGeneration 
        { 
            get 
            { 
                return false;
		    }
        }

        /// <summary>
        /// Static, so one definition serves every instance. Reading it from Columns runs the outer
        /// type's initialization first.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        #endregion

        #region Static methods


        
        public static class Columns
        {
            /// <summary>
            /// Created from the ColumnNames entries against the shared definition.
            /// </summary>
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>( ColumnNames.ITEMTYPENUM, _tableDef );
            public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>( ColumnNames.KEYTYPENUM, _tableDef );
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>( ColumnNames.SEQNUM, _tableDef );
            /// <summary>
            /// All lists the three columns in definition order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create( (IEnumerable<DatabaseColumn>)new DatabaseColumn[] { ITEMTYPENUM, KEYTYPENUM, SEQNUM } );
        }

        public static class ColumnNames
        {
            public const string ITEMTYPENUM = "itemtypenum";
            public const string KEYTYPENUM = "keytypenum";
            public const string SEQNUM = "seqnum";
        }

        internal static TableDefinition initTableDef()
        {
            // Entry 0 must stay itemtypenum because the index below addresses it by position.
            ColumnDefinition[] allColumnDefs = {
                                    new ColumnDefinition( "itemtypenum", DataType.Integer)
									{ 
										Property = "_itemtypenum",
                                        IsPrimary = false,
                                        IsIdentity = false,
										MaxNumKey = 0
									},
                                    new ColumnDefinition( "keytypenum", DataType.Integer)
									{ 
										Property = "_keytypenum",
                                        IsPrimary = false,
                                        IsIdentity = false,
										MaxNumKey = 0
									},
                                    new ColumnDefinition( "seqnum", DataType.Integer)
									{ 
										Property = "_seqnum",
                                        IsPrimary = false,
                                        IsIdentity = false,
										MaxNumKey = 0
									},
                                                };
            // geoadditemtypekeys1 indexes itemtypenum alone in DbSpace.Index, with IsUnique not
            // set.
            IndexDefinition[] allIndexDefs = {
                                    new IndexDefinition("geoadditemtypekeys1", new ColumnDefinition[] {
                                                allColumnDefs[0]}, DbSpace.Index),
                                };
            return new TableDefinition("geoadditemtypekeys", allColumnDefs, allIndexDefs, DbSpace.Index, typeof(geoadditemtypekeys), "dranerel");
        }
        #endregion
    }

}
