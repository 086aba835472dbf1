/*
 * Maps rows of the geolocwvobj table to a serializable object whose thirteen fields each match one
 * column. A static TableDefinition built once by initTableDef describes the columns, their types,
 * three indices, the storage space and the owner. The nested Columns class builds typed column
 * handles from that same definition, and InitializeColumns registers a mapper action that binds
 * each backing field to its handle by reference. Property setters route changes through the
 * DataObject base. The column order and name strings must agree across the fields, the setters,
 * the mapping, Columns, ColumnNames and initTableDef.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Instance state is only the thirteen backing fields below; the table metadata is static and
    /// shared by every instance.
    /// </summary>
    [Serializable]
    public sealed class geolocwvobj : DataObject
    {
        /// <summary>
        /// Each long field backs one Integer column of the same name. initTableDef marks none of
        /// them primary, so this table declares no primary key column.
        /// </summary>
        private long _objectid;
        private long _classid;
        /// <summary>
        /// Latitude and longitude are kept as whole numbers in Integer columns and are indexed
        /// together as a pair by geolocwvobj2.
        /// </summary>
        private long _geolatitude;
        private long _geolongitude;
        private long _accuracy;
        /// <summary>
        /// The only column of index geolocwvobj3.
        /// </summary>
        private long _geolocwvnum;
        private long _altitude;
        private long _verticalaccuracy;
        private long _bearing;
        private long _valueset;
        private long _geolocwvdatasource;
        /// <summary>
        /// Starts at the shared Common.Default datetime rather than default(DateTime), so a new
        /// instance holds that configured value until it is set or mapped.
        /// </summary>
        private System.DateTime _timestamp = Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _flags;
        /// <summary>
        /// Cache for TableName. It stays null until that getter is first read.
        /// </summary>
        private static string _tableName = null;

        /// <summary>
        /// Returns the one static definition, so every instance hands the base class the same
        /// object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Calls only the base constructor. The fields keep the initial values from their
        /// declarations.
        /// </summary>
        public geolocwvobj() : base(){}

        /// <summary>
        /// Every setter in this class follows this pattern: it passes the backing field by
        /// reference, the new value and the column name to setFieldIfDifferent from DataObject. The
        /// name string must match the ColumnNames constant for that column.
        /// </summary>
        public long objectid
        {
            get { return _objectid; }
            set { setFieldIfDifferent(ref _objectid,value,"objectid"); }
        }

        public long classid
        {
            get { return _classid; }
            set { setFieldIfDifferent(ref _classid,value,"classid"); }
        }

        public long geolatitude
        {
            get { return _geolatitude; }
            set { setFieldIfDifferent(ref _geolatitude,value,"geolatitude"); }
        }

        public long geolongitude
        {
            get { return _geolongitude; }
            set { setFieldIfDifferent(ref _geolongitude,value,"geolongitude"); }
        }

        public long accuracy
        {
            get { return _accuracy; }
            set { setFieldIfDifferent(ref _accuracy,value,"accuracy"); }
        }

        public long geolocwvnum
        {
            get { return _geolocwvnum; }
            set { setFieldIfDifferent(ref _geolocwvnum,value,"geolocwvnum"); }
        }

        public long altitude
        {
            get { return _altitude; }
            set { setFieldIfDifferent(ref _altitude,value,"altitude"); }
        }

        public long verticalaccuracy
        {
            get { return _verticalaccuracy; }
            set { setFieldIfDifferent(ref _verticalaccuracy,value,"verticalaccuracy"); }
        }

        public long bearing
        {
            get { return _bearing; }
            set { setFieldIfDifferent(ref _bearing,value,"bearing"); }
        }

        public long valueset
        {
            get { return _valueset; }
            set { setFieldIfDifferent(ref _valueset,value,"valueset"); }
        }

        public long geolocwvdatasource
        {
            get { return _geolocwvdatasource; }
            set { setFieldIfDifferent(ref _geolocwvdatasource,value,"geolocwvdatasource"); }
        }

        /// <summary>
        /// The only DateTime property here. It maps to the DateTimeColumn handle and to
        /// DataType.DateTime in initTableDef.
        /// </summary>
        public System.DateTime timestamp
        {
            get { return _timestamp; }
            set { setFieldIfDifferent(ref _timestamp,value,"timestamp"); }
        }

        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags,value,"flags"); }
        }


        /// <summary>
        /// Caches the class name on first read, which gives "geolocwvobj", the same text passed to
        /// TableDefinition. Renaming the class would change this value but not the literal table
        /// name in initTableDef.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(geolocwvobj).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Registers one action with the builder. The lambda captures this instance, so each
        /// MapColumn call gets a reference to this object's own backing field. Because the fields
        /// are passed by ref, the mapper can read or assign them directly without going through the
        /// property setters. The calls follow the same order as Columns.All and the table
        /// definition.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(new System.Action<IDataObjectMapper>((DataObjectMapper) => 
                {
                    DataObjectMapper.MapColumn(ref _objectid, Columns.OBJECTID);
                    DataObjectMapper.MapColumn(ref _classid, Columns.CLASSID);
                    DataObjectMapper.MapColumn(ref _geolatitude, Columns.GEOLATITUDE);
                    DataObjectMapper.MapColumn(ref _geolongitude, Columns.GEOLONGITUDE);
                    DataObjectMapper.MapColumn(ref _accuracy, Columns.ACCURACY);
                    DataObjectMapper.MapColumn(ref _geolocwvnum, Columns.GEOLOCWVNUM);
                    DataObjectMapper.MapColumn(ref _altitude, Columns.ALTITUDE);
                    DataObjectMapper.MapColumn(ref _verticalaccuracy, Columns.VERTICALACCURACY);
                    DataObjectMapper.MapColumn(ref _bearing, Columns.BEARING);
                    DataObjectMapper.MapColumn(ref _valueset, Columns.VALUESET);
                    DataObjectMapper.MapColumn(ref _geolocwvdatasource, Columns.GEOLOCWVDATASOURCE);
                    DataObjectMapper.MapColumn(ref _timestamp, Columns.TIMESTAMP);
                    DataObjectMapper.MapColumn(ref _flags, Columns.FLAGS);
                }
            ));
        }

        /// <summary>
        /// Typed handles for queries and mapping. Each is created from _tableDef; reading that
        /// static field from this nested class first forces the outer class's type initialization,
        /// so initTableDef has run before any handle is created.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn OBJECTID = DatabaseColumn.Create<IntegerColumn>("objectid", _tableDef);
            public static readonly IntegerColumn CLASSID = DatabaseColumn.Create<IntegerColumn>("classid", _tableDef);
            public static readonly IntegerColumn GEOLATITUDE = DatabaseColumn.Create<IntegerColumn>("geolatitude", _tableDef);
            public static readonly IntegerColumn GEOLONGITUDE = DatabaseColumn.Create<IntegerColumn>("geolongitude", _tableDef);
            public static readonly IntegerColumn ACCURACY = DatabaseColumn.Create<IntegerColumn>("accuracy", _tableDef);
            public static readonly IntegerColumn GEOLOCWVNUM = DatabaseColumn.Create<IntegerColumn>("geolocwvnum", _tableDef);
            public static readonly IntegerColumn ALTITUDE = DatabaseColumn.Create<IntegerColumn>("altitude", _tableDef);
            public static readonly IntegerColumn VERTICALACCURACY = DatabaseColumn.Create<IntegerColumn>("verticalaccuracy", _tableDef);
            public static readonly IntegerColumn BEARING = DatabaseColumn.Create<IntegerColumn>("bearing", _tableDef);
            public static readonly IntegerColumn VALUESET = DatabaseColumn.Create<IntegerColumn>("valueset", _tableDef);
            public static readonly IntegerColumn GEOLOCWVDATASOURCE = DatabaseColumn.Create<IntegerColumn>("geolocwvdatasource", _tableDef);
            /// <summary>
            /// The only DateTimeColumn, matching DataType.DateTime on the timestamp
            /// ColumnDefinition; all other handles are IntegerColumn.
            /// </summary>
            public static readonly DateTimeColumn TIMESTAMP = DatabaseColumn.Create<DateTimeColumn>("timestamp", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// Lists all thirteen handles in table order. A new column has to be added here as well
            /// as to the mapping and initTableDef, or it will be missing from this set.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { OBJECTID, CLASSID, GEOLATITUDE, GEOLONGITUDE, ACCURACY, GEOLOCWVNUM, ALTITUDE, VERTICALACCURACY, BEARING, VALUESET, GEOLOCWVDATASOURCE, TIMESTAMP, FLAGS });
        }

        /// <summary>
        /// Compile-time copies of the column names. They duplicate the literals used by Columns,
        /// the setters and initTableDef, so a rename has to change every copy.
        /// </summary>
        public static class ColumnNames
        {
            public const string OBJECTID = "objectid";
            public const string CLASSID = "classid";
            public const string GEOLATITUDE = "geolatitude";
            public const string GEOLONGITUDE = "geolongitude";
            public const string ACCURACY = "accuracy";
            public const string GEOLOCWVNUM = "geolocwvnum";
            public const string ALTITUDE = "altitude";
            public const string VERTICALACCURACY = "verticalaccuracy";
            public const string BEARING = "bearing";
            public const string VALUESET = "valueset";
            public const string GEOLOCWVDATASOURCE = "geolocwvdatasource";
            public const string TIMESTAMP = "timestamp";
            public const string FLAGS = "flags";
        }

        /// <summary>
        /// The override has an empty body, so calling it has no effect for this type, whatever
        /// dataSourceName is passed.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        
        /// <summary>
        /// Returns true unconditionally. Every ColumnDefinition below also sets MaxNumKey to 0.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get {
                return true;
            }
        }

        /// <summary>
        /// Built once when the type initializes and then shared. Static initializers run in textual
        /// order, so _tableName is already null when this one runs.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Builds each column with its database name and DataType, sets Property to the private
        /// field that backs it, and sets the primary, identity and MaxNumKey flags. It then groups
        /// the columns into indices and wraps everything in one TableDefinition. A new object is
        /// returned on each call, but the static field keeps only the first.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Property names the backing field as a string, so renaming _objectid without updating
            // "_objectid" breaks the link between the column and the field.
            ColumnDefinition _objectidColumn = new ColumnDefinition("objectid", DataType.Integer);
            _objectidColumn.Property = "_objectid";
            _objectidColumn.IsPrimary = false;
            _objectidColumn.IsIdentity = false;
            _objectidColumn.MaxNumKey = 0;
            ColumnDefinition _classidColumn = new ColumnDefinition("classid", DataType.Integer);
            _classidColumn.Property = "_classid";
            _classidColumn.IsPrimary = false;
            _classidColumn.IsIdentity = false;
            _classidColumn.MaxNumKey = 0;
            ColumnDefinition _geolatitudeColumn = new ColumnDefinition("geolatitude", DataType.Integer);
            _geolatitudeColumn.Property = "_geolatitude";
            _geolatitudeColumn.IsPrimary = false;
            _geolatitudeColumn.IsIdentity = false;
            _geolatitudeColumn.MaxNumKey = 0;
            ColumnDefinition _geolongitudeColumn = new ColumnDefinition("geolongitude", DataType.Integer);
            _geolongitudeColumn.Property = "_geolongitude";
            _geolongitudeColumn.IsPrimary = false;
            _geolongitudeColumn.IsIdentity = false;
            _geolongitudeColumn.MaxNumKey = 0;
            ColumnDefinition _accuracyColumn = new ColumnDefinition("accuracy", DataType.Integer);
            _accuracyColumn.Property = "_accuracy";
            _accuracyColumn.IsPrimary = false;
            _accuracyColumn.IsIdentity = false;
            _accuracyColumn.MaxNumKey = 0;
            ColumnDefinition _geolocwvnumColumn = new ColumnDefinition("geolocwvnum", DataType.Integer);
            _geolocwvnumColumn.Property = "_geolocwvnum";
            _geolocwvnumColumn.IsPrimary = false;
            _geolocwvnumColumn.IsIdentity = false;
            _geolocwvnumColumn.MaxNumKey = 0;
            ColumnDefinition _altitudeColumn = new ColumnDefinition("altitude", DataType.Integer);
            _altitudeColumn.Property = "_altitude";
            _altitudeColumn.IsPrimary = false;
            _altitudeColumn.IsIdentity = false;
            _altitudeColumn.MaxNumKey = 0;
            ColumnDefinition _verticalaccuracyColumn = new ColumnDefinition("verticalaccuracy", DataType.Integer);
            _verticalaccuracyColumn.Property = "_verticalaccuracy";
            _verticalaccuracyColumn.IsPrimary = false;
            _verticalaccuracyColumn.IsIdentity = false;
            _verticalaccuracyColumn.MaxNumKey = 0;
            ColumnDefinition _bearingColumn = new ColumnDefinition("bearing", DataType.Integer);
            _bearingColumn.Property = "_bearing";
            _bearingColumn.IsPrimary = false;
            _bearingColumn.IsIdentity = false;
            _bearingColumn.MaxNumKey = 0;
            ColumnDefinition _valuesetColumn = new ColumnDefinition("valueset", DataType.Integer);
            _valuesetColumn.Property = "_valueset";
            _valuesetColumn.IsPrimary = false;
            _valuesetColumn.IsIdentity = false;
            _valuesetColumn.MaxNumKey = 0;
            ColumnDefinition _geolocwvdatasourceColumn = new ColumnDefinition("geolocwvdatasource", DataType.Integer);
            _geolocwvdatasourceColumn.Property = "_geolocwvdatasource";
            _geolocwvdatasourceColumn.IsPrimary = false;
            _geolocwvdatasourceColumn.IsIdentity = false;
            _geolocwvdatasourceColumn.MaxNumKey = 0;
            // Declared as DataType.DateTime to match the System.DateTime field; every other column
            // here is DataType.Integer.
            ColumnDefinition _timestampColumn = new ColumnDefinition("timestamp", DataType.DateTime);
            _timestampColumn.Property = "_timestamp";
            _timestampColumn.IsPrimary = false;
            _timestampColumn.IsIdentity = false;
            _timestampColumn.MaxNumKey = 0;
            ColumnDefinition _flagsColumn = new ColumnDefinition("flags", DataType.Integer);
            _flagsColumn.Property = "_flags";
            _flagsColumn.IsPrimary = false;
            _flagsColumn.IsIdentity = false;
            _flagsColumn.MaxNumKey = 0;
            // Three indices, all in DbSpace.Index: objectid then classid, latitude then longitude,
            // and geolocwvnum on its own. Unlike the indices in rmaction and rmappclasspositions,
            // none assigns IsUnique.
            IndexDefinition[] _indices = new IndexDefinition[] {
                new IndexDefinition("geolocwvobj1", new ColumnDefinition[] {
                    _objectidColumn,
                    _classidColumn}, DbSpace.Index)
                ,                new IndexDefinition("geolocwvobj2", new ColumnDefinition[] {
                    _geolatitudeColumn,
                    _geolongitudeColumn}, DbSpace.Index)
                ,                new IndexDefinition("geolocwvobj3", new ColumnDefinition[] {
                    _geolocwvnumColumn}, DbSpace.Index)
                };  
            // The table is placed in DbSpace.Index, the same space as its indices, and its columns
            // are listed in the same order as Columns.All.
            TableDefinition table = new TableDefinition("geolocwvobj", new ColumnDefinition[] {
                    _objectidColumn,
                    _classidColumn,
                    _geolatitudeColumn,
                    _geolongitudeColumn,
                    _accuracyColumn,
                    _geolocwvnumColumn,
                    _altitudeColumn,
                    _verticalaccuracyColumn,
                    _bearingColumn,
                    _valuesetColumn,
                    _geolocwvdatasourceColumn,
                    _timestampColumn,
                    _flagsColumn}, _indices, DbSpace.Index, typeof(geolocwvobj), "dranerel")
            {
            };
            // The caller, the static initializer of _tableDef, stores this as the single shared
            // definition.
            return table;
        }

    }

}
