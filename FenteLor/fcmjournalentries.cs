/*
 * Maps one row of the fcmjournalentries table onto a changeable record: private fields hold the
 * column values, and each public property reads its field directly and writes through
 * setFieldIfDifferent, passing the column name as a string. A static table definition is built
 * once by initTableDef when the class is first used, and every instance hands back that same
 * object. It lists the columns in a fixed order with their types, lengths and key flags, and
 * defines indexes that point into that order by position. The nested Columns handles and
 * ColumnNames constants describe the same columns for query code, and InitializeColumns ties each
 * backing field to its Columns handle so rows can be loaded into and saved from the fields. A
 * column is named in six places: a field, a property setter string, a Columns handle, a
 * ColumnNames constant, a columnDefs entry and a MapColumn call, and before a new entry is saved
 * SetMaxnumKey fills in the primary key if it is still zero.
 */
using
System;
using
System.Collections.Generic;
using
System.Data;
using
Meldanix.Data;
using
Meldanix.ADCU;
using
System.Runtime.Serialization;
using
Microsoft.Extensions.Logging;

namespace
FenteLor
{
	/// <summary>
	/// Record for one row of the fcmjournalentries table. Each property setter calls
	/// setFieldIfDifferent, so assigning a value equal to the current one does not mark the field
	/// as changed.
	/// </summary>
	[
	Serializable()
	]
	public	sealed
	class
	fcmjournalentries
	:
	DataObject
	{
		/// <summary>
		/// Primary key field, position 0 in columnDefs. It is the only column of the unique index
		/// fcmjournalentries1 and the first column of fcmjournalentries10. The field has no
		/// initializer, so a new instance starts at 0, the value SetMaxnumKey treats as having no
		/// key yet.
		/// </summary>
		private	long	_fcjournalentrynum ;
		/// <summary>
		/// Position 1 in columnDefs. fcmjournalentries4 indexes this column on its own, so a lookup
		/// that filters only on this value has an index it can use.
		/// </summary>
		private	long	_fcjetemplatenum ;
		/// <summary>
		/// Strings and dates start at the shared defaults rather than null or DateTime.MinValue.
		/// Numeric fields start at zero, and a zero fcjournalentrynum is what tells SetMaxnumKey
		/// that the entry needs a new key.
		/// </summary>
		private string _fcactivityname = Common.Default.ONBASE_DEFAULT_STRING ;
		/// <summary>
		/// Position 3 in columnDefs and the single column of the index fcmjournalentries2.
		/// </summary>
		private	long	_fcsectionnum ;
		/// <summary>
		/// Position 4 in columnDefs. It has its own index, fcmjournalentries5, and it is also
		/// second to last in both fcmjournalentries10 and fcmjournalentries11, just before
		/// fcstagenum.
		/// </summary>
		private	long	_fccompanynum ;
		/// <summary>
		/// Position 5 in columnDefs and the last column of both fcmjournalentries10 and
		/// fcmjournalentries11. It is a separate column from fcinitstagenum at position 69, which
		/// no index covers, so setting one never changes the other.
		/// </summary>
		private	long	_fcstagenum ;
		/// <summary>
		/// Position 6 in columnDefs. None of the indexes built in initTableDef includes it, so
		/// filtering on it alone has no index to use.
		/// </summary>
		private	long	_fcentrytypeperiod ;
		/// <summary>
		/// Position 7 in columnDefs. In fcmjournalentries3 it comes after fccloseyear, so that
		/// index orders entries by year and then by month. For example, year 5 with month 12 sorts
		/// before year 6 with month 1.
		/// </summary>
		private	long	_fcclosemonth ;
		/// <summary>
		/// Position 8 in columnDefs and the first key column of fcmjournalentries3, listed there as
		/// columnDefs[8] ahead of columnDefs[7].
		/// </summary>
		private	long	_fccloseyear ;
		private	long	_fcdescriptionid ;
		/// <summary>
		/// fcnonstandard and fcexception sit at positions 10 and 11. Both are plain long columns,
		/// and this class gives no meaning to particular values: the setters store whatever long is
		/// assigned.
		/// </summary>
		private	long	_fcnonstandard ;
		private	long	_fcexception ;
		/// <summary>
		/// Position 12 in columnDefs. It is stored independently of fcexception, so changing one
		/// leaves the other as it was.
		/// </summary>
		private	long	_fcexceptreasonnotenum ;
		/// <summary>
		/// Position 13 in columnDefs and the most indexed column here. It is the first column of
		/// fcmjournalentries8, 9 and 11 and the second of fcmjournalentries10 and 12.
		/// </summary>
		private	long	_fcjournalentrystatus ;
		/// <summary>
		/// Position 14 in columnDefs. It is not the same column as fcreversedentry at position 27.
		/// Both are long and their names differ by one letter, so mixing them up in a setter name
		/// string or a MapColumn call would still compile.
		/// </summary>
		private	long	_fcreverseentry ;
		/// <summary>
		/// Every instance returns the same static definition, so instances never hold their own
		/// copy of the schema.
		/// </summary>
		protected internal
		override
		Meldanix.Data.TableDefinition
		GetTableDefinition
		(	)
		{
			// The field is set once, from initTableDef, during the class's static initialization,
			// and no code in this class assigns it again.
			return
				_tableDef ;
		}
		/// <summary>
		/// If a nonzero value is assigned here before SetMaxnumKey runs, that method keeps it and
		/// never calls the key generator for this entry. Assigning 0 returns the entry to the state
		/// that makes SetMaxnumKey generate a key.
		/// </summary>
		public
		long
		fcjournalentrynum
		{
			get
			{
				return
					_fcjournalentrynum ;
			}
			set
			{
				// The name string passed here must match the column name. A mismatch records the
				// change against the wrong column or against none.
				setFieldIfDifferent<long>(ref
					_fcjournalentrynum,
					value,
					"fcjournalentrynum"
				);
			}
		}
		public
		long
		fcjetemplatenum
		{
			get
			{
				return
					_fcjetemplatenum ;
			}
			set
			{
				setFieldIfDifferent<long>(ref
					_fcjetemplatenum,
					value,
					"fcjetemplatenum"
				);
			}
		}
		/// <summary>
		/// Backed by a Char column of length 200. The setter hands the string on without checking
		/// its length, so this class does not enforce the 200-character limit.
		/// </summary>
		public
		string
		fcactivityname
		{
			get
			{
				return
					_fcactivityname ;
			}
			set
			{
				setFieldIfDifferent<string>(ref
					_fcactivityname,
					value,
					"fcactivityname"
				);
			}
		}
		public
		long
		fcsectionnum
		{
			get
			{
				return
					_fcsectionnum ;
			}
			set
			{
				setFieldIfDifferent<long>(ref
					_fcsectionnum,
					value,
					"fcsectionnum"
				);
			}
		}
		public
		long
		fccompanynum
		{
			get
			{
				return
					_fccompanynum ;
			}
			set
			{
				setFieldIfDifferent<long>(ref
					_fccompanynum,
					value,
					"fccompanynum"
				);
			}
		}
		public
		long
		fcstagenum
		{
			get
			{
				return
					_fcstagenum ;
			}
			set
			{
				setFieldIfDifferent<long>(ref
					_fcstagenum,
					value,
					"fcstagenum"
				);
			}
		}
		public
		long
		fcentrytypeperiod
		{
			get
			{
				return
					_fcentrytypeperiod ;
			}
			set
			{
				setFieldIfDifferent<long>(ref
					_fcentrytypeperiod,
					value,
					"fcentrytypeperiod"
				);
			}
		}
		/// <summary>
		/// The setter accepts any long. Nothing in this class limits the value to a month range or
		/// checks it against fccloseyear.
		/// </summary>
		public
		long
		fcclosemonth
		{
			get
			{
				return
					_fcclosemonth ;
			}
			set
			{
				setFieldIfDifferent<long>(ref
					_fcclosemonth,
					value,
					"fcclosemonth"
				);
			}
		}
		public
		long
		fccloseyear
		{
			get
			{
				return
					_fccloseyear ;
			}
			set
			{
				setFieldIfDifferent<long>(ref
					_fccloseyear,
					value,
					"fccloseyear"
				);
			}
		}
		public
		long
		fcdescriptionid
		{
			get
			{
				return
					_fcdescriptionid ;
			}
			set
			{
				setFieldIfDifferent<long>(ref
					_fcdescriptionid,
					value,
					"fcdescriptionid"
				);
			}
		}
		public
		long
		fcnonstandard
		{
			get
			{
				return
					_fcnonstandard ;
			}
			set
			{
				setFieldIfDifferent<long>(ref
					_fcnonstandard,
					value,
					"fcnonstandard"
				);
			}
		}
		public
		long
		fcexception
		{
			get
			{
				return
					_fcexception ;
			}
			set
			{
				setFieldIfDifferent<long>(ref
					_fcexception,
					value,
					"fcexception"
				);
			}
		}
		public
		long
		fcexceptreasonnotenum
		{
			get
			{
				return
					_fcexceptreasonnotenum ;
			}
			set
			{
				setFieldIfDifferent<long>(ref
					_fcexceptreasonnotenum,
					value,
					"fcexceptreasonnotenum"
				);
			}
		}
		public
		long
		fcjournalentrystatus
		{
			get
			{
				return
					_fcjournalentrystatus ;
			}
			set
			{
				setFieldIfDifferent<long>(ref
					_fcjournalentrystatus,
					value,
					"fcjournalentrystatus"
				);
			}
		}
		public
		long
		fcreverseentry
		{
			get
			{
				return
					_fcreverseentry ;
			}
			set
			{
				setFieldIfDifferent<long>(ref
					_fcreverseentry,
					value,
					"fcreverseentry"
				);
			}
		}
	/// <summary>
	/// The reversal date has its own DateTime column at position 15. It is not derived from
	/// fcreverseentry, so each has to be set separately.
	/// </summary>
	private	DateTime	_fcreversaldate = Common.Default.ONBASE_DEFAULT_DATETIME ;
	/// <summary>
	/// fcexplanationnotenum, fcmanagernotenum and fcaccountingnotenum sit at positions 16, 17 and
	/// 18 as long columns, and none of them is part of an index.
	/// </summary>
	private	long	_fcexplanationnotenum ;
	private	long	_fcmanagernotenum ;
	private	long	_fcaccountingnotenum ;
	/// <summary>
	/// The four date fields from here are positions 19 to 22. preparebydate and prepareddate are
	/// distinct columns, so writing one leaves the other at its starting default.
	/// </summary>
	private	DateTime	_completeddate = Common.Default.ONBASE_DEFAULT_DATETIME ;
	private	DateTime	_preparebydate = Common.Default.ONBASE_DEFAULT_DATETIME ;
	private	DateTime	_prepareddate = Common.Default.ONBASE_DEFAULT_DATETIME ;
	private	DateTime	_revieweddate = Common.Default.ONBASE_DEFAULT_DATETIME ;
	public	DateTime	fcreversaldate
	{
		get
		{
			return
				_fcreversaldate ;
		}
		set
		{
			setFieldIfDifferent<DateTime>(ref
				_fcreversaldate,
				value,
				"fcreversaldate"
			);
		}
	}
	public
	long
	fcexplanationnotenum
		{
			get
			{
				return
					_fcexplanationnotenum ;
			}
			set
			{
				setFieldIfDifferent<long>(ref
					_fcexplanationnotenum,
					value,
					"fcexplanationnotenum"
				);
			}
		}
		public
		long
		fcmanagernotenum
		{
			get
			{
				return
					_fcmanagernotenum ;
			}
			set
			{
				setFieldIfDifferent<long>(ref
					_fcmanagernotenum,
					value,
					"fcmanagernotenum"
				);
			}
		}
		public
		long
		fcaccountingnotenum
		{
			get
			{
				return
					_fcaccountingnotenum ;
			}
			set
			{
				setFieldIfDifferent<long>(ref
					_fcaccountingnotenum,
					value,
					"fcaccountingnotenum"
				);
			}
		}
	/// <summary>
	/// Position 19 in columnDefs, and no index covers it. Nothing in this class sets it when
	/// another field such as fcjournalentrystatus changes; it holds only what is assigned or
	/// loaded.
	/// </summary>
	public	DateTime	completeddate
	{
		get
		{
			return
				_completeddate ;
		}
		set
		{
			setFieldIfDifferent<DateTime>(ref
				_completeddate,
				value,
				"completeddate"
			);
		}
	}
	public	DateTime	preparebydate
	{
		get
		{
			return
				_preparebydate ;
		}
		set
		{
			setFieldIfDifferent<DateTime>(ref
				_preparebydate,
				value,
				"preparebydate"
			);
		}
	}
	public	DateTime	prepareddate
	{
		get
		{
			return
				_prepareddate ;
		}
		set
		{
			setFieldIfDifferent<DateTime>(ref
				_prepareddate,
				value,
				"prepareddate"
			);
		}
	}
	/// <summary>
	/// Position 22 in columnDefs. It is a separate column from reviewed2date at position 57, and
	/// each is set on its own.
	/// </summary>
	public	DateTime	revieweddate
	{
		get
		{
			return
				_revieweddate ;
		}
		set
		{
			setFieldIfDifferent<DateTime>(ref
				_revieweddate,
				value,
				"revieweddate"
			);
		}
	}
		/// <summary>
		/// Position 23 in columnDefs, and it appears in fcmjournalentries10 and 11. It is separate
		/// from preparedbyusernum at position 48, which no index covers.
		/// </summary>
		private	long	_preparerusernum ;
		/// <summary>
		/// Position 24 in columnDefs and the last column of fcmjournalentries8. reviewedbyusernum
		/// at position 49 is a different column and has no index.
		/// </summary>
		private	long	_reviewerusernum ;
		/// <summary>
		/// Position 25 in columnDefs and the last column of fcmjournalentries9. Indexes 8 and 9
		/// share their first four columns: 8 ends with reviewerusernum and 9 ends with this one.
		/// </summary>
		private	long	_reviewer2usernum ;
		/// <summary>
		/// Position 26 in columnDefs. It is a long column kept apart from fcclosemonth at position
		/// 7, and no index includes it.
		/// </summary>
		private	long	_fcclosemonthmap ;
		/// <summary>
		/// Position 27 in columnDefs, distinct from fcreverseentry at position 14.
		/// </summary>
		private	long	_fcreversedentry ;
		private	long	_fcexceptionflaggedby ;
		/// <summary>
		/// A single long column at position 29. This class defines no bit meanings for it, and the
		/// setter stores the whole value. Changing one bit therefore means reading flags, altering
		/// the value and assigning the result back.
		/// </summary>
		private	long	_flags ;
		/// <summary>
		/// Backed by a Char column of length 150 at position 30. No length check is made in this
		/// class before the value is passed on.
		/// </summary>
		private string _fcpostingreference = Common.Default.ONBASE_DEFAULT_STRING ;
		/// <summary>
		/// Position 31 in columnDefs, a long column with no index.
		/// </summary>
		private	long	_fcsecureentry ;
		/// <summary>
		/// reviewer3usernum, reviewer4usernum and reviewer5usernum sit at positions 32 to 34.
		/// Unlike reviewerusernum and reviewer2usernum, none of them is part of any index.
		/// </summary>
		private	long	_reviewer3usernum ;
		private	long	_reviewer4usernum ;
		private	long	_reviewer5usernum ;
	/// <summary>
	/// Position 35 in columnDefs. It is the fourth key column of fcmjournalentries8, 9 and 11 and
	/// the fifth of fcmjournalentries10, and in each of those four it comes right after
	/// fcentitynum.
	/// </summary>
	private	DateTime	_fcspecificduedate = Common.Default.ONBASE_DEFAULT_DATETIME ;
	public
	long
	preparerusernum
		{
			get
			{
				return
					_preparerusernum ;
			}
			set
			{
				setFieldIfDifferent<long>(ref
					_preparerusernum,
					value,
					"preparerusernum"
				);
			}
		}
		public
		long
		reviewerusernum
		{
			get
			{
				return
					_reviewerusernum ;
			}
			set
			{
				setFieldIfDifferent<long>(ref
					_reviewerusernum,
					value,
					"reviewerusernum"
				);
			}
		}
		public
		long
		reviewer2usernum
		{
			get
			{
				return
					_reviewer2usernum ;
			}
			set
			{
				setFieldIfDifferent<long>(ref
					_reviewer2usernum,
					value,
					"reviewer2usernum"
				);
			}
		}
		public
		long
		fcclosemonthmap
		{
			get
			{
				return
					_fcclosemonthmap ;
			}
			set
			{
				setFieldIfDifferent<long>(ref
					_fcclosemonthmap,
					value,
					"fcclosemonthmap"
				);
			}
		}
		public
		long
		fcreversedentry
		{
			get
			{
				return
					_fcreversedentry ;
			}
			set
			{
				setFieldIfDifferent<long>(ref
					_fcreversedentry,
					value,
					"fcreversedentry"
				);
			}
		}
		public
		long
		fcexceptionflaggedby
		{
			get
			{
				return
					_fcexceptionflaggedby ;
			}
			set
			{
				setFieldIfDifferent<long>(ref
					_fcexceptionflaggedby,
					value,
					"fcexceptionflaggedby"
				);
			}
		}
		public
		long
		flags
		{
			get
			{
				return
					_flags ;
			}
			set
			{
				setFieldIfDifferent<long>(ref
					_flags,
					value,
					"flags"
				);
			}
		}
	public	string	fcpostingreference
	{
		get
		{
			return
				_fcpostingreference ;
		}
		set
		{
			setFieldIfDifferent<string>(ref
				_fcpostingreference,
				value,
				"fcpostingreference"
			);
		}
	}
	public
	long
	fcsecureentry
		{
			get
			{
				return
					_fcsecureentry ;
			}
			set
			{
				setFieldIfDifferent<long>(ref
					_fcsecureentry,
					value,
					"fcsecureentry"
				);
			}
		}
		public
		long
		reviewer3usernum
		{
			get
			{
				return
					_reviewer3usernum ;
			}
			set
			{
				setFieldIfDifferent<long>(ref
					_reviewer3usernum,
					value,
					"reviewer3usernum"
				);
			}
		}
		public
		long
		reviewer4usernum
		{
			get
			{
				return
					_reviewer4usernum ;
			}
			set
			{
				setFieldIfDifferent<long>(ref
					_reviewer4usernum,
					value,
					"reviewer4usernum"
				);
			}
		}
		public
		long
		reviewer5usernum
		{
			get
			{
				return
					_reviewer5usernum ;
			}
			set
			{
				setFieldIfDifferent<long>(ref
					_reviewer5usernum,
					value,
					"reviewer5usernum"
				);
			}
		}
	public	DateTime	fcspecificduedate
	{
		get
		{
			return
				_fcspecificduedate ;
		}
		set
		{
			setFieldIfDifferent<DateTime>(ref
				_fcspecificduedate,
				value,
				"fcspecificduedate"
			);
		}
	}
		/// <summary>
		/// Position 36 in columnDefs, a long column with no index.
		/// </summary>
		private	long	_fcclassification ;
	/// <summary>
	/// Backed by a Char column of length 100 at position 37, held as a string with no length check
	/// in this class.
	/// </summary>
	private string _fcjetype = Common.Default.ONBASE_DEFAULT_STRING ;
	/// <summary>
	/// A DateTime column at position 38. It is separate from fcpostingreference, which holds text
	/// rather than a date.
	/// </summary>
	private	DateTime	_fcpostingdate = Common.Default.ONBASE_DEFAULT_DATETIME ;
	public
	long
	fcclassification
		{
			get
			{
				return
					_fcclassification ;
			}
			set
			{
				setFieldIfDifferent<long>(ref
					_fcclassification,
					value,
					"fcclassification"
				);
			}
		}
	public	string	fcjetype
	{
		get
		{
			return
				_fcjetype ;
		}
		set
		{
			setFieldIfDifferent<string>(ref
				_fcjetype,
				value,
				"fcjetype"
			);
		}
	}
	public	DateTime	fcpostingdate
	{
		get
		{
			return
				_fcpostingdate ;
		}
		set
		{
			setFieldIfDifferent<DateTime>(ref
				_fcpostingdate,
				value,
				"fcpostingdate"
			);
		}
	}
		/// <summary>
		/// Position 39 in columnDefs, a long column that no index covers.
		/// </summary>
		private	long	_posterusernum ;
		/// <summary>
		/// Position 40 in columnDefs. It is stored as a long like the other numeric columns, and
		/// this class attaches no meaning to any value.
		/// </summary>
		private	long	_returntoreviewer ;
		/// <summary>
		/// numaddreviewsreq at position 41 and numaddreviewsdone at position 42 are stored
		/// independently. This class neither compares them nor updates one when the other changes.
		/// </summary>
		private	long	_numaddreviewsreq ;
		private	long	_numaddreviewsdone ;
		/// <summary>
		/// Position 43 in columnDefs, with no index.
		/// </summary>
		private	long	_fccontroltype ;
		/// <summary>
		/// Position 44 in columnDefs and the only column of fcmjournalentries6.
		/// </summary>
		private	long	_fcparentnum ;
		/// <summary>
		/// Position 45 in columnDefs and not indexed, whereas fcentitynum at position 46 appears in
		/// four indexes.
		/// </summary>
		private	long	_parententitynum ;
		/// <summary>
		/// Position 46 in columnDefs. It is the third key column of fcmjournalentries8, 9 and 11
		/// and the fourth of fcmjournalentries10.
		/// </summary>
		private	long	_fcentitynum ;
		/// <summary>
		/// Position 47 in columnDefs. It is the first column of fcmjournalentries12, and in
		/// fcmjournalentries8 through 11 it comes directly after fcjournalentrystatus.
		/// </summary>
		private	long	_fccloseeventnum ;
		/// <summary>
		/// preparedbyusernum, reviewedbyusernum and reviewedby2usernum sit at positions 48 to 50
		/// and are not indexed. The user columns that do appear in indexes are preparerusernum,
		/// reviewerusernum and reviewer2usernum.
		/// </summary>
		private	long	_preparedbyusernum ;
		private	long	_reviewedbyusernum ;
		private	long	_reviewedby2usernum ;
		/// <summary>
		/// Position 51 in columnDefs, a long column with no index.
		/// </summary>
		private	long	_fcpriority ;
		private	long	_fcrevprocnum ;
		/// <summary>
		/// Position 53 in columnDefs. The setter stores the number it is given, and nothing in this
		/// class counts attachments or keeps this value in step with them.
		/// </summary>
		private	long	_fcnumattachments ;
		/// <summary>
		/// Positions 54 to 56 hold fcreturnnotenum, fcpreparernoterf and fcreviewernoterf. All
		/// three are long columns outside every index.
		/// </summary>
		private	long	_fcreturnnotenum ;
		private	long	_fcpreparernoterf ;
		private	long	_fcreviewernoterf ;
	/// <summary>
	/// A DateTime column at position 57, separate from revieweddate at position 22.
	/// </summary>
	private	DateTime	_reviewed2date = Common.Default.ONBASE_DEFAULT_DATETIME ;
	public	DateTime	reviewed2date
	{
		get
		{
			return
				_reviewed2date ;
		}
		set
		{
			setFieldIfDifferent<DateTime>(ref
				_reviewed2date,
				value,
				"reviewed2date"
			);
		}
	}
		/// <summary>
		/// Position 58 in columnDefs, a long column with no index.
		/// </summary>
		private	long	_returnforclarnum ;
		/// <summary>
		/// Position 59 in columnDefs, a long column with no index.
		/// </summary>
		private	long	_fcimportance ;
	/// <summary>
	/// Stored as decimal to match the Currency column type of fcmateriality.
	/// </summary>
	private	decimal	_fcmateriality ;
public
	long
	posterusernum
	{
		get
		{
			return
				_posterusernum ;
		}
		set
		{
			setFieldIfDifferent<long>(ref
				_posterusernum,
				value,
				"posterusernum"
			);
		}
	}
	public
	long
	returntoreviewer
	{
		get
		{
			return
				_returntoreviewer ;
		}
		set
		{
			setFieldIfDifferent<long>(ref
				_returntoreviewer,
				value,
				"returntoreviewer"
			);
		}
	}
	public
	long
	numaddreviewsreq
	{
		get
		{
			return
				_numaddreviewsreq ;
		}
		set
		{
			setFieldIfDifferent<long>(ref
				_numaddreviewsreq,
				value,
				"numaddreviewsreq"
			);
		}
	}
	public
	long
	numaddreviewsdone
	{
		get
		{
			return
				_numaddreviewsdone ;
		}
		set
		{
			setFieldIfDifferent<long>(ref
				_numaddreviewsdone,
				value,
				"numaddreviewsdone"
			);
		}
	}
	public
	long
	fccontroltype
		{
			get
			{
				return
					_fccontroltype ;
			}
			set
			{
				setFieldIfDifferent<long>(ref
					_fccontroltype,
					value,
					"fccontroltype"
				);
			}
		}
		public
		long
		fcparentnum
		{
			get
			{
				return
					_fcparentnum ;
			}
			set
			{
				setFieldIfDifferent<long>(ref
					_fcparentnum,
					value,
					"fcparentnum"
				);
			}
		}
		public
		long
		parententitynum
		{
			get
			{
				return
					_parententitynum ;
			}
			set
			{
				setFieldIfDifferent<long>(ref
					_parententitynum,
					value,
					"parententitynum"
				);
			}
		}
		public
		long
		fcentitynum
		{
			get
			{
				return
					_fcentitynum ;
			}
			set
			{
				setFieldIfDifferent<long>(ref
					_fcentitynum,
					value,
					"fcentitynum"
				);
			}
		}
		public
		long
		fccloseeventnum
		{
			get
			{
				return
					_fccloseeventnum ;
			}
			set
			{
				setFieldIfDifferent<long>(ref
					_fccloseeventnum,
					value,
					"fccloseeventnum"
				);
			}
		}
		public
		long
		preparedbyusernum
		{
			get
			{
				return
					_preparedbyusernum ;
			}
			set
			{
				setFieldIfDifferent<long>(ref
					_preparedbyusernum,
					value,
					"preparedbyusernum"
				);
			}
		}
		public
		long
		reviewedbyusernum
		{
			get
			{
				return
					_reviewedbyusernum ;
			}
			set
			{
				setFieldIfDifferent<long>(ref
					_reviewedbyusernum,
					value,
					"reviewedbyusernum"
				);
			}
		}
		public
		long
		reviewedby2usernum
		{
			get
			{
				return
					_reviewedby2usernum ;
			}
			set
			{
				setFieldIfDifferent<long>(ref
					_reviewedby2usernum,
					value,
					"reviewedby2usernum"
				);
			}
		}
		public
		long
		fcpriority
		{
			get
			{
				return
					_fcpriority ;
			}
			set
			{
				setFieldIfDifferent<long>(ref
					_fcpriority,
					value,
					"fcpriority"
				);
			}
		}
		public
		long
		fcrevprocnum
		{
			get
			{
				return
					_fcrevprocnum ;
			}
			set
			{
				setFieldIfDifferent<long>(ref
					_fcrevprocnum,
					value,
					"fcrevprocnum"
				);
			}
		}
		public
		long
		fcnumattachments
		{
			get
			{
				return
					_fcnumattachments ;
			}
			set
			{
				setFieldIfDifferent<long>(ref
					_fcnumattachments,
					value,
					"fcnumattachments"
				);
			}
		}
		public
		long
		fcreturnnotenum
		{
			get
			{
				return
					_fcreturnnotenum ;
			}
			set
			{
				setFieldIfDifferent<long>(ref
					_fcreturnnotenum,
					value,
					"fcreturnnotenum"
				);
			}
		}
		public
		long
		fcpreparernoterf
		{
			get
			{
				return
					_fcpreparernoterf ;
			}
			set
			{
				setFieldIfDifferent<long>(ref
					_fcpreparernoterf,
					value,
					"fcpreparernoterf"
				);
			}
		}
		public
		long
		fcreviewernoterf
		{
			get
			{
				return
					_fcreviewernoterf ;
			}
			set
			{
				setFieldIfDifferent<long>(ref
					_fcreviewernoterf,
					value,
					"fcreviewernoterf"
				);
			}
		}
	public
	long
	returnforclarnum
		{
			get
			{
				return
					_returnforclarnum ;
			}
			set
			{
				setFieldIfDifferent<long>(ref
					_returnforclarnum,
					value,
					"returnforclarnum"
				);
			}
		}
		public
		long
		fcimportance
		{
			get
			{
				return
					_fcimportance ;
			}
			set
			{
				setFieldIfDifferent<long>(ref
					_fcimportance,
					value,
					"fcimportance"
				);
			}
		}
	/// <summary>
	/// A new instance reads 0m here until a value is assigned or loaded, because a decimal field
	/// with no initializer starts at zero.
	/// </summary>
	public	decimal	fcmateriality
	{
		get
		{
			return
				_fcmateriality ;
		}
		set
		{
			setFieldIfDifferent<decimal>(ref
				_fcmateriality,
				value,
				"fcmateriality"
			);
		}
	}
	/// <summary>
	/// Held as a string in a Char column of length 30 at position 61. Nothing in this class parses
	/// or checks its contents, and fcflexnumeric2 at position 64 has the same layout.
	/// </summary>
	private string _fcflexnumeric1 = Common.Default.ONBASE_DEFAULT_STRING ;
	/// <summary>
	/// fcflexdate1 at position 62 and fcflexdate2 at position 65 are DateTime columns. Each starts
	/// at the shared default date, not at a value derived from the other.
	/// </summary>
	private	DateTime	_fcflexdate1 = Common.Default.ONBASE_DEFAULT_DATETIME ;
	/// <summary>
	/// fcflextext1 at position 63 and fcflextext2 at position 66 are Char columns of length 50,
	/// held as strings.
	/// </summary>
	private string _fcflextext1 = Common.Default.ONBASE_DEFAULT_STRING ;
	private string _fcflexnumeric2 = Common.Default.ONBASE_DEFAULT_STRING ;
	private	DateTime	_fcflexdate2 = Common.Default.ONBASE_DEFAULT_DATETIME ;
	private string _fcflextext2 = Common.Default.ONBASE_DEFAULT_STRING ;
	/// <summary>
	/// A DateTime column at position 67, separate from prepareddate at position 21, so setting one
	/// does not set the other.
	/// </summary>
	private	DateTime	_fcinitprepareddate = Common.Default.ONBASE_DEFAULT_DATETIME ;
	/// <summary>
	/// A Char column of length 25 at position 68, held as a string.
	/// </summary>
	private string _fcsequencestr = Common.Default.ONBASE_DEFAULT_STRING ;
		/// <summary>
		/// Position 69 in columnDefs. It has no index, unlike fcstagenum at position 5.
		/// </summary>
		private	long	_fcinitstagenum ;
	/// <summary>
	/// A Char column of length 25 at position 70. It is the last entry in columnDefs, in
	/// Columns.All and in the MapColumn list, so a new column added after it has to be appended in
	/// all three places in the same relative order.
	/// </summary>
	private string _fcidentifier = Common.Default.ONBASE_DEFAULT_STRING ;
	public	string	fcflexnumeric1
	{
		get
		{
			return
				_fcflexnumeric1 ;
		}
		set
		{
			setFieldIfDifferent<string>(ref
				_fcflexnumeric1,
				value,
				"fcflexnumeric1"
			);
		}
	}
	public	DateTime	fcflexdate1
	{
		get
		{
			return
				_fcflexdate1 ;
		}
		set
		{
			setFieldIfDifferent<DateTime>(ref
				_fcflexdate1,
				value,
				"fcflexdate1"
			);
		}
	}
	public	string	fcflextext1
	{
		get
		{
			return
				_fcflextext1 ;
		}
		set
		{
			setFieldIfDifferent<string>(ref
				_fcflextext1,
				value,
				"fcflextext1"
			);
		}
	}
	public	string	fcflexnumeric2
	{
		get
		{
			return
				_fcflexnumeric2 ;
		}
		set
		{
			setFieldIfDifferent<string>(ref
				_fcflexnumeric2,
				value,
				"fcflexnumeric2"
			);
		}
	}
	public	DateTime	fcflexdate2
	{
		get
		{
			return
				_fcflexdate2 ;
		}
		set
		{
			setFieldIfDifferent<DateTime>(ref
				_fcflexdate2,
				value,
				"fcflexdate2"
			);
		}
	}
	public	string	fcflextext2
	{
		get
		{
			return
				_fcflextext2 ;
		}
		set
		{
			setFieldIfDifferent<string>(ref
				_fcflextext2,
				value,
				"fcflextext2"
			);
		}
	}
	public	DateTime	fcinitprepareddate
	{
		get
		{
			return
				_fcinitprepareddate ;
		}
		set
		{
			setFieldIfDifferent<DateTime>(ref
				_fcinitprepareddate,
				value,
				"fcinitprepareddate"
			);
		}
	}
	public	string	fcsequencestr
	{
		get
		{
			return
				_fcsequencestr ;
		}
		set
		{
			setFieldIfDifferent<string>(ref
				_fcsequencestr,
				value,
				"fcsequencestr"
			);
		}
	}
		public
		long
		fcinitstagenum
		{
			get
			{
				return
					_fcinitstagenum ;
			}
			set
			{
				setFieldIfDifferent<long>(ref
					_fcinitstagenum,
					value,
					"fcinitstagenum"
				);
			}
		}
	public	string	fcidentifier
	{
		get
		{
			return
				_fcidentifier ;
		}
		set
		{
			setFieldIfDifferent<string>(ref
				_fcidentifier,
				value,
				"fcidentifier"
			);
		}
	}
		/// <summary>
		/// Typed column handles for building queries. Each is bound to the shared table definition
		/// and named with the same string as its column definition.
		/// </summary>
		public	static
		class	Columns
		{
			/// <summary>
			/// Handles are created in textual order the first time Columns is used. Each one reads
			/// fcmjournalentries._tableDef, and reading that outer static field makes the outer
			/// class finish its own static initialization first, so the definition exists by the
			/// time the handle is created.
			/// </summary>
			public	static
			readonly
			IntegerColumn	FCJOURNALENTRYNUM	=	Meldanix.Data.DatabaseColumn.Create<IntegerColumn>
				( "fcjournalentrynum" ,
					_tableDef	);
			public	static
			readonly
			IntegerColumn	FCJETEMPLATENUM	=	Meldanix.Data.DatabaseColumn.Create<IntegerColumn>
				( "fcjetemplatenum" ,
					_tableDef	);
			/// <summary>
			/// The handle kind follows the field type. Strings get CharColumn, longs IntegerColumn,
			/// DateTime DateTimeColumn and the decimal CurrencyColumn, matching the Char, Integer,
			/// DateTime and Currency types given in columnDefs.
			/// </summary>
			public	static
			readonly
			CharColumn	FCACTIVITYNAME	=	Meldanix.Data.DatabaseColumn.Create<CharColumn>
				( "fcactivityname" ,
					_tableDef	);
			public	static
			readonly
			IntegerColumn	FCSECTIONNUM	=	Meldanix.Data.DatabaseColumn.Create<IntegerColumn>
				( "fcsectionnum" ,
					_tableDef	);
			public	static
			readonly
			IntegerColumn	FCCOMPANYNUM	=	Meldanix.Data.DatabaseColumn.Create<IntegerColumn>
				( "fccompanynum" ,
					_tableDef	);
			public	static
			readonly
			IntegerColumn	FCSTAGENUM	=	Meldanix.Data.DatabaseColumn.Create<IntegerColumn>
				( "fcstagenum" ,
					_tableDef	);
			public	static
			readonly
			IntegerColumn	FCENTRYTYPEPERIOD	=	Meldanix.Data.DatabaseColumn.Create<IntegerColumn>
				( "fcentrytypeperiod" ,
					_tableDef	);
			public	static
			readonly
			IntegerColumn	FCCLOSEMONTH	=	Meldanix.Data.DatabaseColumn.Create<IntegerColumn>
				( "fcclosemonth" ,
					_tableDef	);
			public	static
			readonly
			IntegerColumn	FCCLOSEYEAR	=	Meldanix.Data.DatabaseColumn.Create<IntegerColumn>
				( "fccloseyear" ,
					_tableDef	);
			public	static
			readonly
			IntegerColumn	FCDESCRIPTIONID	=	Meldanix.Data.DatabaseColumn.Create<IntegerColumn>
				( "fcdescriptionid" ,
					_tableDef	);
			public	static
			readonly
			IntegerColumn	FCNONSTANDARD	=	Meldanix.Data.DatabaseColumn.Create<IntegerColumn>
				( "fcnonstandard" ,
					_tableDef	);
			public	static
			readonly
			IntegerColumn	FCEXCEPTION	=	Meldanix.Data.DatabaseColumn.Create<IntegerColumn>
				( "fcexception" ,
					_tableDef	);
			public	static
			readonly
			IntegerColumn	FCEXCEPTREASONNOTENUM	=	Meldanix.Data.DatabaseColumn.Create<IntegerColumn>
				( "fcexceptreasonnotenum" ,
					_tableDef	);
			public	static
			readonly
			IntegerColumn	FCJOURNALENTRYSTATUS	=	Meldanix.Data.DatabaseColumn.Create<IntegerColumn>
				( "fcjournalentrystatus" ,
					_tableDef	);
			public	static
			readonly
			IntegerColumn	FCREVERSEENTRY	=	Meldanix.Data.DatabaseColumn.Create<IntegerColumn>
				( "fcreverseentry" ,
					_tableDef	);
		public	static
		readonly
		DateTimeColumn	FCREVERSALDATE	=	Meldanix.Data.DatabaseColumn.Create<DateTimeColumn>
			( "fcreversaldate" ,
				_tableDef	);
		public	static
		readonly
		IntegerColumn	FCEXPLANATIONNOTENUM	=	Meldanix.Data.DatabaseColumn.Create<IntegerColumn>
			( "fcexplanationnotenum" ,
				_tableDef	);
		public	static
		readonly
		IntegerColumn	FCMANAGERNOTENUM	=	Meldanix.Data.DatabaseColumn.Create<IntegerColumn>
			( "fcmanagernotenum" ,
				_tableDef	);
		public	static
		readonly
		IntegerColumn	FCACCOUNTINGNOTENUM	=	Meldanix.Data.DatabaseColumn.Create<IntegerColumn>
			( "fcaccountingnotenum" ,
				_tableDef	);
		public	static
		readonly
		DateTimeColumn	COMPLETEDDATE	=	Meldanix.Data.DatabaseColumn.Create<DateTimeColumn>
			( "completeddate" ,
				_tableDef	);
		public	static
		readonly
		DateTimeColumn	PREPAREBYDATE	=	Meldanix.Data.DatabaseColumn.Create<DateTimeColumn>
			( "preparebydate" ,
				_tableDef	);
		public	static
		readonly
		DateTimeColumn	PREPAREDDATE	=	Meldanix.Data.DatabaseColumn.Create<DateTimeColumn>
			( "prepareddate" ,
				_tableDef	);
		public	static
		readonly
		DateTimeColumn	REVIEWEDDATE	=	Meldanix.Data.DatabaseColumn.Create<DateTimeColumn>
			( "revieweddate" ,
				_tableDef	);
		public	static
		readonly
		IntegerColumn	PREPARERUSERNUM	=	Meldanix.Data.DatabaseColumn.Create<IntegerColumn>
			( "preparerusernum" ,
				_tableDef	);
		public	static
		readonly
		IntegerColumn	REVIEWERUSERNUM	=	Meldanix.Data.DatabaseColumn.Create<IntegerColumn>
			( "reviewerusernum" ,
				_tableDef	);
		public	static
		readonly
		IntegerColumn	REVIEWER2USERNUM	=	Meldanix.Data.DatabaseColumn.Create<IntegerColumn>
			( "reviewer2usernum" ,
				_tableDef	);
		public	static
		readonly
		IntegerColumn	FCCLOSEMONTHMAP	=	Meldanix.Data.DatabaseColumn.Create<IntegerColumn>
			( "fcclosemonthmap" ,
				_tableDef	);
		public	static
		readonly
		IntegerColumn	FCREVERSEDENTRY	=	Meldanix.Data.DatabaseColumn.Create<IntegerColumn>
			( "fcreversedentry" ,
				_tableDef	);
		public	static
		readonly
		IntegerColumn	FCEXCEPTIONFLAGGEDBY	=	Meldanix.Data.DatabaseColumn.Create<IntegerColumn>
			( "fcexceptionflaggedby" ,
				_tableDef	);
		public	static
		readonly
		IntegerColumn	FLAGS	=	Meldanix.Data.DatabaseColumn.Create<IntegerColumn>
			( "flags" ,
				_tableDef	);
		public	static
		readonly
		CharColumn	FCPOSTINGREFERENCE	=	Meldanix.Data.DatabaseColumn.Create<CharColumn>
			( "fcpostingreference" ,
				_tableDef	);
		public	static
		readonly
		IntegerColumn	FCSECUREENTRY	=	Meldanix.Data.DatabaseColumn.Create<IntegerColumn>
			( "fcsecureentry" ,
				_tableDef	);
		public	static
		readonly
		IntegerColumn	REVIEWER3USERNUM	=	Meldanix.Data.DatabaseColumn.Create<IntegerColumn>
			( "reviewer3usernum" ,
				_tableDef	);
		public	static
		readonly
		IntegerColumn	REVIEWER4USERNUM	=	Meldanix.Data.DatabaseColumn.Create<IntegerColumn>
			( "reviewer4usernum" ,
				_tableDef	);
		public	static
		readonly
		IntegerColumn	REVIEWER5USERNUM	=	Meldanix.Data.DatabaseColumn.Create<IntegerColumn>
			( "reviewer5usernum" ,
				_tableDef	);
		public	static
		readonly
		DateTimeColumn	FCSPECIFICDUEDATE	=	Meldanix.Data.DatabaseColumn.Create<DateTimeColumn>
			( "fcspecificduedate" ,
				_tableDef	);
		public	static
		readonly
		IntegerColumn	FCCLASSIFICATION	=	Meldanix.Data.DatabaseColumn.Create<IntegerColumn>
			( "fcclassification" ,
				_tableDef	);
		public	static
		readonly
		CharColumn	FCJETYPE	=	Meldanix.Data.DatabaseColumn.Create<CharColumn>
			( "fcjetype" ,
				_tableDef	);
		public	static
		readonly
		DateTimeColumn	FCPOSTINGDATE	=	Meldanix.Data.DatabaseColumn.Create<DateTimeColumn>
			( "fcpostingdate" ,
				_tableDef	);
		public	static
		readonly
		IntegerColumn	POSTERUSERNUM	=	Meldanix.Data.DatabaseColumn.Create<IntegerColumn>
			( "posterusernum" ,
				_tableDef	);
		public	static
		readonly
		IntegerColumn	RETURNTOREVIEWER	=	Meldanix.Data.DatabaseColumn.Create<IntegerColumn>
			( "returntoreviewer" ,
				_tableDef	);
		public	static
		readonly
		IntegerColumn	NUMADDREVIEWSREQ	=	Meldanix.Data.DatabaseColumn.Create<IntegerColumn>
			( "numaddreviewsreq" ,
				_tableDef	);
		public	static
		readonly
		IntegerColumn	NUMADDREVIEWSDONE	=	Meldanix.Data.DatabaseColumn.Create<IntegerColumn>
			( "numaddreviewsdone" ,
				_tableDef	);
		public	static
		readonly
		IntegerColumn	FCCONTROLTYPE	=	Meldanix.Data.DatabaseColumn.Create<IntegerColumn>
			( "fccontroltype" ,
				_tableDef	);
		public	static
		readonly
		IntegerColumn	FCPARENTNUM	=	Meldanix.Data.DatabaseColumn.Create<IntegerColumn>
			( "fcparentnum" ,
				_tableDef	);
		public	static
		readonly
		IntegerColumn	PARENTENTITYNUM	=	Meldanix.Data.DatabaseColumn.Create<IntegerColumn>
			( "parententitynum" ,
				_tableDef	);
		public	static
		readonly
		IntegerColumn	FCENTITYNUM	=	Meldanix.Data.DatabaseColumn.Create<IntegerColumn>
			( "fcentitynum" ,
				_tableDef	);
		public	static
		readonly
		IntegerColumn	FCCLOSEEVENTNUM	=	Meldanix.Data.DatabaseColumn.Create<IntegerColumn>
			( "fccloseeventnum" ,
				_tableDef	);
		public	static
		readonly
		IntegerColumn	PREPAREDBYUSERNUM	=	Meldanix.Data.DatabaseColumn.Create<IntegerColumn>
			( "preparedbyusernum" ,
				_tableDef	);
		public	static
		readonly
		IntegerColumn	REVIEWEDBYUSERNUM	=	Meldanix.Data.DatabaseColumn.Create<IntegerColumn>
			( "reviewedbyusernum" ,
				_tableDef	);
		public	static
		readonly
		IntegerColumn	REVIEWEDBY2USERNUM	=	Meldanix.Data.DatabaseColumn.Create<IntegerColumn>
			( "reviewedby2usernum" ,
				_tableDef	);
		public	static
		readonly
		IntegerColumn	FCPRIORITY	=	Meldanix.Data.DatabaseColumn.Create<IntegerColumn>
			( "fcpriority" ,
				_tableDef	);
		public	static
		readonly
		IntegerColumn	FCREVPROCNUM	=	Meldanix.Data.DatabaseColumn.Create<IntegerColumn>
			( "fcrevprocnum" ,
				_tableDef	);
		public	static
		readonly
		IntegerColumn	FCNUMATTACHMENTS	=	Meldanix.Data.DatabaseColumn.Create<IntegerColumn>
			( "fcnumattachments" ,
				_tableDef	);
		public	static
		readonly
		IntegerColumn	FCRETURNNOTENUM	=	Meldanix.Data.DatabaseColumn.Create<IntegerColumn>
			( "fcreturnnotenum" ,
				_tableDef	);
		public	static
		readonly
		IntegerColumn	FCPREPARERNOTERF	=	Meldanix.Data.DatabaseColumn.Create<IntegerColumn>
			( "fcpreparernoterf" ,
				_tableDef	);
		public	static
		readonly
		IntegerColumn	FCREVIEWERNOTERF	=	Meldanix.Data.DatabaseColumn.Create<IntegerColumn>
			( "fcreviewernoterf" ,
				_tableDef	);
	public	static
	readonly
	DateTimeColumn	REVIEWED2DATE	=	Meldanix.Data.DatabaseColumn.Create<DateTimeColumn>
		( "reviewed2date" ,
			_tableDef	);
	public	static
	readonly
	IntegerColumn	RETURNFORCLARNUM	=	Meldanix.Data.DatabaseColumn.Create<IntegerColumn>
		( "returnforclarnum" ,
			_tableDef	);
	public	static
	readonly
	IntegerColumn	FCIMPORTANCE	=	Meldanix.Data.DatabaseColumn.Create<IntegerColumn>
		( "fcimportance" ,
			_tableDef	);
	/// <summary>
	/// The only CurrencyColumn in this class, paired with the decimal field _fcmateriality.
	/// </summary>
	public	static
	readonly
	CurrencyColumn	FCMATERIALITY	=	Meldanix.Data.DatabaseColumn.Create<CurrencyColumn>
		( "fcmateriality" ,
			_tableDef	);
	public	static
	readonly
	CharColumn	FCFLEXNUMERIC1	=	Meldanix.Data.DatabaseColumn.Create<CharColumn>
		( "fcflexnumeric1" ,
			_tableDef	);
	public	static
	readonly
	DateTimeColumn	FCFLEXDATE1	=	Meldanix.Data.DatabaseColumn.Create<DateTimeColumn>
		( "fcflexdate1" ,
			_tableDef	);
	public	static
	readonly
	CharColumn	FCFLEXTEXT1	=	Meldanix.Data.DatabaseColumn.Create<CharColumn>
		( "fcflextext1" ,
			_tableDef	);
	public	static
	readonly
	CharColumn	FCFLEXNUMERIC2	=	Meldanix.Data.DatabaseColumn.Create<CharColumn>
		( "fcflexnumeric2" ,
			_tableDef	);
	public	static
	readonly
	DateTimeColumn	FCFLEXDATE2	=	Meldanix.Data.DatabaseColumn.Create<DateTimeColumn>
		( "fcflexdate2" ,
			_tableDef	);
	public	static
	readonly
	CharColumn	FCFLEXTEXT2	=	Meldanix.Data.DatabaseColumn.Create<CharColumn>
		( "fcflextext2" ,
			_tableDef	);
	public	static
	readonly
	DateTimeColumn	FCINITPREPAREDDATE	=	Meldanix.Data.DatabaseColumn.Create<DateTimeColumn>
		( "fcinitprepareddate" ,
			_tableDef	);
	public	static
	readonly
	CharColumn	FCSEQUENCESTR	=	Meldanix.Data.DatabaseColumn.Create<CharColumn>
		( "fcsequencestr" ,
			_tableDef	);
	public	static
	readonly
	IntegerColumn	FCINITSTAGENUM	=	Meldanix.Data.DatabaseColumn.Create<IntegerColumn>
		( "fcinitstagenum" ,
			_tableDef	);
	/// <summary>
	/// FCIDENTIFIER is the last handle declared before All. C# runs static field initializers in
	/// textual order, so All, declared after it, finds every handle already created. If All were
	/// moved above any handle, that handle would still be null when the array is built.
	/// </summary>
	public	static
	readonly
	CharColumn	FCIDENTIFIER	=	Meldanix.Data.DatabaseColumn.Create<CharColumn>
		( "fcidentifier" ,
			_tableDef	);
	/// <summary>
	/// Lists every column in the same order as columnDefs. A column added to the table also has to
	/// be added here, or anything that works from All will leave it out.
	/// </summary>
	public	static
	readonly
	AllColumns	All	=	Meldanix.Data.DatabaseColumn.Create
		( (IEnumerable<DatabaseColumn>)	new	DatabaseColumn	[	]
			{	FCJOURNALENTRYNUM ,	FCJETEMPLATENUM ,	FCACTIVITYNAME ,	FCSECTIONNUM ,
				FCCOMPANYNUM ,	FCSTAGENUM ,	FCENTRYTYPEPERIOD ,	FCCLOSEMONTH ,
				FCCLOSEYEAR ,	FCDESCRIPTIONID ,	FCNONSTANDARD ,	FCEXCEPTION ,
				FCEXCEPTREASONNOTENUM ,	FCJOURNALENTRYSTATUS ,	FCREVERSEENTRY ,	FCREVERSALDATE ,
				FCEXPLANATIONNOTENUM ,	FCMANAGERNOTENUM ,	FCACCOUNTINGNOTENUM ,	COMPLETEDDATE ,
				PREPAREBYDATE ,	PREPAREDDATE ,	REVIEWEDDATE ,	PREPARERUSERNUM ,
				REVIEWERUSERNUM ,	REVIEWER2USERNUM ,	FCCLOSEMONTHMAP ,	FCREVERSEDENTRY ,
				FCEXCEPTIONFLAGGEDBY ,	FLAGS ,	FCPOSTINGREFERENCE ,	FCSECUREENTRY ,
				REVIEWER3USERNUM ,	REVIEWER4USERNUM ,	REVIEWER5USERNUM ,	FCSPECIFICDUEDATE ,
				FCCLASSIFICATION ,	FCJETYPE ,	FCPOSTINGDATE ,	POSTERUSERNUM ,
				RETURNTOREVIEWER ,	NUMADDREVIEWSREQ ,	NUMADDREVIEWSDONE ,	FCCONTROLTYPE ,
				FCPARENTNUM ,	PARENTENTITYNUM ,	FCENTITYNUM ,	FCCLOSEEVENTNUM ,
				PREPAREDBYUSERNUM ,	REVIEWEDBYUSERNUM ,	REVIEWEDBY2USERNUM ,	FCPRIORITY ,
				FCREVPROCNUM ,	FCNUMATTACHMENTS ,	FCRETURNNOTENUM ,	FCPREPARERNOTERF ,
				FCREVIEWERNOTERF ,	REVIEWED2DATE ,	RETURNFORCLARNUM ,	FCIMPORTANCE ,
				FCMATERIALITY ,	FCFLEXNUMERIC1 ,	FCFLEXDATE1 ,	FCFLEXTEXT1 ,
				FCFLEXNUMERIC2 ,	FCFLEXDATE2 ,	FCFLEXTEXT2 ,	FCINITPREPAREDDATE ,
				FCSEQUENCESTR ,	FCINITSTAGENUM ,	FCIDENTIFIER	}	);
		}
		/// <summary>
		/// String constants for the column names, for code that needs a compile-time constant
		/// instead of a column object. They have to stay equal to the names used in initTableDef.
		/// </summary>
		public
		static
		class
		ColumnNames
		{
			/// <summary>
			/// These are const, so their values are copied into any compiled code that uses them.
			/// Changing one here only reaches other assemblies once they are rebuilt.
			/// </summary>
			public	const
			string	FCJOURNALENTRYNUM	=	"fcjournalentrynum";
			public	const
			string	FCJETEMPLATENUM	=	"fcjetemplatenum";
			public	const
			string	FCACTIVITYNAME	=	"fcactivityname";
			public	const
			string	FCSECTIONNUM	=	"fcsectionnum";
			public	const
			string	FCCOMPANYNUM	=	"fccompanynum";
			public	const
			string	FCSTAGENUM	=	"fcstagenum";
			public	const
			string	FCENTRYTYPEPERIOD	=	"fcentrytypeperiod";
			public	const
			string	FCCLOSEMONTH	=	"fcclosemonth";
			public	const
			string	FCCLOSEYEAR	=	"fccloseyear";
			public	const
			string	FCDESCRIPTIONID	=	"fcdescriptionid";
			public	const
			string	FCNONSTANDARD	=	"fcnonstandard";
			public	const
			string	FCEXCEPTION	=	"fcexception";
			public	const
			string	FCEXCEPTREASONNOTENUM	=	"fcexceptreasonnotenum";
			public	const
			string	FCJOURNALENTRYSTATUS	=	"fcjournalentrystatus";
			public	const
			string	FCREVERSEENTRY	=	"fcreverseentry";
			public	const
			string	FCREVERSALDATE	=	"fcreversaldate";
			public	const
			string	FCEXPLANATIONNOTENUM	=	"fcexplanationnotenum";
			public	const
			string	FCMANAGERNOTENUM	=	"fcmanagernotenum";
			public	const
			string	FCACCOUNTINGNOTENUM	=	"fcaccountingnotenum";
			public	const
			string	COMPLETEDDATE	=	"completeddate";
			public	const
			string	PREPAREBYDATE	=	"preparebydate";
			public	const
			string	PREPAREDDATE	=	"prepareddate";
			public	const
			string	REVIEWEDDATE	=	"revieweddate";
			public	const
			string	PREPARERUSERNUM	=	"preparerusernum";
			public	const
			string	REVIEWERUSERNUM	=	"reviewerusernum";
			public	const
			string	REVIEWER2USERNUM	=	"reviewer2usernum";
			public	const
			string	FCCLOSEMONTHMAP	=	"fcclosemonthmap";
			public	const
			string	FCREVERSEDENTRY	=	"fcreversedentry";
			public	const
			string	FCEXCEPTIONFLAGGEDBY	=	"fcexceptionflaggedby";
			public	const
			string	FLAGS	=	"flags";
			public	const
			string	FCPOSTINGREFERENCE	=	"fcpostingreference";
			public	const
			string	FCSECUREENTRY	=	"fcsecureentry";
			public	const
			string	REVIEWER3USERNUM	=	"reviewer3usernum";
			public	const
			string	REVIEWER4USERNUM	=	"reviewer4usernum";
			public	const
			string	REVIEWER5USERNUM	=	"reviewer5usernum";
			public	const
			string	FCSPECIFICDUEDATE	=	"fcspecificduedate";
			public	const
			string	FCCLASSIFICATION	=	"fcclassification";
			public	const
			string	FCJETYPE	=	"fcjetype";
			public	const
			string	FCPOSTINGDATE	=	"fcpostingdate";
			public	const
			string	POSTERUSERNUM	=	"posterusernum";
			public	const
			string	RETURNTOREVIEWER	=	"returntoreviewer";
			public	const
			string	NUMADDREVIEWSREQ	=	"numaddreviewsreq";
			public	const
			string	NUMADDREVIEWSDONE	=	"numaddreviewsdone";
			public	const
			string	FCCONTROLTYPE	=	"fccontroltype";
			public	const
			string	FCPARENTNUM	=	"fcparentnum";
			public	const
			string	PARENTENTITYNUM	=	"parententitynum";
			public	const
			string	FCENTITYNUM	=	"fcentitynum";
			public	const
			string	FCCLOSEEVENTNUM	=	"fccloseeventnum";
			public	const
			string	PREPAREDBYUSERNUM	=	"preparedbyusernum";
			public	const
			string	REVIEWEDBYUSERNUM	=	"reviewedbyusernum";
			public	const
			string	REVIEWEDBY2USERNUM	=	"reviewedby2usernum";
			public	const
			string	FCPRIORITY	=	"fcpriority";
			public	const
			string	FCREVPROCNUM	=	"fcrevprocnum";
			public	const
			string	FCNUMATTACHMENTS	=	"fcnumattachments";
			public	const
			string	FCRETURNNOTENUM	=	"fcreturnnotenum";
			public	const
			string	FCPREPARERNOTERF	=	"fcpreparernoterf";
			public	const
			string	FCREVIEWERNOTERF	=	"fcreviewernoterf";
		public	const
		string	REVIEWED2DATE	=	"reviewed2date";
		public	const
		string	RETURNFORCLARNUM	=	"returnforclarnum";
		public	const
		string	FCIMPORTANCE	=	"fcimportance";
		public	const
		string	FCMATERIALITY	=	"fcmateriality";
		public	const
		string	FCFLEXNUMERIC1	=	"fcflexnumeric1";
		public	const
		string	FCFLEXDATE1	=	"fcflexdate1";
		public	const
		string	FCFLEXTEXT1	=	"fcflextext1";
		public	const
		string	FCFLEXNUMERIC2	=	"fcflexnumeric2";
		public	const
		string	FCFLEXDATE2	=	"fcflexdate2";
		public	const
		string	FCFLEXTEXT2	=	"fcflextext2";
		public	const
		string	FCINITPREPAREDDATE	=	"fcinitprepareddate";
		public	const
		string	FCSEQUENCESTR	=	"fcsequencestr";
		public	const
		string	FCINITSTAGENUM	=	"fcinitstagenum";
		/// <summary>
		/// The last constant. A new column needs its own constant here as well, spelled exactly
		/// like its columnDefs name.
		/// </summary>
		public	const
		string	FCIDENTIFIER	=	"fcidentifier";
	}
		/// <summary>
		/// This is NonSerialized because it is shared static metadata rebuilt by initTableDef, not
		/// part of an entry's state. The Columns fields read it, so it must be initialized before
		/// any of them are created.
		/// </summary>
		[
		NonSerialized
		]
		static
		TableDefinition
				_tableDef	=	initTableDef();
		/// <summary>
		/// Starts as null so that the TableName getter can tell the name has not been computed yet.
		/// It is filled on first read and kept afterwards.
		/// </summary>
		private	static
		string
				_tableName	=	null;
		/// <summary>
		/// The name is computed on first use from the class name, giving "fcmjournalentries", the
		/// same string initTableDef passes. Renaming the class would change this value but not the
		/// literal passed in initTableDef.
		/// </summary>
		public	static
		string
		TableName
		{
			get
			{
				// The cast to object makes this a reference comparison against null. Two threads
				// arriving together can both assign the field, but they assign the same value.
				if	((object)	_tableName	==	null	)
				{
					_tableName	=	typeof( fcmjournalentries ).Name;
				}
				return
					_tableName;
			}
		}
		/// <summary>
		/// Builds the one table definition that every instance shares. Index entries below point
		/// into columnDefs by array position, so inserting, removing or reordering a column
		/// definition silently moves every index onto different columns.
		/// </summary>
		internal	static
		Meldanix.Data.TableDefinition
		initTableDef	(	)
		{
			// columnDefs is filled first because each IndexDefinition below picks its columns out
			// of that array by index.
			ColumnDefinition	[	]	columnDefs;
			IndexDefinition		[	]	indexDefs;
			TableDefinition			tableDef;
			// The order here should match the order of Columns.All and the mapping in
			// InitializeColumns. Each Property value must name the backing field exactly, because
			// it refers to the field by its name as a string.
			columnDefs	=	new
					ColumnDefinition	[	]
				{	new	ColumnDefinition	(	"fcjournalentrynum"	,	Meldanix.Data.DataType.Integer )
 { Property = "_fcjournalentrynum" ,
 IsPrimary	=	true ,
 IsIdentity	=	false,
 MaxNumKey	=	 570
 } ,
								new	ColumnDefinition	(	"fcjetemplatenum"	,	Meldanix.Data.DataType.Integer )
 { Property = "_fcjetemplatenum" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 } ,
								new	ColumnDefinition	(	"fcactivityname"	,	Meldanix.Data.DataType.Char , 200 )
 { Property = "_fcactivityname" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 } ,
								new	ColumnDefinition	(	"fcsectionnum"	,	Meldanix.Data.DataType.Integer )
 { Property = "_fcsectionnum" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 } ,
								new	ColumnDefinition	(	"fccompanynum"	,	Meldanix.Data.DataType.Integer )
 { Property = "_fccompanynum" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 } ,
								new	ColumnDefinition	(	"fcstagenum"	,	Meldanix.Data.DataType.Integer )
 { Property = "_fcstagenum" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 } ,
								new	ColumnDefinition	(	"fcentrytypeperiod"	,	Meldanix.Data.DataType.Integer )
 { Property = "_fcentrytypeperiod" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 } ,
								new	ColumnDefinition	(	"fcclosemonth"	,	Meldanix.Data.DataType.Integer )
 { Property = "_fcclosemonth" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 } ,
								new	ColumnDefinition	(	"fccloseyear"	,	Meldanix.Data.DataType.Integer )
 { Property = "_fccloseyear" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 } ,
								new	ColumnDefinition	(	"fcdescriptionid"	,	Meldanix.Data.DataType.Integer )
 { Property = "_fcdescriptionid" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 } ,
								new	ColumnDefinition	(	"fcnonstandard"	,	Meldanix.Data.DataType.Integer )
 { Property = "_fcnonstandard" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 } ,
								new	ColumnDefinition	(	"fcexception"	,	Meldanix.Data.DataType.Integer )
 { Property = "_fcexception" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 } ,
								new	ColumnDefinition	(	"fcexceptreasonnotenum"	,	Meldanix.Data.DataType.Integer )
 { Property = "_fcexceptreasonnotenum" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 } ,
								new	ColumnDefinition	(	"fcjournalentrystatus"	,	Meldanix.Data.DataType.Integer )
 { Property = "_fcjournalentrystatus" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 } ,
								new	ColumnDefinition	(	"fcreverseentry"	,	Meldanix.Data.DataType.Integer )
 { Property = "_fcreverseentry" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 } ,
			new	ColumnDefinition	(	"fcreversaldate"	,	Meldanix.Data.DataType.DateTime )
 { Property = "_fcreversaldate" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 } ,
			new	ColumnDefinition	(	"fcexplanationnotenum"	,	Meldanix.Data.DataType.Integer )
 { Property = "_fcexplanationnotenum" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 } ,
			new	ColumnDefinition	(	"fcmanagernotenum"	,	Meldanix.Data.DataType.Integer )
 { Property = "_fcmanagernotenum" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 } ,
			new	ColumnDefinition	(	"fcaccountingnotenum"	,	Meldanix.Data.DataType.Integer )
 { Property = "_fcaccountingnotenum" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 } ,
			new	ColumnDefinition	(	"completeddate"	,	Meldanix.Data.DataType.DateTime )
 { Property = "_completeddate" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 } ,
			new	ColumnDefinition	(	"preparebydate"	,	Meldanix.Data.DataType.DateTime )
 { Property = "_preparebydate" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 } ,
			new	ColumnDefinition	(	"prepareddate"	,	Meldanix.Data.DataType.DateTime )
 { Property = "_prepareddate" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 } ,
			new	ColumnDefinition	(	"revieweddate"	,	Meldanix.Data.DataType.DateTime )
 { Property = "_revieweddate" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 } ,
								new	ColumnDefinition	(	"preparerusernum"	,	Meldanix.Data.DataType.Integer )
 { Property = "_preparerusernum" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 } ,
								new	ColumnDefinition	(	"reviewerusernum"	,	Meldanix.Data.DataType.Integer )
 { Property = "_reviewerusernum" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 } ,
								new	ColumnDefinition	(	"reviewer2usernum"	,	Meldanix.Data.DataType.Integer )
 { Property = "_reviewer2usernum" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 } ,
								new	ColumnDefinition	(	"fcclosemonthmap"	,	Meldanix.Data.DataType.Integer )
 { Property = "_fcclosemonthmap" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 } ,
								new	ColumnDefinition	(	"fcreversedentry"	,	Meldanix.Data.DataType.Integer )
 { Property = "_fcreversedentry" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 } ,
								new	ColumnDefinition	(	"fcexceptionflaggedby"	,	Meldanix.Data.DataType.Integer )
 { Property = "_fcexceptionflaggedby" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 } ,
								new	ColumnDefinition	(	"flags"	,	Meldanix.Data.DataType.Integer )
 { Property = "_flags" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 } ,
								new	ColumnDefinition	(	"fcpostingreference"	,	Meldanix.Data.DataType.Char , 150 )
 { Property = "_fcpostingreference" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 } ,
								new	ColumnDefinition	(	"fcsecureentry"	,	Meldanix.Data.DataType.Integer )
 { Property = "_fcsecureentry" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 } ,
								new	ColumnDefinition	(	"reviewer3usernum"	,	Meldanix.Data.DataType.Integer )
 { Property = "_reviewer3usernum" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 } ,
								new	ColumnDefinition	(	"reviewer4usernum"	,	Meldanix.Data.DataType.Integer )
 { Property = "_reviewer4usernum" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 } ,
								new	ColumnDefinition	(	"reviewer5usernum"	,	Meldanix.Data.DataType.Integer )
 { Property = "_reviewer5usernum" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 } ,
			new	ColumnDefinition	(	"fcspecificduedate"	,	Meldanix.Data.DataType.DateTime )
 { Property = "_fcspecificduedate" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 } ,
								new	ColumnDefinition	(	"fcclassification"	,	Meldanix.Data.DataType.Integer )
 { Property = "_fcclassification" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 } ,
								new	ColumnDefinition	(	"fcjetype"	,	Meldanix.Data.DataType.Char , 100 )
 { Property = "_fcjetype" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 } ,
			new	ColumnDefinition	(	"fcpostingdate"	,	Meldanix.Data.DataType.DateTime )
 { Property = "_fcpostingdate" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 } ,
								new	ColumnDefinition	(	"posterusernum"	,	Meldanix.Data.DataType.Integer )
 { Property = "_posterusernum" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 } ,
								new	ColumnDefinition	(	"returntoreviewer"	,	Meldanix.Data.DataType.Integer )
 { Property = "_returntoreviewer" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 } ,
								new	ColumnDefinition	(	"numaddreviewsreq"	,	Meldanix.Data.DataType.Integer )
 { Property = "_numaddreviewsreq" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 } ,
								new	ColumnDefinition	(	"numaddreviewsdone"	,	Meldanix.Data.DataType.Integer )
 { Property = "_numaddreviewsdone" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 } ,
								new	ColumnDefinition	(	"fccontroltype"	,	Meldanix.Data.DataType.Integer )
 { Property = "_fccontroltype" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 } ,
								new	ColumnDefinition	(	"fcparentnum"	,	Meldanix.Data.DataType.Integer )
 { Property = "_fcparentnum" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 } ,
								new	ColumnDefinition	(	"parententitynum"	,	Meldanix.Data.DataType.Integer )
 { Property = "_parententitynum" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 } ,
								new	ColumnDefinition	(	"fcentitynum"	,	Meldanix.Data.DataType.Integer )
 { Property = "_fcentitynum" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 } ,
								new	ColumnDefinition	(	"fccloseeventnum"	,	Meldanix.Data.DataType.Integer )
 { Property = "_fccloseeventnum" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 } ,
								new	ColumnDefinition	(	"preparedbyusernum"	,	Meldanix.Data.DataType.Integer )
 { Property = "_preparedbyusernum" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 } ,
								new	ColumnDefinition	(	"reviewedbyusernum"	,	Meldanix.Data.DataType.Integer )
 { Property = "_reviewedbyusernum" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 } ,
								new	ColumnDefinition	(	"reviewedby2usernum"	,	Meldanix.Data.DataType.Integer )
 { Property = "_reviewedby2usernum" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 } ,
								new	ColumnDefinition	(	"fcpriority"	,	Meldanix.Data.DataType.Integer )
 { Property = "_fcpriority" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 } ,
								new	ColumnDefinition	(	"fcrevprocnum"	,	Meldanix.Data.DataType.Integer )
 { Property = "_fcrevprocnum" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 } ,
								new	ColumnDefinition	(	"fcnumattachments"	,	Meldanix.Data.DataType.Integer )
 { Property = "_fcnumattachments" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 } ,
								new	ColumnDefinition	(	"fcreturnnotenum"	,	Meldanix.Data.DataType.Integer )
 { Property = "_fcreturnnotenum" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 } ,
								new	ColumnDefinition	(	"fcpreparernoterf"	,	Meldanix.Data.DataType.Integer )
 { Property = "_fcpreparernoterf" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 } ,
								new	ColumnDefinition	(	"fcreviewernoterf"	,	Meldanix.Data.DataType.Integer )
 { Property = "_fcreviewernoterf" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 } ,
			new	ColumnDefinition	(	"reviewed2date"	,	Meldanix.Data.DataType.DateTime )
 { Property = "_reviewed2date" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 } ,
								new	ColumnDefinition	(	"returnforclarnum"	,	Meldanix.Data.DataType.Integer )
 { Property = "_returnforclarnum" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 } ,
								new	ColumnDefinition	(	"fcimportance"	,	Meldanix.Data.DataType.Integer )
 { Property = "_fcimportance" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 } ,
			new	ColumnDefinition	(	"fcmateriality"	,	Meldanix.Data.DataType.Currency )
 { Property = "_fcmateriality" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 } ,
								new	ColumnDefinition	(	"fcflexnumeric1"	,	Meldanix.Data.DataType.Char , 30 )
 { Property = "_fcflexnumeric1" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 } ,
			new	ColumnDefinition	(	"fcflexdate1"	,	Meldanix.Data.DataType.DateTime )
 { Property = "_fcflexdate1" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 } ,
								new	ColumnDefinition	(	"fcflextext1"	,	Meldanix.Data.DataType.Char , 50 )
 { Property = "_fcflextext1" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 } ,
								new	ColumnDefinition	(	"fcflexnumeric2"	,	Meldanix.Data.DataType.Char , 30 )
 { Property = "_fcflexnumeric2" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 } ,
			new	ColumnDefinition	(	"fcflexdate2"	,	Meldanix.Data.DataType.DateTime )
 { Property = "_fcflexdate2" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 } ,
								new	ColumnDefinition	(	"fcflextext2"	,	Meldanix.Data.DataType.Char , 50 )
 { Property = "_fcflextext2" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 } ,
			new	ColumnDefinition	(	"fcinitprepareddate"	,	Meldanix.Data.DataType.DateTime )
 { Property = "_fcinitprepareddate" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 } ,
								new	ColumnDefinition	(	"fcsequencestr"	,	Meldanix.Data.DataType.Char , 25 )
 { Property = "_fcsequencestr" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 } ,
								new	ColumnDefinition	(	"fcinitstagenum"	,	Meldanix.Data.DataType.Integer )
 { Property = "_fcinitstagenum" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 } ,
								new	ColumnDefinition	(	"fcidentifier"	,	Meldanix.Data.DataType.Char , 25 )
 { Property = "_fcidentifier" ,
 IsPrimary	=	false ,
 IsIdentity	=	false,
 MaxNumKey	=	 0
 }
		}	;
			// The positions used below are 0 fcjournalentrynum, 1 fcjetemplatenum, 3 fcsectionnum,
			// 4 fccompanynum, 5 fcstagenum, 7 fcclosemonth, 8 fccloseyear, 13
			// fcjournalentrystatus, 23 preparerusernum, 24 reviewerusernum, 25 reviewer2usernum,
			// 35 fcspecificduedate, 44 fcparentnum, 46 fcentitynum and 47 fccloseeventnum.
			indexDefs	=	new
					IndexDefinition	[	]
				{	new	IndexDefinition	(	"fcmjournalentries1"
						,	new	[	]	{	columnDefs	[	0	]	}
						,	Meldanix.Data.DbSpace.Default
					)
					{	IsUnique	=	true	}	,
							new	IndexDefinition	(	"fcmjournalentries2"
						,	new	[	]	{	columnDefs	[	3	]	}
						,	Meldanix.Data.DbSpace.Default
					)	,
							new	IndexDefinition	(	"fcmjournalentries3"
						,	new	[	]	{	columnDefs	[	8	]	,
	columnDefs	[	7	]	}
						,	Meldanix.Data.DbSpace.Default
					)	,
							new	IndexDefinition	(	"fcmjournalentries4"
						,	new	[	]	{	columnDefs	[	1	]	}
						,	Meldanix.Data.DbSpace.Default
					)	,
							new	IndexDefinition	(	"fcmjournalentries5"
						,	new	[	]	{	columnDefs	[	4	]	}
						,	Meldanix.Data.DbSpace.Default
					)	,
							new	IndexDefinition	(	"fcmjournalentries6"
						,	new	[	]	{	columnDefs	[	44	]	}
						,	Meldanix.Data.DbSpace.Default
					)	,
							new	IndexDefinition	(	"fcmjournalentries8"
						,	new	[	]	{	columnDefs	[	13	]	,
	columnDefs	[	47	]	,
	columnDefs	[	46	]	,
	columnDefs	[	35	]	,
	columnDefs	[	24	]	}
						,	Meldanix.Data.DbSpace.Default
					)	,
							new	IndexDefinition	(	"fcmjournalentries9"
						,	new	[	]	{	columnDefs	[	13	]	,
	columnDefs	[	47	]	,
	columnDefs	[	46	]	,
	columnDefs	[	35	]	,
	columnDefs	[	25	]	}
						,	Meldanix.Data.DbSpace.Default
					)	,
							new	IndexDefinition	(	"fcmjournalentries10"
						,	new	[	]	{	columnDefs	[	0	]	,
	columnDefs	[	13	]	,
	columnDefs	[	47	]	,
	columnDefs	[	46	]	,
	columnDefs	[	35	]	,
	columnDefs	[	23	]	,
	columnDefs	[	4	]	,
	columnDefs	[	5	]	}
						,	Meldanix.Data.DbSpace.Default
					)	,
							new	IndexDefinition	(	"fcmjournalentries11"
						,	new	[	]	{	columnDefs	[	13	]	,
	columnDefs	[	47	]	,
	columnDefs	[	46	]	,
	columnDefs	[	35	]	,
	columnDefs	[	23	]	,
	columnDefs	[	4	]	,
	columnDefs	[	5	]	}
						,	Meldanix.Data.DbSpace.Default
					)	,
							new	IndexDefinition	(	"fcmjournalentries12"
						,	new	[	]	{	columnDefs	[	47	]	,
	columnDefs	[	13	]	}
						,	Meldanix.Data.DbSpace.Default
					)		}	;
			// The schema name is passed as the last argument. The type argument connects the
			// definition back to this class.
			tableDef	=	new	TableDefinition	(	"fcmjournalentries"	,
				columnDefs	,
				indexDefs	,
				DbSpace.Default,
				typeof(fcmjournalentries),
				"dranerel"
			);
			// Each call builds a new TableDefinition. The static _tableDef keeps the one created
			// during type initialization, so a later call returns a separate object, not that
			// shared one.
			return	tableDef;
		}
		/// <summary>
		/// Registers, for every column, the backing field it reads into and writes from. The
		/// mapping works on the fields by reference, so loading a row through it skips the setters
		/// and their change tracking.
		/// </summary>
		protected	override
		void
		InitializeColumns
		(	Meldanix.Data.DatabaseColumnBuilder	builder	)
		{
			// The delegate is kept by the builder and runs later against this instance's fields.
			// Every column in Columns.All needs a matching MapColumn call here, or that column is
			// never read into the object or written out from it.
			builder.SetMapAction
			(	delegate	(	Meldanix.Data.IDataObjectMapper	objectMapper	)
				{
		// The first mapping is the primary key field, paired with the handle for the column marked
		// IsPrimary in columnDefs. Each field type has to match its handle kind, here long with
		// IntegerColumn.
		objectMapper.MapColumn
			(	ref	_fcjournalentrynum	,	fcmjournalentries.Columns.FCJOURNALENTRYNUM
			);
		objectMapper.MapColumn
			(	ref	_fcjetemplatenum	,	fcmjournalentries.Columns.FCJETEMPLATENUM
			);
		// A string field paired with its CharColumn handle. The length limit of 200 lives in the
		// column definition, not in this mapping.
		objectMapper.MapColumn
			(	ref	_fcactivityname	,	fcmjournalentries.Columns.FCACTIVITYNAME
			);
		objectMapper.MapColumn
			(	ref	_fcsectionnum	,	fcmjournalentries.Columns.FCSECTIONNUM
			);
		objectMapper.MapColumn
			(	ref	_fccompanynum	,	fcmjournalentries.Columns.FCCOMPANYNUM
			);
		objectMapper.MapColumn
			(	ref	_fcstagenum	,	fcmjournalentries.Columns.FCSTAGENUM
			);
		objectMapper.MapColumn
			(	ref	_fcentrytypeperiod	,	fcmjournalentries.Columns.FCENTRYTYPEPERIOD
			);
		objectMapper.MapColumn
			(	ref	_fcclosemonth	,	fcmjournalentries.Columns.FCCLOSEMONTH
			);
		objectMapper.MapColumn
			(	ref	_fccloseyear	,	fcmjournalentries.Columns.FCCLOSEYEAR
			);
		objectMapper.MapColumn
			(	ref	_fcdescriptionid	,	fcmjournalentries.Columns.FCDESCRIPTIONID
			);
		objectMapper.MapColumn
			(	ref	_fcnonstandard	,	fcmjournalentries.Columns.FCNONSTANDARD
			);
		objectMapper.MapColumn
			(	ref	_fcexception	,	fcmjournalentries.Columns.FCEXCEPTION
			);
		objectMapper.MapColumn
			(	ref	_fcexceptreasonnotenum	,	fcmjournalentries.Columns.FCEXCEPTREASONNOTENUM
			);
		objectMapper.MapColumn
			(	ref	_fcjournalentrystatus	,	fcmjournalentries.Columns.FCJOURNALENTRYSTATUS
			);
		objectMapper.MapColumn
			(	ref	_fcreverseentry	,	fcmjournalentries.Columns.FCREVERSEENTRY
			);
			// The first DateTime field mapped, paired with a DateTimeColumn handle. The fields'
			// starting defaults come from their initializers, not from this mapping.
			objectMapper.MapColumn
				(	ref	_fcreversaldate	,	fcmjournalentries.Columns.FCREVERSALDATE
				);
			objectMapper.MapColumn
				(	ref	_fcexplanationnotenum	,	fcmjournalentries.Columns.FCEXPLANATIONNOTENUM
				);
			objectMapper.MapColumn
				(	ref	_fcmanagernotenum	,	fcmjournalentries.Columns.FCMANAGERNOTENUM
				);
			objectMapper.MapColumn
				(	ref	_fcaccountingnotenum	,	fcmjournalentries.Columns.FCACCOUNTINGNOTENUM
				);
			objectMapper.MapColumn
				(	ref	_completeddate	,	fcmjournalentries.Columns.COMPLETEDDATE
				);
			objectMapper.MapColumn
				(	ref	_preparebydate	,	fcmjournalentries.Columns.PREPAREBYDATE
				);
			objectMapper.MapColumn
				(	ref	_prepareddate	,	fcmjournalentries.Columns.PREPAREDDATE
				);
			objectMapper.MapColumn
				(	ref	_revieweddate	,	fcmjournalentries.Columns.REVIEWEDDATE
				);
		objectMapper.MapColumn
			(	ref	_preparerusernum	,	fcmjournalentries.Columns.PREPARERUSERNUM
			);
		objectMapper.MapColumn
			(	ref	_reviewerusernum	,	fcmjournalentries.Columns.REVIEWERUSERNUM
			);
		objectMapper.MapColumn
			(	ref	_reviewer2usernum	,	fcmjournalentries.Columns.REVIEWER2USERNUM
			);
		objectMapper.MapColumn
			(	ref	_fcclosemonthmap	,	fcmjournalentries.Columns.FCCLOSEMONTHMAP
			);
		objectMapper.MapColumn
			(	ref	_fcreversedentry	,	fcmjournalentries.Columns.FCREVERSEDENTRY
			);
		objectMapper.MapColumn
			(	ref	_fcexceptionflaggedby	,	fcmjournalentries.Columns.FCEXCEPTIONFLAGGEDBY
			);
		objectMapper.MapColumn
			(	ref	_flags	,	fcmjournalentries.Columns.FLAGS
			);
			objectMapper.MapColumn
				(	ref	_fcpostingreference	,	fcmjournalentries.Columns.FCPOSTINGREFERENCE
				);
		objectMapper.MapColumn
			(	ref	_fcsecureentry	,	fcmjournalentries.Columns.FCSECUREENTRY
			);
		objectMapper.MapColumn
			(	ref	_reviewer3usernum	,	fcmjournalentries.Columns.REVIEWER3USERNUM
			);
		objectMapper.MapColumn
			(	ref	_reviewer4usernum	,	fcmjournalentries.Columns.REVIEWER4USERNUM
			);
		objectMapper.MapColumn
			(	ref	_reviewer5usernum	,	fcmjournalentries.Columns.REVIEWER5USERNUM
			);
			objectMapper.MapColumn
				(	ref	_fcspecificduedate	,	fcmjournalentries.Columns.FCSPECIFICDUEDATE
				);
		objectMapper.MapColumn
			(	ref	_fcclassification	,	fcmjournalentries.Columns.FCCLASSIFICATION
			);
			objectMapper.MapColumn
				(	ref	_fcjetype	,	fcmjournalentries.Columns.FCJETYPE
				);
			objectMapper.MapColumn
				(	ref	_fcpostingdate	,	fcmjournalentries.Columns.FCPOSTINGDATE
				);
		objectMapper.MapColumn
			(	ref	_posterusernum	,	fcmjournalentries.Columns.POSTERUSERNUM
			);
		objectMapper.MapColumn
			(	ref	_returntoreviewer	,	fcmjournalentries.Columns.RETURNTOREVIEWER
			);
		objectMapper.MapColumn
			(	ref	_numaddreviewsreq	,	fcmjournalentries.Columns.NUMADDREVIEWSREQ
			);
		objectMapper.MapColumn
			(	ref	_numaddreviewsdone	,	fcmjournalentries.Columns.NUMADDREVIEWSDONE
			);
		objectMapper.MapColumn
			(	ref	_fccontroltype	,	fcmjournalentries.Columns.FCCONTROLTYPE
			);
		objectMapper.MapColumn
			(	ref	_fcparentnum	,	fcmjournalentries.Columns.FCPARENTNUM
			);
		objectMapper.MapColumn
			(	ref	_parententitynum	,	fcmjournalentries.Columns.PARENTENTITYNUM
			);
		objectMapper.MapColumn
			(	ref	_fcentitynum	,	fcmjournalentries.Columns.FCENTITYNUM
			);
		objectMapper.MapColumn
			(	ref	_fccloseeventnum	,	fcmjournalentries.Columns.FCCLOSEEVENTNUM
			);
		objectMapper.MapColumn
			(	ref	_preparedbyusernum	,	fcmjournalentries.Columns.PREPAREDBYUSERNUM
			);
		objectMapper.MapColumn
			(	ref	_reviewedbyusernum	,	fcmjournalentries.Columns.REVIEWEDBYUSERNUM
			);
		objectMapper.MapColumn
			(	ref	_reviewedby2usernum	,	fcmjournalentries.Columns.REVIEWEDBY2USERNUM
			);
		objectMapper.MapColumn
			(	ref	_fcpriority	,	fcmjournalentries.Columns.FCPRIORITY
			);
		objectMapper.MapColumn
			(	ref	_fcrevprocnum	,	fcmjournalentries.Columns.FCREVPROCNUM
			);
		objectMapper.MapColumn
			(	ref	_fcnumattachments	,	fcmjournalentries.Columns.FCNUMATTACHMENTS
			);
		objectMapper.MapColumn
			(	ref	_fcreturnnotenum	,	fcmjournalentries.Columns.FCRETURNNOTENUM
			);
		objectMapper.MapColumn
			(	ref	_fcpreparernoterf	,	fcmjournalentries.Columns.FCPREPARERNOTERF
			);
		objectMapper.MapColumn
			(	ref	_fcreviewernoterf	,	fcmjournalentries.Columns.FCREVIEWERNOTERF
			);
			objectMapper.MapColumn
				(	ref	_reviewed2date	,	fcmjournalentries.Columns.REVIEWED2DATE
				);
		objectMapper.MapColumn
			(	ref	_returnforclarnum	,	fcmjournalentries.Columns.RETURNFORCLARNUM
			);
		objectMapper.MapColumn
			(	ref	_fcimportance	,	fcmjournalentries.Columns.FCIMPORTANCE
			);
			// A decimal field is mapped to a Currency column. The precision the column keeps
			// depends on that column type, not on decimal.
			objectMapper.MapColumn
				(	ref	_fcmateriality	,	fcmjournalentries.Columns.FCMATERIALITY
				);
			objectMapper.MapColumn
				(	ref	_fcflexnumeric1	,	fcmjournalentries.Columns.FCFLEXNUMERIC1
				);
			objectMapper.MapColumn
				(	ref	_fcflexdate1	,	fcmjournalentries.Columns.FCFLEXDATE1
				);
			objectMapper.MapColumn
				(	ref	_fcflextext1	,	fcmjournalentries.Columns.FCFLEXTEXT1
				);
			objectMapper.MapColumn
				(	ref	_fcflexnumeric2	,	fcmjournalentries.Columns.FCFLEXNUMERIC2
				);
			objectMapper.MapColumn
				(	ref	_fcflexdate2	,	fcmjournalentries.Columns.FCFLEXDATE2
				);
			objectMapper.MapColumn
				(	ref	_fcflextext2	,	fcmjournalentries.Columns.FCFLEXTEXT2
				);
			objectMapper.MapColumn
				(	ref	_fcinitprepareddate	,	fcmjournalentries.Columns.FCINITPREPAREDDATE
				);
			objectMapper.MapColumn
				(	ref	_fcsequencestr	,	fcmjournalentries.Columns.FCSEQUENCESTR
				);
		objectMapper.MapColumn
			(	ref	_fcinitstagenum	,	fcmjournalentries.Columns.FCINITSTAGENUM
			);
			// The last mapping, in the same position as FCIDENTIFIER in Columns.All. Because the
			// calls follow the order of All, a column without a MapColumn call can be spotted by
			// comparing the two lists side by side.
			objectMapper.MapColumn
				(	ref	_fcidentifier	,	fcmjournalentries.Columns.FCIDENTIFIER
				);
				}	)	;
		}
		/// <summary>
		/// Gives a new entry its primary key before it is saved. A nonzero fcjournalentrynum is
		/// kept as it is, so an entry that already has a key, such as one loaded from the table, is
		/// never given a second one. Zero is the only value that counts as "no key yet".
		/// </summary>
		public	override
		void
		SetMaxnumKey
		(string dataSourceName)
		{
			// A new instance has 0 here, since the field has no initializer. A negative key is
			// nonzero, so it is kept as well. For example, a new entry reads 0, is given a
			// generated value such as 1001, and a second call then finds 1001 and does nothing.
			if(this.fcjournalentrynum == 0)
			{
				// The generator is called with the dataSourceName the caller passes in, so the key
				// comes from the data source named there.
				long	nextLongKeyValue;
				// The key comes from the legacy key generator for this data source, not from the
				// database: the column is defined with IsIdentity false, so nothing else fills it
				// in on insert.
				nextLongKeyValue	=	FenteLor.KeyGenerator.GenerateLegacyKey(
					dataSourceName, FenteLor.LegacyKeys.FCJournalEntryNum);
				// This assignment goes through the property setter, so the new key is recorded as
				// a changed field like any other edit.
				this.fcjournalentrynum	=	nextLongKeyValue;
			}
		}
		/// <summary>
		/// Returns false, so this table uses the standard key path, which runs through
		/// SetMaxnumKey.
		/// </summary>
		public
		override
		bool
		UseNonStandardKeyGeneration
		{
			// A fixed false, so no state of the entry changes the answer.
			get	{	return	false	;	}
		}
	}
}
