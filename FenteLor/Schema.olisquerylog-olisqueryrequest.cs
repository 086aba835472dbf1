/*
 * Defines two persisted record types, olisquerylog and olisqueryrequest, each pairing private
 * fields with a static table definition built once per type. Property setters pass the new value
 * to the base setFieldIfDifferent together with the column name. The InitializeColumns map action
 * binds each field by reference to a static column object. Column objects are created against the
 * same static table definition that initTableDef builds, so field names, column names and
 * definitions must stay in step across ColumnNames, Columns, the map action and initTableDef. Only
 * olisqueryrequest has a primary key, and its SetMaxnumKey fills that key when it is still zero.
 */
using System;
using Meldanix.Data;

namespace FenteLor {
[Serializable]
public sealed class olisquerylog:DataObject {
	private long _olissessionnum;
	/// <summary>
	/// String and date fields start at the shared Common.Default values rather than null or
	/// DateTime.MinValue, so a new, unsaved object already holds those defaults; the long fields
	/// start at 0.
	/// </summary>
	private System.DateTime _logdate=Common.Default.ONBASE_DEFAULT_DATETIME;
	private string _ptfullname=Common.Default.ONBASE_DEFAULT_STRING;
	private string _olispatientid=Common.Default.ONBASE_DEFAULT_STRING;
	private string _practitionerfullname=Common.Default.ONBASE_DEFAULT_STRING;
	private string _practitionerid=Common.Default.ONBASE_DEFAULT_STRING;
	private string _overridecomment=Common.Default.ONBASE_DEFAULT_STRING;
	private long _overridereason;

	/// <summary>
	/// Cache for TableName, filled on first read.
	/// </summary>
	private static string _tableName;

	/// <summary>
	/// Built by the static initializer the first time the type is used, and shared by every
	/// instance through GetTableDefinition and by every column object in Columns.
	/// </summary>
	[NonSerialized]
	private static TableDefinition _tableDef=initTableDef( );

	/// <summary>
	/// Returns the one shared definition, never a per-instance copy, so all instances describe the
	/// same table.
	/// </summary>
	protected internal override TableDefinition GetTableDefinition( ) { return _tableDef; }

	public long olissessionnum{
		get { return _olissessionnum; }
		// Each setter hands the field by reference to the base class along with the column name
		// string; that string must match the name used in ColumnNames, Columns and initTableDef.
		set { base.setFieldIfDifferent<long>(ref _olissessionnum,value,"olissessionnum"); }
	}

	public System.DateTime logdate{
		get { return _logdate; }
		set { base.setFieldIfDifferent<System.DateTime>(ref _logdate,value,"logdate"); }
	}

	public string ptfullname{
		get { return _ptfullname; }
		set { base.setFieldIfDifferent<string>(ref _ptfullname,value,"ptfullname"); }
	}

	public string olispatientid{
		get { return _olispatientid; }
		set { base.setFieldIfDifferent<string>(ref _olispatientid,value,"olispatientid"); }
	}

	public string practitionerfullname{
		get { return _practitionerfullname; }
		set { base.setFieldIfDifferent<string>(ref _practitionerfullname,value,"practitionerfullname"); }
	}

	public string practitionerid{
		get { return _practitionerid; }
		set { base.setFieldIfDifferent<string>(ref _practitionerid,value,"practitionerid"); }
	}

	public string overridecomment{
		get { return _overridecomment; }
		set { base.setFieldIfDifferent<string>(ref _overridecomment,value,"overridecomment"); }
	}

	public long overridereason{
		get { return _overridereason; }
		set { base.setFieldIfDifferent<long>(ref _overridereason,value,"overridereason"); }
	}

	/// <summary>
	/// Needs no body because every field already has its default from its initializer.
	/// </summary>
	public olisquerylog(){
	}

	/// <summary>
	/// The result is the class name obtained by reflection, which happens to equal the
	/// "olisquerylog" name passed to TableDefinition in initTableDef; renaming the class would
	/// change this value but not the definition's table name.
	/// </summary>
	public static string TableName {
		get {
			if( null==_tableName ){
				_tableName=typeof(olisquerylog).Name;
			}
			return _tableName;
		}
	}


	/// <summary>
	/// The map action receives each private field by reference, so values the mapper writes go
	/// straight into the fields and skip the property setters. The column objects come from the
	/// static Columns class, whose first use forces _tableDef to exist.
	/// </summary>
	protected override void InitializeColumns(DatabaseColumnBuilder builder)
		 {
		builder.SetMapAction(( IDataObjectMapper objectMapper )=> {
			objectMapper.MapColumn(ref _olissessionnum,Columns.OLISSESSIONNUM);
			objectMapper.MapColumn(ref _logdate,Columns.LOGDATE);
			objectMapper.MapColumn(ref _ptfullname,Columns.PTFULLNAME);
			objectMapper.MapColumn(ref _olispatientid,Columns.OLISPATIENTID);
			objectMapper.MapColumn(ref _practitionerfullname,Columns.PRACTITIONERFULLNAME);
			objectMapper.MapColumn(ref _practitionerid,Columns.PRACTITIONERID);
			objectMapper.MapColumn(ref _overridecomment,Columns.OVERRIDECOMMENT);
			objectMapper.MapColumn(ref _overridereason,Columns.OVERRIDEREASON);
		});

	}

	/// <summary>
	/// Left empty because this table defines no primary or numbered key column, so there is nothing
	/// to assign before saving.
	/// </summary>
	public override void SetMaxnumKey(string dataSourceName){		}

	public override bool UseNonStandardKeyGeneration { get { return( false ); } }


    // This static class provides a convenient and typesafe way to refer to persistent columns by name
    // This cannot be named Columns because this enclosing class already defines a Columns member and 
    // inheritance from another class is disallowed.
    public static class ColumnNames { 
		/// <summary>
		/// Plain string copies of the column names, for use where a name rather than a typed column
		/// object is needed; each must equal the matching name in Columns and initTableDef.
		/// </summary>
		public const string OLISSESSIONNUM = "olissessionnum";
		public const string LOGDATE = "logdate";
		public const string PTFULLNAME = "ptfullname";
		public const string OLISPATIENTID = "olispatientid";
		public const string PRACTITIONERFULLNAME = "practitionerfullname";
		public const string PRACTITIONERID = "practitionerid";
		public const string OVERRIDECOMMENT = "overridecomment";
		public const string OVERRIDEREASON = "overridereason";
	}

    // This is the class used to refer to columns in the DataDef.
    public static class Columns { 
        /// <summary>
        /// Reading _tableDef here runs the outer class's static initializer first, so the
        /// definition exists before any column object is created from it. Each column's type
        /// (integer, date-time, char) matches the DataType in initTableDef.
        /// </summary>
        public static readonly IntegerColumn OLISSESSIONNUM=Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("olissessionnum",_tableDef);
        public static readonly DateTimeColumn LOGDATE=Meldanix.Data.DatabaseColumn.Create<DateTimeColumn>("logdate",_tableDef);
        public static readonly CharColumn PTFULLNAME=Meldanix.Data.DatabaseColumn.Create<CharColumn>("ptfullname",_tableDef);
        public static readonly CharColumn OLISPATIENTID=Meldanix.Data.DatabaseColumn.Create<CharColumn>("olispatientid",_tableDef);
        public static readonly CharColumn PRACTITIONERFULLNAME=Meldanix.Data.DatabaseColumn.Create<CharColumn>("practitionerfullname",_tableDef);
        public static readonly CharColumn PRACTITIONERID=Meldanix.Data.DatabaseColumn.Create<CharColumn>("practitionerid",_tableDef);
        public static readonly CharColumn OVERRIDECOMMENT=Meldanix.Data.DatabaseColumn.Create<CharColumn>("overridecomment",_tableDef);
        public static readonly IntegerColumn OVERRIDEREASON=Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("overridereason",_tableDef);

        /// <summary>
        /// Lists all eight columns in the same order as the definition's column array.
        /// </summary>
        public static readonly AllColumns All=Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[]{OLISSESSIONNUM,LOGDATE,PTFULLNAME,OLISPATIENTID,PRACTITIONERFULLNAME,PRACTITIONERID,OVERRIDECOMMENT,OVERRIDEREASON});

	}


    /// <summary>
    /// Builds the table definition once for the static _tableDef field; it is also reachable
    /// internally, and each call builds a new, separate instance.
    /// </summary>
    internal static Meldanix.Data.TableDefinition initTableDef()
	{
        // Each ColumnDefinition names its backing field through Property, so renaming a private
        // field means updating that string too. Char widths are 80 for both full names, 16 for the
        // patient id, 15 for the practitioner id and 255 for the comment. No column is primary,
        // identity or numbered, since every MaxNumKey is 0.
        Meldanix.Data.ColumnDefinition[] columns=new Meldanix.Data.ColumnDefinition[]{new ColumnDefinition("olissessionnum",DataType.INTEGER){ Property="_olissessionnum",IsPrimary=false,IsIdentity=false,MaxNumKey=0},new ColumnDefinition("logdate",DataType.DATETIME){ Property="_logdate",IsPrimary=false,IsIdentity=false,MaxNumKey=0},new ColumnDefinition("ptfullname",DataType.CHAR,80){ Property="_ptfullname",IsPrimary=false,IsIdentity=false,MaxNumKey=0},new ColumnDefinition("olispatientid",DataType.CHAR,16){ Property="_olispatientid",IsPrimary=false,IsIdentity=false,MaxNumKey=0},new ColumnDefinition("practitionerfullname",DataType.CHAR,80){ Property="_practitionerfullname",IsPrimary=false,IsIdentity=false,MaxNumKey=0},new ColumnDefinition("practitionerid",DataType.CHAR,15){ Property="_practitionerid",IsPrimary=false,IsIdentity=false,MaxNumKey=0},new ColumnDefinition("overridecomment",DataType.CHAR,255){ Property="_overridecomment",IsPrimary=false,IsIdentity=false,MaxNumKey=0},new ColumnDefinition("overridereason",DataType.INTEGER){ Property="_overridereason",IsPrimary=false,IsIdentity=false,MaxNumKey=0}};
        // The single non-unique index olisquerylog1 takes columns[0], which is olissessionnum, by
        // array position, so reordering the array changes which column is indexed. Both the index
        // and the table are placed in DbSpace.INDEX.
        return new Meldanix.Data.TableDefinition("olisquerylog", columns, new IndexDefinition[]{new IndexDefinition("olisquerylog1",new Meldanix.Data.ColumnDefinition[]{columns[0]},DbSpace.INDEX) }, DbSpace.INDEX, typeof(olisquerylog),"dranerel");
	}

} // end of class

/// <summary>
/// Seventeen-column record keyed by olisquerynum. It also carries olissessionnum, which is indexed
/// the same way as in olisquerylog, so requests can be looked up by session number.
/// </summary>
[Serializable]
public sealed class olisqueryrequest:DataObject {
	/// <summary>
	/// Primary key; the value 0 means "not assigned yet", and SetMaxnumKey replaces it with a
	/// generated key.
	/// </summary>
	private long _olisquerynum;
	private long _olissessionnum;
	private string _olispatientid=Common.Default.ONBASE_DEFAULT_STRING;
	private string _patientidtypecode=Common.Default.ONBASE_DEFAULT_STRING;
	private string _jurisdictionid=Common.Default.ONBASE_DEFAULT_STRING;
	private string _jurisdictiontext=Common.Default.ONBASE_DEFAULT_STRING;
	private string _idtypecode=Common.Default.ONBASE_DEFAULT_STRING;
	private string _ptlastname=Common.Default.ONBASE_DEFAULT_STRING;
	private string _ptfirstname=Common.Default.ONBASE_DEFAULT_STRING;
	private string _ptmiddlename=Common.Default.ONBASE_DEFAULT_STRING;
	private long _ptsex;
	/// <summary>
	/// The three date fields all start at the shared default date-time, so a query window or birth
	/// date that was never set keeps that value instead of DateTime.MinValue.
	/// </summary>
	private System.DateTime _ptdob=Common.Default.ONBASE_DEFAULT_DATETIME;
	private System.DateTime _querybegintime=Common.Default.ONBASE_DEFAULT_DATETIME;
	private System.DateTime _queryendtime=Common.Default.ONBASE_DEFAULT_DATETIME;
	private long _status;
	private long _overridereason;
	private string _overridecomment=Common.Default.ONBASE_DEFAULT_STRING;

	private static string _tableName;

	[NonSerialized]
	private static TableDefinition _tableDef=initTableDef( );

	protected internal override TableDefinition GetTableDefinition( ) { return _tableDef; }

	public long olisquerynum{
		get { return _olisquerynum; }
		// Setting the key to a nonzero value before saving stops SetMaxnumKey from generating one,
		// so a caller who supplies a key must make sure it is unused.
		set { base.setFieldIfDifferent<long>(ref _olisquerynum,value,"olisquerynum"); }
	}

	public long olissessionnum{
		get { return _olissessionnum; }
		set { base.setFieldIfDifferent<long>(ref _olissessionnum,value,"olissessionnum"); }
	}

	public string olispatientid{
		get { return _olispatientid; }
		set { base.setFieldIfDifferent<string>(ref _olispatientid,value,"olispatientid"); }
	}

	public string patientidtypecode{
		get { return _patientidtypecode; }
		set { base.setFieldIfDifferent<string>(ref _patientidtypecode,value,"patientidtypecode"); }
	}

	public string jurisdictionid{
		get { return _jurisdictionid; }
		set { base.setFieldIfDifferent<string>(ref _jurisdictionid,value,"jurisdictionid"); }
	}

	public string jurisdictiontext{
		get { return _jurisdictiontext; }
		set { base.setFieldIfDifferent<string>(ref _jurisdictiontext,value,"jurisdictiontext"); }
	}

	public string idtypecode{
		get { return _idtypecode; }
		set { base.setFieldIfDifferent<string>(ref _idtypecode,value,"idtypecode"); }
	}

	public string ptlastname{
		get { return _ptlastname; }
		set { base.setFieldIfDifferent<string>(ref _ptlastname,value,"ptlastname"); }
	}

	public string ptfirstname{
		get { return _ptfirstname; }
		set { base.setFieldIfDifferent<string>(ref _ptfirstname,value,"ptfirstname"); }
	}

	public string ptmiddlename{
		get { return _ptmiddlename; }
		set { base.setFieldIfDifferent<string>(ref _ptmiddlename,value,"ptmiddlename"); }
	}

	public long ptsex{
		get { return _ptsex; }
		set { base.setFieldIfDifferent<long>(ref _ptsex,value,"ptsex"); }
	}

	public System.DateTime ptdob{
		get { return _ptdob; }
		set { base.setFieldIfDifferent<System.DateTime>(ref _ptdob,value,"ptdob"); }
	}

	public System.DateTime querybegintime{
		get { return _querybegintime; }
		set { base.setFieldIfDifferent<System.DateTime>(ref _querybegintime,value,"querybegintime"); }
	}

	public System.DateTime queryendtime{
		get { return _queryendtime; }
		set { base.setFieldIfDifferent<System.DateTime>(ref _queryendtime,value,"queryendtime"); }
	}

	public long status{
		get { return _status; }
		set { base.setFieldIfDifferent<long>(ref _status,value,"status"); }
	}

	public long overridereason{
		get { return _overridereason; }
		set { base.setFieldIfDifferent<long>(ref _overridereason,value,"overridereason"); }
	}

	public string overridecomment{
		get { return _overridecomment; }
		set { base.setFieldIfDifferent<string>(ref _overridecomment,value,"overridecomment"); }
	}

	/// <summary>
	/// Starts with olisquerynum at 0, which leaves key generation to SetMaxnumKey.
	/// </summary>
	public olisqueryrequest(){
	}

	/// <summary>
	/// Lazily caches the class name "olisqueryrequest", which matches the name given to
	/// TableDefinition in initTableDef for as long as the class keeps its name.
	/// </summary>
	public static string TableName {
		get {
			if( null==_tableName ){
				_tableName=typeof(olisqueryrequest).Name;
			}
			return _tableName;
		}
	}


	/// <summary>
	/// Maps all 17 fields to their column objects by reference, in definition order; a new field
	/// needs a line here, a ColumnNames constant, a Columns entry and a ColumnDefinition, or it
	/// will not be persisted.
	/// </summary>
	protected override void InitializeColumns(DatabaseColumnBuilder builder)
		 {
		builder.SetMapAction(( IDataObjectMapper objectMapper )=> {
			objectMapper.MapColumn(ref _olisquerynum,Columns.OLISQUERYNUM);
			objectMapper.MapColumn(ref _olissessionnum,Columns.OLISSESSIONNUM);
			objectMapper.MapColumn(ref _olispatientid,Columns.OLISPATIENTID);
			objectMapper.MapColumn(ref _patientidtypecode,Columns.PATIENTIDTYPECODE);
			objectMapper.MapColumn(ref _jurisdictionid,Columns.JURISDICTIONID);
			objectMapper.MapColumn(ref _jurisdictiontext,Columns.JURISDICTIONTEXT);
			objectMapper.MapColumn(ref _idtypecode,Columns.IDTYPECODE);
			objectMapper.MapColumn(ref _ptlastname,Columns.PTLASTNAME);
			objectMapper.MapColumn(ref _ptfirstname,Columns.PTFIRSTNAME);
			objectMapper.MapColumn(ref _ptmiddlename,Columns.PTMIDDLENAME);
			objectMapper.MapColumn(ref _ptsex,Columns.PTSEX);
			objectMapper.MapColumn(ref _ptdob,Columns.PTDOB);
			objectMapper.MapColumn(ref _querybegintime,Columns.QUERYBEGINTIME);
			objectMapper.MapColumn(ref _queryendtime,Columns.QUERYENDTIME);
			objectMapper.MapColumn(ref _status,Columns.STATUS);
			objectMapper.MapColumn(ref _overridereason,Columns.OVERRIDEREASON);
			objectMapper.MapColumn(ref _overridecomment,Columns.OVERRIDECOMMENT);
		});

	}

	/// <summary>
	/// Assigns a key only while olisquerynum is 0, so calling this more than once, or on a row that
	/// already has a key, leaves the key as it is.
	/// </summary>
	public override void SetMaxnumKey(string dataSourceName){
		if (0==this.olisquerynum) {
			// Asks KeyGenerator for the next value of LegacyKeys.OLISQueryNum in the given data
			// source and stores it through the property setter, so the change is reported to the
			// base class under "olisquerynum".
			this.olisquerynum = KeyGenerator.GenerateLegacyKey(dataSourceName,LegacyKeys.OLISQueryNum);
		}

	}

	public override bool UseNonStandardKeyGeneration { get { return( false ); } }


    // This static class provides a convenient and typesafe way to refer to persistent columns by name
    // This cannot be named Columns because this enclosing class already defines a Columns member and 
    // inheritance from another class is disallowed.
    public static class ColumnNames { 
		/// <summary>
		/// String names for the 17 persisted columns; each must match its counterpart in Columns
		/// and initTableDef exactly.
		/// </summary>
		public const string OLISQUERYNUM = "olisquerynum";
		public const string OLISSESSIONNUM = "olissessionnum";
		public const string OLISPATIENTID = "olispatientid";
		public const string PATIENTIDTYPECODE = "patientidtypecode";
		public const string JURISDICTIONID = "jurisdictionid";
		public const string JURISDICTIONTEXT = "jurisdictiontext";
		public const string IDTYPECODE = "idtypecode";
		public const string PTLASTNAME = "ptlastname";
		public const string PTFIRSTNAME = "ptfirstname";
		public const string PTMIDDLENAME = "ptmiddlename";
		public const string PTSEX = "ptsex";
		public const string PTDOB = "ptdob";
		public const string QUERYBEGINTIME = "querybegintime";
		public const string QUERYENDTIME = "queryendtime";
		public const string STATUS = "status";
		public const string OVERRIDEREASON = "overridereason";
		public const string OVERRIDECOMMENT = "overridecomment";
	}

    // This is the class used to refer to columns in the DataDef.
    public static class Columns { 
        /// <summary>
        /// As in olisquerylog, the first read of _tableDef forces the outer static initializer to
        /// run, so these column objects are always built against a complete definition.
        /// </summary>
        public static readonly IntegerColumn OLISQUERYNUM=Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("olisquerynum",_tableDef);
        public static readonly IntegerColumn OLISSESSIONNUM=Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("olissessionnum",_tableDef);
        public static readonly CharColumn OLISPATIENTID=Meldanix.Data.DatabaseColumn.Create<CharColumn>("olispatientid",_tableDef);
        public static readonly CharColumn PATIENTIDTYPECODE=Meldanix.Data.DatabaseColumn.Create<CharColumn>("patientidtypecode",_tableDef);
        public static readonly CharColumn JURISDICTIONID=Meldanix.Data.DatabaseColumn.Create<CharColumn>("jurisdictionid",_tableDef);
        public static readonly CharColumn JURISDICTIONTEXT=Meldanix.Data.DatabaseColumn.Create<CharColumn>("jurisdictiontext",_tableDef);
        public static readonly CharColumn IDTYPECODE=Meldanix.Data.DatabaseColumn.Create<CharColumn>("idtypecode",_tableDef);
        public static readonly CharColumn PTLASTNAME=Meldanix.Data.DatabaseColumn.Create<CharColumn>("ptlastname",_tableDef);
        public static readonly CharColumn PTFIRSTNAME=Meldanix.Data.DatabaseColumn.Create<CharColumn>("ptfirstname",_tableDef);
        public static readonly CharColumn PTMIDDLENAME=Meldanix.Data.DatabaseColumn.Create<CharColumn>("ptmiddlename",_tableDef);
        public static readonly IntegerColumn PTSEX=Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("ptsex",_tableDef);
        public static readonly DateTimeColumn PTDOB=Meldanix.Data.DatabaseColumn.Create<DateTimeColumn>("ptdob",_tableDef);
        public static readonly DateTimeColumn QUERYBEGINTIME=Meldanix.Data.DatabaseColumn.Create<DateTimeColumn>("querybegintime",_tableDef);
        public static readonly DateTimeColumn QUERYENDTIME=Meldanix.Data.DatabaseColumn.Create<DateTimeColumn>("queryendtime",_tableDef);
        public static readonly IntegerColumn STATUS=Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("status",_tableDef);
        public static readonly IntegerColumn OVERRIDEREASON=Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("overridereason",_tableDef);
        public static readonly CharColumn OVERRIDECOMMENT=Meldanix.Data.DatabaseColumn.Create<CharColumn>("overridecomment",_tableDef);

        /// <summary>
        /// Holds all 17 columns in definition order, from olisquerynum through overridecomment.
        /// </summary>
        public static readonly AllColumns All=Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[]{OLISQUERYNUM,OLISSESSIONNUM,OLISPATIENTID,PATIENTIDTYPECODE,JURISDICTIONID,JURISDICTIONTEXT,IDTYPECODE,PTLASTNAME,PTFIRSTNAME,PTMIDDLENAME,PTSEX,PTDOB,QUERYBEGINTIME,QUERYENDTIME,STATUS,OVERRIDEREASON,OVERRIDECOMMENT});

	}


    /// <summary>
    /// Creates this type's table definition; the static field keeps the one instance used at run
    /// time.
    /// </summary>
    internal static Meldanix.Data.TableDefinition initTableDef()
	{
        // Only olisquerynum is primary, with a nonzero MaxNumKey, unlike every other column here.
        // Char widths run from 2 for idtypecode and 3 for jurisdictionid up to 100 for the last
        // name and 255 for the comment. olispatientid keeps the same width of 16 as in
        // olisquerylog.
        Meldanix.Data.ColumnDefinition[] columns=new Meldanix.Data.ColumnDefinition[]{new ColumnDefinition("olisquerynum",DataType.INTEGER){ Property="_olisquerynum",IsPrimary=true,IsIdentity=false,MaxNumKey=527},new ColumnDefinition("olissessionnum",DataType.INTEGER){ Property="_olissessionnum",IsPrimary=false,IsIdentity=false,MaxNumKey=0},new ColumnDefinition("olispatientid",DataType.CHAR,16){ Property="_olispatientid",IsPrimary=false,IsIdentity=false,MaxNumKey=0},new ColumnDefinition("patientidtypecode",DataType.CHAR,20){ Property="_patientidtypecode",IsPrimary=false,IsIdentity=false,MaxNumKey=0},new ColumnDefinition("jurisdictionid",DataType.CHAR,3){ Property="_jurisdictionid",IsPrimary=false,IsIdentity=false,MaxNumKey=0},new ColumnDefinition("jurisdictiontext",DataType.CHAR,20){ Property="_jurisdictiontext",IsPrimary=false,IsIdentity=false,MaxNumKey=0},new ColumnDefinition("idtypecode",DataType.CHAR,2){ Property="_idtypecode",IsPrimary=false,IsIdentity=false,MaxNumKey=0},new ColumnDefinition("ptlastname",DataType.CHAR,100){ Property="_ptlastname",IsPrimary=false,IsIdentity=false,MaxNumKey=0},new ColumnDefinition("ptfirstname",DataType.CHAR,40){ Property="_ptfirstname",IsPrimary=false,IsIdentity=false,MaxNumKey=0},new ColumnDefinition("ptmiddlename",DataType.CHAR,36){ Property="_ptmiddlename",IsPrimary=false,IsIdentity=false,MaxNumKey=0},new ColumnDefinition("ptsex",DataType.INTEGER){ Property="_ptsex",IsPrimary=false,IsIdentity=false,MaxNumKey=0},new ColumnDefinition("ptdob",DataType.DATETIME){ Property="_ptdob",IsPrimary=false,IsIdentity=false,MaxNumKey=0},new ColumnDefinition("querybegintime",DataType.DATETIME){ Property="_querybegintime",IsPrimary=false,IsIdentity=false,MaxNumKey=0},new ColumnDefinition("queryendtime",DataType.DATETIME){ Property="_queryendtime",IsPrimary=false,IsIdentity=false,MaxNumKey=0},new ColumnDefinition("status",DataType.INTEGER){ Property="_status",IsPrimary=false,IsIdentity=false,MaxNumKey=0},new ColumnDefinition("overridereason",DataType.INTEGER){ Property="_overridereason",IsPrimary=false,IsIdentity=false,MaxNumKey=0},new ColumnDefinition("overridecomment",DataType.CHAR,255){ Property="_overridecomment",IsPrimary=false,IsIdentity=false,MaxNumKey=0}};
        // olisqueryrequest1 is a unique index on columns[0], which is olisquerynum, and
        // olisqueryrequest2 is a non-unique index on columns[1], which is olissessionnum. Both
        // refer to columns by array position. The table and both indexes go in DbSpace.DEFAULT,
        // not DbSpace.INDEX as in olisquerylog.
        return new Meldanix.Data.TableDefinition("olisqueryrequest", columns, new IndexDefinition[]{new IndexDefinition("olisqueryrequest1",new Meldanix.Data.ColumnDefinition[]{columns[0]},DbSpace.DEFAULT){ IsUnique=true },new IndexDefinition("olisqueryrequest2",new Meldanix.Data.ColumnDefinition[]{columns[1]},DbSpace.DEFAULT) }, DbSpace.DEFAULT, typeof(olisqueryrequest),"dranerel");
	}

} // end of class

} /// end of namespace
