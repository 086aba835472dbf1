/*
 * Maps rows of three tables (geolocitemdata, georeference and gisattributemapping) onto sealed
 * DataObject subclasses, one class per table, all built the same way. Each class builds its
 * TableDefinition once, in a static initializer that calls initTableDef, and GetTableDefinition
 * hands back that shared instance. The nested Columns class then creates typed column handles from
 * the same definition. InitializeColumns binds each private field by reference to its handle so
 * the mapper can read and write the fields directly. Property setters report changes by column
 * name, and SetMaxnumKey assigns a generated key only while the key field is still zero.
 */
using System;
using System.Data.SqlTypes;
using Meldanix.Data;
using Meldanix.Data.Oracle;
namespace FenteLor
{
	[Serializable]
	public sealed class geolocitemdata : DataObject
	{
		/// <summary>
		/// Backing fields are declared in the same order as the columns built in initTableDef and
		/// mapped in InitializeColumns; keep the three lists aligned when adding a column.
		/// </summary>
		private long _itemnum;
		private long _geolatitude;
		private long _geolongitude;
		private long _accuracy;
		private long _altitude;
		private long _verticalaccuracy;
		private long _bearing;
		private long _valuesset;
		private long _geolocitemdatasource;
		/// <summary>
		/// Starts at Common.Default.ONBASE_DEFAULT_DATETIME rather than the implicit DateTime
		/// default, so an object that is never loaded still carries the shared default value.
		/// </summary>
		private DateTime _timestamp = Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _geolocationnum;
		private long _flags;
		/// <summary>
		/// The definition is static and shared by every instance. It is filled before any Columns
		/// handle is created, because Columns reads _tableDef in its own static initializer.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		private static string _tableName;
		/// <summary>
		/// Returns the one definition built at type load, so every instance reports the same
		/// columns, indices and key settings.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		public long itemnum {
			get{
				return this._itemnum;
			}
			// setFieldIfDifferent gets the column name as its third argument, the same string
			// given to the matching ColumnDefinition, so a renamed column must be renamed here as
			// well.
			set{
				this.setFieldIfDifferent(ref _itemnum, value, "itemnum");
			}
		}
		public long geolatitude {
			get{
				return this._geolatitude;
			}
			set{
				this.setFieldIfDifferent(ref _geolatitude, value, "geolatitude");
			}
		}
		public long geolongitude {
			get{
				return this._geolongitude;
			}
			set{
				this.setFieldIfDifferent(ref _geolongitude, value, "geolongitude");
			}
		}
		public long accuracy {
			get{
				return this._accuracy;
			}
			set{
				this.setFieldIfDifferent(ref _accuracy, value, "accuracy");
			}
		}
		public long altitude {
			get{
				return this._altitude;
			}
			set{
				this.setFieldIfDifferent(ref _altitude, value, "altitude");
			}
		}
		public long verticalaccuracy {
			get{
				return this._verticalaccuracy;
			}
			set{
				this.setFieldIfDifferent(ref _verticalaccuracy, value, "verticalaccuracy");
			}
		}
		public long bearing {
			get{
				return this._bearing;
			}
			set{
				this.setFieldIfDifferent(ref _bearing, value, "bearing");
			}
		}
		public long valuesset {
			get{
				return this._valuesset;
			}
			set{
				this.setFieldIfDifferent(ref _valuesset, value, "valuesset");
			}
		}
		public long geolocitemdatasource {
			get{
				return this._geolocitemdatasource;
			}
			set{
				this.setFieldIfDifferent(ref _geolocitemdatasource, value, "geolocitemdatasource");
			}
		}
		public DateTime timestamp {
			get{
				return this._timestamp;
			}
			set{
				this.setFieldIfDifferent(ref _timestamp, value, "timestamp");
			}
		}
		public long geolocationnum {
			get{
				return this._geolocationnum;
			}
			set{
				this.setFieldIfDifferent(ref _geolocationnum, value, "geolocationnum");
			}
		}
		public long flags {
			get{
				return this._flags;
			}
			set{
				this.setFieldIfDifferent(ref _flags, value, "flags");
			}
		}
		/// <summary>
		/// Built lazily from the type name, which matches the table name passed to TableDefinition
		/// in initTableDef; renaming the class would make the two differ.
		/// </summary>
		public static string TableName {
			get{
				// After the first call, later calls return the cached string without calling
				// typeof again.
				if( _tableName == null )
				{
					_tableName = typeof(geolocitemdata).Name;
				}
				return _tableName;
			}
		}
		public geolocitemdata()
		{
		}
		/// <summary>
		/// The map action receives each field by ref, so values the mapper loads are written
		/// straight into the backing fields and do not pass through the property setters above.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
				objectMapper.MapColumn(ref _geolatitude, Columns.GEOLATITUDE);
				objectMapper.MapColumn(ref _geolongitude, Columns.GEOLONGITUDE);
				objectMapper.MapColumn(ref _accuracy, Columns.ACCURACY);
				objectMapper.MapColumn(ref _altitude, Columns.ALTITUDE);
				objectMapper.MapColumn(ref _verticalaccuracy, Columns.VERTICALACCURACY);
				objectMapper.MapColumn(ref _bearing, Columns.BEARING);
				objectMapper.MapColumn(ref _valuesset, Columns.VALUESSET);
				objectMapper.MapColumn(ref _geolocitemdatasource, Columns.GEOLOCITEMDATASOURCE);
				objectMapper.MapColumn(ref _timestamp, Columns.TIMESTAMP);
				objectMapper.MapColumn(ref _geolocationnum, Columns.GEOLOCATIONNUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			}
			);
		}
		/// <summary>
		/// Treats zero as "no key yet". A new object with geolocationnum 0 gets a generated key,
		/// while a loaded object holding 57 keeps 57. Calling the method twice does not generate a
		/// second key.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if(  this.geolocationnum == 0 )
			{
				// Assigns through the property, not the field, so the new key goes through
				// setFieldIfDifferent like any other change.
				this.geolocationnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.GeoLocationNumber);
			}
		}
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}
		/// <summary>
		/// Builds 12 column definitions whose array positions are used below to build the indices,
		/// so inserting or reordering a column also shifts which columns those indices cover.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columns = new ColumnDefinition[12];
			columns[0] = new ColumnDefinition("itemnum", DataType.Integer);
			columns[0].Property = "_itemnum";
			columns[0].IsPrimary = false;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 0;
			columns[1] = new ColumnDefinition("geolatitude", DataType.Integer);
			columns[1].Property = "_geolatitude";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			columns[2] = new ColumnDefinition("geolongitude", DataType.Integer);
			columns[2].Property = "_geolongitude";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
			columns[3] = new ColumnDefinition("accuracy", DataType.Integer);
			columns[3].Property = "_accuracy";
			columns[3].IsPrimary = false;
			columns[3].IsIdentity = false;
			columns[3].MaxNumKey = 0;
			columns[4] = new ColumnDefinition("altitude", DataType.Integer);
			columns[4].Property = "_altitude";
			columns[4].IsPrimary = false;
			columns[4].IsIdentity = false;
			columns[4].MaxNumKey = 0;
			columns[5] = new ColumnDefinition("verticalaccuracy", DataType.Integer);
			columns[5].Property = "_verticalaccuracy";
			columns[5].IsPrimary = false;
			columns[5].IsIdentity = false;
			columns[5].MaxNumKey = 0;
			columns[6] = new ColumnDefinition("bearing", DataType.Integer);
			columns[6].Property = "_bearing";
			columns[6].IsPrimary = false;
			columns[6].IsIdentity = false;
			columns[6].MaxNumKey = 0;
			columns[7] = new ColumnDefinition("valuesset", DataType.Integer);
			columns[7].Property = "_valuesset";
			columns[7].IsPrimary = false;
			columns[7].IsIdentity = false;
			columns[7].MaxNumKey = 0;
			columns[8] = new ColumnDefinition("geolocitemdatasource", DataType.Integer);
			columns[8].Property = "_geolocitemdatasource";
			columns[8].IsPrimary = false;
			columns[8].IsIdentity = false;
			columns[8].MaxNumKey = 0;
			columns[9] = new ColumnDefinition("timestamp", DataType.DateTime);
			columns[9].Property = "_timestamp";
			columns[9].IsPrimary = false;
			columns[9].IsIdentity = false;
			columns[9].MaxNumKey = 0;
			// geolocationnum is the only primary column in this table and the only one with a
			// nonzero MaxNumKey, which ties it to the key that SetMaxnumKey generates.
			columns[10] = new ColumnDefinition("geolocationnum", DataType.Integer);
			columns[10].Property = "_geolocationnum";
			columns[10].IsPrimary = true;
			columns[10].IsIdentity = false;
			columns[10].MaxNumKey = 903;
			columns[11] = new ColumnDefinition("flags", DataType.Integer);
			columns[11].Property = "_flags";
			columns[11].IsPrimary = false;
			columns[11].IsIdentity = false;
			columns[11].MaxNumKey = 0;
			// Three indices: latitude with longitude, itemnum with geolocationnum, and a unique
			// index on geolocationnum alone that backs its role as primary key.
			IndexDefinition[] indices = new IndexDefinition[3];
			// columns[1] and columns[2] are geolatitude and geolongitude, in that order.
			indices[0] = new IndexDefinition("geolocitemdata1", new ColumnDefinition[] {
				columns[1], columns[2]}, DbSpace.Data);
			// columns[0] is itemnum and columns[10] is geolocationnum.
			indices[1] = new IndexDefinition("geolocitemdata3", new ColumnDefinition[] {
				columns[0], columns[10]}, DbSpace.Data);
			indices[2] = new IndexDefinition("geolocitemdata4", new ColumnDefinition[] {
				columns[10]}, DbSpace.Data);
			// Only this index is marked unique, so a second row with the same geolocationnum is
			// rejected, while the other two indices allow repeats.
			indices[2].IsUnique = true;
			// The table, its columns and all three indices are placed in DbSpace.Data.
			return new TableDefinition("geolocitemdata", columns, indices, DbSpace.Data, typeof(geolocitemdata), "dranerel");
		}
		/// <summary>
		/// Each handle is created from the outer class's _tableDef by column name, and that name
		/// must match one given in initTableDef.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn ITEMNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
			public static readonly IntegerColumn GEOLATITUDE = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("geolatitude", _tableDef);
			public static readonly IntegerColumn GEOLONGITUDE = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("geolongitude", _tableDef);
			public static readonly IntegerColumn ACCURACY = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("accuracy", _tableDef);
			public static readonly IntegerColumn ALTITUDE = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("altitude", _tableDef);
			public static readonly IntegerColumn VERTICALACCURACY = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("verticalaccuracy", _tableDef);
			public static readonly IntegerColumn BEARING = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("bearing", _tableDef);
			public static readonly IntegerColumn VALUESSET = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("valuesset", _tableDef);
			public static readonly IntegerColumn GEOLOCITEMDATASOURCE = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("geolocitemdatasource", _tableDef);
			public static readonly DateTimeColumn TIMESTAMP = Meldanix.Data.DatabaseColumn.Create<DateTimeColumn>("timestamp", _tableDef);
			public static readonly IntegerColumn GEOLOCATIONNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("geolocationnum", _tableDef);
			public static readonly IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			/// <summary>
			/// All lists the handles in the same order as the column array in initTableDef.
			/// </summary>
			public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] { ITEMNUM, GEOLATITUDE, GEOLONGITUDE, ACCURACY, ALTITUDE, VERTICALACCURACY, BEARING, VALUESSET, GEOLOCITEMDATASOURCE, TIMESTAMP, GEOLOCATIONNUM, FLAGS});
		}
		/// <summary>
		/// Plain string constants for the same column names, for use where a compile-time constant
		/// is needed instead of a column handle.
		/// </summary>
		public static class ColumnNames
		{
			public const string ITEMNUM = "itemnum";
			public const string GEOLATITUDE = "geolatitude";
			public const string GEOLONGITUDE = "geolongitude";
			public const string ACCURACY = "accuracy";
			public const string ALTITUDE = "altitude";
			public const string VERTICALACCURACY = "verticalaccuracy";
			public const string BEARING = "bearing";
			public const string VALUESSET = "valuesset";
			public const string GEOLOCITEMDATASOURCE = "geolocitemdatasource";
			public const string TIMESTAMP = "timestamp";
			public const string GEOLOCATIONNUM = "geolocationnum";
			public const string FLAGS = "flags";
		}
	}
}
namespace FenteLor
{
	[Serializable]
	public sealed class georeference : DataObject
	{
		/// <summary>
		/// geolayerid, geoobjectid and itemnum together form the composite primary key defined in
		/// initTableDef.
		/// </summary>
		private long _geolayerid;
		private long _geoobjectid;
		private long _itemnum;
		private long _usernum;
		private DateTime _datestored = Common.Default.ONBASE_DEFAULT_DATETIME;
		/// <summary>
		/// Starts at the shared default string from Common.Default instead of null.
		/// </summary>
		private string _geostaticlinkattr = Common.Default.ONBASE_DEFAULT_STRING;
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		private static string _tableName;
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		public long geolayerid {
			get{
				return this._geolayerid;
			}
			// Like the setters in the other classes, this passes the column name so the change is
			// recorded against geolayerid.
			set{
				this.setFieldIfDifferent(ref _geolayerid, value, "geolayerid");
			}
		}
		public long geoobjectid {
			get{
				return this._geoobjectid;
			}
			set{
				this.setFieldIfDifferent(ref _geoobjectid, value, "geoobjectid");
			}
		}
		public long itemnum {
			get{
				return this._itemnum;
			}
			set{
				this.setFieldIfDifferent(ref _itemnum, value, "itemnum");
			}
		}
		public long usernum {
			get{
				return this._usernum;
			}
			set{
				this.setFieldIfDifferent(ref _usernum, value, "usernum");
			}
		}
		public DateTime datestored {
			get{
				return this._datestored;
			}
			set{
				this.setFieldIfDifferent(ref _datestored, value, "datestored");
			}
		}
		public string geostaticlinkattr {
			get{
				return this._geostaticlinkattr;
			}
			set{
				this.setFieldIfDifferent(ref _geostaticlinkattr, value, "geostaticlinkattr");
			}
		}
		/// <summary>
		/// Cached on first use and equal to the table name passed to TableDefinition in
		/// initTableDef.
		/// </summary>
		public static string TableName {
			get{
				if( _tableName == null )
				{
					_tableName = typeof(georeference).Name;
				}
				return _tableName;
			}
		}
		public georeference()
		{
		}
		/// <summary>
		/// Binds all six fields by ref, in the same order as the column array, so the mapper writes
		/// loaded values straight into the fields.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _geolayerid, Columns.GEOLAYERID);
				objectMapper.MapColumn(ref _geoobjectid, Columns.GEOOBJECTID);
				objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref _datestored, Columns.DATESTORED);
				objectMapper.MapColumn(ref _geostaticlinkattr, Columns.GEOSTATICLINKATTR);
			}
			);
		}
		/// <summary>
		/// Left empty because this table has no column with a nonzero MaxNumKey. Callers must set
		/// all three primary columns before saving, since nothing here fills them.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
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
		/// Three columns are marked primary (geolayerid, geoobjectid and itemnum), so a row is
		/// identified only by the three values together. None of them gets a generated key.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columns = new ColumnDefinition[6];
			columns[0] = new ColumnDefinition("geolayerid", DataType.Integer);
			columns[0].Property = "_geolayerid";
			columns[0].IsPrimary = true;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 0;
			columns[1] = new ColumnDefinition("geoobjectid", DataType.Integer);
			columns[1].Property = "_geoobjectid";
			columns[1].IsPrimary = true;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			columns[2] = new ColumnDefinition("itemnum", DataType.Integer);
			columns[2].Property = "_itemnum";
			columns[2].IsPrimary = true;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
			columns[3] = new ColumnDefinition("usernum", DataType.Integer);
			columns[3].Property = "_usernum";
			columns[3].IsPrimary = false;
			columns[3].IsIdentity = false;
			columns[3].MaxNumKey = 0;
			columns[4] = new ColumnDefinition("datestored", DataType.DateTime);
			columns[4].Property = "_datestored";
			columns[4].IsPrimary = false;
			columns[4].IsIdentity = false;
			columns[4].MaxNumKey = 0;
			// geostaticlinkattr is the only text column here, declared as Char with length 255.
			columns[5] = new ColumnDefinition("geostaticlinkattr", DataType.Char, 255);
			columns[5].Property = "_geostaticlinkattr";
			columns[5].IsPrimary = false;
			columns[5].IsIdentity = false;
			columns[5].MaxNumKey = 0;
			// All three indices are placed in DbSpace.Link, like the table, and none is marked
			// unique.
			IndexDefinition[] indices = new IndexDefinition[3];
			// This index is ordered geoobjectid, geolayerid, itemnum, which differs from the
			// column order, so lookups by geoobjectid use its leading column.
			indices[0] = new IndexDefinition("georeference1", new ColumnDefinition[] {
				columns[1], columns[0], columns[2]}, DbSpace.Link);
			// Leads with geostaticlinkattr, followed by geolayerid and itemnum.
			indices[1] = new IndexDefinition("georeference2", new ColumnDefinition[] {
				columns[5], columns[0], columns[2]}, DbSpace.Link);
			// A one-column index on itemnum alone, so rows can be found by itemnum without the
			// layer or object.
			indices[2] = new IndexDefinition("georeference3", new ColumnDefinition[] {
				columns[2]}, DbSpace.Link);
			return new TableDefinition("georeference", columns, indices, DbSpace.Link, typeof(georeference), "dranerel");
		}
		/// <summary>
		/// Handles are created from georeference's own _tableDef, so each name here must match a
		/// column defined in initTableDef.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn GEOLAYERID = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("geolayerid", _tableDef);
			public static readonly IntegerColumn GEOOBJECTID = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("geoobjectid", _tableDef);
			public static readonly IntegerColumn ITEMNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
			public static readonly IntegerColumn USERNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
			public static readonly DateTimeColumn DATESTORED = Meldanix.Data.DatabaseColumn.Create<DateTimeColumn>("datestored", _tableDef);
			public static readonly CharColumn GEOSTATICLINKATTR = Meldanix.Data.DatabaseColumn.Create<CharColumn>("geostaticlinkattr", _tableDef);
			/// <summary>
			/// All keeps the six handles in the same order as the column array.
			/// </summary>
			public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] { GEOLAYERID, GEOOBJECTID, ITEMNUM, USERNUM, DATESTORED, GEOSTATICLINKATTR});
		}
		/// <summary>
		/// String constants for the same six column names.
		/// </summary>
		public static class ColumnNames
		{
			public const string GEOLAYERID = "geolayerid";
			public const string GEOOBJECTID = "geoobjectid";
			public const string ITEMNUM = "itemnum";
			public const string USERNUM = "usernum";
			public const string DATESTORED = "datestored";
			public const string GEOSTATICLINKATTR = "geostaticlinkattr";
		}
	}
}
namespace FenteLor
{
	[Serializable]
	public sealed class gisattributemapping : DataObject
	{
		/// <summary>
		/// gisattrmapnum is the only primary column in this table and is filled by SetMaxnumKey
		/// when it is zero.
		/// </summary>
		private long _gisattrmapnum;
		/// <summary>
		/// Starts at the shared default string. The column holds up to 65 characters, as set in
		/// initTableDef.
		/// </summary>
		private string _layerattribute = Common.Default.ONBASE_DEFAULT_STRING;
		private long _keytypenum;
		private long _kwkeyoperator;
		private long _flags;
		private long _kwkeyconnect;
		private long _kwkeyorder;
		private long _attributeid;
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		private static string _tableName;
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		public long gisattrmapnum {
			get{
				return this._gisattrmapnum;
			}
			// The column name passed here matches the first ColumnDefinition in initTableDef.
			set{
				this.setFieldIfDifferent(ref _gisattrmapnum, value, "gisattrmapnum");
			}
		}
		public string layerattribute {
			get{
				return this._layerattribute;
			}
			set{
				this.setFieldIfDifferent(ref _layerattribute, value, "layerattribute");
			}
		}
		public long keytypenum {
			get{
				return this._keytypenum;
			}
			set{
				this.setFieldIfDifferent(ref _keytypenum, value, "keytypenum");
			}
		}
		public long kwkeyoperator {
			get{
				return this._kwkeyoperator;
			}
			set{
				this.setFieldIfDifferent(ref _kwkeyoperator, value, "kwkeyoperator");
			}
		}
		public long flags {
			get{
				return this._flags;
			}
			set{
				this.setFieldIfDifferent(ref _flags, value, "flags");
			}
		}
		public long kwkeyconnect {
			get{
				return this._kwkeyconnect;
			}
			set{
				this.setFieldIfDifferent(ref _kwkeyconnect, value, "kwkeyconnect");
			}
		}
		public long kwkeyorder {
			get{
				return this._kwkeyorder;
			}
			set{
				this.setFieldIfDifferent(ref _kwkeyorder, value, "kwkeyorder");
			}
		}
		public long attributeid {
			get{
				return this._attributeid;
			}
			set{
				this.setFieldIfDifferent(ref _attributeid, value, "attributeid");
			}
		}
		/// <summary>
		/// Cached on first read and equal to the table name given in initTableDef.
		/// </summary>
		public static string TableName {
			get{
				if( _tableName == null )
				{
					_tableName = typeof(gisattributemapping).Name;
				}
				return _tableName;
			}
		}
		public gisattributemapping()
		{
		}
		/// <summary>
		/// Maps all eight fields by ref, in the same order as the column array.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _gisattrmapnum, Columns.GISATTRMAPNUM);
				objectMapper.MapColumn(ref _layerattribute, Columns.LAYERATTRIBUTE);
				objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
				objectMapper.MapColumn(ref _kwkeyoperator, Columns.KWKEYOPERATOR);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _kwkeyconnect, Columns.KWKEYCONNECT);
				objectMapper.MapColumn(ref _kwkeyorder, Columns.KWKEYORDER);
				objectMapper.MapColumn(ref _attributeid, Columns.ATTRIBUTEID);
			}
			);
		}
		/// <summary>
		/// Zero means unassigned. An object created with gisattrmapnum 0 gets a key from the
		/// GISAttributeMapNum sequence, while a nonzero value is kept as it is.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if(  this.gisattrmapnum == 0 )
			{
				// Set through the property so that setFieldIfDifferent sees the new key.
				this.gisattrmapnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.GISAttributeMapNum);
			}
		}
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}
		/// <summary>
		/// Only gisattrmapnum is primary and has a nonzero MaxNumKey. The other seven columns are
		/// plain data.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columns = new ColumnDefinition[8];
			columns[0] = new ColumnDefinition("gisattrmapnum", DataType.Integer);
			columns[0].Property = "_gisattrmapnum";
			columns[0].IsPrimary = true;
			columns[0].IsIdentity = false;
			// This nonzero MaxNumKey marks gisattrmapnum as the column with a generated key, which
			// matches the check in SetMaxnumKey.
			columns[0].MaxNumKey = 1138;
			columns[1] = new ColumnDefinition("layerattribute", DataType.Char, 65);
			columns[1].Property = "_layerattribute";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			columns[2] = new ColumnDefinition("keytypenum", DataType.Integer);
			columns[2].Property = "_keytypenum";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
			columns[3] = new ColumnDefinition("kwkeyoperator", DataType.Integer);
			columns[3].Property = "_kwkeyoperator";
			columns[3].IsPrimary = false;
			columns[3].IsIdentity = false;
			columns[3].MaxNumKey = 0;
			columns[4] = new ColumnDefinition("flags", DataType.Integer);
			columns[4].Property = "_flags";
			columns[4].IsPrimary = false;
			columns[4].IsIdentity = false;
			columns[4].MaxNumKey = 0;
			columns[5] = new ColumnDefinition("kwkeyconnect", DataType.Integer);
			columns[5].Property = "_kwkeyconnect";
			columns[5].IsPrimary = false;
			columns[5].IsIdentity = false;
			columns[5].MaxNumKey = 0;
			columns[6] = new ColumnDefinition("kwkeyorder", DataType.Integer);
			columns[6].Property = "_kwkeyorder";
			columns[6].IsPrimary = false;
			columns[6].IsIdentity = false;
			columns[6].MaxNumKey = 0;
			columns[7] = new ColumnDefinition("attributeid", DataType.Integer);
			columns[7].Property = "_attributeid";
			columns[7].IsPrimary = false;
			columns[7].IsIdentity = false;
			columns[7].MaxNumKey = 0;
			// One unique index on the primary column. Unlike the other two tables, this table and
			// its index are placed in DbSpace.Index.
			IndexDefinition[] indices = new IndexDefinition[1];
			indices[0] = new IndexDefinition("gisattributemapping1", new ColumnDefinition[] {
				columns[0]}, DbSpace.Index);
			// The unique flag rejects a second row with the same gisattrmapnum.
			indices[0].IsUnique = true;
			return new TableDefinition("gisattributemapping", columns, indices, DbSpace.Index, typeof(gisattributemapping), "dranerel");
		}
		/// <summary>
		/// Each handle is created by name from gisattributemapping's _tableDef. layerattribute is
		/// the only CharColumn, matching its Char definition.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn GISATTRMAPNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("gisattrmapnum", _tableDef);
			public static readonly CharColumn LAYERATTRIBUTE = Meldanix.Data.DatabaseColumn.Create<CharColumn>("layerattribute", _tableDef);
			public static readonly IntegerColumn KEYTYPENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
			public static readonly IntegerColumn KWKEYOPERATOR = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("kwkeyoperator", _tableDef);
			public static readonly IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly IntegerColumn KWKEYCONNECT = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("kwkeyconnect", _tableDef);
			public static readonly IntegerColumn KWKEYORDER = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("kwkeyorder", _tableDef);
			public static readonly IntegerColumn ATTRIBUTEID = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("attributeid", _tableDef);
			/// <summary>
			/// All lists the eight handles in the same order as the column definitions.
			/// </summary>
			public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] { GISATTRMAPNUM, LAYERATTRIBUTE, KEYTYPENUM, KWKEYOPERATOR, FLAGS, KWKEYCONNECT, KWKEYORDER, ATTRIBUTEID});
		}
		/// <summary>
		/// String constants for the eight column names used in initTableDef.
		/// </summary>
		public static class ColumnNames
		{
			public const string GISATTRMAPNUM = "gisattrmapnum";
			public const string LAYERATTRIBUTE = "layerattribute";
			public const string KEYTYPENUM = "keytypenum";
			public const string KWKEYOPERATOR = "kwkeyoperator";
			public const string FLAGS = "flags";
			public const string KWKEYCONNECT = "kwkeyconnect";
			public const string KWKEYORDER = "kwkeyorder";
			public const string ATTRIBUTEID = "attributeid";
		}
	}
}
