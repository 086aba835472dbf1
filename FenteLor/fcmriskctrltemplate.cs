/*
 * Represents one row of the fcmriskctrltemplate table as 64 private backing fields. Each field is
 * exposed by a property whose setter passes the field, the new value and the column name to the
 * base class's setFieldIfDifferent. One static TableDefinition, built by initTableDef during type
 * initialisation, describes the columns, a unique key index and a four-column secondary index. The
 * nested Columns class binds a typed handle per column to that definition, ColumnNames repeats the
 * names as constants, and the map action from InitializeColumns pairs each field with its handle
 * by reference. SetMaxnumKey draws the primary key from KeyGenerator only while the key is 0.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;
using FenteLor;

namespace FenteLor
{
	
/// <summary>
/// One row of the fcmriskctrltemplate table. Every persisted value is a private backing field. The
/// table is described three times: the Columns and ColumnNames classes, the map action in
/// InitializeColumns, and the definition built by initTableDef. Adding, renaming or removing a
/// column means editing all four places so that they still agree.
/// </summary>
[Serializable]
public sealed class fcmriskctrltemplate : DataObject
{
	/// <summary>
	/// Every instance returns the one static definition built by initTableDef, so instances never
	/// hold their own schema copy.
	/// </summary>
	protected internal override TableDefinition GetTableDefinition()
    {
        // The static initializer that fills _tableDef runs before any constructor of this class.
        // So by the time an instance can call this method, the field already holds the result of
        // initTableDef, and every instance gets that same object back.
        return _tableDef;
    }
	
	/// <summary>
	/// This is the primary key. It stays 0 until SetMaxnumKey assigns a generated value, and 0 is
	/// the signal that a key is still needed.
	/// </summary>
	private long _fcriskctrlnum;
	/// <summary>
	/// A caller that assigns a nonzero key before saving keeps it, because SetMaxnumKey only acts
	/// on 0. For example, a record given 1500 still has 1500 after SetMaxnumKey runs, while one
	/// left at 0 receives a generated value.
	/// </summary>
	public long fcriskctrlnum { 
		get { return _fcriskctrlnum; }
		set
		{
			// The third argument is the column name and must match the entries in ColumnNames and
			// initTableDef. Every setter below follows this same pattern.
			setFieldIfDifferent(ref _fcriskctrlnum, value, "fcriskctrlnum"); 
		} 
	}
	
	/// <summary>
	/// String fields start from the shared default rather than null, so a new record carries that
	/// default into any column left unset.
	/// </summary>
	private string _fccontrolid = Common.Default.ONBASE_DEFAULT_STRING;
	/// <summary>
	/// initTableDef declares this column as Char with width 50, and its handle Columns.FCCONTROLID
	/// is a CharColumn to match the string field. Text longer than 50 characters does not fit the
	/// declared column.
	/// </summary>
	public string fccontrolid { 
		get { return _fccontrolid; }
		set
		{
			// The name is a plain literal rather than ColumnNames.FCCONTROLID, so the compiler
			// cannot catch a mismatch. A typo here still compiles, and setFieldIfDifferent then
			// receives a name that no column definition carries.
			setFieldIfDifferent(ref _fccontrolid, value, "fccontrolid"); 
		} 
	}
	
	/// <summary>
	/// The long fields have no initializer, so each starts at 0. From the field alone, a record
	/// never given a value cannot be told apart from one explicitly set to 0.
	/// </summary>
	private long _fccycle;
	public long fccycle { 
		get { return _fccycle; }
		set
		{
			setFieldIfDifferent(ref _fccycle, value, "fccycle"); 
		} 
	}
	
	private long _fcsubprocess;
	public long fcsubprocess { 
		get { return _fcsubprocess; }
		set
		{
			setFieldIfDifferent(ref _fcsubprocess, value, "fcsubprocess"); 
		} 
	}
	
	private long _fcdescnum;
	/// <summary>
	/// fcdescnum sits at position 4 in columnDefs and fcprocdescnum at position 18. They are two
	/// independent Integer columns, and this class does not relate their values.
	/// </summary>
	public long fcdescnum { 
		get { return _fcdescnum; }
		set
		{
			setFieldIfDifferent(ref _fcdescnum, value, "fcdescnum"); 
		} 
	}
	
	private long _fctestreasonnum;
	public long fctestreasonnum { 
		get { return _fctestreasonnum; }
		set
		{
			setFieldIfDifferent(ref _fctestreasonnum, value, "fctestreasonnum"); 
		} 
	}
	
	private long _fcassertions;
	public long fcassertions { 
		get { return _fcassertions; }
		set
		{
			setFieldIfDifferent(ref _fcassertions, value, "fcassertions"); 
		} 
	}
	
	private long _fccategorization;
	public long fccategorization { 
		get { return _fccategorization; }
		set
		{
			setFieldIfDifferent(ref _fccategorization, value, "fccategorization"); 
		} 
	}
	
	private long _fctype;
	public long fctype { 
		get { return _fctype; }
		set
		{
			setFieldIfDifferent(ref _fctype, value, "fctype"); 
		} 
	}
	
	private long _fccontroltype;
	public long fccontroltype { 
		get { return _fccontroltype; }
		set
		{
			setFieldIfDifferent(ref _fccontroltype, value, "fccontroltype"); 
		} 
	}
	
	private long _fcrisk;
	/// <summary>
	/// fcrisk at position 10 and fcinherentrisk at position 28 are separate Integer columns.
	/// Assigning one does not change the other.
	/// </summary>
	public long fcrisk { 
		get { return _fcrisk; }
		set
		{
			setFieldIfDifferent(ref _fcrisk, value, "fcrisk"); 
		} 
	}
	
	private long _fcctrlfrequency;
	public long fcctrlfrequency { 
		get { return _fcctrlfrequency; }
		set
		{
			setFieldIfDifferent(ref _fcctrlfrequency, value, "fcctrlfrequency"); 
		} 
	}
	
	private long _testerusernum;
	/// <summary>
	/// The tester field and the five reviewer fields (reviewerusernum, then reviewer2usernum
	/// through reviewer5usernum) are six independent Integer columns at positions 12 to 17. Nothing
	/// in this class checks that they differ or that any of them is set.
	/// </summary>
	public long testerusernum { 
		get { return _testerusernum; }
		set
		{
			setFieldIfDifferent(ref _testerusernum, value, "testerusernum"); 
		} 
	}
	
	private long _reviewerusernum;
	public long reviewerusernum { 
		get { return _reviewerusernum; }
		set
		{
			setFieldIfDifferent(ref _reviewerusernum, value, "reviewerusernum"); 
		} 
	}
	
	private long _reviewer2usernum;
	public long reviewer2usernum { 
		get { return _reviewer2usernum; }
		set
		{
			setFieldIfDifferent(ref _reviewer2usernum, value, "reviewer2usernum"); 
		} 
	}
	
	private long _reviewer3usernum;
	public long reviewer3usernum { 
		get { return _reviewer3usernum; }
		set
		{
			setFieldIfDifferent(ref _reviewer3usernum, value, "reviewer3usernum"); 
		} 
	}
	
	private long _reviewer4usernum;
	public long reviewer4usernum { 
		get { return _reviewer4usernum; }
		set
		{
			setFieldIfDifferent(ref _reviewer4usernum, value, "reviewer4usernum"); 
		} 
	}
	
	private long _reviewer5usernum;
	public long reviewer5usernum { 
		get { return _reviewer5usernum; }
		set
		{
			setFieldIfDifferent(ref _reviewer5usernum, value, "reviewer5usernum"); 
		} 
	}
	
	private long _fcprocdescnum;
	public long fcprocdescnum { 
		get { return _fcprocdescnum; }
		set
		{
			setFieldIfDifferent(ref _fcprocdescnum, value, "fcprocdescnum"); 
		} 
	}
	
	/// <summary>
	/// The second index covers status, so filtering by status together with entity can use that
	/// index.
	/// </summary>
	private long _status;
	/// <summary>
	/// status is at position 19 in columnDefs. The secondary index reads it by that position
	/// number, so moving this definition changes which column the index covers.
	/// </summary>
	public long status { 
		get { return _status; }
		set
		{
			setFieldIfDifferent(ref _status, value, "status"); 
		} 
	}
	
	private long _fcentitynum;
	/// <summary>
	/// This is position 20 and the first key column of index fcmriskctrltemplate2, so a lookup that
	/// leads with fcentitynum matches the start of that index. It is a different column from
	/// fcentity, which sits at position 51.
	/// </summary>
	public long fcentitynum { 
		get { return _fcentitynum; }
		set
		{
			setFieldIfDifferent(ref _fcentitynum, value, "fcentitynum"); 
		} 
	}
	
	private long _fccompanynum;
	/// <summary>
	/// This is position 21 and the last of the four key columns in fcmriskctrltemplate2, which come
	/// in the order fcentitynum, status, fctemplatetype, fccompanynum.
	/// </summary>
	public long fccompanynum { 
		get { return _fccompanynum; }
		set
		{
			setFieldIfDifferent(ref _fccompanynum, value, "fccompanynum"); 
		} 
	}
	
	private long _fcdaystocomplete;
	/// <summary>
	/// This Integer column at position 22 holds a plain number. No date is derived from it anywhere
	/// in this class.
	/// </summary>
	public long fcdaystocomplete { 
		get { return _fcdaystocomplete; }
		set
		{
			setFieldIfDifferent(ref _fcdaystocomplete, value, "fcdaystocomplete"); 
		} 
	}
	
	private long _returntoreviewer;
	/// <summary>
	/// returntoreviewer is an Integer column at position 23. This class stores whatever number is
	/// assigned and puts no limit on its range.
	/// </summary>
	public long returntoreviewer { 
		get { return _returntoreviewer; }
		set
		{
			setFieldIfDifferent(ref _returntoreviewer, value, "returntoreviewer"); 
		} 
	}
	
	private long _numaddreviewsreq;
	/// <summary>
	/// numaddreviewsreq and numaddreviewsdone are separate columns at positions 24 and 25, and this
	/// class never compares them. Any rule between them, such as the done count not exceeding the
	/// required count, has to be kept by the code that assigns them.
	/// </summary>
	public long numaddreviewsreq { 
		get { return _numaddreviewsreq; }
		set
		{
			setFieldIfDifferent(ref _numaddreviewsreq, value, "numaddreviewsreq"); 
		} 
	}
	
	private long _numaddreviewsdone;
	public long numaddreviewsdone { 
		get { return _numaddreviewsdone; }
		set
		{
			setFieldIfDifferent(ref _numaddreviewsdone, value, "numaddreviewsdone"); 
		} 
	}
	
	private long _fcappcontrol;
	/// <summary>
	/// fcappcontrol is at position 26, directly followed by its string companion fcappcontrolname
	/// at position 27 in both columnDefs and the map action.
	/// </summary>
	public long fcappcontrol { 
		get { return _fcappcontrol; }
		set
		{
			setFieldIfDifferent(ref _fcappcontrol, value, "fcappcontrol"); 
		} 
	}
	
	/// <summary>
	/// The ...name string fields pair with the integer field of the same stem, and each is stored
	/// in its own fixed-width char column.
	/// </summary>
	private string _fcappcontrolname = Common.Default.ONBASE_DEFAULT_STRING;
	/// <summary>
	/// fcappcontrolname is a Char column of width 50. Its handle is a CharColumn and its mapping
	/// pairs the string field with that handle.
	/// </summary>
	public string fcappcontrolname { 
		get { return _fcappcontrolname; }
		set
		{
			setFieldIfDifferent(ref _fcappcontrolname, value, "fcappcontrolname"); 
		} 
	}
	
	private long _fcinherentrisk;
	public long fcinherentrisk { 
		get { return _fcinherentrisk; }
		set
		{
			setFieldIfDifferent(ref _fcinherentrisk, value, "fcinherentrisk"); 
		} 
	}
	
	private long _fccosocontrol;
	public long fccosocontrol { 
		get { return _fccosocontrol; }
		set
		{
			setFieldIfDifferent(ref _fccosocontrol, value, "fccosocontrol"); 
		} 
	}
	
	private string _fcprocedureref = Common.Default.ONBASE_DEFAULT_STRING;
	/// <summary>
	/// fcprocedureref and fccontroltrans are the only two Char columns with width 100. Every other
	/// text column here is 50 characters or narrower.
	/// </summary>
	public string fcprocedureref { 
		get { return _fcprocedureref; }
		set
		{
			setFieldIfDifferent(ref _fcprocedureref, value, "fcprocedureref"); 
		} 
	}
	
	private string _fccontroltrans = Common.Default.ONBASE_DEFAULT_STRING;
	public string fccontroltrans { 
		get { return _fccontroltrans; }
		set
		{
			setFieldIfDifferent(ref _fccontroltrans, value, "fccontroltrans"); 
		} 
	}
	
	private long _fcsourcedocsnum;
	public long fcsourcedocsnum { 
		get { return _fcsourcedocsnum; }
		set
		{
			setFieldIfDifferent(ref _fcsourcedocsnum, value, "fcsourcedocsnum"); 
		} 
	}
	
	private long _fcfraudcontrol;
	public long fcfraudcontrol { 
		get { return _fcfraudcontrol; }
		set
		{
			setFieldIfDifferent(ref _fcfraudcontrol, value, "fcfraudcontrol"); 
		} 
	}
	
	private long _fccontrolobj;
	/// <summary>
	/// fccontrolobj and fccontrolobjtype are two independent Integer columns at positions 34 and
	/// 35. Setting one does not set the other.
	/// </summary>
	public long fccontrolobj { 
		get { return _fccontrolobj; }
		set
		{
			setFieldIfDifferent(ref _fccontrolobj, value, "fccontrolobj"); 
		} 
	}
	
	private long _fccontrolobjtype;
	public long fccontrolobjtype { 
		get { return _fccontrolobjtype; }
		set
		{
			setFieldIfDifferent(ref _fccontrolobjtype, value, "fccontrolobjtype"); 
		} 
	}
	
	private long _fcerpreport;
	public long fcerpreport { 
		get { return _fcerpreport; }
		set
		{
			setFieldIfDifferent(ref _fcerpreport, value, "fcerpreport"); 
		} 
	}
	
	private string _fcerpreportname = Common.Default.ONBASE_DEFAULT_STRING;
	/// <summary>
	/// fcerpreportname is Char width 50 at position 37, following its integer companion fcerpreport
	/// at position 36.
	/// </summary>
	public string fcerpreportname { 
		get { return _fcerpreportname; }
		set
		{
			setFieldIfDifferent(ref _fcerpreportname, value, "fcerpreportname"); 
		} 
	}
	
	private long _fceak;
	public long fceak { 
		get { return _fceak; }
		set
		{
			setFieldIfDifferent(ref _fceak, value, "fceak"); 
		} 
	}
	
	private long _fcscope;
	public long fcscope { 
		get { return _fcscope; }
		set
		{
			setFieldIfDifferent(ref _fcscope, value, "fcscope"); 
		} 
	}
	
	private long _fcspreadsheet;
	/// <summary>
	/// fcspreadsheet is an Integer at position 40, while fcspreadsheetname is Char width 50 at
	/// position 52. Although they share a stem, the two sit far apart in column order.
	/// </summary>
	public long fcspreadsheet { 
		get { return _fcspreadsheet; }
		set
		{
			setFieldIfDifferent(ref _fcspreadsheet, value, "fcspreadsheet"); 
		} 
	}
	
	private string _fcsrcpersonname = Common.Default.ONBASE_DEFAULT_STRING;
	/// <summary>
	/// The source person, control owner and control manager name fields are Char width 40, narrower
	/// than the other 50-character name fields. Each pairs with a title Integer column at positions
	/// 44 to 46.
	/// </summary>
	public string fcsrcpersonname { 
		get { return _fcsrcpersonname; }
		set
		{
			setFieldIfDifferent(ref _fcsrcpersonname, value, "fcsrcpersonname"); 
		} 
	}
	
	private string _fcctrlownername = Common.Default.ONBASE_DEFAULT_STRING;
	public string fcctrlownername { 
		get { return _fcctrlownername; }
		set
		{
			setFieldIfDifferent(ref _fcctrlownername, value, "fcctrlownername"); 
		} 
	}
	
	private string _fcctrlmgrname = Common.Default.ONBASE_DEFAULT_STRING;
	public string fcctrlmgrname { 
		get { return _fcctrlmgrname; }
		set
		{
			setFieldIfDifferent(ref _fcctrlmgrname, value, "fcctrlmgrname"); 
		} 
	}
	
	private long _fcsrcpersontitle;
	public long fcsrcpersontitle { 
		get { return _fcsrcpersontitle; }
		set
		{
			setFieldIfDifferent(ref _fcsrcpersontitle, value, "fcsrcpersontitle"); 
		} 
	}
	
	private long _fcctrlownertitle;
	public long fcctrlownertitle { 
		get { return _fcctrlownertitle; }
		set
		{
			setFieldIfDifferent(ref _fcctrlownertitle, value, "fcctrlownertitle"); 
		} 
	}
	
	private long _fcctrlmgrtitle;
	public long fcctrlmgrtitle { 
		get { return _fcctrlmgrtitle; }
		set
		{
			setFieldIfDifferent(ref _fcctrlmgrtitle, value, "fcctrlmgrtitle"); 
		} 
	}
	
	private long _fcregion;
	public long fcregion { 
		get { return _fcregion; }
		set
		{
			setFieldIfDifferent(ref _fcregion, value, "fcregion"); 
		} 
	}
	
	/// <summary>
	/// The budgeted times are kept as text in char(25) columns, not as numbers, so any arithmetic
	/// on them needs parsing first.
	/// </summary>
	private string _fcreviewtimebudgeted = Common.Default.ONBASE_DEFAULT_STRING;
	/// <summary>
	/// Because the column is text, a budget such as 2.5 is kept as the three-character string "2.5"
	/// within the 25 available.
	/// </summary>
	public string fcreviewtimebudgeted { 
		get { return _fcreviewtimebudgeted; }
		set
		{
			setFieldIfDifferent(ref _fcreviewtimebudgeted, value, "fcreviewtimebudgeted"); 
		} 
	}
	
	private string _fctesttimebudgeted = Common.Default.ONBASE_DEFAULT_STRING;
	public string fctesttimebudgeted { 
		get { return _fctesttimebudgeted; }
		set
		{
			setFieldIfDifferent(ref _fctesttimebudgeted, value, "fctesttimebudgeted"); 
		} 
	}
	
	private long _fcgroup;
	/// <summary>
	/// fcgroup is an Integer at position 50 and belongs to no index defined in initTableDef.
	/// </summary>
	public long fcgroup { 
		get { return _fcgroup; }
		set
		{
			setFieldIfDifferent(ref _fcgroup, value, "fcgroup"); 
		} 
	}
	
	private long _fcentity;
	/// <summary>
	/// fcentity is at position 51 and is not part of any index, unlike fcentitynum. Filtering on
	/// fcentity alone therefore gets no help from the two indexes defined here.
	/// </summary>
	public long fcentity { 
		get { return _fcentity; }
		set
		{
			setFieldIfDifferent(ref _fcentity, value, "fcentity"); 
		} 
	}
	
	private string _fcspreadsheetname = Common.Default.ONBASE_DEFAULT_STRING;
	public string fcspreadsheetname { 
		get { return _fcspreadsheetname; }
		set
		{
			setFieldIfDifferent(ref _fcspreadsheetname, value, "fcspreadsheetname"); 
		} 
	}
	
	/// <summary>
	/// fctemplatetype is the third key column of index fcmriskctrltemplate2.
	/// </summary>
	private long _fctemplatetype;
	public long fctemplatetype { 
		get { return _fctemplatetype; }
		set
		{
			setFieldIfDifferent(ref _fctemplatetype, value, "fctemplatetype"); 
		} 
	}
	
	private string _fcflextext1 = Common.Default.ONBASE_DEFAULT_STRING;
	/// <summary>
	/// The three flex text fields are Char width 50 at positions 54 to 56. This class gives them no
	/// meaning beyond storing the text assigned.
	/// </summary>
	public string fcflextext1 { 
		get { return _fcflextext1; }
		set
		{
			setFieldIfDifferent(ref _fcflextext1, value, "fcflextext1"); 
		} 
	}
	
	private string _fcflextext2 = Common.Default.ONBASE_DEFAULT_STRING;
	public string fcflextext2 { 
		get { return _fcflextext2; }
		set
		{
			setFieldIfDifferent(ref _fcflextext2, value, "fcflextext2"); 
		} 
	}
	
	private string _fcflextext3 = Common.Default.ONBASE_DEFAULT_STRING;
	public string fcflextext3 { 
		get { return _fcflextext3; }
		set
		{
			setFieldIfDifferent(ref _fcflextext3, value, "fcflextext3"); 
		} 
	}
	
	/// <summary>
	/// Date fields start from the shared default date rather than DateTime.MinValue, so an unset
	/// date is recognised by comparing against that default.
	/// </summary>
	private DateTime _fcflexdate1 = Common.Default.ONBASE_DEFAULT_DATETIME;
	public DateTime fcflexdate1 { 
		get { return _fcflexdate1; }
		set
		{
			setFieldIfDifferent(ref _fcflexdate1, value, "fcflexdate1"); 
		} 
	}
	
	private DateTime _fcflexdate2 = Common.Default.ONBASE_DEFAULT_DATETIME;
	/// <summary>
	/// The three flex dates at positions 57 to 59 are the only DataType.DateTime columns in the
	/// table. Each is a DateTimeColumn handle and a DateTime field.
	/// </summary>
	public DateTime fcflexdate2 { 
		get { return _fcflexdate2; }
		set
		{
			setFieldIfDifferent(ref _fcflexdate2, value, "fcflexdate2"); 
		} 
	}
	
	private DateTime _fcflexdate3 = Common.Default.ONBASE_DEFAULT_DATETIME;
	public DateTime fcflexdate3 { 
		get { return _fcflexdate3; }
		set
		{
			setFieldIfDifferent(ref _fcflexdate3, value, "fcflexdate3"); 
		} 
	}
	
	/// <summary>
	/// Despite the name, the flex numeric fields are strings stored in char(30) columns. Values
	/// must be formatted as text before they are assigned.
	/// </summary>
	private string _fcflexnumeric1 = Common.Default.ONBASE_DEFAULT_STRING;
	public string fcflexnumeric1 { 
		get { return _fcflexnumeric1; }
		set
		{
			setFieldIfDifferent(ref _fcflexnumeric1, value, "fcflexnumeric1"); 
		} 
	}
	
	private string _fcflexnumeric2 = Common.Default.ONBASE_DEFAULT_STRING;
	/// <summary>
	/// Each flex numeric column is 30 characters wide. A value whose text form is longer than 30
	/// characters does not fit the declared column.
	/// </summary>
	public string fcflexnumeric2 { 
		get { return _fcflexnumeric2; }
		set
		{
			setFieldIfDifferent(ref _fcflexnumeric2, value, "fcflexnumeric2"); 
		} 
	}
	
	private string _fcflexnumeric3 = Common.Default.ONBASE_DEFAULT_STRING;
	public string fcflexnumeric3 { 
		get { return _fcflexnumeric3; }
		set
		{
			setFieldIfDifferent(ref _fcflexnumeric3, value, "fcflexnumeric3"); 
		} 
	}
	
	private long _flags;
	/// <summary>
	/// flags is the last column, at position 63, and also the last entry in Columns.All and the
	/// last MapColumn call. A column appended after it leaves every index position unchanged.
	/// </summary>
	public long flags { 
		get { return _flags; }
		set
		{
			setFieldIfDifferent(ref _flags, value, "flags"); 
		} 
	}
	
	/// <summary>
	/// This is cached after the first read. The name is taken from the class itself, so renaming
	/// the class changes the table name this property reports.
	/// </summary>
	private static string _tableName;
    /// <summary>
    /// Reading this needs no instance, and it does not look at _tableDef. The value comes only from
    /// the type.
    /// </summary>
    public static string TableName
    {
        get 
        {
            // If two threads race here, both compute the same string, so the cache only ever holds
            // that one value.
            if (null == _tableName)
            {
                // Type.Name returns the simple name without the namespace, so the cached value is
                // "fcmriskctrltemplate" and not "FenteLor.fcmriskctrltemplate".
                _tableName = typeof(fcmriskctrltemplate).Name;
            }
            return _tableName;
        }
    }
    /// <summary>
    /// The public parameterless constructor lets the data layer create empty instances before the
    /// map action fills their fields.
    /// </summary>
    public fcmriskctrltemplate() {}
    /// <summary>
    /// This is built during static initialisation. The Columns class below reads _tableDef, so
    /// initTableDef must never touch Columns or ColumnNames, or it would see a null definition.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
	
	
	/// <summary>
	/// These are typed column handles bound to the shared table definition, one for each column.
	/// Each handle's column type (Integer, Char or DateTime) must match the DataType given in
	/// initTableDef.
	/// </summary>
	public static class Columns
    {
        /// <summary>
        /// The string passed to Create must match a ColumnDefinition name in initTableDef, or the
        /// handle cannot be bound to a real column.
        /// </summary>
        public static readonly IntegerColumn FCRISKCTRLNUM = DatabaseColumn.Create<IntegerColumn>("fcriskctrlnum", _tableDef);
        /// <summary>
        /// FCCONTROLID is the first of 17 CharColumn handles. Char widths are not repeated on the
        /// handles and exist only in the ColumnDefinition entries of initTableDef.
        /// </summary>
        public static readonly CharColumn FCCONTROLID = DatabaseColumn.Create<CharColumn>("fccontrolid", _tableDef);
        public static readonly IntegerColumn FCCYCLE = DatabaseColumn.Create<IntegerColumn>("fccycle", _tableDef);
        public static readonly IntegerColumn FCSUBPROCESS = DatabaseColumn.Create<IntegerColumn>("fcsubprocess", _tableDef);
        public static readonly IntegerColumn FCDESCNUM = DatabaseColumn.Create<IntegerColumn>("fcdescnum", _tableDef);
        public static readonly IntegerColumn FCTESTREASONNUM = DatabaseColumn.Create<IntegerColumn>("fctestreasonnum", _tableDef);
        public static readonly IntegerColumn FCASSERTIONS = DatabaseColumn.Create<IntegerColumn>("fcassertions", _tableDef);
        public static readonly IntegerColumn FCCATEGORIZATION = DatabaseColumn.Create<IntegerColumn>("fccategorization", _tableDef);
        public static readonly IntegerColumn FCTYPE = DatabaseColumn.Create<IntegerColumn>("fctype", _tableDef);
        public static readonly IntegerColumn FCCONTROLTYPE = DatabaseColumn.Create<IntegerColumn>("fccontroltype", _tableDef);
        public static readonly IntegerColumn FCRISK = DatabaseColumn.Create<IntegerColumn>("fcrisk", _tableDef);
        public static readonly IntegerColumn FCCTRLFREQUENCY = DatabaseColumn.Create<IntegerColumn>("fcctrlfrequency", _tableDef);
        public static readonly IntegerColumn TESTERUSERNUM = DatabaseColumn.Create<IntegerColumn>("testerusernum", _tableDef);
        public static readonly IntegerColumn REVIEWERUSERNUM = DatabaseColumn.Create<IntegerColumn>("reviewerusernum", _tableDef);
        public static readonly IntegerColumn REVIEWER2USERNUM = DatabaseColumn.Create<IntegerColumn>("reviewer2usernum", _tableDef);
        public static readonly IntegerColumn REVIEWER3USERNUM = DatabaseColumn.Create<IntegerColumn>("reviewer3usernum", _tableDef);
        public static readonly IntegerColumn REVIEWER4USERNUM = DatabaseColumn.Create<IntegerColumn>("reviewer4usernum", _tableDef);
        public static readonly IntegerColumn REVIEWER5USERNUM = DatabaseColumn.Create<IntegerColumn>("reviewer5usernum", _tableDef);
        public static readonly IntegerColumn FCPROCDESCNUM = DatabaseColumn.Create<IntegerColumn>("fcprocdescnum", _tableDef);
        /// <summary>
        /// STATUS, FCENTITYNUM and FCCOMPANYNUM are the 20th to 22nd handles, matching positions 19
        /// to 21 in columnDefs that the secondary index reads.
        /// </summary>
        public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
        public static readonly IntegerColumn FCENTITYNUM = DatabaseColumn.Create<IntegerColumn>("fcentitynum", _tableDef);
        public static readonly IntegerColumn FCCOMPANYNUM = DatabaseColumn.Create<IntegerColumn>("fccompanynum", _tableDef);
        public static readonly IntegerColumn FCDAYSTOCOMPLETE = DatabaseColumn.Create<IntegerColumn>("fcdaystocomplete", _tableDef);
        public static readonly IntegerColumn RETURNTOREVIEWER = DatabaseColumn.Create<IntegerColumn>("returntoreviewer", _tableDef);
        public static readonly IntegerColumn NUMADDREVIEWSREQ = DatabaseColumn.Create<IntegerColumn>("numaddreviewsreq", _tableDef);
        public static readonly IntegerColumn NUMADDREVIEWSDONE = DatabaseColumn.Create<IntegerColumn>("numaddreviewsdone", _tableDef);
        public static readonly IntegerColumn FCAPPCONTROL = DatabaseColumn.Create<IntegerColumn>("fcappcontrol", _tableDef);
        public static readonly CharColumn FCAPPCONTROLNAME = DatabaseColumn.Create<CharColumn>("fcappcontrolname", _tableDef);
        public static readonly IntegerColumn FCINHERENTRISK = DatabaseColumn.Create<IntegerColumn>("fcinherentrisk", _tableDef);
        public static readonly IntegerColumn FCCOSOCONTROL = DatabaseColumn.Create<IntegerColumn>("fccosocontrol", _tableDef);
        public static readonly CharColumn FCPROCEDUREREF = DatabaseColumn.Create<CharColumn>("fcprocedureref", _tableDef);
        public static readonly CharColumn FCCONTROLTRANS = DatabaseColumn.Create<CharColumn>("fccontroltrans", _tableDef);
        public static readonly IntegerColumn FCSOURCEDOCSNUM = DatabaseColumn.Create<IntegerColumn>("fcsourcedocsnum", _tableDef);
        public static readonly IntegerColumn FCFRAUDCONTROL = DatabaseColumn.Create<IntegerColumn>("fcfraudcontrol", _tableDef);
        public static readonly IntegerColumn FCCONTROLOBJ = DatabaseColumn.Create<IntegerColumn>("fccontrolobj", _tableDef);
        public static readonly IntegerColumn FCCONTROLOBJTYPE = DatabaseColumn.Create<IntegerColumn>("fccontrolobjtype", _tableDef);
        public static readonly IntegerColumn FCERPREPORT = DatabaseColumn.Create<IntegerColumn>("fcerpreport", _tableDef);
        public static readonly CharColumn FCERPREPORTNAME = DatabaseColumn.Create<CharColumn>("fcerpreportname", _tableDef);
        public static readonly IntegerColumn FCEAK = DatabaseColumn.Create<IntegerColumn>("fceak", _tableDef);
        public static readonly IntegerColumn FCSCOPE = DatabaseColumn.Create<IntegerColumn>("fcscope", _tableDef);
        public static readonly IntegerColumn FCSPREADSHEET = DatabaseColumn.Create<IntegerColumn>("fcspreadsheet", _tableDef);
        public static readonly CharColumn FCSRCPERSONNAME = DatabaseColumn.Create<CharColumn>("fcsrcpersonname", _tableDef);
        public static readonly CharColumn FCCTRLOWNERNAME = DatabaseColumn.Create<CharColumn>("fcctrlownername", _tableDef);
        public static readonly CharColumn FCCTRLMGRNAME = DatabaseColumn.Create<CharColumn>("fcctrlmgrname", _tableDef);
        public static readonly IntegerColumn FCSRCPERSONTITLE = DatabaseColumn.Create<IntegerColumn>("fcsrcpersontitle", _tableDef);
        public static readonly IntegerColumn FCCTRLOWNERTITLE = DatabaseColumn.Create<IntegerColumn>("fcctrlownertitle", _tableDef);
        public static readonly IntegerColumn FCCTRLMGRTITLE = DatabaseColumn.Create<IntegerColumn>("fcctrlmgrtitle", _tableDef);
        public static readonly IntegerColumn FCREGION = DatabaseColumn.Create<IntegerColumn>("fcregion", _tableDef);
        public static readonly CharColumn FCREVIEWTIMEBUDGETED = DatabaseColumn.Create<CharColumn>("fcreviewtimebudgeted", _tableDef);
        public static readonly CharColumn FCTESTTIMEBUDGETED = DatabaseColumn.Create<CharColumn>("fctesttimebudgeted", _tableDef);
        public static readonly IntegerColumn FCGROUP = DatabaseColumn.Create<IntegerColumn>("fcgroup", _tableDef);
        /// <summary>
        /// FCENTITY and FCENTITYNUM are distinct handles on distinct columns. A query built with
        /// the wrong one filters on a different value.
        /// </summary>
        public static readonly IntegerColumn FCENTITY = DatabaseColumn.Create<IntegerColumn>("fcentity", _tableDef);
        public static readonly CharColumn FCSPREADSHEETNAME = DatabaseColumn.Create<CharColumn>("fcspreadsheetname", _tableDef);
        public static readonly IntegerColumn FCTEMPLATETYPE = DatabaseColumn.Create<IntegerColumn>("fctemplatetype", _tableDef);
        public static readonly CharColumn FCFLEXTEXT1 = DatabaseColumn.Create<CharColumn>("fcflextext1", _tableDef);
        public static readonly CharColumn FCFLEXTEXT2 = DatabaseColumn.Create<CharColumn>("fcflextext2", _tableDef);
        public static readonly CharColumn FCFLEXTEXT3 = DatabaseColumn.Create<CharColumn>("fcflextext3", _tableDef);
        /// <summary>
        /// These three DateTimeColumn handles are the only ones of that kind. They match the three
        /// DataType.DateTime definitions.
        /// </summary>
        public static readonly DateTimeColumn FCFLEXDATE1 = DatabaseColumn.Create<DateTimeColumn>("fcflexdate1", _tableDef);
        public static readonly DateTimeColumn FCFLEXDATE2 = DatabaseColumn.Create<DateTimeColumn>("fcflexdate2", _tableDef);
        public static readonly DateTimeColumn FCFLEXDATE3 = DatabaseColumn.Create<DateTimeColumn>("fcflexdate3", _tableDef);
        public static readonly CharColumn FCFLEXNUMERIC1 = DatabaseColumn.Create<CharColumn>("fcflexnumeric1", _tableDef);
        public static readonly CharColumn FCFLEXNUMERIC2 = DatabaseColumn.Create<CharColumn>("fcflexnumeric2", _tableDef);
        public static readonly CharColumn FCFLEXNUMERIC3 = DatabaseColumn.Create<CharColumn>("fcflexnumeric3", _tableDef);
        /// <summary>
        /// Static readonly initializers run in textual order, so All must be declared after every
        /// handle it lists. A handle declared below All would still be null when the list is built.
        /// </summary>
        public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

        /// <summary>
        /// This list holds every column in definition order. A new column has to be added here as
        /// well, or code that selects All will silently leave it out.
        /// </summary>
        public static readonly AllColumns All = DatabaseColumn.Create(new List<DatabaseColumn>
		{
			FCRISKCTRLNUM, FCCONTROLID, FCCYCLE, FCSUBPROCESS, FCDESCNUM, FCTESTREASONNUM, FCASSERTIONS, FCCATEGORIZATION, FCTYPE, FCCONTROLTYPE, FCRISK, FCCTRLFREQUENCY, TESTERUSERNUM, REVIEWERUSERNUM, REVIEWER2USERNUM, REVIEWER3USERNUM, REVIEWER4USERNUM, REVIEWER5USERNUM, FCPROCDESCNUM, STATUS, FCENTITYNUM, FCCOMPANYNUM, FCDAYSTOCOMPLETE, RETURNTOREVIEWER, NUMADDREVIEWSREQ, NUMADDREVIEWSDONE, FCAPPCONTROL, FCAPPCONTROLNAME, FCINHERENTRISK, FCCOSOCONTROL, FCPROCEDUREREF, FCCONTROLTRANS, FCSOURCEDOCSNUM, FCFRAUDCONTROL, FCCONTROLOBJ, FCCONTROLOBJTYPE, FCERPREPORT, FCERPREPORTNAME, FCEAK, FCSCOPE, FCSPREADSHEET, FCSRCPERSONNAME, FCCTRLOWNERNAME, FCCTRLMGRNAME, FCSRCPERSONTITLE, FCCTRLOWNERTITLE, FCCTRLMGRTITLE, FCREGION, FCREVIEWTIMEBUDGETED, FCTESTTIMEBUDGETED, FCGROUP, FCENTITY, FCSPREADSHEETNAME, FCTEMPLATETYPE, FCFLEXTEXT1, FCFLEXTEXT2, FCFLEXTEXT3, FCFLEXDATE1, FCFLEXDATE2, FCFLEXDATE3, FCFLEXNUMERIC1, FCFLEXNUMERIC2, FCFLEXNUMERIC3, FLAGS
		});
	}
	
	/// <summary>
	/// These are plain string constants with the same values as Columns. Being const, they are
	/// compiled into callers, so changing one requires rebuilding the code that uses it.
	/// </summary>
	public static class ColumnNames
    {
        /// <summary>
        /// Being const, these names can appear in attribute arguments and switch case labels, where
        /// the readonly handles in Columns cannot.
        /// </summary>
        public const string FCRISKCTRLNUM = "fcriskctrlnum";
        public const string FCCONTROLID = "fccontrolid";
        public const string FCCYCLE = "fccycle";
        public const string FCSUBPROCESS = "fcsubprocess";
        public const string FCDESCNUM = "fcdescnum";
        public const string FCTESTREASONNUM = "fctestreasonnum";
        public const string FCASSERTIONS = "fcassertions";
        public const string FCCATEGORIZATION = "fccategorization";
        public const string FCTYPE = "fctype";
        public const string FCCONTROLTYPE = "fccontroltype";
        public const string FCRISK = "fcrisk";
        public const string FCCTRLFREQUENCY = "fcctrlfrequency";
        public const string TESTERUSERNUM = "testerusernum";
        public const string REVIEWERUSERNUM = "reviewerusernum";
        public const string REVIEWER2USERNUM = "reviewer2usernum";
        public const string REVIEWER3USERNUM = "reviewer3usernum";
        public const string REVIEWER4USERNUM = "reviewer4usernum";
        public const string REVIEWER5USERNUM = "reviewer5usernum";
        public const string FCPROCDESCNUM = "fcprocdescnum";
        public const string STATUS = "status";
        public const string FCENTITYNUM = "fcentitynum";
        public const string FCCOMPANYNUM = "fccompanynum";
        public const string FCDAYSTOCOMPLETE = "fcdaystocomplete";
        public const string RETURNTOREVIEWER = "returntoreviewer";
        public const string NUMADDREVIEWSREQ = "numaddreviewsreq";
        public const string NUMADDREVIEWSDONE = "numaddreviewsdone";
        public const string FCAPPCONTROL = "fcappcontrol";
        public const string FCAPPCONTROLNAME = "fcappcontrolname";
        public const string FCINHERENTRISK = "fcinherentrisk";
        public const string FCCOSOCONTROL = "fccosocontrol";
        public const string FCPROCEDUREREF = "fcprocedureref";
        public const string FCCONTROLTRANS = "fccontroltrans";
        public const string FCSOURCEDOCSNUM = "fcsourcedocsnum";
        public const string FCFRAUDCONTROL = "fcfraudcontrol";
        public const string FCCONTROLOBJ = "fccontrolobj";
        public const string FCCONTROLOBJTYPE = "fccontrolobjtype";
        public const string FCERPREPORT = "fcerpreport";
        public const string FCERPREPORTNAME = "fcerpreportname";
        public const string FCEAK = "fceak";
        public const string FCSCOPE = "fcscope";
        public const string FCSPREADSHEET = "fcspreadsheet";
        public const string FCSRCPERSONNAME = "fcsrcpersonname";
        public const string FCCTRLOWNERNAME = "fcctrlownername";
        public const string FCCTRLMGRNAME = "fcctrlmgrname";
        public const string FCSRCPERSONTITLE = "fcsrcpersontitle";
        public const string FCCTRLOWNERTITLE = "fcctrlownertitle";
        public const string FCCTRLMGRTITLE = "fcctrlmgrtitle";
        public const string FCREGION = "fcregion";
        public const string FCREVIEWTIMEBUDGETED = "fcreviewtimebudgeted";
        public const string FCTESTTIMEBUDGETED = "fctesttimebudgeted";
        public const string FCGROUP = "fcgroup";
        public const string FCENTITY = "fcentity";
        public const string FCSPREADSHEETNAME = "fcspreadsheetname";
        public const string FCTEMPLATETYPE = "fctemplatetype";
        public const string FCFLEXTEXT1 = "fcflextext1";
        public const string FCFLEXTEXT2 = "fcflextext2";
        public const string FCFLEXTEXT3 = "fcflextext3";
        public const string FCFLEXDATE1 = "fcflexdate1";
        public const string FCFLEXDATE2 = "fcflexdate2";
        public const string FCFLEXDATE3 = "fcflexdate3";
        public const string FCFLEXNUMERIC1 = "fcflexnumeric1";
        public const string FCFLEXNUMERIC2 = "fcflexnumeric2";
        public const string FCFLEXNUMERIC3 = "fcflexnumeric3";
        /// <summary>
        /// The order of these constants has no effect at run time; it only mirrors the column order
        /// of the definition.
        /// </summary>
        public const string FLAGS = "flags";
	}
	
	/// <summary>
	/// This registers how each backing field is read from and written to its column. The fields are
	/// passed by ref so the mapper can fill them directly, without going through the setters.
	/// </summary>
	protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
        // The lambda captures this, so each instance's registered action reaches that instance's
        // own backing fields and no other object's.
        builder.SetMapAction((IDataObjectMapper objectMapper) =>
        {
            // The mapping order follows the column order of the definition. Every field listed in
            // initTableDef needs a line here, or that column is never loaded into the object or
            // saved from it.
            objectMapper.MapColumn(ref this._fcriskctrlnum, Columns.FCRISKCTRLNUM);
            // MapColumn receives a handle rather than a name string, so the column used is
            // whichever one that handle was created for in the Columns class.
            objectMapper.MapColumn(ref this._fccontrolid, Columns.FCCONTROLID);
            objectMapper.MapColumn(ref this._fccycle, Columns.FCCYCLE);
            objectMapper.MapColumn(ref this._fcsubprocess, Columns.FCSUBPROCESS);
            objectMapper.MapColumn(ref this._fcdescnum, Columns.FCDESCNUM);
            objectMapper.MapColumn(ref this._fctestreasonnum, Columns.FCTESTREASONNUM);
            objectMapper.MapColumn(ref this._fcassertions, Columns.FCASSERTIONS);
            objectMapper.MapColumn(ref this._fccategorization, Columns.FCCATEGORIZATION);
            objectMapper.MapColumn(ref this._fctype, Columns.FCTYPE);
            objectMapper.MapColumn(ref this._fccontroltype, Columns.FCCONTROLTYPE);
            objectMapper.MapColumn(ref this._fcrisk, Columns.FCRISK);
            objectMapper.MapColumn(ref this._fcctrlfrequency, Columns.FCCTRLFREQUENCY);
            objectMapper.MapColumn(ref this._testerusernum, Columns.TESTERUSERNUM);
            objectMapper.MapColumn(ref this._reviewerusernum, Columns.REVIEWERUSERNUM);
            objectMapper.MapColumn(ref this._reviewer2usernum, Columns.REVIEWER2USERNUM);
            objectMapper.MapColumn(ref this._reviewer3usernum, Columns.REVIEWER3USERNUM);
            objectMapper.MapColumn(ref this._reviewer4usernum, Columns.REVIEWER4USERNUM);
            objectMapper.MapColumn(ref this._reviewer5usernum, Columns.REVIEWER5USERNUM);
            objectMapper.MapColumn(ref this._fcprocdescnum, Columns.FCPROCDESCNUM);
            objectMapper.MapColumn(ref this._status, Columns.STATUS);
            objectMapper.MapColumn(ref this._fcentitynum, Columns.FCENTITYNUM);
            objectMapper.MapColumn(ref this._fccompanynum, Columns.FCCOMPANYNUM);
            objectMapper.MapColumn(ref this._fcdaystocomplete, Columns.FCDAYSTOCOMPLETE);
            objectMapper.MapColumn(ref this._returntoreviewer, Columns.RETURNTOREVIEWER);
            objectMapper.MapColumn(ref this._numaddreviewsreq, Columns.NUMADDREVIEWSREQ);
            objectMapper.MapColumn(ref this._numaddreviewsdone, Columns.NUMADDREVIEWSDONE);
            objectMapper.MapColumn(ref this._fcappcontrol, Columns.FCAPPCONTROL);
            // This maps a string field to a char column, and the next lines continue the same
            // one-to-one pairing of fields and columns.
            objectMapper.MapColumn(ref this._fcappcontrolname, Columns.FCAPPCONTROLNAME);
            objectMapper.MapColumn(ref this._fcinherentrisk, Columns.FCINHERENTRISK);
            objectMapper.MapColumn(ref this._fccosocontrol, Columns.FCCOSOCONTROL);
            objectMapper.MapColumn(ref this._fcprocedureref, Columns.FCPROCEDUREREF);
            objectMapper.MapColumn(ref this._fccontroltrans, Columns.FCCONTROLTRANS);
            objectMapper.MapColumn(ref this._fcsourcedocsnum, Columns.FCSOURCEDOCSNUM);
            objectMapper.MapColumn(ref this._fcfraudcontrol, Columns.FCFRAUDCONTROL);
            objectMapper.MapColumn(ref this._fccontrolobj, Columns.FCCONTROLOBJ);
            objectMapper.MapColumn(ref this._fccontrolobjtype, Columns.FCCONTROLOBJTYPE);
            objectMapper.MapColumn(ref this._fcerpreport, Columns.FCERPREPORT);
            objectMapper.MapColumn(ref this._fcerpreportname, Columns.FCERPREPORTNAME);
            objectMapper.MapColumn(ref this._fceak, Columns.FCEAK);
            objectMapper.MapColumn(ref this._fcscope, Columns.FCSCOPE);
            objectMapper.MapColumn(ref this._fcspreadsheet, Columns.FCSPREADSHEET);
            objectMapper.MapColumn(ref this._fcsrcpersonname, Columns.FCSRCPERSONNAME);
            objectMapper.MapColumn(ref this._fcctrlownername, Columns.FCCTRLOWNERNAME);
            objectMapper.MapColumn(ref this._fcctrlmgrname, Columns.FCCTRLMGRNAME);
            objectMapper.MapColumn(ref this._fcsrcpersontitle, Columns.FCSRCPERSONTITLE);
            objectMapper.MapColumn(ref this._fcctrlownertitle, Columns.FCCTRLOWNERTITLE);
            objectMapper.MapColumn(ref this._fcctrlmgrtitle, Columns.FCCTRLMGRTITLE);
            objectMapper.MapColumn(ref this._fcregion, Columns.FCREGION);
            // The two budgeted time fields map as strings. Whatever text the column returns,
            // including any padding a fixed-width char column may carry, arrives in the field
            // unparsed.
            objectMapper.MapColumn(ref this._fcreviewtimebudgeted, Columns.FCREVIEWTIMEBUDGETED);
            objectMapper.MapColumn(ref this._fctesttimebudgeted, Columns.FCTESTTIMEBUDGETED);
            objectMapper.MapColumn(ref this._fcgroup, Columns.FCGROUP);
            // _fcentity maps to position 51, while _fcentitynum was mapped earlier to position 20.
            // Swapping the two handles would load each value into the other's field.
            objectMapper.MapColumn(ref this._fcentity, Columns.FCENTITY);
            objectMapper.MapColumn(ref this._fcspreadsheetname, Columns.FCSPREADSHEETNAME);
            // _fctemplatetype maps the column at position 53, the third key column of the
            // secondary index.
            objectMapper.MapColumn(ref this._fctemplatetype, Columns.FCTEMPLATETYPE);
            objectMapper.MapColumn(ref this._fcflextext1, Columns.FCFLEXTEXT1);
            objectMapper.MapColumn(ref this._fcflextext2, Columns.FCFLEXTEXT2);
            objectMapper.MapColumn(ref this._fcflextext3, Columns.FCFLEXTEXT3);
            // DateTime fields map to DateTime columns. Their shared default date is what appears
            // when the mapper has not filled them.
            objectMapper.MapColumn(ref this._fcflexdate1, Columns.FCFLEXDATE1);
            objectMapper.MapColumn(ref this._fcflexdate2, Columns.FCFLEXDATE2);
            objectMapper.MapColumn(ref this._fcflexdate3, Columns.FCFLEXDATE3);
            // The flex numeric fields map as text to Char columns. A value such as 12.50 comes
            // back as the exact string that was stored, with no numeric normalisation in this
            // class.
            objectMapper.MapColumn(ref this._fcflexnumeric1, Columns.FCFLEXNUMERIC1);
            objectMapper.MapColumn(ref this._fcflexnumeric2, Columns.FCFLEXNUMERIC2);
            objectMapper.MapColumn(ref this._fcflexnumeric3, Columns.FCFLEXNUMERIC3);
            // A column appended to initTableDef also needs its MapColumn line here, placed after
            // this one so that the mapping order keeps matching the definition order.
            objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
        });
    }
    
    /// <summary>
    /// This assigns the primary key from the legacy key generator, but only when the key is still
    /// 0. A record that already has a key, whether loaded or set explicitly, keeps it, so calling
    /// this more than once does not consume extra keys.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
	{
		// The test is exact equality with 0, so a negative key such as -3 is kept as it is and
		// never replaced. dataSourceName is used only when a key is generated; when the key is
		// nonzero, the argument is ignored.
		if(fcriskctrlnum == 0)
		{
			// The generated value comes from the counter named LegacyKeys.FCRiskCtrlNum for the
			// given data source. Records that draw on the same counter therefore share one
			// sequence.
			// This goes through the property setter rather than the field, so the change is
			// recorded like any other assignment.
			this.fcriskctrlnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.FCRiskCtrlNum);
		}
	}
	
	/// <summary>
	/// Returning false tells the base class to use the standard path, which is the SetMaxnumKey
	/// override above.
	/// </summary>
	public override bool UseNonStandardKeyGeneration => false;
	
	/// <summary>
	/// This builds the schema: column definitions, then indexes, then the table. The indexes refer
	/// to columns by array position, so the order of columnDefs is significant.
	/// </summary>
	internal static TableDefinition initTableDef()
	{
		// The array holds 64 entries at positions 0 to 63, in the same order as Columns.All and
		// the map action. Integer and DateTime entries take no width, while each Char entry's
		// third argument is its width, from 25 to 100 in this table. No entry sets IsIdentity to
		// true, so the key column gets its value from SetMaxnumKey.
		var columnDefs = new ColumnDefinition[]
		{
			new ColumnDefinition("fcriskctrlnum", DataType.Integer)
			{
				// Property names the private backing field, not the public property. Renaming a
				// field without updating this string breaks the link between field and column.
				Property = "_fcriskctrlnum",
				IsPrimary = true,
				IsIdentity = false,
				MaxNumKey = 796,
			},
			new ColumnDefinition("fccontrolid", DataType.Char, 50)
			{
				Property = "_fccontrolid",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},
			new ColumnDefinition("fccycle", DataType.Integer)
			{
				Property = "_fccycle",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},
			new ColumnDefinition("fcsubprocess", DataType.Integer)
			{
				Property = "_fcsubprocess",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},
			new ColumnDefinition("fcdescnum", DataType.Integer)
			{
				Property = "_fcdescnum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},
			new ColumnDefinition("fctestreasonnum", DataType.Integer)
			{
				Property = "_fctestreasonnum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},
			new ColumnDefinition("fcassertions", DataType.Integer)
			{
				Property = "_fcassertions",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},
			new ColumnDefinition("fccategorization", DataType.Integer)
			{
				Property = "_fccategorization",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},
			new ColumnDefinition("fctype", DataType.Integer)
			{
				Property = "_fctype",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},
			new ColumnDefinition("fccontroltype", DataType.Integer)
			{
				Property = "_fccontroltype",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},
			new ColumnDefinition("fcrisk", DataType.Integer)
			{
				Property = "_fcrisk",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},
			new ColumnDefinition("fcctrlfrequency", DataType.Integer)
			{
				Property = "_fcctrlfrequency",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},
			new ColumnDefinition("testerusernum", DataType.Integer)
			{
				Property = "_testerusernum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},
			new ColumnDefinition("reviewerusernum", DataType.Integer)
			{
				Property = "_reviewerusernum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},
			new ColumnDefinition("reviewer2usernum", DataType.Integer)
			{
				Property = "_reviewer2usernum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},
			new ColumnDefinition("reviewer3usernum", DataType.Integer)
			{
				Property = "_reviewer3usernum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},
			new ColumnDefinition("reviewer4usernum", DataType.Integer)
			{
				Property = "_reviewer4usernum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},
			new ColumnDefinition("reviewer5usernum", DataType.Integer)
			{
				Property = "_reviewer5usernum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},
			new ColumnDefinition("fcprocdescnum", DataType.Integer)
			{
				Property = "_fcprocdescnum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},
			new ColumnDefinition("status", DataType.Integer)
			{
				Property = "_status",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},
			new ColumnDefinition("fcentitynum", DataType.Integer)
			{
				Property = "_fcentitynum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},
			new ColumnDefinition("fccompanynum", DataType.Integer)
			{
				Property = "_fccompanynum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},
			new ColumnDefinition("fcdaystocomplete", DataType.Integer)
			{
				Property = "_fcdaystocomplete",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},
			new ColumnDefinition("returntoreviewer", DataType.Integer)
			{
				Property = "_returntoreviewer",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},
			new ColumnDefinition("numaddreviewsreq", DataType.Integer)
			{
				Property = "_numaddreviewsreq",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},
			new ColumnDefinition("numaddreviewsdone", DataType.Integer)
			{
				Property = "_numaddreviewsdone",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},
			new ColumnDefinition("fcappcontrol", DataType.Integer)
			{
				Property = "_fcappcontrol",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},
			new ColumnDefinition("fcappcontrolname", DataType.Char, 50)
			{
				Property = "_fcappcontrolname",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},
			new ColumnDefinition("fcinherentrisk", DataType.Integer)
			{
				Property = "_fcinherentrisk",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},
			new ColumnDefinition("fccosocontrol", DataType.Integer)
			{
				Property = "_fccosocontrol",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},
			new ColumnDefinition("fcprocedureref", DataType.Char, 100)
			{
				Property = "_fcprocedureref",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},
			new ColumnDefinition("fccontroltrans", DataType.Char, 100)
			{
				Property = "_fccontroltrans",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},
			new ColumnDefinition("fcsourcedocsnum", DataType.Integer)
			{
				Property = "_fcsourcedocsnum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},
			new ColumnDefinition("fcfraudcontrol", DataType.Integer)
			{
				Property = "_fcfraudcontrol",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},
			new ColumnDefinition("fccontrolobj", DataType.Integer)
			{
				Property = "_fccontrolobj",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},
			new ColumnDefinition("fccontrolobjtype", DataType.Integer)
			{
				Property = "_fccontrolobjtype",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},
			new ColumnDefinition("fcerpreport", DataType.Integer)
			{
				Property = "_fcerpreport",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},
			new ColumnDefinition("fcerpreportname", DataType.Char, 50)
			{
				Property = "_fcerpreportname",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},
			new ColumnDefinition("fceak", DataType.Integer)
			{
				Property = "_fceak",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},
			new ColumnDefinition("fcscope", DataType.Integer)
			{
				Property = "_fcscope",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},
			new ColumnDefinition("fcspreadsheet", DataType.Integer)
			{
				Property = "_fcspreadsheet",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},
			new ColumnDefinition("fcsrcpersonname", DataType.Char, 40)
			{
				Property = "_fcsrcpersonname",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},
			new ColumnDefinition("fcctrlownername", DataType.Char, 40)
			{
				Property = "_fcctrlownername",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},
			new ColumnDefinition("fcctrlmgrname", DataType.Char, 40)
			{
				Property = "_fcctrlmgrname",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},
			new ColumnDefinition("fcsrcpersontitle", DataType.Integer)
			{
				Property = "_fcsrcpersontitle",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},
			new ColumnDefinition("fcctrlownertitle", DataType.Integer)
			{
				Property = "_fcctrlownertitle",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},
			new ColumnDefinition("fcctrlmgrtitle", DataType.Integer)
			{
				Property = "_fcctrlmgrtitle",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},
			new ColumnDefinition("fcregion", DataType.Integer)
			{
				Property = "_fcregion",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},
			new ColumnDefinition("fcreviewtimebudgeted", DataType.Char, 25)
			{
				Property = "_fcreviewtimebudgeted",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},
			new ColumnDefinition("fctesttimebudgeted", DataType.Char, 25)
			{
				Property = "_fctesttimebudgeted",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},
			new ColumnDefinition("fcgroup", DataType.Integer)
			{
				Property = "_fcgroup",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},
			new ColumnDefinition("fcentity", DataType.Integer)
			{
				Property = "_fcentity",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},
			new ColumnDefinition("fcspreadsheetname", DataType.Char, 50)
			{
				Property = "_fcspreadsheetname",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},
			new ColumnDefinition("fctemplatetype", DataType.Integer)
			{
				Property = "_fctemplatetype",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},
			new ColumnDefinition("fcflextext1", DataType.Char, 50)
			{
				Property = "_fcflextext1",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},
			new ColumnDefinition("fcflextext2", DataType.Char, 50)
			{
				Property = "_fcflextext2",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},
			new ColumnDefinition("fcflextext3", DataType.Char, 50)
			{
				Property = "_fcflextext3",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},
			new ColumnDefinition("fcflexdate1", DataType.DateTime)
			{
				Property = "_fcflexdate1",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},
			new ColumnDefinition("fcflexdate2", DataType.DateTime)
			{
				Property = "_fcflexdate2",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},
			new ColumnDefinition("fcflexdate3", DataType.DateTime)
			{
				Property = "_fcflexdate3",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},
			new ColumnDefinition("fcflexnumeric1", DataType.Char, 30)
			{
				Property = "_fcflexnumeric1",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},
			new ColumnDefinition("fcflexnumeric2", DataType.Char, 30)
			{
				Property = "_fcflexnumeric2",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},
			new ColumnDefinition("fcflexnumeric3", DataType.Char, 30)
			{
				Property = "_fcflexnumeric3",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},
			new ColumnDefinition("flags", DataType.Integer)
			{
				Property = "_flags",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},
		};
		// This is the unique index on columnDefs[0], which is fcriskctrlnum. It is the only column
		// marked IsPrimary, and the only one with a nonzero MaxNumKey.
		var pk = new IndexDefinition("fcmriskctrltemplate1", new ColumnDefinition[] {columnDefs[0]}, DbSpace.Data)
		{
			// Uniqueness rejects a second row with the same fcriskctrlnum, such as one saved with
			// a key left at a value already used.
			IsUnique = true,
		}; 
		// The positions 20, 19, 53 and 21 are fcentitynum, status, fctemplatetype and
		// fccompanynum, in that key order. Inserting or removing a column definition before any of
		// them shifts the positions, and the index then silently covers the wrong columns.
		var idxFcmriskctrltemplate2 = new IndexDefinition("fcmriskctrltemplate2", new ColumnDefinition[] {columnDefs[20], columnDefs[19], columnDefs[53], columnDefs[21]}, DbSpace.Data); 
		// The primary index is listed first, followed by the secondary index.
		var indexes = new IndexDefinition[]
		{
			pk, idxFcmriskctrltemplate2
		};
		// The table name here must equal the class name, because TableName derives from the type.
		// The type argument ties the definition back to this class.
		// The same definition instance is returned to every caller through the static field.
		return new TableDefinition("fcmriskctrltemplate", columnDefs, indexes, DbSpace.Data, typeof(fcmriskctrltemplate), "dranerel");
	}	

}

}
