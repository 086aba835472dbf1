/*
 * Maps one row of the fcmtestinstance table onto an object that holds one long, string or DateTime
 * field per column, 52 columns in all. initTableDef builds the column and index layout once into
 * the static _tableDef. The nested Columns class creates a typed column object for each name from
 * that definition, and ColumnNames holds the same names as constants. InitializeColumns ties each
 * backing field to its column object through the builder's mapper, and each property setter hands
 * its field, the new value and the column name to setFieldIfDifferent. SetMaxnumKey fills the
 * fctinum key from the key generator, but only while that key is still 0.
 */
namespace FenteLor
{
	using Meldanix.Data;

	/// <summary>
	/// Instances can be serialized, and the column definition shared by all instances is held in a
	/// static field.
	/// </summary>
	[global::System.SerializableAttribute()]
	public sealed class fcmtestinstance : Meldanix.Data.DataObject
	{
		/// <summary>
		/// Gets the defined table for the <see cref="fcmtestinstance"/> data object.
		/// </summary>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			// Returns the single static definition built once by initTableDef, shared by every
			// instance.
			return _tableDef;
		}

		/// <summary>
		/// Holds the primary key. It stays 0 until SetMaxnumKey assigns a key, and SetMaxnumKey
		/// treats 0 as "no key yet".
		/// </summary>
		private long _fctinum;
		/// <summary>
		/// Like every long field in this class, it starts at 0 and backs a Fixed4 column. fctpnum
		/// sits at position 1 of the column array, directly after the primary key, and the other
		/// index-relative positions are counted from there.
		/// </summary>
		private long _fctpnum;
		/// <summary>
		/// String and date fields start at the shared defaults rather than null or
		/// DateTime.MinValue, so a fresh record carries those defaults into any column it never
		/// sets.
		/// </summary>
		private string _fccontrolid = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Backs a Char column of length 100 at position 3. Like the other string fields, it reads
		/// back the shared default until a setter or the mapper changes it.
		/// </summary>
		private string _fccategory = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Backs a Char column of length 100 at position 4, the last of the three leading text
		/// columns before the run of Fixed4 columns that starts with fcdescnum.
		/// </summary>
		private string _fcprocess = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// This field starts a run of seven long fields, positions 5 to 11 in the column array.
		/// Each is a Fixed4 column with IsPrimary false, so nothing in this class assigns them
		/// except their setters and the mapper.
		/// </summary>
		private long _fcdescnum;
		private long _fctestreasonnum;
		private long _fcassertions;
		private long _fccategorization;
		private long _fctype;
		private long _fccontroltype;
		private long _fcfrequency;
		/// <summary>
		/// Backs a Char column of only 20 characters. A 20-character value fits the definition
		/// exactly, while a 21-character value is one over it.
		/// </summary>
		private string _fcsamplesize = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Backs a Char column of length 255 at position 13, the widest text column in the table
		/// definition.
		/// </summary>
		private string _fcsamplecrit = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Backs a Char column of length 100 at position 14.
		/// </summary>
		private string _fcsamplemeth = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// This field and _fcriskscale are separate Fixed4 columns at positions 15 and 16. No code
		/// here relates one to the other, so each is set and stored on its own.
		/// </summary>
		private long _fcrisk;
		private long _fcriskscale;
		/// <summary>
		/// The value is kept as text in a 20-character Char column, not as a number, so a value
		/// such as "12.5" is stored as those four characters and is never parsed by this class.
		/// </summary>
		private string _fcsamplepercent = Common.Default.ONBASE_DEFAULT_STRING;
		private long _fcsampletype;
		/// <summary>
		/// Backs a Char column of length 50 at position 19, the same width as fccontrolid.
		/// </summary>
		private string _fcimpactonfin = Common.Default.ONBASE_DEFAULT_STRING;
		private long _fccomplexity;
		private long _fcctrlfrequency;
		/// <summary>
		/// A second percentage-like value kept as text, in a 20-character Char column at position
		/// 22, so it is never parsed into a number here.
		/// </summary>
		private string _fcctrltestpct = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Backs a 20-character Char column at position 23, next to the 20-character percentage
		/// column before it.
		/// </summary>
		private string _fcctrltestsize = Common.Default.ONBASE_DEFAULT_STRING;
		private long _fcctrltesttype;
		/// <summary>
		/// Backs a Char column of length 100 at position 25. It is the last text column in the
		/// table definition, and every column after it is Fixed4 or DateTime.
		/// </summary>
		private string _fcctrltestmeth = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Six user-number fields follow, one for the tester and five for reviewers, at positions
		/// 26 to 31. Each is a separate Fixed4 column with its own property and mapper call, and
		/// none is derived from another.
		/// </summary>
		private long _testerusernum;
		private long _reviewerusernum;
		private long _reviewer2usernum;
		private long _reviewer3usernum;
		private long _reviewer4usernum;
		private long _reviewer5usernum;
		/// <summary>
		/// Backs the Fixed4 column at position 32, placed between the reviewer numbers and status.
		/// </summary>
		private long _fcprocdescnum;
		/// <summary>
		/// Held as a plain long with no enumeration or range check in this class, so the setter
		/// accepts any long value.
		/// </summary>
		private long _status;
		/// <summary>
		/// _fcentitynum and _fccompanynum are separate Fixed4 columns at positions 34 and 35, each
		/// set only through its own property or the mapper.
		/// </summary>
		private long _fcentitynum;
		private long _fccompanynum;
		/// <summary>
		/// Backs the Fixed4 column at position 36, the column just before the first DateTime
		/// column.
		/// </summary>
		private long _fcevidencetype;
		/// <summary>
		/// Starts at the shared default date, not DateTime.MinValue, so an unset completion date
		/// keeps the same value as other records' unset dates.
		/// </summary>
		private global::System.DateTime _fccompleteddate = Common.Default.ONBASE_DEFAULT_DATETIME;
		/// <summary>
		/// A run of three long fields at positions 38 to 40 follows the completion date. Each has
		/// its own Fixed4 column.
		/// </summary>
		private long _fctestresultsnum;
		private long _fcexceptionsnum;
		private long _fccommentsnum;
		/// <summary>
		/// Backs the Fixed4 column at position 41. It is the column just before the one the second
		/// index is built on, so inserting a column definition here would shift that index.
		/// </summary>
		private long _fcmonth;
		/// <summary>
		/// Backs the Fixed4 column at position 42. That position is the one the second index,
		/// fcmtestinstance2, reads, which makes fcyear the only non-key column named in an index.
		/// </summary>
		private long _fcyear;
		/// <summary>
		/// The second of the two DateTime fields, at position 43. It starts at the same shared
		/// default date as _fccompleteddate.
		/// </summary>
		private global::System.DateTime _fcduedate = Common.Default.ONBASE_DEFAULT_DATETIME;
		/// <summary>
		/// Backs the Fixed4 column at position 44 and holds a single long, so this class gives each
		/// row at most one value in this column.
		/// </summary>
		private long _fcparenttestnum;
		/// <summary>
		/// A single long for the flags column. This class defines no bit meanings for it, and the
		/// setter stores whatever long it is given.
		/// </summary>
		private long _flags;
		/// <summary>
		/// Held as a long like the other Fixed4 columns, not as a bool, so any long value can be
		/// stored.
		/// </summary>
		private long _returntoreviewer;
		/// <summary>
		/// _numaddreviewsreq and _numaddreviewsdone are independent columns at positions 47 and 48.
		/// No code in this class compares them or keeps one in step with the other.
		/// </summary>
		private long _numaddreviewsreq;
		private long _numaddreviewsdone;
		/// <summary>
		/// _fcexception and _fcexceptionflaggedby are separate Fixed4 columns at positions 49 and
		/// 50, and each is set independently.
		/// </summary>
		private long _fcexception;
		private long _fcexceptionflaggedby;
		/// <summary>
		/// The last of the 52 backing fields, at position 51. It is also the last entry in
		/// Columns.All and the last mapper call, so a new column added after it must be appended in
		/// each of those lists.
		/// </summary>
		private long _fcsecureentry;

		/// <summary>
		/// The primary key. It is column 0 of the table definition and the only column in the
		/// unique index fcmtestinstance1, and SetMaxnumKey both tests and assigns the key through
		/// this property.
		/// </summary>
		public long fctinum
		{
			// SetMaxnumKey reads this getter to decide whether to draw a key, so while it returns
			// 0 the next SetMaxnumKey call requests a new key.
			get
			{
				// The field is also passed by ref to the object mapper, so the value returned here
				// may have been written by the mapper rather than by this setter.
				return _fctinum;
			}
			// A caller may set the key directly. Any nonzero value makes SetMaxnumKey leave it
			// alone: setting 17 and then calling SetMaxnumKey keeps 17.
			set
			{
				// The name passed to setFieldIfDifferent is a literal. It must be kept equal to
				// the column name when a column is renamed, since the compiler does not check it.
				setFieldIfDifferent<long>(ref _fctinum, value, "fctinum");
			}
		}

		/// <summary>
		/// SetMaxnumKey only ever assigns fctinum, so this value comes only from this setter or
		/// from the mapper.
		/// </summary>
		public long fctpnum
		{
			get
			{
				return _fctpnum;
			}
			// Passes the field by ref, so setFieldIfDifferent works on the stored field itself and
			// not on a copy.
			set
			{
				setFieldIfDifferent<long>(ref _fctpnum, value, "fctpnum");
			}
		}

		/// <summary>
		/// Backs a Char column of length 50. Until it is set or loaded, it returns the shared
		/// default string rather than null.
		/// </summary>
		public string fccontrolid
		{
			get
			{
				return _fccontrolid;
			}
			// Strings are passed to setFieldIfDifferent unchanged. Nothing here trims, pads or
			// cuts them to the column's 50 characters.
			set
			{
				setFieldIfDifferent<string>(ref _fccontrolid, value, "fccontrolid");
			}
		}

		/// <summary>
		/// Backs a Char column of length 100. The getter returns the shared default until a value
		/// is assigned.
		/// </summary>
		public string fccategory
		{
			get
			{
				return _fccategory;
			}
			set
			{
				setFieldIfDifferent<string>(ref _fccategory, value, "fccategory");
			}
		}

		/// <summary>
		/// Backs a Char column of length 100 at position 4, the same width as fccategory.
		/// </summary>
		public string fcprocess
		{
			get
			{
				return _fcprocess;
			}
			set
			{
				setFieldIfDifferent<string>(ref _fcprocess, value, "fcprocess");
			}
		}

		/// <summary>
		/// First of the Fixed4 columns after the three leading text columns. A new record reads 0
		/// here until it is set.
		/// </summary>
		public long fcdescnum
		{
			get
			{
				return _fcdescnum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _fcdescnum, value, "fcdescnum");
			}
		}

		/// <summary>
		/// Backed by a long that starts at 0. The setter applies no range or lookup check of its
		/// own.
		/// </summary>
		public long fctestreasonnum
		{
			get
			{
				return _fctestreasonnum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _fctestreasonnum, value, "fctestreasonnum");
			}
		}

		/// <summary>
		/// Stored as a single long per row. This class does not split the value or interpret it.
		/// </summary>
		public long fcassertions
		{
			get
			{
				return _fcassertions;
			}
			set
			{
				setFieldIfDifferent<long>(ref _fcassertions, value, "fcassertions");
			}
		}

		public long fccategorization
		{
			get
			{
				return _fccategorization;
			}
			set
			{
				setFieldIfDifferent<long>(ref _fccategorization, value, "fccategorization");
			}
		}

		/// <summary>
		/// A Fixed4 column at position 9, kept as a long like the others.
		/// </summary>
		public long fctype
		{
			get
			{
				return _fctype;
			}
			set
			{
				setFieldIfDifferent<long>(ref _fctype, value, "fctype");
			}
		}

		public long fccontroltype
		{
			get
			{
				return _fccontroltype;
			}
			set
			{
				setFieldIfDifferent<long>(ref _fccontroltype, value, "fccontroltype");
			}
		}

		public long fcfrequency
		{
			get
			{
				return _fcfrequency;
			}
			set
			{
				setFieldIfDifferent<long>(ref _fcfrequency, value, "fcfrequency");
			}
		}

		/// <summary>
		/// The text is limited to 20 characters in the table definition, although the value is held
		/// as a string rather than a number.
		/// </summary>
		public string fcsamplesize
		{
			get
			{
				return _fcsamplesize;
			}
			// A value such as "25" is stored as text, so any numeric use of it means parsing
			// outside this class.
			set
			{
				setFieldIfDifferent<string>(ref _fcsamplesize, value, "fcsamplesize");
			}
		}

		/// <summary>
		/// The widest text column, at 255 characters. The getter returns the shared default string
		/// until a value is assigned.
		/// </summary>
		public string fcsamplecrit
		{
			get
			{
				return _fcsamplecrit;
			}
			set
			{
				setFieldIfDifferent<string>(ref _fcsamplecrit, value, "fcsamplecrit");
			}
		}

		/// <summary>
		/// Backs a Char column of length 100 at position 14.
		/// </summary>
		public string fcsamplemeth
		{
			get
			{
				return _fcsamplemeth;
			}
			set
			{
				setFieldIfDifferent<string>(ref _fcsamplemeth, value, "fcsamplemeth");
			}
		}

		/// <summary>
		/// A long at position 15. Its setter is separate from fcriskscale's, so changing one leaves
		/// the other untouched.
		/// </summary>
		public long fcrisk
		{
			get
			{
				return _fcrisk;
			}
			set
			{
				setFieldIfDifferent<long>(ref _fcrisk, value, "fcrisk");
			}
		}

		public long fcriskscale
		{
			get
			{
				return _fcriskscale;
			}
			set
			{
				setFieldIfDifferent<long>(ref _fcriskscale, value, "fcriskscale");
			}
		}

		/// <summary>
		/// Held as text in a 20-character column, so "12.5" and "12.50" are different stored
		/// values, because no numeric conversion happens here.
		/// </summary>
		public string fcsamplepercent
		{
			get
			{
				return _fcsamplepercent;
			}
			set
			{
				setFieldIfDifferent<string>(ref _fcsamplepercent, value, "fcsamplepercent");
			}
		}

		/// <summary>
		/// A Fixed4 column at position 18, between the two sampling text columns.
		/// </summary>
		public long fcsampletype
		{
			get
			{
				return _fcsampletype;
			}
			set
			{
				setFieldIfDifferent<long>(ref _fcsampletype, value, "fcsampletype");
			}
		}

		/// <summary>
		/// Backs a Char column of length 50, the same width as fccontrolid.
		/// </summary>
		public string fcimpactonfin
		{
			get
			{
				return _fcimpactonfin;
			}
			set
			{
				setFieldIfDifferent<string>(ref _fcimpactonfin, value, "fcimpactonfin");
			}
		}

		public long fccomplexity
		{
			get
			{
				return _fccomplexity;
			}
			set
			{
				setFieldIfDifferent<long>(ref _fccomplexity, value, "fccomplexity");
			}
		}

		/// <summary>
		/// Kept apart from fcfrequency: the two are different columns, at positions 21 and 11, each
		/// with its own field.
		/// </summary>
		public long fcctrlfrequency
		{
			get
			{
				return _fcctrlfrequency;
			}
			set
			{
				setFieldIfDifferent<long>(ref _fcctrlfrequency, value, "fcctrlfrequency");
			}
		}

		/// <summary>
		/// A percentage held as text in a 20-character column, as with fcsamplepercent.
		/// </summary>
		public string fcctrltestpct
		{
			get
			{
				return _fcctrltestpct;
			}
			set
			{
				setFieldIfDifferent<string>(ref _fcctrltestpct, value, "fcctrltestpct");
			}
		}

		/// <summary>
		/// A size held as text in a 20-character column, as with fcsamplesize.
		/// </summary>
		public string fcctrltestsize
		{
			get
			{
				return _fcctrltestsize;
			}
			set
			{
				setFieldIfDifferent<string>(ref _fcctrltestsize, value, "fcctrltestsize");
			}
		}

		/// <summary>
		/// A Fixed4 column at position 24, between the two control-test text columns.
		/// </summary>
		public long fcctrltesttype
		{
			get
			{
				return _fcctrltesttype;
			}
			set
			{
				setFieldIfDifferent<long>(ref _fcctrltesttype, value, "fcctrltesttype");
			}
		}

		/// <summary>
		/// Backs a Char column of length 100, the last text column in the definition.
		/// </summary>
		public string fcctrltestmeth
		{
			get
			{
				return _fcctrltestmeth;
			}
			set
			{
				setFieldIfDifferent<string>(ref _fcctrltestmeth, value, "fcctrltestmeth");
			}
		}

		/// <summary>
		/// The tester's user number, a long column at position 26 that starts at 0.
		/// </summary>
		public long testerusernum
		{
			get
			{
				return _testerusernum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _testerusernum, value, "testerusernum");
			}
		}

		/// <summary>
		/// The first reviewer number. The four numbered reviewer properties that follow use the
		/// same pattern, each with its own column.
		/// </summary>
		public long reviewerusernum
		{
			get
			{
				return _reviewerusernum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _reviewerusernum, value, "reviewerusernum");
			}
		}

		/// <summary>
		/// Setting this property does not affect reviewerusernum or any other reviewer column,
		/// because each has its own backing field.
		/// </summary>
		public long reviewer2usernum
		{
			get
			{
				return _reviewer2usernum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _reviewer2usernum, value, "reviewer2usernum");
			}
		}

		/// <summary>
		/// A Fixed4 column at position 29.
		/// </summary>
		public long reviewer3usernum
		{
			get
			{
				return _reviewer3usernum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _reviewer3usernum, value, "reviewer3usernum");
			}
		}

		/// <summary>
		/// A Fixed4 column at position 30.
		/// </summary>
		public long reviewer4usernum
		{
			get
			{
				return _reviewer4usernum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _reviewer4usernum, value, "reviewer4usernum");
			}
		}

		/// <summary>
		/// The last of the five reviewer columns, at position 31. This class has no further
		/// reviewer slots.
		/// </summary>
		public long reviewer5usernum
		{
			get
			{
				return _reviewer5usernum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _reviewer5usernum, value, "reviewer5usernum");
			}
		}

		/// <summary>
		/// A long column at position 32.
		/// </summary>
		public long fcprocdescnum
		{
			get
			{
				return _fcprocdescnum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _fcprocdescnum, value, "fcprocdescnum");
			}
		}

		/// <summary>
		/// Any long is accepted here. This class defines no named states and no transitions for
		/// this column.
		/// </summary>
		public long status
		{
			get
			{
				return _status;
			}
			// Because status is an ordinary long, setting 0 is stored like any other value. This
			// class gives 0 no special meaning for it.
			set
			{
				setFieldIfDifferent<long>(ref _status, value, "status");
			}
		}

		/// <summary>
		/// A Fixed4 column at position 34, independent of fccompanynum.
		/// </summary>
		public long fcentitynum
		{
			get
			{
				return _fcentitynum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _fcentitynum, value, "fcentitynum");
			}
		}

		/// <summary>
		/// A Fixed4 column at position 35, independent of fcentitynum.
		/// </summary>
		public long fccompanynum
		{
			get
			{
				return _fccompanynum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _fccompanynum, value, "fccompanynum");
			}
		}

		/// <summary>
		/// A Fixed4 column at position 36, directly before the first DateTime column.
		/// </summary>
		public long fcevidencetype
		{
			get
			{
				return _fcevidencetype;
			}
			set
			{
				setFieldIfDifferent<long>(ref _fcevidencetype, value, "fcevidencetype");
			}
		}

		/// <summary>
		/// The first of the two DateTime columns. A new record returns the shared default date, not
		/// DateTime.MinValue.
		/// </summary>
		public global::System.DateTime fccompleteddate
		{
			get
			{
				return _fccompleteddate;
			}
			// The DateTime is passed to setFieldIfDifferent as given. This class does not convert
			// its kind or time zone.
			set
			{
				setFieldIfDifferent<global::System.DateTime>(ref _fccompleteddate, value, "fccompleteddate");
			}
		}

		/// <summary>
		/// First of three long columns, at positions 38 to 40.
		/// </summary>
		public long fctestresultsnum
		{
			get
			{
				return _fctestresultsnum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _fctestresultsnum, value, "fctestresultsnum");
			}
		}

		/// <summary>
		/// A Fixed4 column at position 39.
		/// </summary>
		public long fcexceptionsnum
		{
			get
			{
				return _fcexceptionsnum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _fcexceptionsnum, value, "fcexceptionsnum");
			}
		}

		/// <summary>
		/// A Fixed4 column at position 40.
		/// </summary>
		public long fccommentsnum
		{
			get
			{
				return _fccommentsnum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _fccommentsnum, value, "fccommentsnum");
			}
		}

		/// <summary>
		/// Takes any long, such as 0 or 13. No month range is enforced in this class.
		/// </summary>
		public long fcmonth
		{
			get
			{
				return _fcmonth;
			}
			set
			{
				setFieldIfDifferent<long>(ref _fcmonth, value, "fcmonth");
			}
		}

		/// <summary>
		/// The column behind index fcmtestinstance2, which is built on position 42 of the column
		/// array.
		/// </summary>
		public long fcyear
		{
			get
			{
				return _fcyear;
			}
			// Changing the year changes the only indexed value besides the key. This setter still
			// goes through the same setFieldIfDifferent path as every other column.
			set
			{
				setFieldIfDifferent<long>(ref _fcyear, value, "fcyear");
			}
		}

		/// <summary>
		/// The second DateTime column. It starts at the shared default date, like fccompleteddate.
		/// </summary>
		public global::System.DateTime fcduedate
		{
			get
			{
				return _fcduedate;
			}
			set
			{
				setFieldIfDifferent<global::System.DateTime>(ref _fcduedate, value, "fcduedate");
			}
		}

		/// <summary>
		/// A long column at position 44.
		/// </summary>
		public long fcparenttestnum
		{
			get
			{
				return _fcparenttestnum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _fcparenttestnum, value, "fcparenttestnum");
			}
		}

		/// <summary>
		/// One long for all flags. This class reads and writes the value only as a whole.
		/// </summary>
		public long flags
		{
			get
			{
				return _flags;
			}
			set
			{
				setFieldIfDifferent<long>(ref _flags, value, "flags");
			}
		}

		/// <summary>
		/// Stored as a long, not a bool, so any long can be written.
		/// </summary>
		public long returntoreviewer
		{
			get
			{
				return _returntoreviewer;
			}
			set
			{
				setFieldIfDifferent<long>(ref _returntoreviewer, value, "returntoreviewer");
			}
		}

		/// <summary>
		/// Independent of numaddreviewsdone. Setting 2 here and 5 there is stored as given, because
		/// no comparison happens in this class.
		/// </summary>
		public long numaddreviewsreq
		{
			get
			{
				return _numaddreviewsreq;
			}
			set
			{
				setFieldIfDifferent<long>(ref _numaddreviewsreq, value, "numaddreviewsreq");
			}
		}

		/// <summary>
		/// Nothing here increments this value or compares it with numaddreviewsreq. It changes only
		/// when set or mapped.
		/// </summary>
		public long numaddreviewsdone
		{
			get
			{
				return _numaddreviewsdone;
			}
			set
			{
				setFieldIfDifferent<long>(ref _numaddreviewsdone, value, "numaddreviewsdone");
			}
		}

		/// <summary>
		/// A long column at position 49, independent of fcexceptionflaggedby.
		/// </summary>
		public long fcexception
		{
			get
			{
				return _fcexception;
			}
			set
			{
				setFieldIfDifferent<long>(ref _fcexception, value, "fcexception");
			}
		}

		/// <summary>
		/// A long column at position 50. Setting it does not change fcexception.
		/// </summary>
		public long fcexceptionflaggedby
		{
			get
			{
				return _fcexceptionflaggedby;
			}
			set
			{
				setFieldIfDifferent<long>(ref _fcexceptionflaggedby, value, "fcexceptionflaggedby");
			}
		}

		/// <summary>
		/// The last property and column, at position 51.
		/// </summary>
		public long fcsecureentry
		{
			get
			{
				return _fcsecureentry;
			}
			set
			{
				setFieldIfDifferent<long>(ref _fcsecureentry, value, "fcsecureentry");
			}
		}

		/// <summary>
		/// Columns reads this field while its own static fields are being created. This field is
		/// built by initTableDef when the class initializes, which happens before those reads, so
		/// the column objects are always created against a built definition.
		/// </summary>
		[global::System.NonSerializedAttribute()]
		private static global::Meldanix.Data.TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Defined Columns for the <see cref="fcmtestinstance"/> data object.
		/// </summary>
		public static class Columns
		{
			///<summary>fctinum</summary>
			public static readonly Meldanix.Data.IntegerColumn FCTINUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("fctinum", fcmtestinstance._tableDef);
			///<summary>fctpnum</summary>
			public static readonly Meldanix.Data.IntegerColumn FCTPNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("fctpnum", fcmtestinstance._tableDef);
			///<summary>fccontrolid</summary>
			public static readonly Meldanix.Data.CharColumn FCCONTROLID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("fccontrolid", fcmtestinstance._tableDef);
			///<summary>fccategory</summary>
			public static readonly Meldanix.Data.CharColumn FCCATEGORY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("fccategory", fcmtestinstance._tableDef);
			///<summary>fcprocess</summary>
			public static readonly Meldanix.Data.CharColumn FCPROCESS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("fcprocess", fcmtestinstance._tableDef);
			///<summary>fcdescnum</summary>
			public static readonly Meldanix.Data.IntegerColumn FCDESCNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("fcdescnum", fcmtestinstance._tableDef);
			///<summary>fctestreasonnum</summary>
			public static readonly Meldanix.Data.IntegerColumn FCTESTREASONNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("fctestreasonnum", fcmtestinstance._tableDef);
			///<summary>fcassertions</summary>
			public static readonly Meldanix.Data.IntegerColumn FCASSERTIONS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("fcassertions", fcmtestinstance._tableDef);
			///<summary>fccategorization</summary>
			public static readonly Meldanix.Data.IntegerColumn FCCATEGORIZATION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("fccategorization", fcmtestinstance._tableDef);
			///<summary>fctype</summary>
			public static readonly Meldanix.Data.IntegerColumn FCTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("fctype", fcmtestinstance._tableDef);
			///<summary>fccontroltype</summary>
			public static readonly Meldanix.Data.IntegerColumn FCCONTROLTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("fccontroltype", fcmtestinstance._tableDef);
			///<summary>fcfrequency</summary>
			public static readonly Meldanix.Data.IntegerColumn FCFREQUENCY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("fcfrequency", fcmtestinstance._tableDef);
			///<summary>fcsamplesize</summary>
			public static readonly Meldanix.Data.CharColumn FCSAMPLESIZE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("fcsamplesize", fcmtestinstance._tableDef);
			///<summary>fcsamplecrit</summary>
			public static readonly Meldanix.Data.CharColumn FCSAMPLECRIT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("fcsamplecrit", fcmtestinstance._tableDef);
			///<summary>fcsamplemeth</summary>
			public static readonly Meldanix.Data.CharColumn FCSAMPLEMETH = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("fcsamplemeth", fcmtestinstance._tableDef);
			///<summary>fcrisk</summary>
			public static readonly Meldanix.Data.IntegerColumn FCRISK = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("fcrisk", fcmtestinstance._tableDef);
			///<summary>fcriskscale</summary>
			public static readonly Meldanix.Data.IntegerColumn FCRISKSCALE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("fcriskscale", fcmtestinstance._tableDef);
			///<summary>fcsamplepercent</summary>
			public static readonly Meldanix.Data.CharColumn FCSAMPLEPERCENT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("fcsamplepercent", fcmtestinstance._tableDef);
			///<summary>fcsampletype</summary>
			public static readonly Meldanix.Data.IntegerColumn FCSAMPLETYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("fcsampletype", fcmtestinstance._tableDef);
			///<summary>fcimpactonfin</summary>
			public static readonly Meldanix.Data.CharColumn FCIMPACTONFIN = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("fcimpactonfin", fcmtestinstance._tableDef);
			///<summary>fccomplexity</summary>
			public static readonly Meldanix.Data.IntegerColumn FCCOMPLEXITY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("fccomplexity", fcmtestinstance._tableDef);
			///<summary>fcctrlfrequency</summary>
			public static readonly Meldanix.Data.IntegerColumn FCCTRLFREQUENCY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("fcctrlfrequency", fcmtestinstance._tableDef);
			///<summary>fcctrltestpct</summary>
			public static readonly Meldanix.Data.CharColumn FCCTRLTESTPCT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("fcctrltestpct", fcmtestinstance._tableDef);
			///<summary>fcctrltestsize</summary>
			public static readonly Meldanix.Data.CharColumn FCCTRLTESTSIZE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("fcctrltestsize", fcmtestinstance._tableDef);
			///<summary>fcctrltesttype</summary>
			public static readonly Meldanix.Data.IntegerColumn FCCTRLTESTTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("fcctrltesttype", fcmtestinstance._tableDef);
			///<summary>fcctrltestmeth</summary>
			public static readonly Meldanix.Data.CharColumn FCCTRLTESTMETH = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("fcctrltestmeth", fcmtestinstance._tableDef);
			///<summary>testerusernum</summary>
			public static readonly Meldanix.Data.IntegerColumn TESTERUSERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("testerusernum", fcmtestinstance._tableDef);
			///<summary>reviewerusernum</summary>
			public static readonly Meldanix.Data.IntegerColumn REVIEWERUSERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("reviewerusernum", fcmtestinstance._tableDef);
			///<summary>reviewer2usernum</summary>
			public static readonly Meldanix.Data.IntegerColumn REVIEWER2USERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("reviewer2usernum", fcmtestinstance._tableDef);
			///<summary>reviewer3usernum</summary>
			public static readonly Meldanix.Data.IntegerColumn REVIEWER3USERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("reviewer3usernum", fcmtestinstance._tableDef);
			///<summary>reviewer4usernum</summary>
			public static readonly Meldanix.Data.IntegerColumn REVIEWER4USERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("reviewer4usernum", fcmtestinstance._tableDef);
			///<summary>reviewer5usernum</summary>
			public static readonly Meldanix.Data.IntegerColumn REVIEWER5USERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("reviewer5usernum", fcmtestinstance._tableDef);
			///<summary>fcprocdescnum</summary>
			public static readonly Meldanix.Data.IntegerColumn FCPROCDESCNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("fcprocdescnum", fcmtestinstance._tableDef);
			///<summary>status</summary>
			public static readonly Meldanix.Data.IntegerColumn STATUS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("status", fcmtestinstance._tableDef);
			///<summary>fcentitynum</summary>
			public static readonly Meldanix.Data.IntegerColumn FCENTITYNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("fcentitynum", fcmtestinstance._tableDef);
			///<summary>fccompanynum</summary>
			public static readonly Meldanix.Data.IntegerColumn FCCOMPANYNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("fccompanynum", fcmtestinstance._tableDef);
			///<summary>fcevidencetype</summary>
			public static readonly Meldanix.Data.IntegerColumn FCEVIDENCETYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("fcevidencetype", fcmtestinstance._tableDef);
			///<summary>fccompleteddate</summary>
			public static readonly Meldanix.Data.DateTimeColumn FCCOMPLETEDDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("fccompleteddate", fcmtestinstance._tableDef);
			///<summary>fctestresultsnum</summary>
			public static readonly Meldanix.Data.IntegerColumn FCTESTRESULTSNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("fctestresultsnum", fcmtestinstance._tableDef);
			///<summary>fcexceptionsnum</summary>
			public static readonly Meldanix.Data.IntegerColumn FCEXCEPTIONSNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("fcexceptionsnum", fcmtestinstance._tableDef);
			///<summary>fccommentsnum</summary>
			public static readonly Meldanix.Data.IntegerColumn FCCOMMENTSNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("fccommentsnum", fcmtestinstance._tableDef);
			///<summary>fcmonth</summary>
			public static readonly Meldanix.Data.IntegerColumn FCMONTH = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("fcmonth", fcmtestinstance._tableDef);
			///<summary>fcyear</summary>
			public static readonly Meldanix.Data.IntegerColumn FCYEAR = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("fcyear", fcmtestinstance._tableDef);
			///<summary>fcduedate</summary>
			public static readonly Meldanix.Data.DateTimeColumn FCDUEDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("fcduedate", fcmtestinstance._tableDef);
			///<summary>fcparenttestnum</summary>
			public static readonly Meldanix.Data.IntegerColumn FCPARENTTESTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("fcparenttestnum", fcmtestinstance._tableDef);
			///<summary>flags</summary>
			public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", fcmtestinstance._tableDef);
			///<summary>returntoreviewer</summary>
			public static readonly Meldanix.Data.IntegerColumn RETURNTOREVIEWER = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("returntoreviewer", fcmtestinstance._tableDef);
			///<summary>numaddreviewsreq</summary>
			public static readonly Meldanix.Data.IntegerColumn NUMADDREVIEWSREQ = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("numaddreviewsreq", fcmtestinstance._tableDef);
			///<summary>numaddreviewsdone</summary>
			public static readonly Meldanix.Data.IntegerColumn NUMADDREVIEWSDONE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("numaddreviewsdone", fcmtestinstance._tableDef);
			///<summary>fcexception</summary>
			public static readonly Meldanix.Data.IntegerColumn FCEXCEPTION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("fcexception", fcmtestinstance._tableDef);
			///<summary>fcexceptionflaggedby</summary>
			public static readonly Meldanix.Data.IntegerColumn FCEXCEPTIONFLAGGEDBY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("fcexceptionflaggedby", fcmtestinstance._tableDef);
			///<summary>fcsecureentry</summary>
			public static readonly Meldanix.Data.IntegerColumn FCSECUREENTRY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("fcsecureentry", fcmtestinstance._tableDef);
			///<summary>
			///All columns of the <see cref="fcmtestinstance"/> data object.
			///</summary>
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
					FCTINUM,
					FCTPNUM,
					FCCONTROLID,
					FCCATEGORY,
					FCPROCESS,
					FCDESCNUM,
					FCTESTREASONNUM,
					FCASSERTIONS,
					FCCATEGORIZATION,
					FCTYPE,
					FCCONTROLTYPE,
					FCFREQUENCY,
					FCSAMPLESIZE,
					FCSAMPLECRIT,
					FCSAMPLEMETH,
					FCRISK,
					FCRISKSCALE,
					FCSAMPLEPERCENT,
					FCSAMPLETYPE,
					FCIMPACTONFIN,
					FCCOMPLEXITY,
					FCCTRLFREQUENCY,
					FCCTRLTESTPCT,
					FCCTRLTESTSIZE,
					FCCTRLTESTTYPE,
					FCCTRLTESTMETH,
					TESTERUSERNUM,
					REVIEWERUSERNUM,
					REVIEWER2USERNUM,
					REVIEWER3USERNUM,
					REVIEWER4USERNUM,
					REVIEWER5USERNUM,
					FCPROCDESCNUM,
					STATUS,
					FCENTITYNUM,
					FCCOMPANYNUM,
					FCEVIDENCETYPE,
					FCCOMPLETEDDATE,
					FCTESTRESULTSNUM,
					FCEXCEPTIONSNUM,
					FCCOMMENTSNUM,
					FCMONTH,
					FCYEAR,
					FCDUEDATE,
					FCPARENTTESTNUM,
					FLAGS,
					RETURNTOREVIEWER,
					NUMADDREVIEWSREQ,
					NUMADDREVIEWSDONE,
					FCEXCEPTION,
					FCEXCEPTIONFLAGGEDBY,
					FCSECUREENTRY});
		}

		/// <summary>
		/// Defined names for all columns in the <see cref="fcmtestinstance"/> data object.
		/// </summary>
		public static class ColumnNames
		{
			///<summary>fctinum</summary>
			public const string FCTINUM = "fctinum";
			///<summary>fctpnum</summary>
			public const string FCTPNUM = "fctpnum";
			///<summary>fccontrolid</summary>
			public const string FCCONTROLID = "fccontrolid";
			///<summary>fccategory</summary>
			public const string FCCATEGORY = "fccategory";
			///<summary>fcprocess</summary>
			public const string FCPROCESS = "fcprocess";
			///<summary>fcdescnum</summary>
			public const string FCDESCNUM = "fcdescnum";
			///<summary>fctestreasonnum</summary>
			public const string FCTESTREASONNUM = "fctestreasonnum";
			///<summary>fcassertions</summary>
			public const string FCASSERTIONS = "fcassertions";
			///<summary>fccategorization</summary>
			public const string FCCATEGORIZATION = "fccategorization";
			///<summary>fctype</summary>
			public const string FCTYPE = "fctype";
			///<summary>fccontroltype</summary>
			public const string FCCONTROLTYPE = "fccontroltype";
			///<summary>fcfrequency</summary>
			public const string FCFREQUENCY = "fcfrequency";
			///<summary>fcsamplesize</summary>
			public const string FCSAMPLESIZE = "fcsamplesize";
			///<summary>fcsamplecrit</summary>
			public const string FCSAMPLECRIT = "fcsamplecrit";
			///<summary>fcsamplemeth</summary>
			public const string FCSAMPLEMETH = "fcsamplemeth";
			///<summary>fcrisk</summary>
			public const string FCRISK = "fcrisk";
			///<summary>fcriskscale</summary>
			public const string FCRISKSCALE = "fcriskscale";
			///<summary>fcsamplepercent</summary>
			public const string FCSAMPLEPERCENT = "fcsamplepercent";
			///<summary>fcsampletype</summary>
			public const string FCSAMPLETYPE = "fcsampletype";
			///<summary>fcimpactonfin</summary>
			public const string FCIMPACTONFIN = "fcimpactonfin";
			///<summary>fccomplexity</summary>
			public const string FCCOMPLEXITY = "fccomplexity";
			///<summary>fcctrlfrequency</summary>
			public const string FCCTRLFREQUENCY = "fcctrlfrequency";
			///<summary>fcctrltestpct</summary>
			public const string FCCTRLTESTPCT = "fcctrltestpct";
			///<summary>fcctrltestsize</summary>
			public const string FCCTRLTESTSIZE = "fcctrltestsize";
			///<summary>fcctrltesttype</summary>
			public const string FCCTRLTESTTYPE = "fcctrltesttype";
			///<summary>fcctrltestmeth</summary>
			public const string FCCTRLTESTMETH = "fcctrltestmeth";
			///<summary>testerusernum</summary>
			public const string TESTERUSERNUM = "testerusernum";
			///<summary>reviewerusernum</summary>
			public const string REVIEWERUSERNUM = "reviewerusernum";
			///<summary>reviewer2usernum</summary>
			public const string REVIEWER2USERNUM = "reviewer2usernum";
			///<summary>reviewer3usernum</summary>
			public const string REVIEWER3USERNUM = "reviewer3usernum";
			///<summary>reviewer4usernum</summary>
			public const string REVIEWER4USERNUM = "reviewer4usernum";
			///<summary>reviewer5usernum</summary>
			public const string REVIEWER5USERNUM = "reviewer5usernum";
			///<summary>fcprocdescnum</summary>
			public const string FCPROCDESCNUM = "fcprocdescnum";
			///<summary>status</summary>
			public const string STATUS = "status";
			///<summary>fcentitynum</summary>
			public const string FCENTITYNUM = "fcentitynum";
			///<summary>fccompanynum</summary>
			public const string FCCOMPANYNUM = "fccompanynum";
			///<summary>fcevidencetype</summary>
			public const string FCEVIDENCETYPE = "fcevidencetype";
			///<summary>fccompleteddate</summary>
			public const string FCCOMPLETEDDATE = "fccompleteddate";
			///<summary>fctestresultsnum</summary>
			public const string FCTESTRESULTSNUM = "fctestresultsnum";
			///<summary>fcexceptionsnum</summary>
			public const string FCEXCEPTIONSNUM = "fcexceptionsnum";
			///<summary>fccommentsnum</summary>
			public const string FCCOMMENTSNUM = "fccommentsnum";
			///<summary>fcmonth</summary>
			public const string FCMONTH = "fcmonth";
			///<summary>fcyear</summary>
			public const string FCYEAR = "fcyear";
			///<summary>fcduedate</summary>
			public const string FCDUEDATE = "fcduedate";
			///<summary>fcparenttestnum</summary>
			public const string FCPARENTTESTNUM = "fcparenttestnum";
			///<summary>flags</summary>
			public const string FLAGS = "flags";
			///<summary>returntoreviewer</summary>
			public const string RETURNTOREVIEWER = "returntoreviewer";
			///<summary>numaddreviewsreq</summary>
			public const string NUMADDREVIEWSREQ = "numaddreviewsreq";
			///<summary>numaddreviewsdone</summary>
			public const string NUMADDREVIEWSDONE = "numaddreviewsdone";
			///<summary>fcexception</summary>
			public const string FCEXCEPTION = "fcexception";
			///<summary>fcexceptionflaggedby</summary>
			public const string FCEXCEPTIONFLAGGEDBY = "fcexceptionflaggedby";
			///<summary>fcsecureentry</summary>
			public const string FCSECUREENTRY = "fcsecureentry";
		}

		/// <summary>
		/// Starts null so the getter can tell an empty cache from a filled one. In the code shown,
		/// only the TableName getter writes to it.
		/// </summary>
		private static string _tableName = null;

		/// <summary>
		/// Gets the corresponding table name of the selected data object.
		/// </summary>
		public static string TableName 
		{
			// Reads the cache first. The type-name lookup runs only while _tableName is still
			// null.
			get 
			{
				// On the first call the field is null and gets filled. Every later call skips this
				// branch.
				if (_tableName == null) 
				{
					// The type name is "fcmtestinstance", the same string passed to the
					// TableDefinition. Two threads racing here both store that same string, so the
					// lazy fill needs no lock.
					_tableName = typeof(fcmtestinstance).Name;
				}
				// Returns the cached name "fcmtestinstance" on every call after the first.
				return _tableName;
			}
		}

		/// <inheritdoc/>
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			// Every backing field is paired here with its column. A field left out of this list is
			// not mapped to its column, even if it appears in Columns.All and in the table
			// definition.
			builder.SetMapAction(objectMapper =>
			{
				// Fixed4 columns are held in long fields on this object, so every Fixed4 column is
				// mapped to a long.
				objectMapper.MapColumn(ref _fctinum, fcmtestinstance.Columns.FCTINUM);
				// The mapper calls run in the same order as the column array in initTableDef:
				// fctpnum second, then the text columns.
				objectMapper.MapColumn(ref _fctpnum, fcmtestinstance.Columns.FCTPNUM);
				// String fields are passed by ref like the long fields, so the mapper works on the
				// field itself and not on a copy of the reference.
				objectMapper.MapColumn(ref _fccontrolid, fcmtestinstance.Columns.FCCONTROLID);
				objectMapper.MapColumn(ref _fccategory, fcmtestinstance.Columns.FCCATEGORY);
				objectMapper.MapColumn(ref _fcprocess, fcmtestinstance.Columns.FCPROCESS);
				objectMapper.MapColumn(ref _fcdescnum, fcmtestinstance.Columns.FCDESCNUM);
				objectMapper.MapColumn(ref _fctestreasonnum, fcmtestinstance.Columns.FCTESTREASONNUM);
				objectMapper.MapColumn(ref _fcassertions, fcmtestinstance.Columns.FCASSERTIONS);
				objectMapper.MapColumn(ref _fccategorization, fcmtestinstance.Columns.FCCATEGORIZATION);
				objectMapper.MapColumn(ref _fctype, fcmtestinstance.Columns.FCTYPE);
				objectMapper.MapColumn(ref _fccontroltype, fcmtestinstance.Columns.FCCONTROLTYPE);
				objectMapper.MapColumn(ref _fcfrequency, fcmtestinstance.Columns.FCFREQUENCY);
				// Each string field is paired with the CharColumn object created for the same
				// name, here the 20-character sample size column.
				objectMapper.MapColumn(ref _fcsamplesize, fcmtestinstance.Columns.FCSAMPLESIZE);
				objectMapper.MapColumn(ref _fcsamplecrit, fcmtestinstance.Columns.FCSAMPLECRIT);
				objectMapper.MapColumn(ref _fcsamplemeth, fcmtestinstance.Columns.FCSAMPLEMETH);
				objectMapper.MapColumn(ref _fcrisk, fcmtestinstance.Columns.FCRISK);
				objectMapper.MapColumn(ref _fcriskscale, fcmtestinstance.Columns.FCRISKSCALE);
				objectMapper.MapColumn(ref _fcsamplepercent, fcmtestinstance.Columns.FCSAMPLEPERCENT);
				objectMapper.MapColumn(ref _fcsampletype, fcmtestinstance.Columns.FCSAMPLETYPE);
				objectMapper.MapColumn(ref _fcimpactonfin, fcmtestinstance.Columns.FCIMPACTONFIN);
				objectMapper.MapColumn(ref _fccomplexity, fcmtestinstance.Columns.FCCOMPLEXITY);
				objectMapper.MapColumn(ref _fcctrlfrequency, fcmtestinstance.Columns.FCCTRLFREQUENCY);
				objectMapper.MapColumn(ref _fcctrltestpct, fcmtestinstance.Columns.FCCTRLTESTPCT);
				objectMapper.MapColumn(ref _fcctrltestsize, fcmtestinstance.Columns.FCCTRLTESTSIZE);
				objectMapper.MapColumn(ref _fcctrltesttype, fcmtestinstance.Columns.FCCTRLTESTTYPE);
				objectMapper.MapColumn(ref _fcctrltestmeth, fcmtestinstance.Columns.FCCTRLTESTMETH);
				// The six user-number fields are mapped one by one, tester first, then reviewers 1
				// to 5.
				objectMapper.MapColumn(ref _testerusernum, fcmtestinstance.Columns.TESTERUSERNUM);
				objectMapper.MapColumn(ref _reviewerusernum, fcmtestinstance.Columns.REVIEWERUSERNUM);
				objectMapper.MapColumn(ref _reviewer2usernum, fcmtestinstance.Columns.REVIEWER2USERNUM);
				objectMapper.MapColumn(ref _reviewer3usernum, fcmtestinstance.Columns.REVIEWER3USERNUM);
				objectMapper.MapColumn(ref _reviewer4usernum, fcmtestinstance.Columns.REVIEWER4USERNUM);
				objectMapper.MapColumn(ref _reviewer5usernum, fcmtestinstance.Columns.REVIEWER5USERNUM);
				objectMapper.MapColumn(ref _fcprocdescnum, fcmtestinstance.Columns.FCPROCDESCNUM);
				// status is mapped like any other long column. The mapping gives it no special
				// handling.
				objectMapper.MapColumn(ref _status, fcmtestinstance.Columns.STATUS);
				objectMapper.MapColumn(ref _fcentitynum, fcmtestinstance.Columns.FCENTITYNUM);
				objectMapper.MapColumn(ref _fccompanynum, fcmtestinstance.Columns.FCCOMPANYNUM);
				objectMapper.MapColumn(ref _fcevidencetype, fcmtestinstance.Columns.FCEVIDENCETYPE);
				// The first DateTime field is paired with its DateTimeColumn. The long and string
				// fields use IntegerColumn or CharColumn objects instead.
				objectMapper.MapColumn(ref _fccompleteddate, fcmtestinstance.Columns.FCCOMPLETEDDATE);
				objectMapper.MapColumn(ref _fctestresultsnum, fcmtestinstance.Columns.FCTESTRESULTSNUM);
				objectMapper.MapColumn(ref _fcexceptionsnum, fcmtestinstance.Columns.FCEXCEPTIONSNUM);
				objectMapper.MapColumn(ref _fccommentsnum, fcmtestinstance.Columns.FCCOMMENTSNUM);
				objectMapper.MapColumn(ref _fcmonth, fcmtestinstance.Columns.FCMONTH);
				// fcyear, the column behind the second index, is mapped like any other long field.
				objectMapper.MapColumn(ref _fcyear, fcmtestinstance.Columns.FCYEAR);
				// The second and last DateTime mapping.
				objectMapper.MapColumn(ref _fcduedate, fcmtestinstance.Columns.FCDUEDATE);
				objectMapper.MapColumn(ref _fcparenttestnum, fcmtestinstance.Columns.FCPARENTTESTNUM);
				objectMapper.MapColumn(ref _flags, fcmtestinstance.Columns.FLAGS);
				objectMapper.MapColumn(ref _returntoreviewer, fcmtestinstance.Columns.RETURNTOREVIEWER);
				objectMapper.MapColumn(ref _numaddreviewsreq, fcmtestinstance.Columns.NUMADDREVIEWSREQ);
				objectMapper.MapColumn(ref _numaddreviewsdone, fcmtestinstance.Columns.NUMADDREVIEWSDONE);
				objectMapper.MapColumn(ref _fcexception, fcmtestinstance.Columns.FCEXCEPTION);
				objectMapper.MapColumn(ref _fcexceptionflaggedby, fcmtestinstance.Columns.FCEXCEPTIONFLAGGEDBY);
				// The last of the 52 mapper calls, matching the last entry in Columns.All and the
				// last column definition.
				objectMapper.MapColumn(ref _fcsecureentry, fcmtestinstance.Columns.FCSECUREENTRY);
			});
		}

		/// <inheritdoc/>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// The key is issued only while fctinum is still 0, so a record loaded from the table
			// or given a key by the caller keeps it, and calling this twice before a save draws
			// only one key.
			if(fctinum == 0L)
			{
				// The primary key column is not an identity column, so the database does not
				// assign it; the key comes from the key generator for the given data source.
				// Assigning through the property rather than the field lets setFieldIfDifferent
				// see the change to the key.
				fctinum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.FCTINum);
			}
		}

		/// <inheritdoc/>
		public override bool UseNonStandardKeyGeneration { get { return false; } }

		/// <summary>
		/// Builds the full column and index layout once for the static _tableDef. The column order
		/// here must match the positions used in the index list below.
		/// </summary>
		internal static Meldanix.Data.TableDefinition initTableDef()
		{
			// Each entry's Property must equal the backing field's name exactly, and each column
			// name must equal the matching ColumnNames constant. The Char lengths (for example 50
			// for fccontrolid and 255 for fcsamplecrit) are not checked by the property setters,
			// so longer strings reach the database unchanged.
			Meldanix.Data.ColumnDefinition[] cols = new Meldanix.Data.ColumnDefinition[] 
			{
				new Meldanix.Data.ColumnDefinition("fctinum", Meldanix.Data.DataType.Fixed4) { Property = "_fctinum", IsPrimary = true, IsIdentity = false, MaxNumKey = 599 },
				new Meldanix.Data.ColumnDefinition("fctpnum", Meldanix.Data.DataType.Fixed4) { Property = "_fctpnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("fccontrolid", Meldanix.Data.DataType.Char, 50L) { Property = "_fccontrolid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("fccategory", Meldanix.Data.DataType.Char, 100L) { Property = "_fccategory", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("fcprocess", Meldanix.Data.DataType.Char, 100L) { Property = "_fcprocess", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("fcdescnum", Meldanix.Data.DataType.Fixed4) { Property = "_fcdescnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("fctestreasonnum", Meldanix.Data.DataType.Fixed4) { Property = "_fctestreasonnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("fcassertions", Meldanix.Data.DataType.Fixed4) { Property = "_fcassertions", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("fccategorization", Meldanix.Data.DataType.Fixed4) { Property = "_fccategorization", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("fctype", Meldanix.Data.DataType.Fixed4) { Property = "_fctype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("fccontroltype", Meldanix.Data.DataType.Fixed4) { Property = "_fccontroltype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("fcfrequency", Meldanix.Data.DataType.Fixed4) { Property = "_fcfrequency", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("fcsamplesize", Meldanix.Data.DataType.Char, 20L) { Property = "_fcsamplesize", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("fcsamplecrit", Meldanix.Data.DataType.Char, 255L) { Property = "_fcsamplecrit", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("fcsamplemeth", Meldanix.Data.DataType.Char, 100L) { Property = "_fcsamplemeth", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("fcrisk", Meldanix.Data.DataType.Fixed4) { Property = "_fcrisk", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("fcriskscale", Meldanix.Data.DataType.Fixed4) { Property = "_fcriskscale", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("fcsamplepercent", Meldanix.Data.DataType.Char, 20L) { Property = "_fcsamplepercent", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("fcsampletype", Meldanix.Data.DataType.Fixed4) { Property = "_fcsampletype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("fcimpactonfin", Meldanix.Data.DataType.Char, 50L) { Property = "_fcimpactonfin", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("fccomplexity", Meldanix.Data.DataType.Fixed4) { Property = "_fccomplexity", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("fcctrlfrequency", Meldanix.Data.DataType.Fixed4) { Property = "_fcctrlfrequency", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("fcctrltestpct", Meldanix.Data.DataType.Char, 20L) { Property = "_fcctrltestpct", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("fcctrltestsize", Meldanix.Data.DataType.Char, 20L) { Property = "_fcctrltestsize", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("fcctrltesttype", Meldanix.Data.DataType.Fixed4) { Property = "_fcctrltesttype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("fcctrltestmeth", Meldanix.Data.DataType.Char, 100L) { Property = "_fcctrltestmeth", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("testerusernum", Meldanix.Data.DataType.Fixed4) { Property = "_testerusernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("reviewerusernum", Meldanix.Data.DataType.Fixed4) { Property = "_reviewerusernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("reviewer2usernum", Meldanix.Data.DataType.Fixed4) { Property = "_reviewer2usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("reviewer3usernum", Meldanix.Data.DataType.Fixed4) { Property = "_reviewer3usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("reviewer4usernum", Meldanix.Data.DataType.Fixed4) { Property = "_reviewer4usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("reviewer5usernum", Meldanix.Data.DataType.Fixed4) { Property = "_reviewer5usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("fcprocdescnum", Meldanix.Data.DataType.Fixed4) { Property = "_fcprocdescnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("status", Meldanix.Data.DataType.Fixed4) { Property = "_status", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("fcentitynum", Meldanix.Data.DataType.Fixed4) { Property = "_fcentitynum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("fccompanynum", Meldanix.Data.DataType.Fixed4) { Property = "_fccompanynum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("fcevidencetype", Meldanix.Data.DataType.Fixed4) { Property = "_fcevidencetype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("fccompleteddate", Meldanix.Data.DataType.DateTime) { Property = "_fccompleteddate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("fctestresultsnum", Meldanix.Data.DataType.Fixed4) { Property = "_fctestresultsnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("fcexceptionsnum", Meldanix.Data.DataType.Fixed4) { Property = "_fcexceptionsnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("fccommentsnum", Meldanix.Data.DataType.Fixed4) { Property = "_fccommentsnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("fcmonth", Meldanix.Data.DataType.Fixed4) { Property = "_fcmonth", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("fcyear", Meldanix.Data.DataType.Fixed4) { Property = "_fcyear", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("fcduedate", Meldanix.Data.DataType.DateTime) { Property = "_fcduedate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("fcparenttestnum", Meldanix.Data.DataType.Fixed4) { Property = "_fcparenttestnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Fixed4) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("returntoreviewer", Meldanix.Data.DataType.Fixed4) { Property = "_returntoreviewer", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("numaddreviewsreq", Meldanix.Data.DataType.Fixed4) { Property = "_numaddreviewsreq", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("numaddreviewsdone", Meldanix.Data.DataType.Fixed4) { Property = "_numaddreviewsdone", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("fcexception", Meldanix.Data.DataType.Fixed4) { Property = "_fcexception", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("fcexceptionflaggedby", Meldanix.Data.DataType.Fixed4) { Property = "_fcexceptionflaggedby", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("fcsecureentry", Meldanix.Data.DataType.Fixed4) { Property = "_fcsecureentry", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			};
			// Index columns are picked by position in cols, not by name. cols[42] is fcyear
			// (fctinum is 0, fcmonth is 41), so inserting, removing or reordering a column
			// definition above it silently moves this index onto a different column.
			Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[] 
			{
				new Meldanix.Data.IndexDefinition("fcmtestinstance1", new Meldanix.Data.ColumnDefinition[] { cols[0] }, Meldanix.Data.DbSpace.NONE) { IsUnique = true },
				new Meldanix.Data.IndexDefinition("fcmtestinstance2", new Meldanix.Data.ColumnDefinition[] { cols[42] }, Meldanix.Data.DbSpace.NONE),
			};
			// The table name here must stay equal to TableName, which is built from the class
			// name. Renaming the class without changing this string makes the two disagree.
			return new Meldanix.Data.TableDefinition("fcmtestinstance", cols, indexes, Meldanix.Data.DbSpace.NONE, typeof(fcmtestinstance), "dranerel");
		}
	}
}
