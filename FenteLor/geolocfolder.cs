/*
 * Holds one row of the geolocfolder table: a folder number with a latitude, longitude and
 * accuracy, each stored as a long, and no primary key. Properties expose the private fields and
 * write through setFieldIfDifferent with the column name. One static TableDefinition, built by
 * initTableDef and returned by GetTableDefinition, declares the columns and two indexes in
 * DbSpace.GeneralData. The nested Columns objects and the map callback registered in
 * InitializeColumns are built against that definition.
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
    /// Schema-level representation for the database table geolocfolder.
    /// COLUMNS:
    /// foldernum, geolatitude, geolongitude, accuracy
    /// 
    /// </summary>
    [Serializable]
    public sealed class geolocfolder : DataObject
    {
        private long _foldernum;
        /// <summary>
        /// Coordinates are whole numbers here, so a fractional value cannot be held as-is; the code
        /// shown does no conversion.
        /// </summary>
        private long _geolatitude;
        private long _geolongitude;
        private long _accuracy;

        private static string _tableName;
        
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #region Properties

        public long foldernum
        {
            get { return _foldernum; }
            set { setFieldIfDifferent(ref _foldernum, value, "foldernum"); }
        }
        
        public long geolatitude
        {
            get { return _geolatitude; }
            // Writes pass the column name, which must equal the matching ColumnNames constant; the
            // other setters follow suit.
            set { setFieldIfDifferent(ref _geolatitude, value, "geolatitude"); }
        }
        
		public long geolongitude
		{
			get { return _geolongitude; }
            set { setFieldIfDifferent(ref _geolongitude, value, "geolongitude"); }
		}
		
		public long accuracy
		{
			get { return _accuracy; }
            set { setFieldIfDifferent(ref _accuracy, value, "accuracy"); }
		}
		
        #endregion
        #region Constuctors & Initialization

        public geolocfolder()
        {
        }

        public static string TableName
        {
            get
            {
                // Computed once from the class name, which is the same text as the table name in
                // initTableDef.
                if (_tableName == null)
                    _tableName = typeof( geolocfolder ).Name;
                return _tableName;
            }
        }

        protected override void InitializeColumns( DatabaseColumnBuilder builder )
        {
            // Each field goes by reference beside its column object, in the same order as
            // allColumnDefs and Columns.All.
            builder.SetMapAction( ( IDataObjectMapper objectMapper ) =>
            {
                objectMapper.MapColumn( ref _foldernum, Columns.FOLDERNUM );
                objectMapper.MapColumn( ref _geolatitude, Columns.GEOLATITUDE );
                objectMapper.MapColumn( ref _geolongitude, Columns.GEOLONGITUDE );
                objectMapper.MapColumn( ref _accuracy, Columns.ACCURACY );
            } );
        }

        /// <summary>
        /// The body is empty: no column is primary or has a MaxNumKey, so no key is generated.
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
        /// Shared by all instances and created when the type initializes. Reading it from Columns
        /// forces that initialization before any column is built.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        #endregion

        #region Static methods


        
        public static class Columns
        {
            /// <summary>
            /// Each column object binds to _tableDef using its ColumnNames entry.
            /// </summary>
            public static readonly IntegerColumn FOLDERNUM = DatabaseColumn.Create<IntegerColumn>( ColumnNames.FOLDERNUM, _tableDef );
            public static readonly IntegerColumn GEOLATITUDE = DatabaseColumn.Create<IntegerColumn>( ColumnNames.GEOLATITUDE, _tableDef );
            public static readonly IntegerColumn GEOLONGITUDE = DatabaseColumn.Create<IntegerColumn>( ColumnNames.GEOLONGITUDE, _tableDef );
            public static readonly IntegerColumn ACCURACY = DatabaseColumn.Create<IntegerColumn>( ColumnNames.ACCURACY, _tableDef );
            public static readonly AllColumns All = DatabaseColumn.Create( (IEnumerable<DatabaseColumn>)new DatabaseColumn[] { FOLDERNUM, GEOLATITUDE, GEOLONGITUDE, ACCURACY } );
        }

        public static class ColumnNames
        {
            public const string FOLDERNUM = "foldernum";
            public const string GEOLATITUDE = "geolatitude";
            public const string GEOLONGITUDE = "geolongitude";
            public const string ACCURACY = "accuracy";
        }

        internal static TableDefinition initTableDef()
        {
            // The indexes below select columns by array position, so this order is part of their
            // meaning.
            ColumnDefinition[] allColumnDefs = {
                                    new ColumnDefinition( "foldernum", DataType.Integer)
									{ 
										Property = "_foldernum",
                                        IsPrimary = false,
                                        IsIdentity = false,
										MaxNumKey = 0
									},
                                    new ColumnDefinition( "geolatitude", DataType.Integer)
									{ 
										Property = "_geolatitude",
                                        IsPrimary = false,
                                        IsIdentity = false,
										MaxNumKey = 0
									},
                                    new ColumnDefinition( "geolongitude", DataType.Integer)
									{ 
										Property = "_geolongitude",
                                        IsPrimary = false,
                                        IsIdentity = false,
										MaxNumKey = 0
									},
                                    new ColumnDefinition( "accuracy", DataType.Integer)
									{ 
										Property = "_accuracy",
                                        IsPrimary = false,
                                        IsIdentity = false,
										MaxNumKey = 0
									},
                                                };
            // geolocfolder1 covers allColumnDefs[0], which is foldernum; geolocfolder2 covers
            // allColumnDefs[1] and [2], geolatitude then geolongitude. Swapping foldernum and
            // accuracy in the array, for example, would silently move geolocfolder1 onto accuracy.
            // Neither index sets IsUnique.
            IndexDefinition[] allIndexDefs = {
                                    new IndexDefinition("geolocfolder1", new ColumnDefinition[] {
                                                allColumnDefs[0]}, DbSpace.GeneralData),
                                    new IndexDefinition("geolocfolder2", new ColumnDefinition[] {
                                                allColumnDefs[1],allColumnDefs[2]}, DbSpace.GeneralData),
                                };
            // The table itself is also placed in DbSpace.GeneralData. The remaining arguments are
            // the name, both arrays, the mapped type and a fixed string.
            return new TableDefinition("geolocfolder", allColumnDefs, allIndexDefs, DbSpace.GeneralData, typeof(geolocfolder), "dranerel");
        }
        #endregion
    }

}
