/*
 * Maps rows of the wfscopedpropertybag table onto a serializable DataObject with twelve columns.
 * They centre on a session id, a 32-character bag identifier, a 64-character property name and a
 * value of up to 64000 characters, alongside integer metadata, a timestamp and a second
 * 64-character name column. Each setter stores only its own field through setFieldIfDifferent and
 * derives nothing from other fields, so whoever sets related fields must keep them consistent. The
 * static _tableDef from initTableDef backs GetTableDefinition and the Columns bindings, and
 * InitializeColumns hands the mapper every backing field by ref.
 */
using System;
using System.Collections.Immutable;
using Meldanix.Core;
using Meldanix.Data;
namespace FenteLor {
	// The System.SerializableAttribute attribute enables the object to be 
	// serialized/deserialized across application domains
	[Serializable]
	public sealed class wfscopedpropertybag : Meldanix.Data.DataObject {

		/// <summary>
		/// Returns the shared static definition rather than building a new one, so all instances
		/// report the same schema.
		/// </summary>
		protected internal override Meldanix.Data.TableDefinition
		GetTableDefinition() {
				return _tableDef;
		}

		public static class Columns {
			/// <summary>
			/// sessionid and propertybagguid, in that order, are the two columns of index
			/// wfscopedpropertybag1.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn SESSIONID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("sessionid", _tableDef);
			public static readonly Meldanix.Data.CharColumn PROPERTYBAGGUID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("propertybagguid", _tableDef);
			public static readonly Meldanix.Data.CharColumn PROPERTYNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("propertyname", _tableDef);
			/// <summary>
			/// The value is a VarcharColumn while the names are CharColumns, because initTableDef
			/// declares them as DataType.String 64000 and DataType.Char 64; each column kind must
			/// agree with its definition.
			/// </summary>
			public static readonly Meldanix.Data.VarcharColumn WFPROPERTYVALUE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.VarcharColumn>("wfpropertyvalue", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn WFPROPERTYVALUELEN = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("wfpropertyvaluelen", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn PROPERTYTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("propertytype", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ELEMENTLOC = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("elementloc", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn SEQNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("seqnum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn MAXSEQNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("maxseqnum", _tableDef);
			/// <summary>
			/// The timestamp is the only DateTimeColumn here and is declared as DataType.DateTime2
			/// in initTableDef.
			/// </summary>
			public static readonly Meldanix.Data.DateTimeColumn PROPTIMESTAMP = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("proptimestamp", _tableDef);
			public static readonly Meldanix.Data.CharColumn PROPERTYNAMEUC = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("propertynameuc", _tableDef);
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(
				SESSIONID,
				PROPERTYBAGGUID,
				PROPERTYNAME,
				WFPROPERTYVALUE,
				WFPROPERTYVALUELEN,
				PROPERTYTYPE,
				ELEMENTLOC,
				SEQNUM,
				FLAGS,
				MAXSEQNUM,
				PROPTIMESTAMP,
				PROPERTYNAMEUC
			);
		}
		public static class ColumnNames {
			public const string SESSIONID = "sessionid";
			public const string PROPERTYBAGGUID = "propertybagguid";
			public const string PROPERTYNAME = "propertyname";
			public const string WFPROPERTYVALUE = "wfpropertyvalue";
			public const string WFPROPERTYVALUELEN = "wfpropertyvaluelen";
			public const string PROPERTYTYPE = "propertytype";
			public const string ELEMENTLOC = "elementloc";
			public const string SEQNUM = "seqnum";
			public const string FLAGS = "flags";
			public const string MAXSEQNUM = "maxseqnum";
			public const string PROPTIMESTAMP = "proptimestamp";
			public const string PROPERTYNAMEUC = "propertynameuc";
		}

		/// <summary>
		/// Built once when the class is first used, and the Columns entries above bind to it;
		/// initTableDef must not touch Columns, or those entries would see it still null.
		/// </summary>
		[System.NonSerialized]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

		private long _sessionid = 0;
		public long sessionid
		{
			get {
				return this._sessionid;
			}
			set {
				setFieldIfDifferent<long>(ref this._sessionid, value, "sessionid");
			}
		}

		private string _propertybagguid = Common.Default.ONBASE_DEFAULT_STRING;
		public string propertybagguid
		{
			get {
				return this._propertybagguid;
			}
			set {
				setFieldIfDifferent<string>(ref this._propertybagguid, value, "propertybagguid");
			}
		}

		private string _propertyname = Common.Default.ONBASE_DEFAULT_STRING;
		public string propertyname
		{
			get {
				return this._propertyname;
			}
			set {
				setFieldIfDifferent<string>(ref this._propertyname, value, "propertyname");
			}
		}

		/// <summary>
		/// Setting the value does not update wfpropertyvaluelen, so a caller that changes the text
		/// must set the length as well. For example, storing a 10-character value leaves the length
		/// at whatever it held before.
		/// </summary>
		private string _wfpropertyvalue = Common.Default.ONBASE_DEFAULT_STRING;
		public string wfpropertyvalue
		{
			get {
				return this._wfpropertyvalue;
			}
			set {
				setFieldIfDifferent<string>(ref this._wfpropertyvalue, value, "wfpropertyvalue");
			}
		}

		/// <summary>
		/// Held as long, though the column is DataType.Integer like every other integer column
		/// here.
		/// </summary>
		private long _wfpropertyvaluelen = 0;
		public long wfpropertyvaluelen
		{
			get {
				return this._wfpropertyvaluelen;
			}
			set {
				setFieldIfDifferent<long>(ref this._wfpropertyvaluelen, value, "wfpropertyvaluelen");
			}
		}

		private long _propertytype = 0;
		public long propertytype
		{
			get {
				return this._propertytype;
			}
			set {
				setFieldIfDifferent<long>(ref this._propertytype, value, "propertytype");
			}
		}

		private long _elementloc = 0;
		public long elementloc
		{
			get {
				return this._elementloc;
			}
			set {
				setFieldIfDifferent<long>(ref this._elementloc, value, "elementloc");
			}
		}

		private long _seqnum = 0;
		public long seqnum
		{
			get {
				return this._seqnum;
			}
			set {
				setFieldIfDifferent<long>(ref this._seqnum, value, "seqnum");
			}
		}

		private long _flags = 0;
		public long flags
		{
			get {
				return this._flags;
			}
			set {
				setFieldIfDifferent<long>(ref this._flags, value, "flags");
			}
		}

		/// <summary>
		/// seqnum and maxseqnum are independent fields; nothing in this class keeps seqnum at or
		/// below maxseqnum.
		/// </summary>
		private long _maxseqnum = 0;
		public long maxseqnum
		{
			get {
				return this._maxseqnum;
			}
			set {
				setFieldIfDifferent<long>(ref this._maxseqnum, value, "maxseqnum");
			}
		}

		/// <summary>
		/// Starts at the shared default date time, so an object whose timestamp was never set or
		/// loaded carries that value.
		/// </summary>
		private DateTime _proptimestamp = Common.Default.ONBASE_DEFAULT_DATETIME;
		public DateTime proptimestamp
		{
			get {
				return this._proptimestamp;
			}
			set {
				setFieldIfDifferent<DateTime>(ref this._proptimestamp, value, "proptimestamp");
			}
		}

		/// <summary>
		/// propertynameuc is a field separate from propertyname, and neither setter fills in the
		/// other. Writing "Total" to propertyname leaves propertynameuc unchanged until it is set
		/// itself.
		/// </summary>
		private string _propertynameuc = Common.Default.ONBASE_DEFAULT_STRING;
		public string propertynameuc
		{
			get {
				return this._propertynameuc;
			}
			set {
				setFieldIfDifferent<string>(ref this._propertynameuc, value, "propertynameuc");
			}
		}

		private static string _tableName;
		public static string TableName {
			get {
				if( _tableName == null )
					_tableName = typeof( wfscopedpropertybag ).Name;
				return _tableName;
			}
		}
			/// <summary>
			/// The mapper receives each backing field by ref, in the same order as Columns.All, so
			/// loaded values land in the fields without passing through the setters.
			/// </summary>
			protected override void InitializeColumns( DatabaseColumnBuilder builder ) {
				builder.SetMapAction( objectMapper =>
				{
					objectMapper.MapColumn( ref this._sessionid, Columns.SESSIONID);
					objectMapper.MapColumn( ref this._propertybagguid, Columns.PROPERTYBAGGUID);
					objectMapper.MapColumn( ref this._propertyname, Columns.PROPERTYNAME);
					objectMapper.MapColumn( ref this._wfpropertyvalue, Columns.WFPROPERTYVALUE);
					objectMapper.MapColumn( ref this._wfpropertyvaluelen, Columns.WFPROPERTYVALUELEN);
					objectMapper.MapColumn( ref this._propertytype, Columns.PROPERTYTYPE);
					objectMapper.MapColumn( ref this._elementloc, Columns.ELEMENTLOC);
					objectMapper.MapColumn( ref this._seqnum, Columns.SEQNUM);
					objectMapper.MapColumn( ref this._flags, Columns.FLAGS);
					objectMapper.MapColumn( ref this._maxseqnum, Columns.MAXSEQNUM);
					objectMapper.MapColumn( ref this._proptimestamp, Columns.PROPTIMESTAMP);
					objectMapper.MapColumn( ref this._propertynameuc, Columns.PROPERTYNAMEUC);
				} );
			}

			/// <summary>
			/// No column carries a nonzero MaxNumKey and none is flagged IsPrimary, so there is no
			/// key for this method to generate from dataSourceName.
			/// </summary>
			public override void SetMaxnumKey( string dataSourceName ) {
			}

			public override bool UseNonStandardKeyGeneration {
				get { return false; }
			}

		internal static Meldanix.Data.TableDefinition initTableDef() {
					// This index is not marked IsUnique, unlike the scheduler timer index, and it
					// sits in the dbo space, the same space given to the table below.
					var indices = new Meldanix.Data.IndexDefinition[]{
						new Meldanix.Data.IndexDefinition( "wfscopedpropertybag1", new[] {
							new ColumnDefinition("sessionid", Meldanix.Data.DataType.Integer) {Property = "_sessionid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
							new ColumnDefinition("propertybagguid", Meldanix.Data.DataType.Char, 32) {Property = "_propertybagguid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
						}, DbSpace.dbo )
					};
					// Twelve slots, one for each assignment below and for each entry in
					// Columns.All; the slot order matches the order of the properties and of the
					// mapper calls.
					var columns = new Meldanix.Data.ColumnDefinition[12];
					columns[0] = new Meldanix.Data.ColumnDefinition("sessionid", Meldanix.Data.DataType.Integer) {Property = "_sessionid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
					columns[1] = new Meldanix.Data.ColumnDefinition("propertybagguid", Meldanix.Data.DataType.Char, 32) {Property = "_propertybagguid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
					columns[2] = new Meldanix.Data.ColumnDefinition("propertyname", Meldanix.Data.DataType.Char, 64) {Property = "_propertyname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
					columns[3] = new Meldanix.Data.ColumnDefinition("wfpropertyvalue", Meldanix.Data.DataType.String, 64000) {Property = "_wfpropertyvalue", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
					columns[4] = new Meldanix.Data.ColumnDefinition("wfpropertyvaluelen", Meldanix.Data.DataType.Integer) {Property = "_wfpropertyvaluelen", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
					columns[5] = new Meldanix.Data.ColumnDefinition("propertytype", Meldanix.Data.DataType.Integer) {Property = "_propertytype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
					columns[6] = new Meldanix.Data.ColumnDefinition("elementloc", Meldanix.Data.DataType.Integer) {Property = "_elementloc", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
					columns[7] = new Meldanix.Data.ColumnDefinition("seqnum", Meldanix.Data.DataType.Integer) {Property = "_seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
					columns[8] = new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Integer) {Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
					columns[9] = new Meldanix.Data.ColumnDefinition("maxseqnum", Meldanix.Data.DataType.Integer) {Property = "_maxseqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
					columns[10] = new Meldanix.Data.ColumnDefinition("proptimestamp", Meldanix.Data.DataType.DateTime2) {Property = "_proptimestamp", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
					columns[11] = new Meldanix.Data.ColumnDefinition("propertynameuc", Meldanix.Data.DataType.Char, 64) {Property = "_propertynameuc", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			// The table space is dbo while the last argument is still "dranerel". These are separate
			// settings and must be kept as they are.
			return new Meldanix.Data.TableDefinition( "wfscopedpropertybag", columns, indices, Meldanix.Data.DbSpace.dbo, typeof( wfscopedpropertybag ), "dranerel" );
		}
	}
}
