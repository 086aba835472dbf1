/*
 * Maps one row of the fcmjournalentrytemplts table onto a serializable object with 50 typed
 * backing fields, one per column. A single static TableDefinition, built once by initTableDef,
 * holds each column's name, data type, character length and key settings, plus four indexes, and
 * every instance returns that same object from GetTableDefinition. The Columns descriptors are
 * created against that definition, and InitializeColumns pairs each backing field with its
 * descriptor so the data layer can move values between row and object. Public properties read the
 * fields directly and write through setFieldIfDifferent under the column name. SetMaxnumKey fills
 * the primary key from the legacy key generator only while the key is still zero.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{

	/// <summary>
	/// This class represents the database table named fcmjournalentrytemplts.
	/// </summary>	

	[System.Serializable]
	public sealed class fcmjournalentrytemplts : DataObject
	{
		#region Column Names
		
		/// <summary>
		/// Typed column descriptors, one per table column, each bound to the shared _tableDef. The
		/// first access to this nested class runs its static initializers, which read
		/// fcmjournalentrytemplts._tableDef and so force the outer type to initialize first, so the
		/// definition exists before any descriptor is created. The descriptor type follows the
		/// backing field: IntegerColumn pairs with long, CharColumn with string, DateTimeColumn
		/// with DateTime and CurrencyColumn with decimal. InitializeColumns relies on that pairing
		/// when it passes a field and a descriptor together.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Primary key descriptor. initTableDef marks this column IsPrimary and gives it the
			/// unique index fcmjournalentrytemplts1, and SetMaxnumKey fills its field when the
			/// value is zero.
			/// </summary>
			public static readonly IntegerColumn FCJETEMPLATENUM = DatabaseColumn.Create<IntegerColumn>("fcjetemplatenum", _tableDef);
			public static readonly CharColumn FCACTIVITYNAME = DatabaseColumn.Create<CharColumn>("fcactivityname", _tableDef);
			public static readonly IntegerColumn FCSECTIONNUM = DatabaseColumn.Create<IntegerColumn>("fcsectionnum", _tableDef);
			public static readonly IntegerColumn FCCOMPANYNUM = DatabaseColumn.Create<IntegerColumn>("fccompanynum", _tableDef);
			public static readonly IntegerColumn FCSTAGENUM = DatabaseColumn.Create<IntegerColumn>("fcstagenum", _tableDef);
			public static readonly IntegerColumn FCENTRYTYPEPERIOD = DatabaseColumn.Create<IntegerColumn>("fcentrytypeperiod", _tableDef);
			public static readonly IntegerColumn FCDESCRIPTIONID = DatabaseColumn.Create<IntegerColumn>("fcdescriptionid", _tableDef);
			public static readonly IntegerColumn FCENTRYEXPLANATIONID = DatabaseColumn.Create<IntegerColumn>("fcentryexplanationid", _tableDef);
			public static readonly IntegerColumn FCJOURNALENTRYSTATUS = DatabaseColumn.Create<IntegerColumn>("fcjournalentrystatus", _tableDef);
			public static readonly IntegerColumn PREPARERUSERNUM = DatabaseColumn.Create<IntegerColumn>("preparerusernum", _tableDef);
			public static readonly IntegerColumn REVIEWERUSERNUM = DatabaseColumn.Create<IntegerColumn>("reviewerusernum", _tableDef);
			public static readonly IntegerColumn REVIEWER2USERNUM = DatabaseColumn.Create<IntegerColumn>("reviewer2usernum", _tableDef);
			public static readonly IntegerColumn FCCLOSEMONTHMAP = DatabaseColumn.Create<IntegerColumn>("fcclosemonthmap", _tableDef);
			/// <summary>
			/// FLAGS is a plain IntegerColumn; this class neither sets nor tests individual bits in
			/// it, so any bit layout lives with the code that reads the property.
			/// </summary>
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly IntegerColumn FCSECUREENTRY = DatabaseColumn.Create<IntegerColumn>("fcsecureentry", _tableDef);
			public static readonly IntegerColumn FCTIMESTOGENERATE = DatabaseColumn.Create<IntegerColumn>("fctimestogenerate", _tableDef);
			public static readonly IntegerColumn FCTESTPLANNUM = DatabaseColumn.Create<IntegerColumn>("fctestplannum", _tableDef);
			public static readonly IntegerColumn REVIEWER3USERNUM = DatabaseColumn.Create<IntegerColumn>("reviewer3usernum", _tableDef);
			public static readonly IntegerColumn REVIEWER4USERNUM = DatabaseColumn.Create<IntegerColumn>("reviewer4usernum", _tableDef);
			public static readonly IntegerColumn REVIEWER5USERNUM = DatabaseColumn.Create<IntegerColumn>("reviewer5usernum", _tableDef);
			public static readonly CharColumn FCSPECIFICDATETEXT = DatabaseColumn.Create<CharColumn>("fcspecificdatetext", _tableDef);
			public static readonly DateTimeColumn FCSPECIFICDUEDATE = DatabaseColumn.Create<DateTimeColumn>("fcspecificduedate", _tableDef);
			public static readonly IntegerColumn FCCLASSIFICATION = DatabaseColumn.Create<IntegerColumn>("fcclassification", _tableDef);
			public static readonly IntegerColumn POSTERUSERNUM = DatabaseColumn.Create<IntegerColumn>("posterusernum", _tableDef);
			public static readonly IntegerColumn FCREQREVIEWLVL = DatabaseColumn.Create<IntegerColumn>("fcreqreviewlvl", _tableDef);
			public static readonly IntegerColumn RETURNTOREVIEWER = DatabaseColumn.Create<IntegerColumn>("returntoreviewer", _tableDef);
			public static readonly IntegerColumn NUMADDREVIEWSREQ = DatabaseColumn.Create<IntegerColumn>("numaddreviewsreq", _tableDef);
			public static readonly IntegerColumn NUMADDREVIEWSDONE = DatabaseColumn.Create<IntegerColumn>("numaddreviewsdone", _tableDef);
			public static readonly IntegerColumn FCPROPOSALNUM = DatabaseColumn.Create<IntegerColumn>("fcproposalnum", _tableDef);
			public static readonly IntegerColumn FCCONTROLTYPE = DatabaseColumn.Create<IntegerColumn>("fccontroltype", _tableDef);
			public static readonly IntegerColumn FCPARENTNUM = DatabaseColumn.Create<IntegerColumn>("fcparentnum", _tableDef);
			public static readonly IntegerColumn PARENTENTITYNUM = DatabaseColumn.Create<IntegerColumn>("parententitynum", _tableDef);
			/// <summary>
			/// FCSPAWNDUEDAYS is a CharColumn, so its value is carried as text and not as a number;
			/// initTableDef declares it with a length of 15.
			/// </summary>
			public static readonly CharColumn FCSPAWNDUEDAYS = DatabaseColumn.Create<CharColumn>("fcspawnduedays", _tableDef);
			public static readonly IntegerColumn FCENTITYNUM = DatabaseColumn.Create<IntegerColumn>("fcentitynum", _tableDef);
			public static readonly DateTimeColumn FCLASTPROCUPDATE = DatabaseColumn.Create<DateTimeColumn>("fclastprocupdate", _tableDef);
			public static readonly IntegerColumn FCPRIORITY = DatabaseColumn.Create<IntegerColumn>("fcpriority", _tableDef);
			public static readonly IntegerColumn FCCREATEDFROM = DatabaseColumn.Create<IntegerColumn>("fccreatedfrom", _tableDef);
			public static readonly IntegerColumn FCATTACHMENTSREQ = DatabaseColumn.Create<IntegerColumn>("fcattachmentsreq", _tableDef);
			public static readonly IntegerColumn FCREVPROCNUM = DatabaseColumn.Create<IntegerColumn>("fcrevprocnum", _tableDef);
			public static readonly IntegerColumn FCADDLREVIEWREQMAP = DatabaseColumn.Create<IntegerColumn>("fcaddlreviewreqmap", _tableDef);
			public static readonly IntegerColumn FCSUBSTITUTEARMAP = DatabaseColumn.Create<IntegerColumn>("fcsubstitutearmap", _tableDef);
			public static readonly IntegerColumn FCREVIEWTHRESHOLD = DatabaseColumn.Create<IntegerColumn>("fcreviewthreshold", _tableDef);
			/// <summary>
			/// The only CurrencyColumn in the table; it backs the decimal field _fcmateriality.
			/// </summary>
			public static readonly CurrencyColumn FCMATERIALITY = DatabaseColumn.Create<CurrencyColumn>("fcmateriality", _tableDef);
			/// <summary>
			/// FCFLEXNUMERIC1 is a CharColumn, so the value is kept as a string with a declared
			/// length of 30, not as a numeric type.
			/// </summary>
			public static readonly CharColumn FCFLEXNUMERIC1 = DatabaseColumn.Create<CharColumn>("fcflexnumeric1", _tableDef);
			public static readonly DateTimeColumn FCFLEXDATE1 = DatabaseColumn.Create<DateTimeColumn>("fcflexdate1", _tableDef);
			public static readonly CharColumn FCFLEXTEXT1 = DatabaseColumn.Create<CharColumn>("fcflextext1", _tableDef);
			public static readonly CharColumn FCSEQUENCESTR = DatabaseColumn.Create<CharColumn>("fcsequencestr", _tableDef);
			public static readonly IntegerColumn FCINITSTAGENUM = DatabaseColumn.Create<IntegerColumn>("fcinitstagenum", _tableDef);
			public static readonly CharColumn FCIDENTIFIER = DatabaseColumn.Create<CharColumn>("fcidentifier", _tableDef);
			public static readonly CharColumn FCCOMPLETEOFFSET = DatabaseColumn.Create<CharColumn>("fccompleteoffset", _tableDef);
			/// <summary>
			/// All bundles the 50 descriptors in the same order as the backing fields and the
			/// MapColumn calls. Adding a column touches six places in this class: a descriptor here
			/// and in this list, a ColumnNames constant, a backing field, a property, a MapColumn
			/// call, and a ColumnDefinition placed in the array at the matching position.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(
				FCJETEMPLATENUM,
				FCACTIVITYNAME,
				FCSECTIONNUM,
				FCCOMPANYNUM,
				FCSTAGENUM,
				FCENTRYTYPEPERIOD,
				FCDESCRIPTIONID,
				FCENTRYEXPLANATIONID,
				FCJOURNALENTRYSTATUS,
				PREPARERUSERNUM,
				REVIEWERUSERNUM,
				REVIEWER2USERNUM,
				FCCLOSEMONTHMAP,
				FLAGS,
				FCSECUREENTRY,
				FCTIMESTOGENERATE,
				FCTESTPLANNUM,
				REVIEWER3USERNUM,
				REVIEWER4USERNUM,
				REVIEWER5USERNUM,
				FCSPECIFICDATETEXT,
				FCSPECIFICDUEDATE,
				FCCLASSIFICATION,
				POSTERUSERNUM,
				FCREQREVIEWLVL,
				RETURNTOREVIEWER,
				NUMADDREVIEWSREQ,
				NUMADDREVIEWSDONE,
				FCPROPOSALNUM,
				FCCONTROLTYPE,
				FCPARENTNUM,
				PARENTENTITYNUM,
				FCSPAWNDUEDAYS,
				FCENTITYNUM,
				FCLASTPROCUPDATE,
				FCPRIORITY,
				FCCREATEDFROM,
				FCATTACHMENTSREQ,
				FCREVPROCNUM,
				FCADDLREVIEWREQMAP,
				FCSUBSTITUTEARMAP,
				FCREVIEWTHRESHOLD,
				FCMATERIALITY,
				FCFLEXNUMERIC1,
				FCFLEXDATE1,
				FCFLEXTEXT1,
				FCSEQUENCESTR,
				FCINITSTAGENUM,
				FCIDENTIFIER,
				FCCOMPLETEOFFSET);
		}
		/// <summary>
		/// Column names as compile-time string constants, for code that needs a plain string such
		/// as an attribute argument or a switch label. Because they are const, the C# compiler
		/// copies each value into every assembly that uses it, so changing one here requires
		/// rebuilding those callers. Each value repeats the literal given to DatabaseColumn.Create,
		/// setFieldIfDifferent and ColumnDefinition for the same column, but the lists are separate
		/// literals and nothing ties them together at compile time.
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// Name of the primary key column, the same text IsPrimary is set on in initTableDef.
			/// </summary>
			public const string FCJETEMPLATENUM = "fcjetemplatenum";
			public const string FCACTIVITYNAME = "fcactivityname";
			public const string FCSECTIONNUM = "fcsectionnum";
			public const string FCCOMPANYNUM = "fccompanynum";
			public const string FCSTAGENUM = "fcstagenum";
			public const string FCENTRYTYPEPERIOD = "fcentrytypeperiod";
			public const string FCDESCRIPTIONID = "fcdescriptionid";
			public const string FCENTRYEXPLANATIONID = "fcentryexplanationid";
			public const string FCJOURNALENTRYSTATUS = "fcjournalentrystatus";
			public const string PREPARERUSERNUM = "preparerusernum";
			public const string REVIEWERUSERNUM = "reviewerusernum";
			public const string REVIEWER2USERNUM = "reviewer2usernum";
			public const string FCCLOSEMONTHMAP = "fcclosemonthmap";
			public const string FLAGS = "flags";
			public const string FCSECUREENTRY = "fcsecureentry";
			public const string FCTIMESTOGENERATE = "fctimestogenerate";
			public const string FCTESTPLANNUM = "fctestplannum";
			public const string REVIEWER3USERNUM = "reviewer3usernum";
			public const string REVIEWER4USERNUM = "reviewer4usernum";
			public const string REVIEWER5USERNUM = "reviewer5usernum";
			public const string FCSPECIFICDATETEXT = "fcspecificdatetext";
			public const string FCSPECIFICDUEDATE = "fcspecificduedate";
			public const string FCCLASSIFICATION = "fcclassification";
			public const string POSTERUSERNUM = "posterusernum";
			public const string FCREQREVIEWLVL = "fcreqreviewlvl";
			public const string RETURNTOREVIEWER = "returntoreviewer";
			public const string NUMADDREVIEWSREQ = "numaddreviewsreq";
			public const string NUMADDREVIEWSDONE = "numaddreviewsdone";
			public const string FCPROPOSALNUM = "fcproposalnum";
			public const string FCCONTROLTYPE = "fccontroltype";
			public const string FCPARENTNUM = "fcparentnum";
			public const string PARENTENTITYNUM = "parententitynum";
			public const string FCSPAWNDUEDAYS = "fcspawnduedays";
			public const string FCENTITYNUM = "fcentitynum";
			public const string FCLASTPROCUPDATE = "fclastprocupdate";
			public const string FCPRIORITY = "fcpriority";
			public const string FCCREATEDFROM = "fccreatedfrom";
			public const string FCATTACHMENTSREQ = "fcattachmentsreq";
			public const string FCREVPROCNUM = "fcrevprocnum";
			public const string FCADDLREVIEWREQMAP = "fcaddlreviewreqmap";
			public const string FCSUBSTITUTEARMAP = "fcsubstitutearmap";
			public const string FCREVIEWTHRESHOLD = "fcreviewthreshold";
			public const string FCMATERIALITY = "fcmateriality";
			public const string FCFLEXNUMERIC1 = "fcflexnumeric1";
			public const string FCFLEXDATE1 = "fcflexdate1";
			public const string FCFLEXTEXT1 = "fcflextext1";
			public const string FCSEQUENCESTR = "fcsequencestr";
			public const string FCINITSTAGENUM = "fcinitstagenum";
			public const string FCIDENTIFIER = "fcidentifier";
			public const string FCCOMPLETEOFFSET = "fccompleteoffset";
		}
		#endregion

		#region Private Fields
		
		/// <summary>
		/// Backing fields for the 50 columns. The longs start at 0 and the decimal at 0m by C#
		/// default, while the strings and DateTimes start at the Default constants. The map action
		/// writes these fields by ref, so values loaded through the mapper do not pass through the
		/// property setters.
		/// </summary>
		private long _fcjetemplatenum;
		/// <summary>
		/// Strings begin at Default.ONBASE_DEFAULT_STRING instead of null, so a new instance holds
		/// that value here until a caller or the mapper assigns another one, null included.
		/// </summary>
		private string _fcactivityname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _fcsectionnum;
		private long _fccompanynum;
		private long _fcstagenum;
		private long _fcentrytypeperiod;
		private long _fcdescriptionid;
		private long _fcentryexplanationid;
		private long _fcjournalentrystatus;
		private long _preparerusernum;
		private long _reviewerusernum;
		private long _reviewer2usernum;
		private long _fcclosemonthmap;
		private long _flags;
		private long _fcsecureentry;
		private long _fctimestogenerate;
		private long _fctestplannum;
		private long _reviewer3usernum;
		private long _reviewer4usernum;
		private long _reviewer5usernum;
		private string _fcspecificdatetext = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// DateTime is a value type and cannot be null, so this field, like _fclastprocupdate and
		/// _fcflexdate1, starts at Default.ONBASE_DEFAULT_DATETIME instead of DateTime's own
		/// default; code that tests whether one of these dates was ever set should compare against
		/// that constant.
		/// </summary>
		private DateTime _fcspecificduedate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _fcclassification;
		private long _posterusernum;
		private long _fcreqreviewlvl;
		private long _returntoreviewer;
		private long _numaddreviewsreq;
		private long _numaddreviewsdone;
		private long _fcproposalnum;
		private long _fccontroltype;
		private long _fcparentnum;
		private long _parententitynum;
		private string _fcspawnduedays = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _fcentitynum;
		private DateTime _fclastprocupdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _fcpriority;
		private long _fccreatedfrom;
		private long _fcattachmentsreq;
		private long _fcrevprocnum;
		private long _fcaddlreviewreqmap;
		private long _fcsubstitutearmap;
		private long _fcreviewthreshold;
		/// <summary>
		/// The only decimal field; it starts at 0m and maps to the Currency column fcmateriality.
		/// </summary>
		private decimal _fcmateriality;
		private string _fcflexnumeric1 = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private DateTime _fcflexdate1 = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private string _fcflextext1 = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _fcsequencestr = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _fcinitstagenum;
		private string _fcidentifier = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _fccompleteoffset = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		#endregion

		/// <summary>
		/// Leaves every field at its initializer value, so a new instance carries key 0 until a
		/// caller sets the key or SetMaxnumKey generates one.
		/// </summary>
		public fcmjournalentrytemplts()
		{
		}

		/// <summary>
		/// Built once when the type initializes and shared by every instance. Because the field is
		/// static, it is not part of an instance's serialized state.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Returns the one shared definition, so every instance of this type hands the data layer
		/// the same object; a change made to it would be seen by all of them.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		/// <summary>
		/// The setter goes through setFieldIfDifferent like every other property; SetMaxnumKey
		/// relies on that when it assigns a generated key.
		/// </summary>
		public long fcjetemplatenum
		{
			get { return _fcjetemplatenum; }
			set { setFieldIfDifferent(ref _fcjetemplatenum, value, "fcjetemplatenum"); }
		}
		/// <summary>
		/// initTableDef declares fcactivityname as Char with length 200, the widest text column in
		/// this table.
		/// </summary>
		public string fcactivityname
		{
			get { return _fcactivityname; }
			set { setFieldIfDifferent(ref _fcactivityname, value, "fcactivityname"); }
		}
		public long fcsectionnum
		{
			get { return _fcsectionnum; }
			set { setFieldIfDifferent(ref _fcsectionnum, value, "fcsectionnum"); }
		}
		/// <summary>
		/// fccompanynum is the third column of index fcmjournalentrytemplts3, after fcentitynum and
		/// fcjournalentrystatus.
		/// </summary>
		public long fccompanynum
		{
			get { return _fccompanynum; }
			set { setFieldIfDifferent(ref _fccompanynum, value, "fccompanynum"); }
		}
		/// <summary>
		/// fcstagenum and fcinitstagenum are separate columns; no setter in this class copies one
		/// into the other.
		/// </summary>
		public long fcstagenum
		{
			get { return _fcstagenum; }
			set { setFieldIfDifferent(ref _fcstagenum, value, "fcstagenum"); }
		}
		public long fcentrytypeperiod
		{
			get { return _fcentrytypeperiod; }
			set { setFieldIfDifferent(ref _fcentrytypeperiod, value, "fcentrytypeperiod"); }
		}
		/// <summary>
		/// fcdescriptionid is the third column of index fcmjournalentrytemplts4.
		/// </summary>
		public long fcdescriptionid
		{
			get { return _fcdescriptionid; }
			set { setFieldIfDifferent(ref _fcdescriptionid, value, "fcdescriptionid"); }
		}
		public long fcentryexplanationid
		{
			get { return _fcentryexplanationid; }
			set { setFieldIfDifferent(ref _fcentryexplanationid, value, "fcentryexplanationid"); }
		}
		/// <summary>
		/// fcjournalentrystatus is the second column of both composite indexes 3 and 4. Database
		/// engines use a composite index from its leading column, so a filter on the status alone
		/// gets less help than one that also gives fcentitynum.
		/// </summary>
		public long fcjournalentrystatus
		{
			get { return _fcjournalentrystatus; }
			set { setFieldIfDifferent(ref _fcjournalentrystatus, value, "fcjournalentrystatus"); }
		}
		public long preparerusernum
		{
			get { return _preparerusernum; }
			set { setFieldIfDifferent(ref _preparerusernum, value, "preparerusernum"); }
		}
		/// <summary>
		/// reviewerusernum and reviewer2usernum through reviewer5usernum are five independent long
		/// columns; the setters impose no order or uniqueness among them.
		/// </summary>
		public long reviewerusernum
		{
			get { return _reviewerusernum; }
			set { setFieldIfDifferent(ref _reviewerusernum, value, "reviewerusernum"); }
		}
		public long reviewer2usernum
		{
			get { return _reviewer2usernum; }
			set { setFieldIfDifferent(ref _reviewer2usernum, value, "reviewer2usernum"); }
		}
		public long fcclosemonthmap
		{
			get { return _fcclosemonthmap; }
			set { setFieldIfDifferent(ref _fcclosemonthmap, value, "fcclosemonthmap"); }
		}
		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}
		public long fcsecureentry
		{
			get { return _fcsecureentry; }
			set { setFieldIfDifferent(ref _fcsecureentry, value, "fcsecureentry"); }
		}
		public long fctimestogenerate
		{
			get { return _fctimestogenerate; }
			set { setFieldIfDifferent(ref _fctimestogenerate, value, "fctimestogenerate"); }
		}
		public long fctestplannum
		{
			get { return _fctestplannum; }
			set { setFieldIfDifferent(ref _fctestplannum, value, "fctestplannum"); }
		}
		public long reviewer3usernum
		{
			get { return _reviewer3usernum; }
			set { setFieldIfDifferent(ref _reviewer3usernum, value, "reviewer3usernum"); }
		}
		public long reviewer4usernum
		{
			get { return _reviewer4usernum; }
			set { setFieldIfDifferent(ref _reviewer4usernum, value, "reviewer4usernum"); }
		}
		public long reviewer5usernum
		{
			get { return _reviewer5usernum; }
			set { setFieldIfDifferent(ref _reviewer5usernum, value, "reviewer5usernum"); }
		}
		/// <summary>
		/// fcspecificdatetext is text with a declared length of 50 and is stored apart from the
		/// DateTime fcspecificduedate; setting either one leaves the other unchanged.
		/// </summary>
		public string fcspecificdatetext
		{
			get { return _fcspecificdatetext; }
			set { setFieldIfDifferent(ref _fcspecificdatetext, value, "fcspecificdatetext"); }
		}
		/// <summary>
		/// A DateTime whose starting value is Default.ONBASE_DEFAULT_DATETIME, not
		/// DateTime.MinValue.
		/// </summary>
		public DateTime fcspecificduedate
		{
			get { return _fcspecificduedate; }
			set { setFieldIfDifferent(ref _fcspecificduedate, value, "fcspecificduedate"); }
		}
		public long fcclassification
		{
			get { return _fcclassification; }
			set { setFieldIfDifferent(ref _fcclassification, value, "fcclassification"); }
		}
		public long posterusernum
		{
			get { return _posterusernum; }
			set { setFieldIfDifferent(ref _posterusernum, value, "posterusernum"); }
		}
		public long fcreqreviewlvl
		{
			get { return _fcreqreviewlvl; }
			set { setFieldIfDifferent(ref _fcreqreviewlvl, value, "fcreqreviewlvl"); }
		}
		public long returntoreviewer
		{
			get { return _returntoreviewer; }
			set { setFieldIfDifferent(ref _returntoreviewer, value, "returntoreviewer"); }
		}
		public long numaddreviewsreq
		{
			get { return _numaddreviewsreq; }
			set { setFieldIfDifferent(ref _numaddreviewsreq, value, "numaddreviewsreq"); }
		}
		/// <summary>
		/// numaddreviewsreq and numaddreviewsdone are plain longs; nothing in this class keeps the
		/// done count at or below the required count.
		/// </summary>
		public long numaddreviewsdone
		{
			get { return _numaddreviewsdone; }
			set { setFieldIfDifferent(ref _numaddreviewsdone, value, "numaddreviewsdone"); }
		}
		public long fcproposalnum
		{
			get { return _fcproposalnum; }
			set { setFieldIfDifferent(ref _fcproposalnum, value, "fcproposalnum"); }
		}
		public long fccontroltype
		{
			get { return _fccontroltype; }
			set { setFieldIfDifferent(ref _fccontroltype, value, "fccontroltype"); }
		}
		/// <summary>
		/// fcparentnum alone makes up the non-unique index fcmjournalentrytemplts2, so many rows
		/// may share one value and lookups by that value can use the index.
		/// </summary>
		public long fcparentnum
		{
			get { return _fcparentnum; }
			set { setFieldIfDifferent(ref _fcparentnum, value, "fcparentnum"); }
		}
		public long parententitynum
		{
			get { return _parententitynum; }
			set { setFieldIfDifferent(ref _parententitynum, value, "parententitynum"); }
		}
		/// <summary>
		/// A string with a declared length of 15.
		/// </summary>
		public string fcspawnduedays
		{
			get { return _fcspawnduedays; }
			set { setFieldIfDifferent(ref _fcspawnduedays, value, "fcspawnduedays"); }
		}
		/// <summary>
		/// fcentitynum is the leading column of both composite indexes 3 and 4, so queries that
		/// filter on it can use either one.
		/// </summary>
		public long fcentitynum
		{
			get { return _fcentitynum; }
			set { setFieldIfDifferent(ref _fcentitynum, value, "fcentitynum"); }
		}
		/// <summary>
		/// Starts at Default.ONBASE_DEFAULT_DATETIME; nothing in this class updates it on its own
		/// when other fields change.
		/// </summary>
		public DateTime fclastprocupdate
		{
			get { return _fclastprocupdate; }
			set { setFieldIfDifferent(ref _fclastprocupdate, value, "fclastprocupdate"); }
		}
		public long fcpriority
		{
			get { return _fcpriority; }
			set { setFieldIfDifferent(ref _fcpriority, value, "fcpriority"); }
		}
		public long fccreatedfrom
		{
			get { return _fccreatedfrom; }
			set { setFieldIfDifferent(ref _fccreatedfrom, value, "fccreatedfrom"); }
		}
		public long fcattachmentsreq
		{
			get { return _fcattachmentsreq; }
			set { setFieldIfDifferent(ref _fcattachmentsreq, value, "fcattachmentsreq"); }
		}
		/// <summary>
		/// fcrevprocnum is the fourth column of index fcmjournalentrytemplts4, after fcentitynum,
		/// fcjournalentrystatus and fcdescriptionid.
		/// </summary>
		public long fcrevprocnum
		{
			get { return _fcrevprocnum; }
			set { setFieldIfDifferent(ref _fcrevprocnum, value, "fcrevprocnum"); }
		}
		public long fcaddlreviewreqmap
		{
			get { return _fcaddlreviewreqmap; }
			set { setFieldIfDifferent(ref _fcaddlreviewreqmap, value, "fcaddlreviewreqmap"); }
		}
		public long fcsubstitutearmap
		{
			get { return _fcsubstitutearmap; }
			set { setFieldIfDifferent(ref _fcsubstitutearmap, value, "fcsubstitutearmap"); }
		}
		public long fcreviewthreshold
		{
			get { return _fcreviewthreshold; }
			set { setFieldIfDifferent(ref _fcreviewthreshold, value, "fcreviewthreshold"); }
		}
		/// <summary>
		/// Decimal property over the Currency column fcmateriality.
		/// </summary>
		public decimal fcmateriality
		{
			get { return _fcmateriality; }
			set { setFieldIfDifferent(ref _fcmateriality, value, "fcmateriality"); }
		}
		/// <summary>
		/// Text with a declared length of 30.
		/// </summary>
		public string fcflexnumeric1
		{
			get { return _fcflexnumeric1; }
			set { setFieldIfDifferent(ref _fcflexnumeric1, value, "fcflexnumeric1"); }
		}
		public DateTime fcflexdate1
		{
			get { return _fcflexdate1; }
			set { setFieldIfDifferent(ref _fcflexdate1, value, "fcflexdate1"); }
		}
		public string fcflextext1
		{
			get { return _fcflextext1; }
			set { setFieldIfDifferent(ref _fcflextext1, value, "fcflextext1"); }
		}
		/// <summary>
		/// fcsequencestr is a Char column with length 25. If it holds digits, database ordering on
		/// it compares characters, so for example "10" sorts before "9".
		/// </summary>
		public string fcsequencestr
		{
			get { return _fcsequencestr; }
			set { setFieldIfDifferent(ref _fcsequencestr, value, "fcsequencestr"); }
		}
		public long fcinitstagenum
		{
			get { return _fcinitstagenum; }
			set { setFieldIfDifferent(ref _fcinitstagenum, value, "fcinitstagenum"); }
		}
		/// <summary>
		/// Text with a declared length of 25.
		/// </summary>
		public string fcidentifier
		{
			get { return _fcidentifier; }
			set { setFieldIfDifferent(ref _fcidentifier, value, "fcidentifier"); }
		}
		/// <summary>
		/// fccompleteoffset is a Char column with length 20, held as a string.
		/// </summary>
		public string fccompleteoffset
		{
			get { return _fccompleteoffset; }
			set { setFieldIfDifferent(ref _fccompleteoffset, value, "fccompleteoffset"); }
		}
		/// <summary>
		/// Lazily caches typeof(fcmjournalentrytemplts).Name, which gives "fcmjournalentrytemplts",
		/// the same text as the table name literal in initTableDef. The two come from different
		/// sources, so renaming the class would change this value but not the definition's table
		/// name. There is no lock: two threads on the first read each compute the same string, and
		/// the later write stores an identical value.
		/// </summary>
		public static string TableName
		{
			get
			{
			   if(_tableName == null)
				{
					_tableName = typeof(fcmjournalentrytemplts).Name;
				}
				return _tableName;
			}
		}
		
		/// <summary>
		/// Registers one map action. The lambda captures this instance and hands the mapper each
		/// backing field by ref together with its descriptor, so the mapper can read or write the
		/// field directly without calling a setter. The calls follow the order of Columns.All, and
		/// each pairs a field with the descriptor of matching type: long with IntegerColumn, string
		/// with CharColumn, DateTime with DateTimeColumn and decimal with CurrencyColumn.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
				// Key field first, paired with the primary key descriptor.
				objectMapper.MapColumn(ref _fcjetemplatenum, Columns.FCJETEMPLATENUM);
				objectMapper.MapColumn(ref _fcactivityname, Columns.FCACTIVITYNAME);
				objectMapper.MapColumn(ref _fcsectionnum, Columns.FCSECTIONNUM);
				objectMapper.MapColumn(ref _fccompanynum, Columns.FCCOMPANYNUM);
				objectMapper.MapColumn(ref _fcstagenum, Columns.FCSTAGENUM);
				objectMapper.MapColumn(ref _fcentrytypeperiod, Columns.FCENTRYTYPEPERIOD);
				objectMapper.MapColumn(ref _fcdescriptionid, Columns.FCDESCRIPTIONID);
				objectMapper.MapColumn(ref _fcentryexplanationid, Columns.FCENTRYEXPLANATIONID);
				objectMapper.MapColumn(ref _fcjournalentrystatus, Columns.FCJOURNALENTRYSTATUS);
				objectMapper.MapColumn(ref _preparerusernum, Columns.PREPARERUSERNUM);
				objectMapper.MapColumn(ref _reviewerusernum, Columns.REVIEWERUSERNUM);
				objectMapper.MapColumn(ref _reviewer2usernum, Columns.REVIEWER2USERNUM);
				objectMapper.MapColumn(ref _fcclosemonthmap, Columns.FCCLOSEMONTHMAP);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _fcsecureentry, Columns.FCSECUREENTRY);
				objectMapper.MapColumn(ref _fctimestogenerate, Columns.FCTIMESTOGENERATE);
				objectMapper.MapColumn(ref _fctestplannum, Columns.FCTESTPLANNUM);
				objectMapper.MapColumn(ref _reviewer3usernum, Columns.REVIEWER3USERNUM);
				objectMapper.MapColumn(ref _reviewer4usernum, Columns.REVIEWER4USERNUM);
				objectMapper.MapColumn(ref _reviewer5usernum, Columns.REVIEWER5USERNUM);
				objectMapper.MapColumn(ref _fcspecificdatetext, Columns.FCSPECIFICDATETEXT);
				objectMapper.MapColumn(ref _fcspecificduedate, Columns.FCSPECIFICDUEDATE);
				objectMapper.MapColumn(ref _fcclassification, Columns.FCCLASSIFICATION);
				objectMapper.MapColumn(ref _posterusernum, Columns.POSTERUSERNUM);
				objectMapper.MapColumn(ref _fcreqreviewlvl, Columns.FCREQREVIEWLVL);
				objectMapper.MapColumn(ref _returntoreviewer, Columns.RETURNTOREVIEWER);
				objectMapper.MapColumn(ref _numaddreviewsreq, Columns.NUMADDREVIEWSREQ);
				objectMapper.MapColumn(ref _numaddreviewsdone, Columns.NUMADDREVIEWSDONE);
				objectMapper.MapColumn(ref _fcproposalnum, Columns.FCPROPOSALNUM);
				objectMapper.MapColumn(ref _fccontroltype, Columns.FCCONTROLTYPE);
				objectMapper.MapColumn(ref _fcparentnum, Columns.FCPARENTNUM);
				objectMapper.MapColumn(ref _parententitynum, Columns.PARENTENTITYNUM);
				objectMapper.MapColumn(ref _fcspawnduedays, Columns.FCSPAWNDUEDAYS);
				objectMapper.MapColumn(ref _fcentitynum, Columns.FCENTITYNUM);
				objectMapper.MapColumn(ref _fclastprocupdate, Columns.FCLASTPROCUPDATE);
				objectMapper.MapColumn(ref _fcpriority, Columns.FCPRIORITY);
				objectMapper.MapColumn(ref _fccreatedfrom, Columns.FCCREATEDFROM);
				objectMapper.MapColumn(ref _fcattachmentsreq, Columns.FCATTACHMENTSREQ);
				objectMapper.MapColumn(ref _fcrevprocnum, Columns.FCREVPROCNUM);
				objectMapper.MapColumn(ref _fcaddlreviewreqmap, Columns.FCADDLREVIEWREQMAP);
				objectMapper.MapColumn(ref _fcsubstitutearmap, Columns.FCSUBSTITUTEARMAP);
				objectMapper.MapColumn(ref _fcreviewthreshold, Columns.FCREVIEWTHRESHOLD);
				// The one decimal-to-Currency pairing in the map.
				objectMapper.MapColumn(ref _fcmateriality, Columns.FCMATERIALITY);
				objectMapper.MapColumn(ref _fcflexnumeric1, Columns.FCFLEXNUMERIC1);
				objectMapper.MapColumn(ref _fcflexdate1, Columns.FCFLEXDATE1);
				objectMapper.MapColumn(ref _fcflextext1, Columns.FCFLEXTEXT1);
				objectMapper.MapColumn(ref _fcsequencestr, Columns.FCSEQUENCESTR);
				objectMapper.MapColumn(ref _fcinitstagenum, Columns.FCINITSTAGENUM);
				objectMapper.MapColumn(ref _fcidentifier, Columns.FCIDENTIFIER);
				objectMapper.MapColumn(ref _fccompleteoffset, Columns.FCCOMPLETEOFFSET);
			});
		}

		/// <summary>
		/// Acts only while the key is zero, so an object that already has a key, whether loaded by
		/// the mapper or set by a caller, keeps it. Example: a freshly constructed object has key 0
		/// and receives the generated value; an object whose key is 42 is left as it is. A second
		/// call on the same object does not ask the generator again, as long as the first call
		/// returned a nonzero value.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if(fcjetemplatenum == 0)
			{
				// The key comes from the named legacy key sequence for this data source, not from
				// MAX over the table here. The same sequence must be used for every insert into
				// this table, or keys could collide.
				// Assigned through the property rather than the field, so the new key is recorded
				// as a change and is written with the row.
				fcjetemplatenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.FCJETemplateNum);
			}
		}

		/// <summary>
		/// Returns false for every instance; the result does not depend on any field.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		/// <summary>
		/// Builds the 50 column definitions and the four indexes. Each Property string names the
		/// private backing field, leading underscore included, not the public property, so renaming
		/// a field means updating that string as well. Index 1 is unique on the key; index 2 covers
		/// fcparentnum; index 3 covers fcentitynum, fcjournalentrystatus and fccompanynum; index 4
		/// covers fcentitynum, fcjournalentrystatus, fcdescriptionid, fcrevprocnum and the key.
		/// Each call returns a new TableDefinition, and the _tableDef initializer keeps the one
		/// that instances use.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// The only column with IsPrimary true and the only one with a nonzero MaxNumKey. It is
			// not an identity column, so the key value has to be on the object before it is
			// written, which is what SetMaxnumKey supplies.
			ColumnDefinition _fcjetemplatenum = new ColumnDefinition("fcjetemplatenum", DataType.Integer) { Property = "_fcjetemplatenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 569 };
			// Char columns pass an explicit length as the third argument (200 here); Integer,
			// DateTime and Currency columns take none.
			ColumnDefinition _fcactivityname = new ColumnDefinition("fcactivityname", DataType.Char, 200) { Property = "_fcactivityname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition _fcsectionnum = new ColumnDefinition("fcsectionnum", DataType.Integer) { Property = "_fcsectionnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition _fccompanynum = new ColumnDefinition("fccompanynum", DataType.Integer) { Property = "_fccompanynum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition _fcstagenum = new ColumnDefinition("fcstagenum", DataType.Integer) { Property = "_fcstagenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition _fcentrytypeperiod = new ColumnDefinition("fcentrytypeperiod", DataType.Integer) { Property = "_fcentrytypeperiod", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition _fcdescriptionid = new ColumnDefinition("fcdescriptionid", DataType.Integer) { Property = "_fcdescriptionid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition _fcentryexplanationid = new ColumnDefinition("fcentryexplanationid", DataType.Integer) { Property = "_fcentryexplanationid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition _fcjournalentrystatus = new ColumnDefinition("fcjournalentrystatus", DataType.Integer) { Property = "_fcjournalentrystatus", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition _preparerusernum = new ColumnDefinition("preparerusernum", DataType.Integer) { Property = "_preparerusernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition _reviewerusernum = new ColumnDefinition("reviewerusernum", DataType.Integer) { Property = "_reviewerusernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition _reviewer2usernum = new ColumnDefinition("reviewer2usernum", DataType.Integer) { Property = "_reviewer2usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition _fcclosemonthmap = new ColumnDefinition("fcclosemonthmap", DataType.Integer) { Property = "_fcclosemonthmap", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition _flags = new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition _fcsecureentry = new ColumnDefinition("fcsecureentry", DataType.Integer) { Property = "_fcsecureentry", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition _fctimestogenerate = new ColumnDefinition("fctimestogenerate", DataType.Integer) { Property = "_fctimestogenerate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition _fctestplannum = new ColumnDefinition("fctestplannum", DataType.Integer) { Property = "_fctestplannum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition _reviewer3usernum = new ColumnDefinition("reviewer3usernum", DataType.Integer) { Property = "_reviewer3usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition _reviewer4usernum = new ColumnDefinition("reviewer4usernum", DataType.Integer) { Property = "_reviewer4usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition _reviewer5usernum = new ColumnDefinition("reviewer5usernum", DataType.Integer) { Property = "_reviewer5usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition _fcspecificdatetext = new ColumnDefinition("fcspecificdatetext", DataType.Char, 50) { Property = "_fcspecificdatetext", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			// DateTime columns take no length; this one backs _fcspecificduedate.
			ColumnDefinition _fcspecificduedate = new ColumnDefinition("fcspecificduedate", DataType.DateTime) { Property = "_fcspecificduedate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition _fcclassification = new ColumnDefinition("fcclassification", DataType.Integer) { Property = "_fcclassification", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition _posterusernum = new ColumnDefinition("posterusernum", DataType.Integer) { Property = "_posterusernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition _fcreqreviewlvl = new ColumnDefinition("fcreqreviewlvl", DataType.Integer) { Property = "_fcreqreviewlvl", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition _returntoreviewer = new ColumnDefinition("returntoreviewer", DataType.Integer) { Property = "_returntoreviewer", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition _numaddreviewsreq = new ColumnDefinition("numaddreviewsreq", DataType.Integer) { Property = "_numaddreviewsreq", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition _numaddreviewsdone = new ColumnDefinition("numaddreviewsdone", DataType.Integer) { Property = "_numaddreviewsdone", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition _fcproposalnum = new ColumnDefinition("fcproposalnum", DataType.Integer) { Property = "_fcproposalnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition _fccontroltype = new ColumnDefinition("fccontroltype", DataType.Integer) { Property = "_fccontroltype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition _fcparentnum = new ColumnDefinition("fcparentnum", DataType.Integer) { Property = "_fcparentnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition _parententitynum = new ColumnDefinition("parententitynum", DataType.Integer) { Property = "_parententitynum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			// Declared length 15, matching the string field _fcspawnduedays.
			ColumnDefinition _fcspawnduedays = new ColumnDefinition("fcspawnduedays", DataType.Char, 15) { Property = "_fcspawnduedays", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition _fcentitynum = new ColumnDefinition("fcentitynum", DataType.Integer) { Property = "_fcentitynum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition _fclastprocupdate = new ColumnDefinition("fclastprocupdate", DataType.DateTime) { Property = "_fclastprocupdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition _fcpriority = new ColumnDefinition("fcpriority", DataType.Integer) { Property = "_fcpriority", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition _fccreatedfrom = new ColumnDefinition("fccreatedfrom", DataType.Integer) { Property = "_fccreatedfrom", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition _fcattachmentsreq = new ColumnDefinition("fcattachmentsreq", DataType.Integer) { Property = "_fcattachmentsreq", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition _fcrevprocnum = new ColumnDefinition("fcrevprocnum", DataType.Integer) { Property = "_fcrevprocnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition _fcaddlreviewreqmap = new ColumnDefinition("fcaddlreviewreqmap", DataType.Integer) { Property = "_fcaddlreviewreqmap", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition _fcsubstitutearmap = new ColumnDefinition("fcsubstitutearmap", DataType.Integer) { Property = "_fcsubstitutearmap", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition _fcreviewthreshold = new ColumnDefinition("fcreviewthreshold", DataType.Integer) { Property = "_fcreviewthreshold", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			// The table's only Currency column, paired with the decimal _fcmateriality.
			ColumnDefinition _fcmateriality = new ColumnDefinition("fcmateriality", DataType.Currency) { Property = "_fcmateriality", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition _fcflexnumeric1 = new ColumnDefinition("fcflexnumeric1", DataType.Char, 30) { Property = "_fcflexnumeric1", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition _fcflexdate1 = new ColumnDefinition("fcflexdate1", DataType.DateTime) { Property = "_fcflexdate1", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition _fcflextext1 = new ColumnDefinition("fcflextext1", DataType.Char, 50) { Property = "_fcflextext1", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition _fcsequencestr = new ColumnDefinition("fcsequencestr", DataType.Char, 25) { Property = "_fcsequencestr", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition _fcinitstagenum = new ColumnDefinition("fcinitstagenum", DataType.Integer) { Property = "_fcinitstagenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition _fcidentifier = new ColumnDefinition("fcidentifier", DataType.Char, 25) { Property = "_fcidentifier", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			// Last column definition; it must also come last in the array passed to
			// TableDefinition, just as FCCOMPLETEOFFSET ends Columns.All.
			ColumnDefinition _fccompleteoffset = new ColumnDefinition("fccompleteoffset", DataType.Char, 20) { Property = "_fccompleteoffset", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };

			// The column array order must match Columns.All and the map action so positions line
			// up across the three lists.
			// Returns the definition that becomes the shared _tableDef for all instances.
			return new TableDefinition(
				"fcmjournalentrytemplts",
				new[] { _fcjetemplatenum, _fcactivityname, _fcsectionnum, _fccompanynum, _fcstagenum, _fcentrytypeperiod, _fcdescriptionid, _fcentryexplanationid, _fcjournalentrystatus, _preparerusernum, _reviewerusernum, _reviewer2usernum, _fcclosemonthmap, _flags, _fcsecureentry, _fctimestogenerate, _fctestplannum, _reviewer3usernum, _reviewer4usernum, _reviewer5usernum, _fcspecificdatetext, _fcspecificduedate, _fcclassification, _posterusernum, _fcreqreviewlvl, _returntoreviewer, _numaddreviewsreq, _numaddreviewsdone, _fcproposalnum, _fccontroltype, _fcparentnum, _parententitynum, _fcspawnduedays, _fcentitynum, _fclastprocupdate, _fcpriority, _fccreatedfrom, _fcattachmentsreq, _fcrevprocnum, _fcaddlreviewreqmap, _fcsubstitutearmap, _fcreviewthreshold, _fcmateriality, _fcflexnumeric1, _fcflexdate1, _fcflextext1, _fcsequencestr, _fcinitstagenum, _fcidentifier, _fccompleteoffset },
				new[]{
					new IndexDefinition("fcmjournalentrytemplts1", new [] { _fcjetemplatenum }, DbSpace.Data)				{ IsUnique = true },
					new IndexDefinition("fcmjournalentrytemplts2", new [] { _fcparentnum } , DbSpace.Data),
					new IndexDefinition("fcmjournalentrytemplts3", new [] { _fcentitynum, _fcjournalentrystatus, _fccompanynum } , DbSpace.Data),
					new IndexDefinition("fcmjournalentrytemplts4", new [] { _fcentitynum, _fcjournalentrystatus, _fcdescriptionid, _fcrevprocnum, _fcjetemplatenum } , DbSpace.Data)
				},
				DbSpace.Data,
				typeof(fcmjournalentrytemplts),
				"dranerel");
		}

		/// <summary>
		/// Cache behind TableName, null until the first read. It is static, so it is shared by all
		/// instances and is not part of an instance's serialized state.
		/// </summary>
		[NonSerialized]
		private static String _tableName;
	}
}
