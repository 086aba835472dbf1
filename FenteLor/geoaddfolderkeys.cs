/*
 * Holds one row of the geoaddfolderkeys table, three integer columns with none marked primary, as
 * a DataObject. Properties read private fields and send writes through setFieldIfDifferent along
 * with the column name. The static definition from initTableDef is shared by every instance
 * through GetTableDefinition. The nested Columns class and the map callback in InitializeColumns
 * both tie back to it, so field names, ColumnNames and the definition array must stay in step.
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
    /// Schema-level representation for the database table geoaddfolderkeys.
    /// COLUMNS:
    /// foldernum, keytypenum, seqnum
    /// 
    /// </summary>
    [Serializable]
    public sealed class geoaddfolderkeys : DataObject
    {
        /// <summary>
        /// One field per column, each zero until it is set or mapped.
        /// </summary>
        private long _foldernum;
        private long _keytypenum;
        private long _seqnum;

        private static string _tableName;
        
        /// <summary>
        /// Returns the same static object for every instance.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #region Properties

        public long foldernum
        {
            get { return _foldernum; }
            // The name string passed here must equal ColumnNames.FOLDERNUM; the other setters
            // follow the same rule for their own columns.
            set { setFieldIfDifferent(ref _foldernum, value, "foldernum"); }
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

        public geoaddfolderkeys()
        {
        }

        public static string TableName
        {
            get
            {
                // Cached lazily from the class name, which matches the table name used in
                // initTableDef.
                if (_tableName == null)
                    _tableName = typeof( geoaddfolderkeys ).Name;
                return _tableName;
            }
        }

        protected override void InitializeColumns( DatabaseColumnBuilder builder )
        {
            // The callback is stored, not run here. Each field goes by reference next to its
            // column object, in definition order.
            builder.SetMapAction( ( IDataObjectMapper objectMapper ) =>
            {
                objectMapper.MapColumn( ref _foldernum, Columns.FOLDERNUM );
                objectMapper.MapColumn( ref _keytypenum, Columns.KEYTYPENUM );
                objectMapper.MapColumn( ref _seqnum, Columns.SEQNUM );
            } );
        }

        /// <summary>
        /// The body is empty: every column has MaxNumKey 0 and none is primary, so no key is
        /// generated.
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
        /// Built once during type initialization. When Columns reads it, that initialization runs
        /// before any column object is created.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        #endregion

        #region Static methods


        
        public static class Columns
        {
            /// <summary>
            /// Each column object is created against _tableDef using its name from ColumnNames.
            /// </summary>
            public static readonly IntegerColumn FOLDERNUM = DatabaseColumn.Create<IntegerColumn>( ColumnNames.FOLDERNUM, _tableDef );
            public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>( ColumnNames.KEYTYPENUM, _tableDef );
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>( ColumnNames.SEQNUM, _tableDef );
            /// <summary>
            /// All lists the three columns in the same order as the definition array and the field
            /// mapping.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create( (IEnumerable<DatabaseColumn>)new DatabaseColumn[] { FOLDERNUM, KEYTYPENUM, SEQNUM } );
        }

        public static class ColumnNames
        {
            public const string FOLDERNUM = "foldernum";
            public const string KEYTYPENUM = "keytypenum";
            public const string SEQNUM = "seqnum";
        }

        internal static TableDefinition initTableDef()
        {
            // The index below picks columns by position, so allColumnDefs[0] must remain
            // foldernum.
            ColumnDefinition[] allColumnDefs = {
                                    new ColumnDefinition( "foldernum", DataType.Integer)
									{ 
										Property = "_foldernum",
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
            // There is a single index, geoaddfolderkeys1, over foldernum only, with IsUnique not
            // set.
            IndexDefinition[] allIndexDefs = {
                                    new IndexDefinition("geoaddfolderkeys1", new ColumnDefinition[] {
                                                allColumnDefs[0]}, DbSpace.Index),
                                };
            return new TableDefinition("geoaddfolderkeys", allColumnDefs, allIndexDefs, DbSpace.Index, typeof(geoaddfolderkeys), "dranerel");
        }
        #endregion
    }

}
