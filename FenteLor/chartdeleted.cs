/*
 * Represents one row of a log table for deleted charts as an in-memory object that the data layer
 * can load, change and save. Private fields hold the row's values. Public properties read them
 * directly and send every write through setFieldIfDifferent with the column's name, so edits are
 * tracked per column. The nested Columns and ColumnNames classes give typed query handles and the
 * raw column names, and both are bound to one static TableDefinition that initTableDef builds with
 * sixty columns, a single primary key and four indexes. InitializeColumns registers a map action
 * that ties each field by reference to its column, and SetMaxnumKey fills the key from a legacy
 * key generator before an insert when it is still 0.
 */
namespace FenteLor
{
	using System;
	using Meldanix.Data;
	using Meldanix.Data.SqlServer;
	using Meldanix.Data.Oracle;
	using FenteLor;
	
	/// <summary>
	/// Log/Audit of deleted charts
	/// </summary>
	[global::System.Serializable()]
	public sealed class chartdeleted : DataObject
	{
		
		#region DataMembers
		
		/// <summary>
		/// Like every long field here without an initializer, this starts at 0. Its column is the
		/// only member of index chartdeleted1, so filters on chtnum have an index of their own.
		/// </summary>
		private long _chtnum;
		
		/// <summary>
		/// Starts at 0 because no initializer is given. The class places no range on it, so any
		/// long value set through the property is kept as given.
		/// </summary>
		private long _mergestatus;
		
		/// <summary>
		/// String and DateTime fields start from the shared default values instead of null or
		/// DateTime.MinValue, so a new record that is never filled in still holds the same defaults
		/// as other records. Long fields start at 0, and for _chtdelnum that 0 marks the key as not
		/// yet assigned.
		/// </summary>
		private string _chtidnumber = Common.Default.ONBASE_DEFAULT_STRING;

		/// <summary>
		/// In initTableDef this backs a Char column of length 100, five times the 20 allowed for
		/// the identifier strings such as chtidnumber and mpinumber.
		/// </summary>
		private string _chttitle = Common.Default.ONBASE_DEFAULT_STRING;

		private string _mpinumber = Common.Default.ONBASE_DEFAULT_STRING;

		private string _medrecnumber = Common.Default.ONBASE_DEFAULT_STRING;

		/// <summary>
		/// A plain long with no index and no key role in this class. Its 0 start value is an
		/// ordinary value, unlike the 0 in _chtdelnum, which SetMaxnumKey treats as unset.
		/// </summary>
		private long _mrnum;
		
		/// <summary>
		/// Its column is the sole member of index chartdeleted3, the third entry in the index list
		/// built by initTableDef.
		/// </summary>
		private long _facilitynum;
		
		private long _defchtgroupnum;
		
		private long _dptnum;
		
		private long _defunitnum;
		
		private long _nursestationnum;
		
		/// <summary>
		/// Defined as a Char column of length 9, the shortest string column in the table
		/// definition.
		/// </summary>
		private string _bed = Common.Default.ONBASE_DEFAULT_STRING;

		private string _ptfirstname = Common.Default.ONBASE_DEFAULT_STRING;

		private string _ptlastname = Common.Default.ONBASE_DEFAULT_STRING;

		/// <summary>
		/// Starts at the shared default date instead of DateTime.MinValue. Code that needs to know
		/// whether a date was ever filled in should compare against that shared default and not
		/// against MinValue.
		/// </summary>
		private System.DateTime _ptdob = Common.Default.ONBASE_DEFAULT_DATETIME;

		/// <summary>
		/// Backed by a Char column of length 20. It is mapped and tracked like every other string
		/// field, with no special handling in this class.
		/// </summary>
		private string _ptssn = Common.Default.ONBASE_DEFAULT_STRING;

		private long _ptsex;
		
		private long _ptdischargestat;
		
		/// <summary>
		/// Its column is the sole member of index chartdeleted2. In the column array it sits at
		/// position 19, which is why the index list refers to col19.
		/// </summary>
		private long _admittypenum;
		
		private long _daystodelay;
		
		private System.DateTime _admitdate = Common.Default.ONBASE_DEFAULT_DATETIME;

		private System.DateTime _dischargedate = Common.Default.ONBASE_DEFAULT_DATETIME;

		private long _admitphysnum;
		
		private long _attendphysnum;
		
		private long _chtstatus;
		
		private long _chtanalysisreq;
		
		/// <summary>
		/// Backed by a Char column of length 10, the narrowest string column after bed.
		/// </summary>
		private string _primarydiagnosis = Common.Default.ONBASE_DEFAULT_STRING;

		private long _lengthofstay;
		
		private long _chtlockusernum;
		
		private System.DateTime _availablemrdate = Common.Default.ONBASE_DEFAULT_DATETIME;

		private long _uiprefnum;
		
		private long _chtrevnum;
		
		private long _vipflag;
		
		private long _hoursonhold;
		
		private long _mpinum;
		
		private long _holdusernum;
		
		/// <summary>
		/// Starts at the shared default date. It is stored independently of _onhold and
		/// _holdusernum, and this class does not keep the three consistent with each other.
		/// </summary>
		private System.DateTime _holddate = Common.Default.ONBASE_DEFAULT_DATETIME;

		private long _onhold;
		
		/// <summary>
		/// Backed by a Char column of length 250, which ties with _codingholdreason as the longest
		/// string column in the definition.
		/// </summary>
		private string _holdreason = Common.Default.ONBASE_DEFAULT_STRING;

		private long _holdhours;
		
		private long _codingholdusernum;
		
		/// <summary>
		/// Like the other DateTime fields, this starts at the shared default date and is replaced
		/// only by the setter or by the map action when a row is loaded.
		/// </summary>
		private System.DateTime _codingholduserdate = Common.Default.ONBASE_DEFAULT_DATETIME;

		private long _codingonhold;
		
		private string _codingholdreason = Common.Default.ONBASE_DEFAULT_STRING;

		private long _codingholdhours;
		
		private long _needsreviewcode;
		
		private System.DateTime _datereanalyzed = Common.Default.ONBASE_DEFAULT_DATETIME;

		private long _decisioning;
		
		private string _altmedrecnumber = Common.Default.ONBASE_DEFAULT_STRING;

		private string _encountertype = Common.Default.ONBASE_DEFAULT_STRING;

		private string _patientclass = Common.Default.ONBASE_DEFAULT_STRING;

		private string _patienttype = Common.Default.ONBASE_DEFAULT_STRING;

		/// <summary>
		/// Backed by a Char column of length 50.
		/// </summary>
		private string _encountercomment = Common.Default.ONBASE_DEFAULT_STRING;

		/// <summary>
		/// Primary key of the log row; it stays 0 until SetMaxnumKey assigns it.
		/// </summary>
		private long _chtdelnum;
		
		/// <summary>
		/// Its column is the sole member of index chartdeleted4, the last index built in
		/// initTableDef.
		/// </summary>
		private long _chtdelreason;
		
		private long _mrcontrolsys;
		
		/// <summary>
		/// Backed by a Char column of length 36, slightly shorter than the 40 allowed for
		/// _ptfirstname.
		/// </summary>
		private string _ptmiddlename = Common.Default.ONBASE_DEFAULT_STRING;

		private long _wfitemnum;
		
		/// <summary>
		/// Backed by a Char column of length 120. It is the last field and matches the last column,
		/// col59, in the definition order.
		/// </summary>
		private string _hl7root = Common.Default.ONBASE_DEFAULT_STRING;
		
		/// <summary>
		/// Holds the cached result of the TableName getter and stays null until that getter is
		/// first read. Because it is static, it belongs to the type and is not part of any
		/// instance's serialized state.
		/// </summary>
		private static string _tableName;
		
		/// <summary>
		/// Built by a static initializer, and the Columns class reads _tableDef when it is first
		/// used, so this field must be set before any column object is created. Moving this
		/// initializer or making it lazy would leave the columns bound to a null table definition.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		
		#endregion
		
		#region Constructors
		
		/// <summary>
		/// Adds no logic of its own, so a new instance keeps the field initializers: the shared
		/// defaults for strings and dates, and 0 for longs, including the key chtdelnum that
		/// SetMaxnumKey later fills.
		/// </summary>
		public chartdeleted()
		{
		}
		
		#endregion
		
		#region Override Data Layer Functions
		
		/// <summary>
		/// Returns the table definition
		/// </summary>
		/// <returns>TableDefinition</returns>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			// Returns the one static definition, so every instance hands the base class the same
			// object, built once by the _tableDef initializer.
			return _tableDef;
		}	
		#endregion
		
		#region Default Column Properties
		
		/// <summary>
		/// Each setter passes through setFieldIfDifferent with its own column name, so only changed
		/// values are marked; assigning the same value again marks nothing.
		/// </summary>
		public long chtnum
		{
			get
			{
				// Returns the stored field as it is, with no lookup or default substitution on
				// read.
				return _chtnum;
			}
			set
			{
				this.setFieldIfDifferent(ref _chtnum, value, ColumnNames.CHTNUM);
			}
		}
		
		public long mergestatus
		{
			get
			{
				return _mergestatus;
			}
			set
			{
				this.setFieldIfDifferent(ref _mergestatus, value, ColumnNames.MERGESTATUS);
			}
		}
		
		public string chtidnumber
		{
			get
			{
				// Returns the shared default string until a value is assigned or loaded. It
				// returns null only if null was stored.
				return _chtidnumber;
			}
			set
			{
				// The setter does not itself turn null into the shared default. Whatever
				// setFieldIfDifferent stores is what the getter returns afterwards.
				this.setFieldIfDifferent(ref _chtidnumber, value, ColumnNames.CHTIDNUMBER);
			}
		}
		
		public string chttitle
		{
			get
			{
				return _chttitle;
			}
			set
			{
				this.setFieldIfDifferent(ref _chttitle, value, ColumnNames.CHTTITLE);
			}
		}
		
		public string mpinumber
		{
			get
			{
				return _mpinumber;
			}
			set
			{
				this.setFieldIfDifferent(ref _mpinumber, value, ColumnNames.MPINUMBER);
			}
		}
		
		public string medrecnumber
		{
			get
			{
				return _medrecnumber;
			}
			set
			{
				this.setFieldIfDifferent(ref _medrecnumber, value, ColumnNames.MEDRECNUMBER);
			}
		}
		
		public long mrnum
		{
			get
			{
				return _mrnum;
			}
			set
			{
				this.setFieldIfDifferent(ref _mrnum, value, ColumnNames.MRNUM);
			}
		}
		
		public long facilitynum
		{
			get
			{
				return _facilitynum;
			}
			set
			{
				this.setFieldIfDifferent(ref _facilitynum, value, ColumnNames.FACILITYNUM);
			}
		}
		
		public long defchtgroupnum
		{
			get
			{
				return _defchtgroupnum;
			}
			set
			{
				this.setFieldIfDifferent(ref _defchtgroupnum, value, ColumnNames.DEFCHTGROUPNUM);
			}
		}
		
		public long dptnum
		{
			get
			{
				return _dptnum;
			}
			set
			{
				this.setFieldIfDifferent(ref _dptnum, value, ColumnNames.DPTNUM);
			}
		}
		
		public long defunitnum
		{
			get
			{
				return _defunitnum;
			}
			set
			{
				this.setFieldIfDifferent(ref _defunitnum, value, ColumnNames.DEFUNITNUM);
			}
		}
		
		public long nursestationnum
		{
			get
			{
				return _nursestationnum;
			}
			set
			{
				this.setFieldIfDifferent(ref _nursestationnum, value, ColumnNames.NURSESTATIONNUM);
			}
		}
		
		public string bed
		{
			get
			{
				return _bed;
			}
			set
			{
				this.setFieldIfDifferent(ref _bed, value, ColumnNames.BED);
			}
		}
		
		public string ptfirstname
		{
			get
			{
				return _ptfirstname;
			}
			set
			{
				this.setFieldIfDifferent(ref _ptfirstname, value, ColumnNames.PTFIRSTNAME);
			}
		}
		
		public string ptlastname
		{
			get
			{
				return _ptlastname;
			}
			set
			{
				this.setFieldIfDifferent(ref _ptlastname, value, ColumnNames.PTLASTNAME);
			}
		}
		
		public System.DateTime ptdob
		{
			get
			{
				// DateTime is a value type, so the caller gets a copy. Changing the returned value
				// does not change the field or mark the column.
				return _ptdob;
			}
			set
			{
				// Dates go through the same change check as the other types, keyed by
				// ColumnNames.PTDOB, which is the column name used in the table definition and the
				// map action.
				this.setFieldIfDifferent(ref _ptdob, value, ColumnNames.PTDOB);
			}
		}
		
		public string ptssn
		{
			get
			{
				return _ptssn;
			}
			set
			{
				this.setFieldIfDifferent(ref _ptssn, value, ColumnNames.PTSSN);
			}
		}
		
		public long ptsex
		{
			get
			{
				return _ptsex;
			}
			set
			{
				this.setFieldIfDifferent(ref _ptsex, value, ColumnNames.PTSEX);
			}
		}
		
		public long ptdischargestat
		{
			get
			{
				return _ptdischargestat;
			}
			set
			{
				this.setFieldIfDifferent(ref _ptdischargestat, value, ColumnNames.PTDISCHARGESTAT);
			}
		}
		
		public long admittypenum
		{
			get
			{
				return _admittypenum;
			}
			set
			{
				this.setFieldIfDifferent(ref _admittypenum, value, ColumnNames.ADMITTYPENUM);
			}
		}
		
		public long daystodelay
		{
			get
			{
				return _daystodelay;
			}
			set
			{
				this.setFieldIfDifferent(ref _daystodelay, value, ColumnNames.DAYSTODELAY);
			}
		}
		
		public System.DateTime admitdate
		{
			get
			{
				return _admitdate;
			}
			set
			{
				this.setFieldIfDifferent(ref _admitdate, value, ColumnNames.ADMITDATE);
			}
		}
		
		public System.DateTime dischargedate
		{
			get
			{
				return _dischargedate;
			}
			set
			{
				this.setFieldIfDifferent(ref _dischargedate, value, ColumnNames.DISCHARGEDATE);
			}
		}
		
		public long admitphysnum
		{
			get
			{
				return _admitphysnum;
			}
			set
			{
				this.setFieldIfDifferent(ref _admitphysnum, value, ColumnNames.ADMITPHYSNUM);
			}
		}
		
		public long attendphysnum
		{
			get
			{
				return _attendphysnum;
			}
			set
			{
				this.setFieldIfDifferent(ref _attendphysnum, value, ColumnNames.ATTENDPHYSNUM);
			}
		}
		
		public long chtstatus
		{
			get
			{
				return _chtstatus;
			}
			set
			{
				this.setFieldIfDifferent(ref _chtstatus, value, ColumnNames.CHTSTATUS);
			}
		}
		
		public long chtanalysisreq
		{
			get
			{
				return _chtanalysisreq;
			}
			set
			{
				this.setFieldIfDifferent(ref _chtanalysisreq, value, ColumnNames.CHTANALYSISREQ);
			}
		}
		
		public string primarydiagnosis
		{
			get
			{
				return _primarydiagnosis;
			}
			set
			{
				this.setFieldIfDifferent(ref _primarydiagnosis, value, ColumnNames.PRIMARYDIAGNOSIS);
			}
		}
		
		public long lengthofstay
		{
			get
			{
				return _lengthofstay;
			}
			set
			{
				this.setFieldIfDifferent(ref _lengthofstay, value, ColumnNames.LENGTHOFSTAY);
			}
		}
		
		public long chtlockusernum
		{
			get
			{
				return _chtlockusernum;
			}
			set
			{
				this.setFieldIfDifferent(ref _chtlockusernum, value, ColumnNames.CHTLOCKUSERNUM);
			}
		}
		
		public System.DateTime availablemrdate
		{
			get
			{
				return _availablemrdate;
			}
			set
			{
				this.setFieldIfDifferent(ref _availablemrdate, value, ColumnNames.AVAILABLEMRDATE);
			}
		}
		
		public long uiprefnum
		{
			get
			{
				return _uiprefnum;
			}
			set
			{
				this.setFieldIfDifferent(ref _uiprefnum, value, ColumnNames.UIPREFNUM);
			}
		}
		
		public long chtrevnum
		{
			get
			{
				return _chtrevnum;
			}
			set
			{
				this.setFieldIfDifferent(ref _chtrevnum, value, ColumnNames.CHTREVNUM);
			}
		}
		
		public long vipflag
		{
			get
			{
				return _vipflag;
			}
			set
			{
				this.setFieldIfDifferent(ref _vipflag, value, ColumnNames.VIPFLAG);
			}
		}
		
		public long hoursonhold
		{
			get
			{
				return _hoursonhold;
			}
			set
			{
				this.setFieldIfDifferent(ref _hoursonhold, value, ColumnNames.HOURSONHOLD);
			}
		}
		
		public long mpinum
		{
			get
			{
				return _mpinum;
			}
			set
			{
				this.setFieldIfDifferent(ref _mpinum, value, ColumnNames.MPINUM);
			}
		}
		
		public long holdusernum
		{
			get
			{
				return _holdusernum;
			}
			set
			{
				this.setFieldIfDifferent(ref _holdusernum, value, ColumnNames.HOLDUSERNUM);
			}
		}
		
		public System.DateTime holddate
		{
			get
			{
				return _holddate;
			}
			set
			{
				this.setFieldIfDifferent(ref _holddate, value, ColumnNames.HOLDDATE);
			}
		}
		
		public long onhold
		{
			get
			{
				return _onhold;
			}
			set
			{
				this.setFieldIfDifferent(ref _onhold, value, ColumnNames.ONHOLD);
			}
		}
		
		public string holdreason
		{
			get
			{
				return _holdreason;
			}
			set
			{
				this.setFieldIfDifferent(ref _holdreason, value, ColumnNames.HOLDREASON);
			}
		}
		
		public long holdhours
		{
			get
			{
				return _holdhours;
			}
			set
			{
				this.setFieldIfDifferent(ref _holdhours, value, ColumnNames.HOLDHOURS);
			}
		}
		
		public long codingholdusernum
		{
			get
			{
				return _codingholdusernum;
			}
			set
			{
				this.setFieldIfDifferent(ref _codingholdusernum, value, ColumnNames.CODINGHOLDUSERNUM);
			}
		}
		
		public System.DateTime codingholduserdate
		{
			get
			{
				return _codingholduserdate;
			}
			set
			{
				this.setFieldIfDifferent(ref _codingholduserdate, value, ColumnNames.CODINGHOLDUSERDATE);
			}
		}
		
		public long codingonhold
		{
			get
			{
				return _codingonhold;
			}
			set
			{
				this.setFieldIfDifferent(ref _codingonhold, value, ColumnNames.CODINGONHOLD);
			}
		}
		
		public string codingholdreason
		{
			get
			{
				return _codingholdreason;
			}
			set
			{
				this.setFieldIfDifferent(ref _codingholdreason, value, ColumnNames.CODINGHOLDREASON);
			}
		}
		
		public long codingholdhours
		{
			get
			{
				return _codingholdhours;
			}
			set
			{
				this.setFieldIfDifferent(ref _codingholdhours, value, ColumnNames.CODINGHOLDHOURS);
			}
		}
		
		public long needsreviewcode
		{
			get
			{
				return _needsreviewcode;
			}
			set
			{
				this.setFieldIfDifferent(ref _needsreviewcode, value, ColumnNames.NEEDSREVIEWCODE);
			}
		}
		
		public System.DateTime datereanalyzed
		{
			get
			{
				return _datereanalyzed;
			}
			set
			{
				this.setFieldIfDifferent(ref _datereanalyzed, value, ColumnNames.DATEREANALYZED);
			}
		}
		
		public long decisioning
		{
			get
			{
				return _decisioning;
			}
			set
			{
				this.setFieldIfDifferent(ref _decisioning, value, ColumnNames.DECISIONING);
			}
		}
		
		public string altmedrecnumber
		{
			get
			{
				return _altmedrecnumber;
			}
			set
			{
				this.setFieldIfDifferent(ref _altmedrecnumber, value, ColumnNames.ALTMEDRECNUMBER);
			}
		}
		
		public string encountertype
		{
			get
			{
				return _encountertype;
			}
			set
			{
				this.setFieldIfDifferent(ref _encountertype, value, ColumnNames.ENCOUNTERTYPE);
			}
		}
		
		public string patientclass
		{
			get
			{
				return _patientclass;
			}
			set
			{
				this.setFieldIfDifferent(ref _patientclass, value, ColumnNames.PATIENTCLASS);
			}
		}
		
		public string patienttype
		{
			get
			{
				return _patienttype;
			}
			set
			{
				this.setFieldIfDifferent(ref _patienttype, value, ColumnNames.PATIENTTYPE);
			}
		}
		
		public string encountercomment
		{
			get
			{
				return _encountercomment;
			}
			set
			{
				this.setFieldIfDifferent(ref _encountercomment, value, ColumnNames.ENCOUNTERCOMMENT);
			}
		}
		
		public long chtdelnum
		{
			get
			{
				// SetMaxnumKey reads the key through this getter. A result of 0 is the only case
				// in which it draws a new key.
				return _chtdelnum;
			}
			set
			{
				// Setting a nonzero value before SetMaxnumKey runs makes that method skip
				// generation, so the caller's value becomes the saved key. Setting it back to 0
				// lets the next SetMaxnumKey call draw a fresh key.
				this.setFieldIfDifferent(ref _chtdelnum, value, ColumnNames.CHTDELNUM);
			}
		}
		
		public long chtdelreason
		{
			get
			{
				// Returns the deletion reason code as stored. This is the field behind the
				// chartdeleted4 index.
				return _chtdelreason;
			}
			set
			{
				this.setFieldIfDifferent(ref _chtdelreason, value, ColumnNames.CHTDELREASON);
			}
		}
		
		public long mrcontrolsys
		{
			get
			{
				return _mrcontrolsys;
			}
			set
			{
				this.setFieldIfDifferent(ref _mrcontrolsys, value, ColumnNames.MRCONTROLSYS);
			}
		}
		
		public string ptmiddlename
		{
			get
			{
				return _ptmiddlename;
			}
			set
			{
				this.setFieldIfDifferent(ref _ptmiddlename, value, ColumnNames.PTMIDDLENAME);
			}
		}
		
		public long wfitemnum
		{
			get
			{
				return _wfitemnum;
			}
			set
			{
				this.setFieldIfDifferent(ref _wfitemnum, value, ColumnNames.WFITEMNUM);
			}
		}
		
		public string hl7root
		{
			get
			{
				// Returns the shared default string for a new record, the same as the other string
				// getters.
				return _hl7root;
			}
			set
			{
				// This is the last tracked property, and it uses ColumnNames.HL7ROOT like the
				// matching handle and map entry.
				this.setFieldIfDifferent(ref _hl7root, value, ColumnNames.HL7ROOT);
			}
		}
		#endregion
		
		#region Table Schema
		
		/// <summary>
		/// Typed column objects for building queries against this table, all bound to the one
		/// shared table definition.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Reading chartdeleted._tableDef here triggers chartdeleted's static field
			/// initialization first, as the language requires, so initTableDef has finished before
			/// any handle is created.
			/// </summary>
			public static readonly IntegerColumn CHTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CHTNUM, _tableDef);
			
			public static readonly IntegerColumn MERGESTATUS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MERGESTATUS, _tableDef);
			
			public static readonly CharColumn CHTIDNUMBER = DatabaseColumn.Create<CharColumn>(ColumnNames.CHTIDNUMBER, _tableDef);

			public static readonly CharColumn CHTTITLE = DatabaseColumn.Create<CharColumn>(ColumnNames.CHTTITLE, _tableDef);

			public static readonly CharColumn MPINUMBER = DatabaseColumn.Create<CharColumn>(ColumnNames.MPINUMBER, _tableDef);

			public static readonly CharColumn MEDRECNUMBER = DatabaseColumn.Create<CharColumn>(ColumnNames.MEDRECNUMBER, _tableDef);

			public static readonly IntegerColumn MRNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MRNUM, _tableDef);
			
			/// <summary>
			/// Handle for the column indexed by chartdeleted3. As with every handle, its name comes
			/// from ColumnNames, so it always matches the setter's change key.
			/// </summary>
			public static readonly IntegerColumn FACILITYNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FACILITYNUM, _tableDef);
			
			public static readonly IntegerColumn DEFCHTGROUPNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DEFCHTGROUPNUM, _tableDef);
			
			public static readonly IntegerColumn DPTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DPTNUM, _tableDef);
			
			public static readonly IntegerColumn DEFUNITNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DEFUNITNUM, _tableDef);
			
			public static readonly IntegerColumn NURSESTATIONNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.NURSESTATIONNUM, _tableDef);
			
			public static readonly CharColumn BED = DatabaseColumn.Create<CharColumn>(ColumnNames.BED, _tableDef);

			public static readonly CharColumn PTFIRSTNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.PTFIRSTNAME, _tableDef);

			public static readonly CharColumn PTLASTNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.PTLASTNAME, _tableDef);

			/// <summary>
			/// The handle type DateTimeColumn is chosen to match the DataType.DateTime used for
			/// ptdob in initTableDef. Integer columns get IntegerColumn and Char columns get
			/// CharColumn in the same way.
			/// </summary>
			public static readonly DateTimeColumn PTDOB = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.PTDOB, _tableDef);

			public static readonly CharColumn PTSSN = DatabaseColumn.Create<CharColumn>(ColumnNames.PTSSN, _tableDef);

			public static readonly IntegerColumn PTSEX = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PTSEX, _tableDef);
			
			public static readonly IntegerColumn PTDISCHARGESTAT = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PTDISCHARGESTAT, _tableDef);
			
			/// <summary>
			/// Handle for the column indexed by chartdeleted2.
			/// </summary>
			public static readonly IntegerColumn ADMITTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ADMITTYPENUM, _tableDef);
			
			public static readonly IntegerColumn DAYSTODELAY = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DAYSTODELAY, _tableDef);
			
			public static readonly DateTimeColumn ADMITDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.ADMITDATE, _tableDef);

			public static readonly DateTimeColumn DISCHARGEDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.DISCHARGEDATE, _tableDef);

			public static readonly IntegerColumn ADMITPHYSNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ADMITPHYSNUM, _tableDef);
			
			public static readonly IntegerColumn ATTENDPHYSNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ATTENDPHYSNUM, _tableDef);
			
			public static readonly IntegerColumn CHTSTATUS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CHTSTATUS, _tableDef);
			
			public static readonly IntegerColumn CHTANALYSISREQ = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CHTANALYSISREQ, _tableDef);
			
			public static readonly CharColumn PRIMARYDIAGNOSIS = DatabaseColumn.Create<CharColumn>(ColumnNames.PRIMARYDIAGNOSIS, _tableDef);

			public static readonly IntegerColumn LENGTHOFSTAY = DatabaseColumn.Create<IntegerColumn>(ColumnNames.LENGTHOFSTAY, _tableDef);
			
			public static readonly IntegerColumn CHTLOCKUSERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CHTLOCKUSERNUM, _tableDef);
			
			public static readonly DateTimeColumn AVAILABLEMRDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.AVAILABLEMRDATE, _tableDef);

			public static readonly IntegerColumn UIPREFNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.UIPREFNUM, _tableDef);
			
			public static readonly IntegerColumn CHTREVNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CHTREVNUM, _tableDef);
			
			public static readonly IntegerColumn VIPFLAG = DatabaseColumn.Create<IntegerColumn>(ColumnNames.VIPFLAG, _tableDef);
			
			public static readonly IntegerColumn HOURSONHOLD = DatabaseColumn.Create<IntegerColumn>(ColumnNames.HOURSONHOLD, _tableDef);
			
			public static readonly IntegerColumn MPINUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MPINUM, _tableDef);
			
			public static readonly IntegerColumn HOLDUSERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.HOLDUSERNUM, _tableDef);
			
			public static readonly DateTimeColumn HOLDDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.HOLDDATE, _tableDef);

			public static readonly IntegerColumn ONHOLD = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ONHOLD, _tableDef);
			
			public static readonly CharColumn HOLDREASON = DatabaseColumn.Create<CharColumn>(ColumnNames.HOLDREASON, _tableDef);

			public static readonly IntegerColumn HOLDHOURS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.HOLDHOURS, _tableDef);
			
			public static readonly IntegerColumn CODINGHOLDUSERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CODINGHOLDUSERNUM, _tableDef);
			
			public static readonly DateTimeColumn CODINGHOLDUSERDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.CODINGHOLDUSERDATE, _tableDef);

			public static readonly IntegerColumn CODINGONHOLD = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CODINGONHOLD, _tableDef);
			
			public static readonly CharColumn CODINGHOLDREASON = DatabaseColumn.Create<CharColumn>(ColumnNames.CODINGHOLDREASON, _tableDef);

			public static readonly IntegerColumn CODINGHOLDHOURS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CODINGHOLDHOURS, _tableDef);
			
			public static readonly IntegerColumn NEEDSREVIEWCODE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.NEEDSREVIEWCODE, _tableDef);
			
			public static readonly DateTimeColumn DATEREANALYZED = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.DATEREANALYZED, _tableDef);

			public static readonly IntegerColumn DECISIONING = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DECISIONING, _tableDef);
			
			public static readonly CharColumn ALTMEDRECNUMBER = DatabaseColumn.Create<CharColumn>(ColumnNames.ALTMEDRECNUMBER, _tableDef);

			public static readonly CharColumn ENCOUNTERTYPE = DatabaseColumn.Create<CharColumn>(ColumnNames.ENCOUNTERTYPE, _tableDef);

			public static readonly CharColumn PATIENTCLASS = DatabaseColumn.Create<CharColumn>(ColumnNames.PATIENTCLASS, _tableDef);

			public static readonly CharColumn PATIENTTYPE = DatabaseColumn.Create<CharColumn>(ColumnNames.PATIENTTYPE, _tableDef);

			public static readonly CharColumn ENCOUNTERCOMMENT = DatabaseColumn.Create<CharColumn>(ColumnNames.ENCOUNTERCOMMENT, _tableDef);

			/// <summary>
			/// Handle for the primary key. The map action binds it to _chtdelnum, the field that
			/// SetMaxnumKey fills when it is 0.
			/// </summary>
			public static readonly IntegerColumn CHTDELNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CHTDELNUM, _tableDef);
			
			/// <summary>
			/// Handle for the column indexed by chartdeleted4.
			/// </summary>
			public static readonly IntegerColumn CHTDELREASON = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CHTDELREASON, _tableDef);
			
			public static readonly IntegerColumn MRCONTROLSYS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MRCONTROLSYS, _tableDef);
			
			public static readonly CharColumn PTMIDDLENAME = DatabaseColumn.Create<CharColumn>(ColumnNames.PTMIDDLENAME, _tableDef);

			public static readonly IntegerColumn WFITEMNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.WFITEMNUM, _tableDef);
			
			/// <summary>
			/// This is the last single handle. It must exist before All is built below, because
			/// static readonly fields initialize in textual order and All reads each handle's value
			/// at that point.
			/// </summary>
			public static readonly CharColumn HL7ROOT = DatabaseColumn.Create<CharColumn>(ColumnNames.HL7ROOT, _tableDef);
			
			/// <summary>
			/// Lists every column in table order; a column added above must also be added here, or
			/// queries that select all columns will leave it out.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {CHTNUM, MERGESTATUS, CHTIDNUMBER, CHTTITLE, MPINUMBER, MEDRECNUMBER, MRNUM, FACILITYNUM, DEFCHTGROUPNUM, DPTNUM, DEFUNITNUM, NURSESTATIONNUM, BED, PTFIRSTNAME, PTLASTNAME, PTDOB, PTSSN, PTSEX, PTDISCHARGESTAT, ADMITTYPENUM, DAYSTODELAY, ADMITDATE, DISCHARGEDATE, ADMITPHYSNUM, ATTENDPHYSNUM, CHTSTATUS, CHTANALYSISREQ, PRIMARYDIAGNOSIS, LENGTHOFSTAY, CHTLOCKUSERNUM, AVAILABLEMRDATE, UIPREFNUM, CHTREVNUM, VIPFLAG, HOURSONHOLD, MPINUM, HOLDUSERNUM, HOLDDATE, ONHOLD, HOLDREASON, HOLDHOURS, CODINGHOLDUSERNUM, CODINGHOLDUSERDATE, CODINGONHOLD, CODINGHOLDREASON, CODINGHOLDHOURS, NEEDSREVIEWCODE, DATEREANALYZED, DECISIONING, ALTMEDRECNUMBER, ENCOUNTERTYPE, PATIENTCLASS, PATIENTTYPE, ENCOUNTERCOMMENT, CHTDELNUM, CHTDELREASON, MRCONTROLSYS, PTMIDDLENAME, WFITEMNUM, HL7ROOT});
		}
		
		/// <summary>
		/// These strings are the database column names and are used both by Columns and by the
		/// setters for change tracking, so renaming one changes which column is written.
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// Each constant is lower case and equals the field name without its leading
			/// underscore, which is also the pattern initTableDef uses for the Property strings.
			/// </summary>
			public const string CHTNUM = "chtnum";

			public const string MERGESTATUS = "mergestatus";

			public const string CHTIDNUMBER = "chtidnumber";

			public const string CHTTITLE = "chttitle";

			public const string MPINUMBER = "mpinumber";

			public const string MEDRECNUMBER = "medrecnumber";

			public const string MRNUM = "mrnum";

			public const string FACILITYNUM = "facilitynum";

			public const string DEFCHTGROUPNUM = "defchtgroupnum";

			public const string DPTNUM = "dptnum";

			public const string DEFUNITNUM = "defunitnum";

			public const string NURSESTATIONNUM = "nursestationnum";

			public const string BED = "bed";

			public const string PTFIRSTNAME = "ptfirstname";

			public const string PTLASTNAME = "ptlastname";

			public const string PTDOB = "ptdob";

			public const string PTSSN = "ptssn";

			public const string PTSEX = "ptsex";

			public const string PTDISCHARGESTAT = "ptdischargestat";

			public const string ADMITTYPENUM = "admittypenum";

			public const string DAYSTODELAY = "daystodelay";

			public const string ADMITDATE = "admitdate";

			public const string DISCHARGEDATE = "dischargedate";

			public const string ADMITPHYSNUM = "admitphysnum";

			public const string ATTENDPHYSNUM = "attendphysnum";

			public const string CHTSTATUS = "chtstatus";

			public const string CHTANALYSISREQ = "chtanalysisreq";

			public const string PRIMARYDIAGNOSIS = "primarydiagnosis";

			public const string LENGTHOFSTAY = "lengthofstay";

			public const string CHTLOCKUSERNUM = "chtlockusernum";

			public const string AVAILABLEMRDATE = "availablemrdate";

			public const string UIPREFNUM = "uiprefnum";

			public const string CHTREVNUM = "chtrevnum";

			public const string VIPFLAG = "vipflag";

			public const string HOURSONHOLD = "hoursonhold";

			public const string MPINUM = "mpinum";

			public const string HOLDUSERNUM = "holdusernum";

			public const string HOLDDATE = "holddate";

			public const string ONHOLD = "onhold";

			public const string HOLDREASON = "holdreason";

			public const string HOLDHOURS = "holdhours";

			public const string CODINGHOLDUSERNUM = "codingholdusernum";

			public const string CODINGHOLDUSERDATE = "codingholduserdate";

			public const string CODINGONHOLD = "codingonhold";

			public const string CODINGHOLDREASON = "codingholdreason";

			public const string CODINGHOLDHOURS = "codingholdhours";

			public const string NEEDSREVIEWCODE = "needsreviewcode";

			public const string DATEREANALYZED = "datereanalyzed";

			public const string DECISIONING = "decisioning";

			public const string ALTMEDRECNUMBER = "altmedrecnumber";

			public const string ENCOUNTERTYPE = "encountertype";

			public const string PATIENTCLASS = "patientclass";

			public const string PATIENTTYPE = "patienttype";

			public const string ENCOUNTERCOMMENT = "encountercomment";

			/// <summary>
			/// This is the primary key's column name. It is also the change key that the chtdelnum
			/// setter passes when SetMaxnumKey assigns a generated value.
			/// </summary>
			public const string CHTDELNUM = "chtdelnum";

			public const string CHTDELREASON = "chtdelreason";

			public const string MRCONTROLSYS = "mrcontrolsys";

			public const string PTMIDDLENAME = "ptmiddlename";

			public const string WFITEMNUM = "wfitemnum";

			/// <summary>
			/// Last name constant. Its matching entries are HL7ROOT in Columns and col59 in
			/// initTableDef.
			/// </summary>
			public const string HL7ROOT = "hl7root";
		}

		/// <summary>
		/// Filled on first read from the class name and cached after that. Two threads reading it
		/// at the same time may both assign it, which is harmless because both write the same
		/// string.
		/// </summary>
		public static string TableName
		{
			get
			{
				// Null is the only not-yet-set marker. After the first read, the cached string is
				// returned without calling typeof again.
				if ((_tableName == null))
				{
					// Type.Name gives the simple class name without the namespace, so the cached
					// value is chartdeleted rather than FenteLor.chartdeleted.
					_tableName = typeof(chartdeleted).Name;
				}
				return _tableName;
			}
		}
		
		/// <summary>
		/// Hands the builder a single lambda. No column values move in this method itself, only
		/// when that lambda is invoked with a mapper.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Each field is mapped to its column by reference, so the mapper can both read and
			// write the private fields directly without the property setters. Every column in the
			// table definition needs a matching line here, or that field is never loaded or saved.
			builder.SetMapAction((IDataObjectMapper objectMapper) => {
				// The lambda captures this instance, so each invocation maps the fields of the
				// object that registered it and never those of another row.
				objectMapper.MapColumn(ref _chtnum, Columns.CHTNUM);
				objectMapper.MapColumn(ref _mergestatus, Columns.MERGESTATUS);
				objectMapper.MapColumn(ref _chtidnumber, Columns.CHTIDNUMBER);
				objectMapper.MapColumn(ref _chttitle, Columns.CHTTITLE);
				objectMapper.MapColumn(ref _mpinumber, Columns.MPINUMBER);
				objectMapper.MapColumn(ref _medrecnumber, Columns.MEDRECNUMBER);
				objectMapper.MapColumn(ref _mrnum, Columns.MRNUM);
				objectMapper.MapColumn(ref _facilitynum, Columns.FACILITYNUM);
				objectMapper.MapColumn(ref _defchtgroupnum, Columns.DEFCHTGROUPNUM);
				objectMapper.MapColumn(ref _dptnum, Columns.DPTNUM);
				objectMapper.MapColumn(ref _defunitnum, Columns.DEFUNITNUM);
				objectMapper.MapColumn(ref _nursestationnum, Columns.NURSESTATIONNUM);
				objectMapper.MapColumn(ref _bed, Columns.BED);
				objectMapper.MapColumn(ref _ptfirstname, Columns.PTFIRSTNAME);
				objectMapper.MapColumn(ref _ptlastname, Columns.PTLASTNAME);
				// Date fields are passed by reference like the others. The mapper works on the
				// field itself, so the value it reads or writes is the raw stored date and not a
				// copy from the getter.
				objectMapper.MapColumn(ref _ptdob, Columns.PTDOB);
				objectMapper.MapColumn(ref _ptssn, Columns.PTSSN);
				objectMapper.MapColumn(ref _ptsex, Columns.PTSEX);
				objectMapper.MapColumn(ref _ptdischargestat, Columns.PTDISCHARGESTAT);
				objectMapper.MapColumn(ref _admittypenum, Columns.ADMITTYPENUM);
				objectMapper.MapColumn(ref _daystodelay, Columns.DAYSTODELAY);
				objectMapper.MapColumn(ref _admitdate, Columns.ADMITDATE);
				objectMapper.MapColumn(ref _dischargedate, Columns.DISCHARGEDATE);
				objectMapper.MapColumn(ref _admitphysnum, Columns.ADMITPHYSNUM);
				objectMapper.MapColumn(ref _attendphysnum, Columns.ATTENDPHYSNUM);
				objectMapper.MapColumn(ref _chtstatus, Columns.CHTSTATUS);
				objectMapper.MapColumn(ref _chtanalysisreq, Columns.CHTANALYSISREQ);
				objectMapper.MapColumn(ref _primarydiagnosis, Columns.PRIMARYDIAGNOSIS);
				objectMapper.MapColumn(ref _lengthofstay, Columns.LENGTHOFSTAY);
				objectMapper.MapColumn(ref _chtlockusernum, Columns.CHTLOCKUSERNUM);
				objectMapper.MapColumn(ref _availablemrdate, Columns.AVAILABLEMRDATE);
				objectMapper.MapColumn(ref _uiprefnum, Columns.UIPREFNUM);
				objectMapper.MapColumn(ref _chtrevnum, Columns.CHTREVNUM);
				objectMapper.MapColumn(ref _vipflag, Columns.VIPFLAG);
				objectMapper.MapColumn(ref _hoursonhold, Columns.HOURSONHOLD);
				objectMapper.MapColumn(ref _mpinum, Columns.MPINUM);
				objectMapper.MapColumn(ref _holdusernum, Columns.HOLDUSERNUM);
				objectMapper.MapColumn(ref _holddate, Columns.HOLDDATE);
				objectMapper.MapColumn(ref _onhold, Columns.ONHOLD);
				objectMapper.MapColumn(ref _holdreason, Columns.HOLDREASON);
				objectMapper.MapColumn(ref _holdhours, Columns.HOLDHOURS);
				objectMapper.MapColumn(ref _codingholdusernum, Columns.CODINGHOLDUSERNUM);
				objectMapper.MapColumn(ref _codingholduserdate, Columns.CODINGHOLDUSERDATE);
				objectMapper.MapColumn(ref _codingonhold, Columns.CODINGONHOLD);
				objectMapper.MapColumn(ref _codingholdreason, Columns.CODINGHOLDREASON);
				objectMapper.MapColumn(ref _codingholdhours, Columns.CODINGHOLDHOURS);
				objectMapper.MapColumn(ref _needsreviewcode, Columns.NEEDSREVIEWCODE);
				objectMapper.MapColumn(ref _datereanalyzed, Columns.DATEREANALYZED);
				objectMapper.MapColumn(ref _decisioning, Columns.DECISIONING);
				objectMapper.MapColumn(ref _altmedrecnumber, Columns.ALTMEDRECNUMBER);
				objectMapper.MapColumn(ref _encountertype, Columns.ENCOUNTERTYPE);
				objectMapper.MapColumn(ref _patientclass, Columns.PATIENTCLASS);
				objectMapper.MapColumn(ref _patienttype, Columns.PATIENTTYPE);
				objectMapper.MapColumn(ref _encountercomment, Columns.ENCOUNTERCOMMENT);
				// Mapping the key means a row loaded from the table brings its stored chtdelnum
				// with it. If that value is nonzero, SetMaxnumKey does nothing for this instance.
				objectMapper.MapColumn(ref _chtdelnum, Columns.CHTDELNUM);
				objectMapper.MapColumn(ref _chtdelreason, Columns.CHTDELREASON);
				objectMapper.MapColumn(ref _mrcontrolsys, Columns.MRCONTROLSYS);
				objectMapper.MapColumn(ref _ptmiddlename, Columns.PTMIDDLENAME);
				objectMapper.MapColumn(ref _wfitemnum, Columns.WFITEMNUM);
				// This is the last of the sixty mappings. The lines follow the same order as the
				// column array in initTableDef, which makes a missing or extra line easier to
				// spot.
				objectMapper.MapColumn(ref _hl7root, Columns.HL7ROOT);
			});
		}
		#endregion
		
		#region Table Creation
		
		/// <summary>
		/// Called by the _tableDef initializer. It creates sixty ColumnDefinition objects, an array
		/// of four indexes and the TableDefinition that ties them together with the table name and
		/// the mapped type.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// The name passed to each ColumnDefinition must match the constant in ColumnNames, and
			// Property must match the private field name, because the two are written out
			// separately and are not checked against each other here.
			ColumnDefinition col0 = new ColumnDefinition("chtnum", Meldanix.Data.DataType.Integer);
			col0.Property = "_chtnum";
			// Every column except col54 sets IsPrimary to false, so the table has a single-column
			// primary key on chtdelnum.
			col0.IsPrimary = false;
			// IsIdentity is false on this column and on each of the sixty definitions. No column
			// in this table is an identity column.
			col0.IsIdentity = false;
			// Non-key columns set MaxNumKey to 0 throughout. Only col54 carries a nonzero value.
			col0.MaxNumKey = 0;
			ColumnDefinition col1 = new ColumnDefinition("mergestatus", Meldanix.Data.DataType.Integer);
			col1.Property = "_mergestatus";
			col1.IsPrimary = false;
			col1.IsIdentity = false;
			col1.MaxNumKey = 0;
			// Char columns carry a maximum length, here 20; longer strings assigned to the
			// matching property are not cut short by this class.
			ColumnDefinition col2 = new ColumnDefinition("chtidnumber", Meldanix.Data.DataType.Char, 20);
			col2.Property = "_chtidnumber";
			col2.IsPrimary = false;
			col2.IsIdentity = false;
			col2.MaxNumKey = 0;
			// At length 100, this ties with ptlastname as the widest Char column apart from
			// hl7root and the two 250-character reason columns.
			ColumnDefinition col3 = new ColumnDefinition("chttitle", Meldanix.Data.DataType.Char, 100);
			col3.Property = "_chttitle";
			col3.IsPrimary = false;
			col3.IsIdentity = false;
			col3.MaxNumKey = 0;
			ColumnDefinition col4 = new ColumnDefinition("mpinumber", Meldanix.Data.DataType.Char, 20);
			col4.Property = "_mpinumber";
			col4.IsPrimary = false;
			col4.IsIdentity = false;
			col4.MaxNumKey = 0;
			ColumnDefinition col5 = new ColumnDefinition("medrecnumber", Meldanix.Data.DataType.Char, 20);
			col5.Property = "_medrecnumber";
			col5.IsPrimary = false;
			col5.IsIdentity = false;
			col5.MaxNumKey = 0;
			ColumnDefinition col6 = new ColumnDefinition("mrnum", Meldanix.Data.DataType.Integer);
			col6.Property = "_mrnum";
			col6.IsPrimary = false;
			col6.IsIdentity = false;
			col6.MaxNumKey = 0;
			ColumnDefinition col7 = new ColumnDefinition("facilitynum", Meldanix.Data.DataType.Integer);
			col7.Property = "_facilitynum";
			col7.IsPrimary = false;
			col7.IsIdentity = false;
			col7.MaxNumKey = 0;
			ColumnDefinition col8 = new ColumnDefinition("defchtgroupnum", Meldanix.Data.DataType.Integer);
			col8.Property = "_defchtgroupnum";
			col8.IsPrimary = false;
			col8.IsIdentity = false;
			col8.MaxNumKey = 0;
			ColumnDefinition col9 = new ColumnDefinition("dptnum", Meldanix.Data.DataType.Integer);
			col9.Property = "_dptnum";
			col9.IsPrimary = false;
			col9.IsIdentity = false;
			col9.MaxNumKey = 0;
			ColumnDefinition col10 = new ColumnDefinition("defunitnum", Meldanix.Data.DataType.Integer);
			col10.Property = "_defunitnum";
			col10.IsPrimary = false;
			col10.IsIdentity = false;
			col10.MaxNumKey = 0;
			ColumnDefinition col11 = new ColumnDefinition("nursestationnum", Meldanix.Data.DataType.Integer);
			col11.Property = "_nursestationnum";
			col11.IsPrimary = false;
			col11.IsIdentity = false;
			col11.MaxNumKey = 0;
			// Length 9 is the smallest Char length used in this definition.
			ColumnDefinition col12 = new ColumnDefinition("bed", Meldanix.Data.DataType.Char, 9);
			col12.Property = "_bed";
			col12.IsPrimary = false;
			col12.IsIdentity = false;
			col12.MaxNumKey = 0;
			// First names allow 40 characters, middle names 36 and last names 100, so a full name
			// can exceed any one field's limit.
			ColumnDefinition col13 = new ColumnDefinition("ptfirstname", Meldanix.Data.DataType.Char, 40);
			col13.Property = "_ptfirstname";
			col13.IsPrimary = false;
			col13.IsIdentity = false;
			col13.MaxNumKey = 0;
			ColumnDefinition col14 = new ColumnDefinition("ptlastname", Meldanix.Data.DataType.Char, 100);
			col14.Property = "_ptlastname";
			col14.IsPrimary = false;
			col14.IsIdentity = false;
			col14.MaxNumKey = 0;
			// DateTime and Integer columns take no length argument. Only Char columns pass the
			// third constructor argument.
			ColumnDefinition col15 = new ColumnDefinition("ptdob", Meldanix.Data.DataType.DateTime);
			col15.Property = "_ptdob";
			col15.IsPrimary = false;
			col15.IsIdentity = false;
			col15.MaxNumKey = 0;
			// This is one of the many columns at length 20, the length shared by the
			// identifier-like strings.
			ColumnDefinition col16 = new ColumnDefinition("ptssn", Meldanix.Data.DataType.Char, 20);
			col16.Property = "_ptssn";
			col16.IsPrimary = false;
			col16.IsIdentity = false;
			col16.MaxNumKey = 0;
			ColumnDefinition col17 = new ColumnDefinition("ptsex", Meldanix.Data.DataType.Integer);
			col17.Property = "_ptsex";
			col17.IsPrimary = false;
			col17.IsIdentity = false;
			col17.MaxNumKey = 0;
			ColumnDefinition col18 = new ColumnDefinition("ptdischargestat", Meldanix.Data.DataType.Integer);
			col18.Property = "_ptdischargestat";
			col18.IsPrimary = false;
			col18.IsIdentity = false;
			col18.MaxNumKey = 0;
			ColumnDefinition col19 = new ColumnDefinition("admittypenum", Meldanix.Data.DataType.Integer);
			col19.Property = "_admittypenum";
			col19.IsPrimary = false;
			col19.IsIdentity = false;
			col19.MaxNumKey = 0;
			ColumnDefinition col20 = new ColumnDefinition("daystodelay", Meldanix.Data.DataType.Integer);
			col20.Property = "_daystodelay";
			col20.IsPrimary = false;
			col20.IsIdentity = false;
			col20.MaxNumKey = 0;
			ColumnDefinition col21 = new ColumnDefinition("admitdate", Meldanix.Data.DataType.DateTime);
			col21.Property = "_admitdate";
			col21.IsPrimary = false;
			col21.IsIdentity = false;
			col21.MaxNumKey = 0;
			ColumnDefinition col22 = new ColumnDefinition("dischargedate", Meldanix.Data.DataType.DateTime);
			col22.Property = "_dischargedate";
			col22.IsPrimary = false;
			col22.IsIdentity = false;
			col22.MaxNumKey = 0;
			ColumnDefinition col23 = new ColumnDefinition("admitphysnum", Meldanix.Data.DataType.Integer);
			col23.Property = "_admitphysnum";
			col23.IsPrimary = false;
			col23.IsIdentity = false;
			col23.MaxNumKey = 0;
			ColumnDefinition col24 = new ColumnDefinition("attendphysnum", Meldanix.Data.DataType.Integer);
			col24.Property = "_attendphysnum";
			col24.IsPrimary = false;
			col24.IsIdentity = false;
			col24.MaxNumKey = 0;
			ColumnDefinition col25 = new ColumnDefinition("chtstatus", Meldanix.Data.DataType.Integer);
			col25.Property = "_chtstatus";
			col25.IsPrimary = false;
			col25.IsIdentity = false;
			col25.MaxNumKey = 0;
			ColumnDefinition col26 = new ColumnDefinition("chtanalysisreq", Meldanix.Data.DataType.Integer);
			col26.Property = "_chtanalysisreq";
			col26.IsPrimary = false;
			col26.IsIdentity = false;
			col26.MaxNumKey = 0;
			// Length 10 is the second smallest Char length here, after bed's 9.
			ColumnDefinition col27 = new ColumnDefinition("primarydiagnosis", Meldanix.Data.DataType.Char, 10);
			col27.Property = "_primarydiagnosis";
			col27.IsPrimary = false;
			col27.IsIdentity = false;
			col27.MaxNumKey = 0;
			ColumnDefinition col28 = new ColumnDefinition("lengthofstay", Meldanix.Data.DataType.Integer);
			col28.Property = "_lengthofstay";
			col28.IsPrimary = false;
			col28.IsIdentity = false;
			col28.MaxNumKey = 0;
			ColumnDefinition col29 = new ColumnDefinition("chtlockusernum", Meldanix.Data.DataType.Integer);
			col29.Property = "_chtlockusernum";
			col29.IsPrimary = false;
			col29.IsIdentity = false;
			col29.MaxNumKey = 0;
			ColumnDefinition col30 = new ColumnDefinition("availablemrdate", Meldanix.Data.DataType.DateTime);
			col30.Property = "_availablemrdate";
			col30.IsPrimary = false;
			col30.IsIdentity = false;
			col30.MaxNumKey = 0;
			ColumnDefinition col31 = new ColumnDefinition("uiprefnum", Meldanix.Data.DataType.Integer);
			col31.Property = "_uiprefnum";
			col31.IsPrimary = false;
			col31.IsIdentity = false;
			col31.MaxNumKey = 0;
			ColumnDefinition col32 = new ColumnDefinition("chtrevnum", Meldanix.Data.DataType.Integer);
			col32.Property = "_chtrevnum";
			col32.IsPrimary = false;
			col32.IsIdentity = false;
			col32.MaxNumKey = 0;
			ColumnDefinition col33 = new ColumnDefinition("vipflag", Meldanix.Data.DataType.Integer);
			col33.Property = "_vipflag";
			col33.IsPrimary = false;
			col33.IsIdentity = false;
			col33.MaxNumKey = 0;
			ColumnDefinition col34 = new ColumnDefinition("hoursonhold", Meldanix.Data.DataType.Integer);
			col34.Property = "_hoursonhold";
			col34.IsPrimary = false;
			col34.IsIdentity = false;
			col34.MaxNumKey = 0;
			ColumnDefinition col35 = new ColumnDefinition("mpinum", Meldanix.Data.DataType.Integer);
			col35.Property = "_mpinum";
			col35.IsPrimary = false;
			col35.IsIdentity = false;
			col35.MaxNumKey = 0;
			ColumnDefinition col36 = new ColumnDefinition("holdusernum", Meldanix.Data.DataType.Integer);
			col36.Property = "_holdusernum";
			col36.IsPrimary = false;
			col36.IsIdentity = false;
			col36.MaxNumKey = 0;
			ColumnDefinition col37 = new ColumnDefinition("holddate", Meldanix.Data.DataType.DateTime);
			col37.Property = "_holddate";
			col37.IsPrimary = false;
			col37.IsIdentity = false;
			col37.MaxNumKey = 0;
			ColumnDefinition col38 = new ColumnDefinition("onhold", Meldanix.Data.DataType.Integer);
			col38.Property = "_onhold";
			col38.IsPrimary = false;
			col38.IsIdentity = false;
			col38.MaxNumKey = 0;
			// At length 250, this and codingholdreason are the longest Char columns in the table.
			ColumnDefinition col39 = new ColumnDefinition("holdreason", Meldanix.Data.DataType.Char, 250);
			col39.Property = "_holdreason";
			col39.IsPrimary = false;
			col39.IsIdentity = false;
			col39.MaxNumKey = 0;
			ColumnDefinition col40 = new ColumnDefinition("holdhours", Meldanix.Data.DataType.Integer);
			col40.Property = "_holdhours";
			col40.IsPrimary = false;
			col40.IsIdentity = false;
			col40.MaxNumKey = 0;
			ColumnDefinition col41 = new ColumnDefinition("codingholdusernum", Meldanix.Data.DataType.Integer);
			col41.Property = "_codingholdusernum";
			col41.IsPrimary = false;
			col41.IsIdentity = false;
			col41.MaxNumKey = 0;
			ColumnDefinition col42 = new ColumnDefinition("codingholduserdate", Meldanix.Data.DataType.DateTime);
			col42.Property = "_codingholduserdate";
			col42.IsPrimary = false;
			col42.IsIdentity = false;
			col42.MaxNumKey = 0;
			ColumnDefinition col43 = new ColumnDefinition("codingonhold", Meldanix.Data.DataType.Integer);
			col43.Property = "_codingonhold";
			col43.IsPrimary = false;
			col43.IsIdentity = false;
			col43.MaxNumKey = 0;
			ColumnDefinition col44 = new ColumnDefinition("codingholdreason", Meldanix.Data.DataType.Char, 250);
			col44.Property = "_codingholdreason";
			col44.IsPrimary = false;
			col44.IsIdentity = false;
			col44.MaxNumKey = 0;
			ColumnDefinition col45 = new ColumnDefinition("codingholdhours", Meldanix.Data.DataType.Integer);
			col45.Property = "_codingholdhours";
			col45.IsPrimary = false;
			col45.IsIdentity = false;
			col45.MaxNumKey = 0;
			ColumnDefinition col46 = new ColumnDefinition("needsreviewcode", Meldanix.Data.DataType.Integer);
			col46.Property = "_needsreviewcode";
			col46.IsPrimary = false;
			col46.IsIdentity = false;
			col46.MaxNumKey = 0;
			ColumnDefinition col47 = new ColumnDefinition("datereanalyzed", Meldanix.Data.DataType.DateTime);
			col47.Property = "_datereanalyzed";
			col47.IsPrimary = false;
			col47.IsIdentity = false;
			col47.MaxNumKey = 0;
			ColumnDefinition col48 = new ColumnDefinition("decisioning", Meldanix.Data.DataType.Integer);
			col48.Property = "_decisioning";
			col48.IsPrimary = false;
			col48.IsIdentity = false;
			col48.MaxNumKey = 0;
			ColumnDefinition col49 = new ColumnDefinition("altmedrecnumber", Meldanix.Data.DataType.Char, 20);
			col49.Property = "_altmedrecnumber";
			col49.IsPrimary = false;
			col49.IsIdentity = false;
			col49.MaxNumKey = 0;
			ColumnDefinition col50 = new ColumnDefinition("encountertype", Meldanix.Data.DataType.Char, 20);
			col50.Property = "_encountertype";
			col50.IsPrimary = false;
			col50.IsIdentity = false;
			col50.MaxNumKey = 0;
			ColumnDefinition col51 = new ColumnDefinition("patientclass", Meldanix.Data.DataType.Char, 20);
			col51.Property = "_patientclass";
			col51.IsPrimary = false;
			col51.IsIdentity = false;
			col51.MaxNumKey = 0;
			ColumnDefinition col52 = new ColumnDefinition("patienttype", Meldanix.Data.DataType.Char, 20);
			col52.Property = "_patienttype";
			col52.IsPrimary = false;
			col52.IsIdentity = false;
			col52.MaxNumKey = 0;
			// Length 50 for the encounter comment, between the 40 of ptfirstname and the 100 of
			// chttitle.
			ColumnDefinition col53 = new ColumnDefinition("encountercomment", Meldanix.Data.DataType.Char, 50);
			col53.Property = "_encountercomment";
			col53.IsPrimary = false;
			col53.IsIdentity = false;
			col53.MaxNumKey = 0;
			// chtdelnum is the only primary key column and is not an identity column, so the
			// database does not fill it; SetMaxnumKey must set it before insert.
			ColumnDefinition col54 = new ColumnDefinition("chtdelnum", Meldanix.Data.DataType.Integer);
			// This Property string names the _chtdelnum field that SetMaxnumKey assigns through
			// the chtdelnum property, so the key definition and the key logic point at the same
			// storage.
			col54.Property = "_chtdelnum";
			col54.IsPrimary = true;
			col54.IsIdentity = false;
			// Ties this key column to a legacy key counter; every other column keeps 0 here
			// because only the primary key draws from a counter.
			col54.MaxNumKey = 410;
			// chtdelreason is also the lone column of index chartdeleted4, which the index list
			// refers to as col55.
			ColumnDefinition col55 = new ColumnDefinition("chtdelreason", Meldanix.Data.DataType.Integer);
			col55.Property = "_chtdelreason";
			col55.IsPrimary = false;
			col55.IsIdentity = false;
			col55.MaxNumKey = 0;
			ColumnDefinition col56 = new ColumnDefinition("mrcontrolsys", Meldanix.Data.DataType.Integer);
			col56.Property = "_mrcontrolsys";
			col56.IsPrimary = false;
			col56.IsIdentity = false;
			col56.MaxNumKey = 0;
			ColumnDefinition col57 = new ColumnDefinition("ptmiddlename", Meldanix.Data.DataType.Char, 36);
			col57.Property = "_ptmiddlename";
			col57.IsPrimary = false;
			col57.IsIdentity = false;
			col57.MaxNumKey = 0;
			ColumnDefinition col58 = new ColumnDefinition("wfitemnum", Meldanix.Data.DataType.Integer);
			col58.Property = "_wfitemnum";
			col58.IsPrimary = false;
			col58.IsIdentity = false;
			col58.MaxNumKey = 0;
			// Length 120. This is the last definition, so col59 closes both the column array and
			// the map action.
			ColumnDefinition col59 = new ColumnDefinition("hl7root", Meldanix.Data.DataType.Char, 120);
			col59.Property = "_hl7root";
			col59.IsPrimary = false;
			col59.IsIdentity = false;
			col59.MaxNumKey = 0;
			// The order of this array sets the table's column order and should stay the same as
			// the order in Columns.All and the map action.
			ColumnDefinition[] cols = new ColumnDefinition[] {
					col0,
					col1,
					col2,
					col3,
					col4,
					col5,
					col6,
					col7,
					col8,
					col9,
					col10,
					col11,
					col12,
					col13,
					col14,
					col15,
					col16,
					col17,
					col18,
					col19,
					col20,
					col21,
					col22,
					col23,
					col24,
					col25,
					col26,
					col27,
					col28,
					col29,
					col30,
					col31,
					col32,
					col33,
					col34,
					col35,
					col36,
					col37,
					col38,
					col39,
					col40,
					col41,
					col42,
					col43,
					col44,
					col45,
					col46,
					col47,
					col48,
					col49,
					col50,
					col51,
					col52,
					col53,
					col54,
					col55,
					col56,
					col57,
					col58,
					col59};
			// Four single-column indexes, on chtnum, admittypenum, facilitynum and chtdelreason,
			// in the order col0, col19, col7, col55. Changing a column's position in the col list
			// does not change these, because they hold the definitions themselves rather than
			// positions.
			IndexDefinition[] idxs = new IndexDefinition[] {
					new IndexDefinition("chartdeleted1", new ColumnDefinition[] {
								col0}, Meldanix.Data.DbSpace.Schema),
					new IndexDefinition("chartdeleted2", new ColumnDefinition[] {
								col19}, Meldanix.Data.DbSpace.Schema),
					new IndexDefinition("chartdeleted3", new ColumnDefinition[] {
								col7}, Meldanix.Data.DbSpace.Schema),
					new IndexDefinition("chartdeleted4", new ColumnDefinition[] {
								col55}, Meldanix.Data.DbSpace.Schema)};
			// The table name given here is the literal "chartdeleted", while TableName is taken
			// from the class name; the two only agree while the class keeps this name.
			return new TableDefinition("chartdeleted", cols, idxs, Meldanix.Data.DbSpace.Schema, typeof(chartdeleted), "dranerel");
		}

		/// <summary>
		/// Assigns the primary key only when chtdelnum is still 0, so a record that already carries
		/// a key keeps it and calling this twice never takes a second key. Zero is the unset marker
		/// here, which means a real key of 0 can never be stored through this path. The new key
		/// comes from the legacy key generator under LegacyKeys.ChtDelNum, matching the MaxNumKey
		/// set on the chtdelnum column definition.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// For example, a new instance has chtdelnum 0, so the first call stores the generated
			// key, say 1001. A second call reads 1001 and returns without calling the generator
			// again.
			if ((this.chtdelnum == 0))
			{
				// Runs only for the data source passed in, so the caller must pass the same data
				// source the record will be saved to, or keys from different sources could
				// collide.
				// Goes through the property setter rather than the field so the change is recorded
				// against the CHTDELNUM column like any other edit.
				this.chtdelnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ChtDelNum);
			}
		}

		/// <summary>
		/// Returns false, so the standard key generation path is used for this table rather than a
		/// custom one.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				// The value is constant, so every instance answers the same way whatever its key
				// or data source.
				return false;
			}
		}
		#endregion
	}
}
