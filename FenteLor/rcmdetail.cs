/*
 * Describes one row of the rcmdetail table for the Meldanix data layer and holds that row's values
 * in memory. A static TableDefinition, built once by initTableDef, lists the 47 columns and seven
 * indexes. The Columns handles are bound to that definition, and ColumnNames repeats the same
 * column names as plain text. Public properties send each change through setFieldIfDifferent,
 * while InitializeColumns registers a map action that reads and writes the private fields by
 * reference. SetMaxnumKey fills a zero key from the legacy key generator, and TableName reports
 * the type's own name.
 */
namespace FenteLor
{
	/// <summary>
	/// Serializable lets the record cross serialization boundaries, but the static table definition
	/// is marked NonSerialized and stays per type, so only the instance field values travel.
	/// </summary>
	[System.Serializable]
	public sealed class rcmdetail : Meldanix.Data.DataObject
	{
		/// <summary>
		/// Typed column handles for building queries against this table. Each handle is bound to
		/// the shared table definition, so reading any of them first runs this class's static
		/// initializer and builds that definition.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Primary key column. Its value is assigned by SetMaxnumKey when a record is saved
			/// with a zero key.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn RCMDETAILNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rcmdetailnum", _tableDef);
			/// <summary>
			/// The text passed to Create has to read the same as the name given to the
			/// ColumnDefinition in initTableDef and the constant in ColumnNames. Nothing ties the
			/// three spellings together at compile time, so a rename takes three edits.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn BATCHNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("batchnum", _tableDef);
			/// <summary>
			/// rcmeobchecknum has a lookup index of its own, the one named rcmdetail7 in
			/// initTableDef, so this handle names an indexed column.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn RCMEOBCHECKNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rcmeobchecknum", _tableDef);
			/// <summary>
			/// rcmclaimnum is covered alone by the index named rcmdetail3, which initTableDef
			/// stores in a variable called rcmdetail5.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn RCMCLAIMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rcmclaimnum", _tableDef);
			/// <summary>
			/// claimitempagenum, batchitempagenum and coreinvdetailnum are plain Integer columns,
			/// and no index in initTableDef includes any of them.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn CLAIMITEMPAGENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("claimitempagenum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn BATCHITEMPAGENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("batchitempagenum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn COREINVDETAILNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("coreinvdetailnum", _tableDef);
			/// <summary>
			/// The generic argument chooses the handle type and agrees with the DataType in
			/// initTableDef: DateTimeColumn here, DataType.DateTime there, and a DateTime backing
			/// field behind both.
			/// </summary>
			public static readonly Meldanix.Data.DateTimeColumn POSTEDDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("posteddate", _tableDef);
			/// <summary>
			/// isrecordposted uses an IntegerColumn handle, so query conditions on it are written
			/// against whole numbers, not true and false.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn ISRECORDPOSTED = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("isrecordposted", _tableDef);
			/// <summary>
			/// The Currency handles from billedamount through coinsuranceamount form one block.
			/// Each is paired with a decimal backing field and with a DataType.Currency definition
			/// in the same position.
			/// </summary>
			public static readonly Meldanix.Data.CurrencyColumn BILLEDAMOUNT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CurrencyColumn>("billedamount", _tableDef);
			public static readonly Meldanix.Data.CurrencyColumn ALLOWEDAMOUNT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CurrencyColumn>("allowedamount", _tableDef);
			public static readonly Meldanix.Data.CurrencyColumn NOTALLOWEDAMOUNT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CurrencyColumn>("notallowedamount", _tableDef);
			public static readonly Meldanix.Data.CurrencyColumn WITHHOLDAMOUNT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CurrencyColumn>("withholdamount", _tableDef);
			public static readonly Meldanix.Data.CurrencyColumn SEQUESTERAMOUNT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CurrencyColumn>("sequesteramount", _tableDef);
			public static readonly Meldanix.Data.CurrencyColumn CAPITATIONAMOUNT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CurrencyColumn>("capitationamount", _tableDef);
			public static readonly Meldanix.Data.CurrencyColumn INTERESTAMOUNT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CurrencyColumn>("interestamount", _tableDef);
			public static readonly Meldanix.Data.CurrencyColumn DISCOUNTAMOUNT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CurrencyColumn>("discountamount", _tableDef);
			public static readonly Meldanix.Data.CurrencyColumn PAIDAMOUNT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CurrencyColumn>("paidamount", _tableDef);
			public static readonly Meldanix.Data.CurrencyColumn CONTRACTADJAMOUNT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CurrencyColumn>("contractadjamount", _tableDef);
			public static readonly Meldanix.Data.CurrencyColumn DEDUCTIBLEAMOUNT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CurrencyColumn>("deductibleamount", _tableDef);
			public static readonly Meldanix.Data.CurrencyColumn COPAYAMOUNT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CurrencyColumn>("copayamount", _tableDef);
			public static readonly Meldanix.Data.CurrencyColumn COINSURANCEAMOUNT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CurrencyColumn>("coinsuranceamount", _tableDef);
			/// <summary>
			/// rcmcomments is the first CharColumn. No width is passed to Create here; the 255
			/// comes only from the ColumnDefinition in initTableDef.
			/// </summary>
			public static readonly Meldanix.Data.CharColumn RCMCOMMENTS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("rcmcomments", _tableDef);
			/// <summary>
			/// rcmbypasscodenum and bypassdate together make up the composite index named
			/// rcmdetail5, with this code column first.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn RCMBYPASSCODENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rcmbypasscodenum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn BYPASSUSERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("bypassusernum", _tableDef);
			public static readonly Meldanix.Data.DateTimeColumn BYPASSDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("bypassdate", _tableDef);
			/// <summary>
			/// editusernum and edituserdate are not part of any index in initTableDef.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn EDITUSERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("editusernum", _tableDef);
			public static readonly Meldanix.Data.DateTimeColumn EDITUSERDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("edituserdate", _tableDef);
			public static readonly Meldanix.Data.CharColumn ORIGINALPLAN = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("originalplan", _tableDef);
			public static readonly Meldanix.Data.CharColumn OVERRIDEPLAN = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("overrideplan", _tableDef);
			public static readonly Meldanix.Data.CharColumn SECONDARYPLANCODE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("secondaryplancode", _tableDef);
			/// <summary>
			/// postedinsrank is an Integer column between the plan codes and the balances. Its
			/// position here matches its position in All, in the map action and in the table
			/// definition's column array.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn POSTEDINSRANK = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("postedinsrank", _tableDef);
			/// <summary>
			/// The four balance handles are Currency columns. They appear in this same order in
			/// every list in the class: originalinsbalance, finalinsbalance, originalbalance,
			/// finalbalance.
			/// </summary>
			public static readonly Meldanix.Data.CurrencyColumn ORIGINALINSBALANCE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CurrencyColumn>("originalinsbalance", _tableDef);
			public static readonly Meldanix.Data.CurrencyColumn FINALINSBALANCE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CurrencyColumn>("finalinsbalance", _tableDef);
			public static readonly Meldanix.Data.CurrencyColumn ORIGINALBALANCE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CurrencyColumn>("originalbalance", _tableDef);
			public static readonly Meldanix.Data.CurrencyColumn FINALBALANCE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CurrencyColumn>("finalbalance", _tableDef);
			/// <summary>
			/// servicepaidcount and origservicepaidcount are two independent Integer columns, and
			/// nothing in this class derives one from the other.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn SERVICEPAIDCOUNT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("servicepaidcount", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ORIGSERVICEPAIDCOUNT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("origservicepaidcount", _tableDef);
			/// <summary>
			/// rcmcptcode and the four modifier handles after it are CharColumns. Their widths, 48
			/// and 10, are set only in initTableDef.
			/// </summary>
			public static readonly Meldanix.Data.CharColumn RCMCPTCODE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("rcmcptcode", _tableDef);
			public static readonly Meldanix.Data.CharColumn RCMCPTMOD1 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("rcmcptmod1", _tableDef);
			public static readonly Meldanix.Data.CharColumn RCMCPTMOD2 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("rcmcptmod2", _tableDef);
			public static readonly Meldanix.Data.CharColumn RCMCPTMOD3 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("rcmcptmod3", _tableDef);
			/// <summary>
			/// RCMCPTMOD4 is the last of four separate modifier handles, so a query names each
			/// modifier slot by itself rather than through one list.
			/// </summary>
			public static readonly Meldanix.Data.CharColumn RCMCPTMOD4 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("rcmcptmod4", _tableDef);
			/// <summary>
			/// nullamounts is stored as an integer flag alongside the amounts. The amount fields
			/// themselves are non-nullable decimals and cannot hold null.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn NULLAMOUNTS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("nullamounts", _tableDef);
			/// <summary>
			/// svc835num has the single-column index named rcmdetail6 in initTableDef.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn SVC835NUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("svc835num", _tableDef);
			/// <summary>
			/// The service date range is two separate DateTime columns, and nothing in this class
			/// compares dateofservicefrom with dateofserviceto.
			/// </summary>
			public static readonly Meldanix.Data.DateTimeColumn DATEOFSERVICEFROM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("dateofservicefrom", _tableDef);
			public static readonly Meldanix.Data.DateTimeColumn DATEOFSERVICETO = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("dateofserviceto", _tableDef);
			/// <summary>
			/// All lists every column in the same order as the table definition. A column added
			/// above must also be added here, or queries that select All will leave it out.
			/// </summary>
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[]
			{
				RCMDETAILNUM,
				BATCHNUM,
				RCMEOBCHECKNUM,
				RCMCLAIMNUM,
				CLAIMITEMPAGENUM,
				BATCHITEMPAGENUM,
				COREINVDETAILNUM,
				POSTEDDATE,
				ISRECORDPOSTED,
				BILLEDAMOUNT,
				ALLOWEDAMOUNT,
				NOTALLOWEDAMOUNT,
				WITHHOLDAMOUNT,
				SEQUESTERAMOUNT,
				CAPITATIONAMOUNT,
				INTERESTAMOUNT,
				DISCOUNTAMOUNT,
				PAIDAMOUNT,
				CONTRACTADJAMOUNT,
				DEDUCTIBLEAMOUNT,
				COPAYAMOUNT,
				COINSURANCEAMOUNT,
				RCMCOMMENTS,
				RCMBYPASSCODENUM,
				BYPASSUSERNUM,
				BYPASSDATE,
				EDITUSERNUM,
				EDITUSERDATE,
				ORIGINALPLAN,
				OVERRIDEPLAN,
				SECONDARYPLANCODE,
				POSTEDINSRANK,
				ORIGINALINSBALANCE,
				FINALINSBALANCE,
				ORIGINALBALANCE,
				FINALBALANCE,
				SERVICEPAIDCOUNT,
				ORIGSERVICEPAIDCOUNT,
				RCMCPTCODE,
				RCMCPTMOD1,
				RCMCPTMOD2,
				RCMCPTMOD3,
				RCMCPTMOD4,
				NULLAMOUNTS,
				SVC835NUM,
				DATEOFSERVICEFROM,
				DATEOFSERVICETO
			});
		}

		/// <summary>
		/// Plain string names matching the column names. They are compile-time constants, so other
		/// assemblies copy the text when they are built; renaming a column means rebuilding those
		/// callers too.
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// These constants have the same text as the Create arguments in Columns and the
			/// ColumnDefinition names in initTableDef. They can be used wherever a column name is
			/// wanted as a string rather than as a typed handle.
			/// </summary>
			public const string RCMDETAILNUM = "rcmdetailnum";

			public const string BATCHNUM = "batchnum";

			public const string RCMEOBCHECKNUM = "rcmeobchecknum";

			public const string RCMCLAIMNUM = "rcmclaimnum";

			public const string CLAIMITEMPAGENUM = "claimitempagenum";

			public const string BATCHITEMPAGENUM = "batchitempagenum";

			public const string COREINVDETAILNUM = "coreinvdetailnum";

			public const string POSTEDDATE = "posteddate";

			public const string ISRECORDPOSTED = "isrecordposted";

			/// <summary>
			/// Names for the Currency columns begin here. Being plain strings they carry no type,
			/// so code using them must itself know that these columns hold decimal amounts.
			/// </summary>
			public const string BILLEDAMOUNT = "billedamount";

			public const string ALLOWEDAMOUNT = "allowedamount";

			public const string NOTALLOWEDAMOUNT = "notallowedamount";

			public const string WITHHOLDAMOUNT = "withholdamount";

			public const string SEQUESTERAMOUNT = "sequesteramount";

			public const string CAPITATIONAMOUNT = "capitationamount";

			public const string INTERESTAMOUNT = "interestamount";

			public const string DISCOUNTAMOUNT = "discountamount";

			public const string PAIDAMOUNT = "paidamount";

			public const string CONTRACTADJAMOUNT = "contractadjamount";

			public const string DEDUCTIBLEAMOUNT = "deductibleamount";

			public const string COPAYAMOUNT = "copayamount";

			public const string COINSURANCEAMOUNT = "coinsuranceamount";

			/// <summary>
			/// A name constant carries no width, so code that writes rcmcomments by name gets no
			/// hint of its 255-character limit from here.
			/// </summary>
			public const string RCMCOMMENTS = "rcmcomments";

			public const string RCMBYPASSCODENUM = "rcmbypasscodenum";

			public const string BYPASSUSERNUM = "bypassusernum";

			public const string BYPASSDATE = "bypassdate";

			public const string EDITUSERNUM = "editusernum";

			public const string EDITUSERDATE = "edituserdate";

			public const string ORIGINALPLAN = "originalplan";

			public const string OVERRIDEPLAN = "overrideplan";

			public const string SECONDARYPLANCODE = "secondaryplancode";

			public const string POSTEDINSRANK = "postedinsrank";

			/// <summary>
			/// The balance names follow in the same order as their handles, definitions and map
			/// entries.
			/// </summary>
			public const string ORIGINALINSBALANCE = "originalinsbalance";

			public const string FINALINSBALANCE = "finalinsbalance";

			public const string ORIGINALBALANCE = "originalbalance";

			public const string FINALBALANCE = "finalbalance";

			public const string SERVICEPAIDCOUNT = "servicepaidcount";

			public const string ORIGSERVICEPAIDCOUNT = "origservicepaidcount";

			public const string RCMCPTCODE = "rcmcptcode";

			public const string RCMCPTMOD1 = "rcmcptmod1";

			public const string RCMCPTMOD2 = "rcmcptmod2";

			public const string RCMCPTMOD3 = "rcmcptmod3";

			public const string RCMCPTMOD4 = "rcmcptmod4";

			/// <summary>
			/// The constant for nullamounts reads like the others; the integer flag it names is
			/// described on its handle in Columns.
			/// </summary>
			public const string NULLAMOUNTS = "nullamounts";

			public const string SVC835NUM = "svc835num";

			public const string DATEOFSERVICEFROM = "dateofservicefrom";

			/// <summary>
			/// DATEOFSERVICETO closes the list. A column added to the table needs its own constant
			/// here as well as its Create call, its definition and its map entry.
			/// </summary>
			public const string DATEOFSERVICETO = "dateofserviceto";
		}

		/// <summary>
		/// Dates and strings start at the shared defaults rather than DateTime.MinValue or null.
		/// This way an unset field maps to the same stored value every other schema class uses.
		/// </summary>
		private System.DateTime _posteddate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;

		/// <summary>
		/// A new record's string properties return the shared default string, not null, until they
		/// are set or loaded. A test for an unset value therefore has to compare with that default
		/// rather than with null.
		/// </summary>
		private string _rcmcomments = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		/// <summary>
		/// A DateTime field cannot hold null, so an unset bypassdate or edituserdate reads as the
		/// shared default date.
		/// </summary>
		private System.DateTime _bypassdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;

		private System.DateTime _edituserdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;

		/// <summary>
		/// The three plan strings share the default string, so all three read the same on a new
		/// record until one is assigned.
		/// </summary>
		private string _originalplan = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		private string _overrideplan = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		private string _secondaryplancode = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		/// <summary>
		/// The procedure code and each of the four modifier fields start at the default string, so
		/// an unused modifier slot reads as that default rather than null.
		/// </summary>
		private string _rcmcptcode = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		private string _rcmcptmod1 = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		private string _rcmcptmod2 = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		private string _rcmcptmod3 = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		private string _rcmcptmod4 = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		/// <summary>
		/// Both ends of the service date range start at the shared default date, so on a new record
		/// they are equal until one of them is set.
		/// </summary>
		private System.DateTime _dateofservicefrom = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;

		private System.DateTime _dateofserviceto = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;

		#region Constructor

		/// <summary>
		/// Numeric and currency fields start at zero. A zero key means no key has been assigned
		/// yet, which is what SetMaxnumKey checks for.
		/// </summary>
		public rcmdetail()
		{
		}

		#endregion

		#region TableDefinition

		/// <summary>
		/// The definition is built once per type and shared by every instance. NonSerialized keeps
		/// it out of serialized instance data.
		/// </summary>
		[System.NonSerialized]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Every instance returns the same shared definition object, so changes made to it affect
		/// all rcmdetail records.
		/// </summary>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			// _tableDef is set by the type initializer, which runs before the first instance is
			// constructed. Every instance therefore returns the finished definition rather than a
			// null field.
			return _tableDef;
		}

		#endregion

		#region Public properties

		/// <summary>
		/// rcmdetailnum is the key: SetMaxnumKey tests it against zero, and the unique index named
		/// rcmdetail1 covers it alone.
		/// </summary>
		public long rcmdetailnum
		{
			// Getters read the backing field directly, so a value written by the map action on
			// load shows here at once.
			get => _rcmdetailnum;
			// Changing the key on a record already loaded from the database points later writes at
			// a different row.
			set => setFieldIfDifferent(ref _rcmdetailnum, value, "rcmdetailnum");
		}

		/// <summary>
		/// batchnum is indexed alone by the index named rcmdetail2, which initTableDef keeps in a
		/// variable called rcmdetail3.
		/// </summary>
		public long batchnum
		{
			get => _batchnum;
			// Every setter in this region passes its column name as literal text. That text is the
			// same as the matching ColumnNames constant but does not refer to it.
			set => setFieldIfDifferent(ref _batchnum, value, "batchnum");
		}

		public long rcmeobchecknum
		{
			get => _rcmeobchecknum;
			set => setFieldIfDifferent(ref _rcmeobchecknum, value, "rcmeobchecknum");
		}

		public long rcmclaimnum
		{
			get => _rcmclaimnum;
			set => setFieldIfDifferent(ref _rcmclaimnum, value, "rcmclaimnum");
		}

		public long claimitempagenum
		{
			get => _claimitempagenum;
			set => setFieldIfDifferent(ref _claimitempagenum, value, "claimitempagenum");
		}

		public long batchitempagenum
		{
			get => _batchitempagenum;
			set => setFieldIfDifferent(ref _batchitempagenum, value, "batchitempagenum");
		}

		public long coreinvdetailnum
		{
			get => _coreinvdetailnum;
			set => setFieldIfDifferent(ref _coreinvdetailnum, value, "coreinvdetailnum");
		}

		/// <summary>
		/// posteddate reads as the shared default date until it is set or loaded. The index named
		/// rcmdetail4 covers this column alone.
		/// </summary>
		public System.DateTime posteddate
		{
			get => _posteddate;
			set => setFieldIfDifferent(ref _posteddate, value, "posteddate");
		}

		/// <summary>
		/// Stored as an integer column, not a boolean. Callers compare it numerically.
		/// </summary>
		public long isrecordposted
		{
			get => _isrecordposted;
			set => setFieldIfDifferent(ref _isrecordposted, value, "isrecordposted");
		}

		/// <summary>
		/// Currency amounts are decimal in memory, so exact cent values are kept while in memory.
		/// Storage precision follows the Currency column type.
		/// </summary>
		public decimal billedamount
		{
			// The Currency setters pass the decimal on as given. This class does no rounding to
			// cents and no range check before calling setFieldIfDifferent.
			get => _billedamount;
			set => setFieldIfDifferent(ref _billedamount, value, "billedamount");
		}

		public decimal allowedamount
		{
			get => _allowedamount;
			set => setFieldIfDifferent(ref _allowedamount, value, "allowedamount");
		}

		public decimal notallowedamount
		{
			get => _notallowedamount;
			set => setFieldIfDifferent(ref _notallowedamount, value, "notallowedamount");
		}

		public decimal withholdamount
		{
			get => _withholdamount;
			set => setFieldIfDifferent(ref _withholdamount, value, "withholdamount");
		}

		public decimal sequesteramount
		{
			get => _sequesteramount;
			set => setFieldIfDifferent(ref _sequesteramount, value, "sequesteramount");
		}

		public decimal capitationamount
		{
			get => _capitationamount;
			set => setFieldIfDifferent(ref _capitationamount, value, "capitationamount");
		}

		public decimal interestamount
		{
			get => _interestamount;
			set => setFieldIfDifferent(ref _interestamount, value, "interestamount");
		}

		public decimal discountamount
		{
			get => _discountamount;
			set => setFieldIfDifferent(ref _discountamount, value, "discountamount");
		}

		public decimal paidamount
		{
			get => _paidamount;
			set => setFieldIfDifferent(ref _paidamount, value, "paidamount");
		}

		public decimal contractadjamount
		{
			get => _contractadjamount;
			set => setFieldIfDifferent(ref _contractadjamount, value, "contractadjamount");
		}

		public decimal deductibleamount
		{
			get => _deductibleamount;
			set => setFieldIfDifferent(ref _deductibleamount, value, "deductibleamount");
		}

		public decimal copayamount
		{
			get => _copayamount;
			set => setFieldIfDifferent(ref _copayamount, value, "copayamount");
		}

		public decimal coinsuranceamount
		{
			get => _coinsuranceamount;
			set => setFieldIfDifferent(ref _coinsuranceamount, value, "coinsuranceamount");
		}

		/// <summary>
		/// Backed by a 255-character column. Longer text depends on how the data layer handles
		/// oversized values.
		/// </summary>
		public string rcmcomments
		{
			get => _rcmcomments;
			set => setFieldIfDifferent(ref _rcmcomments, value, "rcmcomments");
		}

		/// <summary>
		/// rcmbypasscodenum is the leading column of the composite index named rcmdetail5, and
		/// bypassdate is its second column.
		/// </summary>
		public long rcmbypasscodenum
		{
			get => _rcmbypasscodenum;
			set => setFieldIfDifferent(ref _rcmbypasscodenum, value, "rcmbypasscodenum");
		}

		/// <summary>
		/// bypassusernum is stored in an Integer column with no index of its own.
		/// </summary>
		public long bypassusernum
		{
			get => _bypassusernum;
			set => setFieldIfDifferent(ref _bypassusernum, value, "bypassusernum");
		}

		public System.DateTime bypassdate
		{
			get => _bypassdate;
			set => setFieldIfDifferent(ref _bypassdate, value, "bypassdate");
		}

		/// <summary>
		/// editusernum and edituserdate are separate properties. Setting one leaves the other
		/// unchanged, since each setter writes only its own backing field.
		/// </summary>
		public long editusernum
		{
			get => _editusernum;
			set => setFieldIfDifferent(ref _editusernum, value, "editusernum");
		}

		public System.DateTime edituserdate
		{
			get => _edituserdate;
			set => setFieldIfDifferent(ref _edituserdate, value, "edituserdate");
		}

		/// <summary>
		/// originalplan, overrideplan and secondaryplancode share a 10-character column size. Keep
		/// them in step if one is widened.
		/// </summary>
		public string originalplan
		{
			get => _originalplan;
			set => setFieldIfDifferent(ref _originalplan, value, "originalplan");
		}

		public string overrideplan
		{
			get => _overrideplan;
			set => setFieldIfDifferent(ref _overrideplan, value, "overrideplan");
		}

		public string secondaryplancode
		{
			get => _secondaryplancode;
			set => setFieldIfDifferent(ref _secondaryplancode, value, "secondaryplancode");
		}

		/// <summary>
		/// postedinsrank is held as a long, matching its Integer column definition.
		/// </summary>
		public long postedinsrank
		{
			get => _postedinsrank;
			set => setFieldIfDifferent(ref _postedinsrank, value, "postedinsrank");
		}

		/// <summary>
		/// The four balance properties are independent decimals. None of them is computed from
		/// another, or from the amount properties, in this class.
		/// </summary>
		public decimal originalinsbalance
		{
			get => _originalinsbalance;
			set => setFieldIfDifferent(ref _originalinsbalance, value, "originalinsbalance");
		}

		public decimal finalinsbalance
		{
			get => _finalinsbalance;
			set => setFieldIfDifferent(ref _finalinsbalance, value, "finalinsbalance");
		}

		public decimal originalbalance
		{
			get => _originalbalance;
			set => setFieldIfDifferent(ref _originalbalance, value, "originalbalance");
		}

		public decimal finalbalance
		{
			get => _finalbalance;
			set => setFieldIfDifferent(ref _finalbalance, value, "finalbalance");
		}

		/// <summary>
		/// servicepaidcount and origservicepaidcount are separate longs with no link between them
		/// in this class.
		/// </summary>
		public long servicepaidcount
		{
			get => _servicepaidcount;
			set => setFieldIfDifferent(ref _servicepaidcount, value, "servicepaidcount");
		}

		public long origservicepaidcount
		{
			get => _origservicepaidcount;
			set => setFieldIfDifferent(ref _origservicepaidcount, value, "origservicepaidcount");
		}

		/// <summary>
		/// The procedure code column is 48 characters wide, while each of the four modifier columns
		/// is 10.
		/// </summary>
		public string rcmcptcode
		{
			get => _rcmcptcode;
			set => setFieldIfDifferent(ref _rcmcptcode, value, "rcmcptcode");
		}

		public string rcmcptmod1
		{
			get => _rcmcptmod1;
			set => setFieldIfDifferent(ref _rcmcptmod1, value, "rcmcptmod1");
		}

		public string rcmcptmod2
		{
			get => _rcmcptmod2;
			set => setFieldIfDifferent(ref _rcmcptmod2, value, "rcmcptmod2");
		}

		public string rcmcptmod3
		{
			get => _rcmcptmod3;
			set => setFieldIfDifferent(ref _rcmcptmod3, value, "rcmcptmod3");
		}

		public string rcmcptmod4
		{
			get => _rcmcptmod4;
			set => setFieldIfDifferent(ref _rcmcptmod4, value, "rcmcptmod4");
		}

		/// <summary>
		/// No getter in this class reads nullamounts, so the decimal amount properties return their
		/// stored values whatever this flag holds.
		/// </summary>
		public long nullamounts
		{
			get => _nullamounts;
			set => setFieldIfDifferent(ref _nullamounts, value, "nullamounts");
		}

		/// <summary>
		/// svc835num is covered by the single-column index named rcmdetail6.
		/// </summary>
		public long svc835num
		{
			get => _svc835num;
			set => setFieldIfDifferent(ref _svc835num, value, "svc835num");
		}

		/// <summary>
		/// Setting dateofservicefrom does not touch dateofserviceto, and neither setter checks the
		/// other end of the range.
		/// </summary>
		public System.DateTime dateofservicefrom
		{
			get => _dateofservicefrom;
			set => setFieldIfDifferent(ref _dateofservicefrom, value, "dateofservicefrom");
		}

		/// <summary>
		/// dateofserviceto is the last property here, and it is the last column in every list in
		/// the class.
		/// </summary>
		public System.DateTime dateofserviceto
		{
			get => _dateofserviceto;
			set => setFieldIfDifferent(ref _dateofserviceto, value, "dateofserviceto");
		}

		#endregion

		#region Public methods

		/// <summary>	The name of the underlying table.</summary>
		/// <value>	The name of the table.</value>
		public static string TableName
		{
			// The name is taken from the type name, so renaming the class changes this value. The
			// lazy caching is not synchronized, but concurrent first calls all compute the same
			// string.
			get
			{
				// A null field means TableName has not been read yet. Once the field is filled,
				// later calls skip the type lookup and return the cached string.
				if (_tableName == null)
				{
					// typeof(rcmdetail).Name gives rcmdetail, the same text passed as the table
					// name to the TableDefinition constructor. The two stay equal only while the
					// class keeps that name.
					_tableName = typeof(rcmdetail).Name;
				}

				return _tableName;
			}
		}

		#endregion

		#region Private backing fields

		/// <summary>
		/// The numeric backing fields have no initializers, so they start at the runtime default of
		/// 0 for long and 0m for decimal, unlike the string and date fields declared above with
		/// shared defaults.
		/// </summary>
		private long _rcmdetailnum;

		private long _batchnum;

		private long _rcmeobchecknum;

		private long _rcmclaimnum;

		private long _claimitempagenum;

		private long _batchitempagenum;

		private long _coreinvdetailnum;

		/// <summary>
		/// _isrecordposted is a long rather than a bool, matching its Integer column definition and
		/// its IntegerColumn handle.
		/// </summary>
		private long _isrecordposted;

		/// <summary>
		/// Currency amounts sit in decimal fields, so a value such as 12.34 is held exactly, which
		/// a double could not do.
		/// </summary>
		private decimal _billedamount;

		private decimal _allowedamount;

		private decimal _notallowedamount;

		private decimal _withholdamount;

		private decimal _sequesteramount;

		private decimal _capitationamount;

		private decimal _interestamount;

		private decimal _discountamount;

		private decimal _paidamount;

		private decimal _contractadjamount;

		private decimal _deductibleamount;

		private decimal _copayamount;

		private decimal _coinsuranceamount;

		private long _rcmbypasscodenum;

		private long _bypassusernum;

		private long _editusernum;

		private long _postedinsrank;

		private decimal _originalinsbalance;

		private decimal _finalinsbalance;

		private decimal _originalbalance;

		private decimal _finalbalance;

		private long _servicepaidcount;

		private long _origservicepaidcount;

		/// <summary>
		/// _nullamounts is held apart from the decimal amount fields, and nothing in this class
		/// sets or clears it when an amount changes.
		/// </summary>
		private long _nullamounts;

		private long _svc835num;

		/// <summary>
		/// _tableName is static, so one cached name serves all instances. It is filled on the first
		/// read of TableName rather than when the type loads.
		/// </summary>
		private static string _tableName;
		#endregion

		#region Database initialization methods

		/// <summary>
		/// Registers a mapping that reads and writes the private backing fields by reference,
		/// bypassing the property setters. Values loaded this way do not go through
		/// setFieldIfDifferent. Every column in the table definition needs a line here, or that
		/// column is never loaded into or saved from the record.
		/// </summary>
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			// SetMapAction is given a lambda that captures this instance. Each MapColumn call the
			// lambda makes therefore binds to the backing fields of the record that called
			// InitializeColumns.
			builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper) =>
			{
					// The generic type must match the backing field: long for Integer columns,
					// decimal for Currency, DateTime for DateTime and string for Char.
					objectMapper.MapColumn(ref this._rcmdetailnum, Columns.RCMDETAILNUM);
					// Each field goes in by ref. This lets the mapper both read the current value
					// for saving and overwrite it when loading, without any property setter
					// running.
					objectMapper.MapColumn(ref this._batchnum, Columns.BATCHNUM);
					objectMapper.MapColumn(ref this._rcmeobchecknum, Columns.RCMEOBCHECKNUM);
					objectMapper.MapColumn(ref this._rcmclaimnum, Columns.RCMCLAIMNUM);
					objectMapper.MapColumn(ref this._claimitempagenum, Columns.CLAIMITEMPAGENUM);
					objectMapper.MapColumn(ref this._batchitempagenum, Columns.BATCHITEMPAGENUM);
					objectMapper.MapColumn(ref this._coreinvdetailnum, Columns.COREINVDETAILNUM);
					// _posteddate is mapped directly, so a loaded date replaces the shared default
					// without passing through the posteddate property.
					objectMapper.MapColumn(ref this._posteddate, Columns.POSTEDDATE);
					objectMapper.MapColumn(ref this._isrecordposted, Columns.ISRECORDPOSTED);
					// The Currency fields are mapped in the same block order as their definitions,
					// with billedamount first and coinsuranceamount last.
					objectMapper.MapColumn(ref this._billedamount, Columns.BILLEDAMOUNT);
					objectMapper.MapColumn(ref this._allowedamount, Columns.ALLOWEDAMOUNT);
					objectMapper.MapColumn(ref this._notallowedamount, Columns.NOTALLOWEDAMOUNT);
					objectMapper.MapColumn(ref this._withholdamount, Columns.WITHHOLDAMOUNT);
					objectMapper.MapColumn(ref this._sequesteramount, Columns.SEQUESTERAMOUNT);
					objectMapper.MapColumn(ref this._capitationamount, Columns.CAPITATIONAMOUNT);
					objectMapper.MapColumn(ref this._interestamount, Columns.INTERESTAMOUNT);
					objectMapper.MapColumn(ref this._discountamount, Columns.DISCOUNTAMOUNT);
					objectMapper.MapColumn(ref this._paidamount, Columns.PAIDAMOUNT);
					objectMapper.MapColumn(ref this._contractadjamount, Columns.CONTRACTADJAMOUNT);
					objectMapper.MapColumn(ref this._deductibleamount, Columns.DEDUCTIBLEAMOUNT);
					objectMapper.MapColumn(ref this._copayamount, Columns.COPAYAMOUNT);
					objectMapper.MapColumn(ref this._coinsuranceamount, Columns.COINSURANCEAMOUNT);
					// String fields are mapped by ref too, so a loaded value replaces the default
					// string in the field itself.
					objectMapper.MapColumn(ref this._rcmcomments, Columns.RCMCOMMENTS);
					objectMapper.MapColumn(ref this._rcmbypasscodenum, Columns.RCMBYPASSCODENUM);
					objectMapper.MapColumn(ref this._bypassusernum, Columns.BYPASSUSERNUM);
					objectMapper.MapColumn(ref this._bypassdate, Columns.BYPASSDATE);
					objectMapper.MapColumn(ref this._editusernum, Columns.EDITUSERNUM);
					objectMapper.MapColumn(ref this._edituserdate, Columns.EDITUSERDATE);
					objectMapper.MapColumn(ref this._originalplan, Columns.ORIGINALPLAN);
					objectMapper.MapColumn(ref this._overrideplan, Columns.OVERRIDEPLAN);
					objectMapper.MapColumn(ref this._secondaryplancode, Columns.SECONDARYPLANCODE);
					objectMapper.MapColumn(ref this._postedinsrank, Columns.POSTEDINSRANK);
					// The balance fields are mapped in definition order: originalinsbalance and
					// finalinsbalance first, then originalbalance and finalbalance.
					objectMapper.MapColumn(ref this._originalinsbalance, Columns.ORIGINALINSBALANCE);
					objectMapper.MapColumn(ref this._finalinsbalance, Columns.FINALINSBALANCE);
					objectMapper.MapColumn(ref this._originalbalance, Columns.ORIGINALBALANCE);
					objectMapper.MapColumn(ref this._finalbalance, Columns.FINALBALANCE);
					objectMapper.MapColumn(ref this._servicepaidcount, Columns.SERVICEPAIDCOUNT);
					objectMapper.MapColumn(ref this._origservicepaidcount, Columns.ORIGSERVICEPAIDCOUNT);
					// The procedure code and its four modifiers are mapped one after another, each
					// string field bound to its own Char column.
					objectMapper.MapColumn(ref this._rcmcptcode, Columns.RCMCPTCODE);
					objectMapper.MapColumn(ref this._rcmcptmod1, Columns.RCMCPTMOD1);
					objectMapper.MapColumn(ref this._rcmcptmod2, Columns.RCMCPTMOD2);
					objectMapper.MapColumn(ref this._rcmcptmod3, Columns.RCMCPTMOD3);
					objectMapper.MapColumn(ref this._rcmcptmod4, Columns.RCMCPTMOD4);
					// nullamounts is mapped like any other integer field, so a loaded record
					// carries the stored flag next to the stored amounts.
					objectMapper.MapColumn(ref this._nullamounts, Columns.NULLAMOUNTS);
					objectMapper.MapColumn(ref this._svc835num, Columns.SVC835NUM);
					objectMapper.MapColumn(ref this._dateofservicefrom, Columns.DATEOFSERVICEFROM);
					// The mapping ends with dateofserviceto, the same last column as Columns.All
					// and the table definition, so the lists can be compared entry by entry.
					objectMapper.MapColumn(ref this._dateofserviceto, Columns.DATEOFSERVICETO);
			});
		}

		/// <summary>
		/// Sets the RCMDETAIL key value on the data object from a newly generated legacy key.
		/// Does nothing if the current value is not zero.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Only a zero key triggers generation, so calling this again on a keyed record, or on
			// one loaded from the database, keeps its existing key. A caller that sets a key by
			// hand must make sure it is unique, because no check is made here.
			if (rcmdetailnum == 0)
			{
				// Each call consumes a key from the shared legacy key sequence for this table.
				// Because the method runs only when the key is zero, it takes at most one key per
				// call.
				rcmdetailnum = FenteLor.KeyGenerator.GenerateLegacyKey(dataSourceName, FenteLor.LegacyKeys.RevenueCycleManagementDetailNum);
			}
		}

		/// <summary>
		/// Gets a value indicating whether this table should attempt to use a non-standard key management scheme
		/// rather than the DataObject.SetMaxnumKey() method.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			// false means this table always relies on SetMaxnumKey rather than identity columns;
			// rcmdetailnum is therefore declared with IsIdentity false.
			get => false;
		}

		/// <summary>
		/// Initializes the class-level TableDefinition for this class.
		/// </summary>
		/// <returns>
		/// The initialized, static instance of the TableDefinition class for this type.
		/// </returns>
		internal static Meldanix.Data.TableDefinition initTableDef()
		{
			// initTableDef reads nothing from Columns. It runs inside the type initializer, and
			// Columns' own initializer reads _tableDef, which stays null until this method returns
			// and the assignment completes.
			Meldanix.Data.ColumnDefinition rcmdetailnum;
			// Integer columns are backed by long fields here, so the data layer has to accept the
			// full long range for this type.
			rcmdetailnum = new Meldanix.Data.ColumnDefinition("rcmdetailnum", Meldanix.Data.DataType.Integer);
			// Property holds the backing field's name as plain text. The compiler does not check
			// it against _rcmdetailnum, so renaming the field leaves this string as it was.
			rcmdetailnum.Property = "_rcmdetailnum";
			// rcmdetailnum is the only column with IsPrimary set. Every other column keeps
			// IsPrimary false.
			rcmdetailnum.IsPrimary = true;
			rcmdetailnum.IsIdentity = false;
			// Only the key column carries a nonzero MaxNumKey value. Every other column uses 0.
			rcmdetailnum.MaxNumKey = 1021;

			// Each non-key column below repeats the same three settings with false, false and 0.
			// Only the name, the DataType, the optional width and the Property string differ from
			// one column to the next.
			Meldanix.Data.ColumnDefinition batchnum;
			batchnum = new Meldanix.Data.ColumnDefinition("batchnum", Meldanix.Data.DataType.Integer);
			batchnum.Property = "_batchnum";
			batchnum.IsPrimary = false;
			batchnum.IsIdentity = false;
			// A MaxNumKey of 0 on non-key columns leaves them out of key generation.
			batchnum.MaxNumKey = 0;

			// rcmeobchecknum is later indexed alone by the index named rcmdetail7.
			Meldanix.Data.ColumnDefinition rcmeobchecknum;
			rcmeobchecknum = new Meldanix.Data.ColumnDefinition("rcmeobchecknum", Meldanix.Data.DataType.Integer);
			rcmeobchecknum.Property = "_rcmeobchecknum";
			rcmeobchecknum.IsPrimary = false;
			rcmeobchecknum.IsIdentity = false;
			rcmeobchecknum.MaxNumKey = 0;

			// rcmclaimnum is later indexed alone by the index named rcmdetail3.
			Meldanix.Data.ColumnDefinition rcmclaimnum;
			rcmclaimnum = new Meldanix.Data.ColumnDefinition("rcmclaimnum", Meldanix.Data.DataType.Integer);
			rcmclaimnum.Property = "_rcmclaimnum";
			rcmclaimnum.IsPrimary = false;
			rcmclaimnum.IsIdentity = false;
			rcmclaimnum.MaxNumKey = 0;

			// claimitempagenum, batchitempagenum and coreinvdetailnum below are not used by any
			// index definition.
			Meldanix.Data.ColumnDefinition claimitempagenum;
			claimitempagenum = new Meldanix.Data.ColumnDefinition("claimitempagenum", Meldanix.Data.DataType.Integer);
			claimitempagenum.Property = "_claimitempagenum";
			claimitempagenum.IsPrimary = false;
			claimitempagenum.IsIdentity = false;
			claimitempagenum.MaxNumKey = 0;

			Meldanix.Data.ColumnDefinition batchitempagenum;
			batchitempagenum = new Meldanix.Data.ColumnDefinition("batchitempagenum", Meldanix.Data.DataType.Integer);
			batchitempagenum.Property = "_batchitempagenum";
			batchitempagenum.IsPrimary = false;
			batchitempagenum.IsIdentity = false;
			batchitempagenum.MaxNumKey = 0;

			Meldanix.Data.ColumnDefinition coreinvdetailnum;
			coreinvdetailnum = new Meldanix.Data.ColumnDefinition("coreinvdetailnum", Meldanix.Data.DataType.Integer);
			coreinvdetailnum.Property = "_coreinvdetailnum";
			coreinvdetailnum.IsPrimary = false;
			coreinvdetailnum.IsIdentity = false;
			coreinvdetailnum.MaxNumKey = 0;

			// This posteddate object is the one handed to the index named rcmdetail4 further down.
			Meldanix.Data.ColumnDefinition posteddate;
			posteddate = new Meldanix.Data.ColumnDefinition("posteddate", Meldanix.Data.DataType.DateTime);
			posteddate.Property = "_posteddate";
			posteddate.IsPrimary = false;
			posteddate.IsIdentity = false;
			posteddate.MaxNumKey = 0;

			// isrecordposted is defined as Integer, which is why its backing field and property
			// are long.
			Meldanix.Data.ColumnDefinition isrecordposted;
			isrecordposted = new Meldanix.Data.ColumnDefinition("isrecordposted", Meldanix.Data.DataType.Integer);
			isrecordposted.Property = "_isrecordposted";
			isrecordposted.IsPrimary = false;
			isrecordposted.IsIdentity = false;
			isrecordposted.MaxNumKey = 0;

			// The Currency definitions from billedamount to coinsuranceamount differ only in their
			// name and Property string.
			Meldanix.Data.ColumnDefinition billedamount;
			billedamount = new Meldanix.Data.ColumnDefinition("billedamount", Meldanix.Data.DataType.Currency);
			billedamount.Property = "_billedamount";
			billedamount.IsPrimary = false;
			billedamount.IsIdentity = false;
			billedamount.MaxNumKey = 0;

			Meldanix.Data.ColumnDefinition allowedamount;
			allowedamount = new Meldanix.Data.ColumnDefinition("allowedamount", Meldanix.Data.DataType.Currency);
			allowedamount.Property = "_allowedamount";
			allowedamount.IsPrimary = false;
			allowedamount.IsIdentity = false;
			allowedamount.MaxNumKey = 0;

			Meldanix.Data.ColumnDefinition notallowedamount;
			notallowedamount = new Meldanix.Data.ColumnDefinition("notallowedamount", Meldanix.Data.DataType.Currency);
			notallowedamount.Property = "_notallowedamount";
			notallowedamount.IsPrimary = false;
			notallowedamount.IsIdentity = false;
			notallowedamount.MaxNumKey = 0;

			Meldanix.Data.ColumnDefinition withholdamount;
			withholdamount = new Meldanix.Data.ColumnDefinition("withholdamount", Meldanix.Data.DataType.Currency);
			withholdamount.Property = "_withholdamount";
			withholdamount.IsPrimary = false;
			withholdamount.IsIdentity = false;
			withholdamount.MaxNumKey = 0;

			Meldanix.Data.ColumnDefinition sequesteramount;
			sequesteramount = new Meldanix.Data.ColumnDefinition("sequesteramount", Meldanix.Data.DataType.Currency);
			sequesteramount.Property = "_sequesteramount";
			sequesteramount.IsPrimary = false;
			sequesteramount.IsIdentity = false;
			sequesteramount.MaxNumKey = 0;

			Meldanix.Data.ColumnDefinition capitationamount;
			capitationamount = new Meldanix.Data.ColumnDefinition("capitationamount", Meldanix.Data.DataType.Currency);
			capitationamount.Property = "_capitationamount";
			capitationamount.IsPrimary = false;
			capitationamount.IsIdentity = false;
			capitationamount.MaxNumKey = 0;

			Meldanix.Data.ColumnDefinition interestamount;
			interestamount = new Meldanix.Data.ColumnDefinition("interestamount", Meldanix.Data.DataType.Currency);
			interestamount.Property = "_interestamount";
			interestamount.IsPrimary = false;
			interestamount.IsIdentity = false;
			interestamount.MaxNumKey = 0;

			Meldanix.Data.ColumnDefinition discountamount;
			discountamount = new Meldanix.Data.ColumnDefinition("discountamount", Meldanix.Data.DataType.Currency);
			discountamount.Property = "_discountamount";
			discountamount.IsPrimary = false;
			discountamount.IsIdentity = false;
			discountamount.MaxNumKey = 0;

			// paidamount gets no settings beyond those of the other amounts, and nothing here
			// links it to billedamount or allowedamount.
			Meldanix.Data.ColumnDefinition paidamount;
			paidamount = new Meldanix.Data.ColumnDefinition("paidamount", Meldanix.Data.DataType.Currency);
			paidamount.Property = "_paidamount";
			paidamount.IsPrimary = false;
			paidamount.IsIdentity = false;
			paidamount.MaxNumKey = 0;

			Meldanix.Data.ColumnDefinition contractadjamount;
			contractadjamount = new Meldanix.Data.ColumnDefinition("contractadjamount", Meldanix.Data.DataType.Currency);
			contractadjamount.Property = "_contractadjamount";
			contractadjamount.IsPrimary = false;
			contractadjamount.IsIdentity = false;
			contractadjamount.MaxNumKey = 0;

			Meldanix.Data.ColumnDefinition deductibleamount;
			deductibleamount = new Meldanix.Data.ColumnDefinition("deductibleamount", Meldanix.Data.DataType.Currency);
			deductibleamount.Property = "_deductibleamount";
			deductibleamount.IsPrimary = false;
			deductibleamount.IsIdentity = false;
			deductibleamount.MaxNumKey = 0;

			Meldanix.Data.ColumnDefinition copayamount;
			copayamount = new Meldanix.Data.ColumnDefinition("copayamount", Meldanix.Data.DataType.Currency);
			copayamount.Property = "_copayamount";
			copayamount.IsPrimary = false;
			copayamount.IsIdentity = false;
			copayamount.MaxNumKey = 0;

			Meldanix.Data.ColumnDefinition coinsuranceamount;
			coinsuranceamount = new Meldanix.Data.ColumnDefinition("coinsuranceamount", Meldanix.Data.DataType.Currency);
			coinsuranceamount.Property = "_coinsuranceamount";
			coinsuranceamount.IsPrimary = false;
			coinsuranceamount.IsIdentity = false;
			coinsuranceamount.MaxNumKey = 0;

			Meldanix.Data.ColumnDefinition rcmcomments;
			// The third argument is the character length. Integer, Currency and DateTime columns
			// are declared without one.
			rcmcomments = new Meldanix.Data.ColumnDefinition("rcmcomments", Meldanix.Data.DataType.Char, 255);
			rcmcomments.Property = "_rcmcomments";
			rcmcomments.IsPrimary = false;
			rcmcomments.IsIdentity = false;
			rcmcomments.MaxNumKey = 0;

			// This rcmbypasscodenum object is the first entry in the composite index named
			// rcmdetail5.
			Meldanix.Data.ColumnDefinition rcmbypasscodenum;
			rcmbypasscodenum = new Meldanix.Data.ColumnDefinition("rcmbypasscodenum", Meldanix.Data.DataType.Integer);
			rcmbypasscodenum.Property = "_rcmbypasscodenum";
			rcmbypasscodenum.IsPrimary = false;
			rcmbypasscodenum.IsIdentity = false;
			rcmbypasscodenum.MaxNumKey = 0;

			Meldanix.Data.ColumnDefinition bypassusernum;
			bypassusernum = new Meldanix.Data.ColumnDefinition("bypassusernum", Meldanix.Data.DataType.Integer);
			bypassusernum.Property = "_bypassusernum";
			bypassusernum.IsPrimary = false;
			bypassusernum.IsIdentity = false;
			bypassusernum.MaxNumKey = 0;

			// This bypassdate object is the second entry in that composite index.
			Meldanix.Data.ColumnDefinition bypassdate;
			bypassdate = new Meldanix.Data.ColumnDefinition("bypassdate", Meldanix.Data.DataType.DateTime);
			bypassdate.Property = "_bypassdate";
			bypassdate.IsPrimary = false;
			bypassdate.IsIdentity = false;
			bypassdate.MaxNumKey = 0;

			Meldanix.Data.ColumnDefinition editusernum;
			editusernum = new Meldanix.Data.ColumnDefinition("editusernum", Meldanix.Data.DataType.Integer);
			editusernum.Property = "_editusernum";
			editusernum.IsPrimary = false;
			editusernum.IsIdentity = false;
			editusernum.MaxNumKey = 0;

			Meldanix.Data.ColumnDefinition edituserdate;
			edituserdate = new Meldanix.Data.ColumnDefinition("edituserdate", Meldanix.Data.DataType.DateTime);
			edituserdate.Property = "_edituserdate";
			edituserdate.IsPrimary = false;
			edituserdate.IsIdentity = false;
			edituserdate.MaxNumKey = 0;

			Meldanix.Data.ColumnDefinition originalplan;
			originalplan = new Meldanix.Data.ColumnDefinition("originalplan", Meldanix.Data.DataType.Char, 10);
			originalplan.Property = "_originalplan";
			originalplan.IsPrimary = false;
			originalplan.IsIdentity = false;
			originalplan.MaxNumKey = 0;

			Meldanix.Data.ColumnDefinition overrideplan;
			overrideplan = new Meldanix.Data.ColumnDefinition("overrideplan", Meldanix.Data.DataType.Char, 10);
			overrideplan.Property = "_overrideplan";
			overrideplan.IsPrimary = false;
			overrideplan.IsIdentity = false;
			overrideplan.MaxNumKey = 0;

			Meldanix.Data.ColumnDefinition secondaryplancode;
			secondaryplancode = new Meldanix.Data.ColumnDefinition("secondaryplancode", Meldanix.Data.DataType.Char, 10);
			secondaryplancode.Property = "_secondaryplancode";
			secondaryplancode.IsPrimary = false;
			secondaryplancode.IsIdentity = false;
			secondaryplancode.MaxNumKey = 0;

			// postedinsrank is an Integer column with no index.
			Meldanix.Data.ColumnDefinition postedinsrank;
			postedinsrank = new Meldanix.Data.ColumnDefinition("postedinsrank", Meldanix.Data.DataType.Integer);
			postedinsrank.Property = "_postedinsrank";
			postedinsrank.IsPrimary = false;
			postedinsrank.IsIdentity = false;
			postedinsrank.MaxNumKey = 0;

			// The four balance definitions are Currency, like the amount columns, and none of them
			// is indexed.
			Meldanix.Data.ColumnDefinition originalinsbalance;
			originalinsbalance = new Meldanix.Data.ColumnDefinition("originalinsbalance", Meldanix.Data.DataType.Currency);
			originalinsbalance.Property = "_originalinsbalance";
			originalinsbalance.IsPrimary = false;
			originalinsbalance.IsIdentity = false;
			originalinsbalance.MaxNumKey = 0;

			Meldanix.Data.ColumnDefinition finalinsbalance;
			finalinsbalance = new Meldanix.Data.ColumnDefinition("finalinsbalance", Meldanix.Data.DataType.Currency);
			finalinsbalance.Property = "_finalinsbalance";
			finalinsbalance.IsPrimary = false;
			finalinsbalance.IsIdentity = false;
			finalinsbalance.MaxNumKey = 0;

			Meldanix.Data.ColumnDefinition originalbalance;
			originalbalance = new Meldanix.Data.ColumnDefinition("originalbalance", Meldanix.Data.DataType.Currency);
			originalbalance.Property = "_originalbalance";
			originalbalance.IsPrimary = false;
			originalbalance.IsIdentity = false;
			originalbalance.MaxNumKey = 0;

			Meldanix.Data.ColumnDefinition finalbalance;
			finalbalance = new Meldanix.Data.ColumnDefinition("finalbalance", Meldanix.Data.DataType.Currency);
			finalbalance.Property = "_finalbalance";
			finalbalance.IsPrimary = false;
			finalbalance.IsIdentity = false;
			finalbalance.MaxNumKey = 0;

			// servicepaidcount and origservicepaidcount are Integer columns, so their backing
			// fields are long.
			Meldanix.Data.ColumnDefinition servicepaidcount;
			servicepaidcount = new Meldanix.Data.ColumnDefinition("servicepaidcount", Meldanix.Data.DataType.Integer);
			servicepaidcount.Property = "_servicepaidcount";
			servicepaidcount.IsPrimary = false;
			servicepaidcount.IsIdentity = false;
			servicepaidcount.MaxNumKey = 0;

			Meldanix.Data.ColumnDefinition origservicepaidcount;
			origservicepaidcount = new Meldanix.Data.ColumnDefinition("origservicepaidcount", Meldanix.Data.DataType.Integer);
			origservicepaidcount.Property = "_origservicepaidcount";
			origservicepaidcount.IsPrimary = false;
			origservicepaidcount.IsIdentity = false;
			origservicepaidcount.MaxNumKey = 0;

			// The 48 here and the 10 on each modifier are separate literals, so changing one width
			// leaves the others as they are.
			Meldanix.Data.ColumnDefinition rcmcptcode;
			rcmcptcode = new Meldanix.Data.ColumnDefinition("rcmcptcode", Meldanix.Data.DataType.Char, 48);
			rcmcptcode.Property = "_rcmcptcode";
			rcmcptcode.IsPrimary = false;
			rcmcptcode.IsIdentity = false;
			rcmcptcode.MaxNumKey = 0;

			Meldanix.Data.ColumnDefinition rcmcptmod1;
			rcmcptmod1 = new Meldanix.Data.ColumnDefinition("rcmcptmod1", Meldanix.Data.DataType.Char, 10);
			rcmcptmod1.Property = "_rcmcptmod1";
			rcmcptmod1.IsPrimary = false;
			rcmcptmod1.IsIdentity = false;
			rcmcptmod1.MaxNumKey = 0;

			Meldanix.Data.ColumnDefinition rcmcptmod2;
			rcmcptmod2 = new Meldanix.Data.ColumnDefinition("rcmcptmod2", Meldanix.Data.DataType.Char, 10);
			rcmcptmod2.Property = "_rcmcptmod2";
			rcmcptmod2.IsPrimary = false;
			rcmcptmod2.IsIdentity = false;
			rcmcptmod2.MaxNumKey = 0;

			Meldanix.Data.ColumnDefinition rcmcptmod3;
			rcmcptmod3 = new Meldanix.Data.ColumnDefinition("rcmcptmod3", Meldanix.Data.DataType.Char, 10);
			rcmcptmod3.Property = "_rcmcptmod3";
			rcmcptmod3.IsPrimary = false;
			rcmcptmod3.IsIdentity = false;
			rcmcptmod3.MaxNumKey = 0;

			Meldanix.Data.ColumnDefinition rcmcptmod4;
			rcmcptmod4 = new Meldanix.Data.ColumnDefinition("rcmcptmod4", Meldanix.Data.DataType.Char, 10);
			rcmcptmod4.Property = "_rcmcptmod4";
			rcmcptmod4.IsPrimary = false;
			rcmcptmod4.IsIdentity = false;
			rcmcptmod4.MaxNumKey = 0;

			// nullamounts is declared Integer, the same as the key and counter columns, and it is
			// not indexed.
			Meldanix.Data.ColumnDefinition nullamounts;
			nullamounts = new Meldanix.Data.ColumnDefinition("nullamounts", Meldanix.Data.DataType.Integer);
			nullamounts.Property = "_nullamounts";
			nullamounts.IsPrimary = false;
			nullamounts.IsIdentity = false;
			nullamounts.MaxNumKey = 0;

			// svc835num is the sole column of the index named rcmdetail6.
			Meldanix.Data.ColumnDefinition svc835num;
			svc835num = new Meldanix.Data.ColumnDefinition("svc835num", Meldanix.Data.DataType.Integer);
			svc835num.Property = "_svc835num";
			svc835num.IsPrimary = false;
			svc835num.IsIdentity = false;
			svc835num.MaxNumKey = 0;

			// The two service date columns are DateTime definitions with no index, and they are
			// the last two entries in the column array below.
			Meldanix.Data.ColumnDefinition dateofservicefrom;
			dateofservicefrom = new Meldanix.Data.ColumnDefinition("dateofservicefrom", Meldanix.Data.DataType.DateTime);
			dateofservicefrom.Property = "_dateofservicefrom";
			dateofservicefrom.IsPrimary = false;
			dateofservicefrom.IsIdentity = false;
			dateofservicefrom.MaxNumKey = 0;

			Meldanix.Data.ColumnDefinition dateofserviceto;
			dateofserviceto = new Meldanix.Data.ColumnDefinition("dateofserviceto", Meldanix.Data.DataType.DateTime);
			dateofserviceto.Property = "_dateofserviceto";
			dateofserviceto.IsPrimary = false;
			dateofserviceto.IsIdentity = false;
			dateofserviceto.MaxNumKey = 0;

			// The local variable names do not line up with the index names: the quoted string is
			// the name used in the database, and the variable exists only inside this method.
			// Renaming the string renames the index; renaming the variable changes nothing outside
			// this method.
			Meldanix.Data.IndexDefinition rcmdetail2;
			// Each IndexDefinition takes the ColumnDefinition objects themselves. Every column
			// must be declared before an index can use it, which is why all indexes follow the
			// last column.
			rcmdetail2 = new Meldanix.Data.IndexDefinition("rcmdetail1", new Meldanix.Data.ColumnDefinition[] { rcmdetailnum }, Meldanix.Data.DbSpace.AppData);
			// The unique index on the key repeats the primary-key rule at the index level.
			// Duplicate rcmdetailnum values are rejected even if they are generated outside
			// SetMaxnumKey.
			rcmdetail2.IsUnique = true;

			// The variable rcmdetail3 holds the index named rcmdetail2, on batchnum alone.
			Meldanix.Data.IndexDefinition rcmdetail3;
			// Non-unique lookup indexes on batch, claim, posted date, bypass, svc835num and check
			// number. Any number of detail rows may share each of these values.
			rcmdetail3 = new Meldanix.Data.IndexDefinition("rcmdetail2", new Meldanix.Data.ColumnDefinition[] { batchnum }, Meldanix.Data.DbSpace.AppData);

			// The variable rcmdetail5 holds the index named rcmdetail3, on rcmclaimnum alone.
			Meldanix.Data.IndexDefinition rcmdetail5;
			rcmdetail5 = new Meldanix.Data.IndexDefinition("rcmdetail3", new Meldanix.Data.ColumnDefinition[] { rcmclaimnum }, Meldanix.Data.DbSpace.AppData);

			// Here the variable name and the index name agree: both are rcmdetail4, on posteddate
			// alone.
			Meldanix.Data.IndexDefinition rcmdetail4;
			rcmdetail4 = new Meldanix.Data.IndexDefinition("rcmdetail4", new Meldanix.Data.ColumnDefinition[] { posteddate }, Meldanix.Data.DbSpace.AppData);

			Meldanix.Data.IndexDefinition rcmdetail6;
			// Composite index with rcmbypasscodenum first, so it can serve lookups by bypass code
			// alone or by code and date together, but not by date alone.
			rcmdetail6 = new Meldanix.Data.IndexDefinition("rcmdetail5", new Meldanix.Data.ColumnDefinition[] { rcmbypasscodenum , bypassdate }, Meldanix.Data.DbSpace.AppData);

			// The variable rcmdetail8 holds the index named rcmdetail6, on svc835num alone.
			Meldanix.Data.IndexDefinition rcmdetail8;
			rcmdetail8 = new Meldanix.Data.IndexDefinition("rcmdetail6", new Meldanix.Data.ColumnDefinition[] { svc835num }, Meldanix.Data.DbSpace.AppData);

			// rcmdetail7 is both the variable name and the index name, and it covers
			// rcmeobchecknum alone.
			Meldanix.Data.IndexDefinition rcmdetail7;
			rcmdetail7 = new Meldanix.Data.IndexDefinition("rcmdetail7", new Meldanix.Data.ColumnDefinition[] { rcmeobchecknum }, Meldanix.Data.DbSpace.AppData);

			// The column array order should match Columns.All and the map action. The index array
			// only has to contain every index once, and its order here differs from the variable
			// numbering.
			Meldanix.Data.TableDefinition tableDef = new Meldanix.Data.TableDefinition(
				"rcmdetail",
				new Meldanix.Data.ColumnDefinition[]
				{
					rcmdetailnum,
					batchnum,
					rcmeobchecknum,
					rcmclaimnum,
					claimitempagenum,
					batchitempagenum,
					coreinvdetailnum,
					posteddate,
					isrecordposted,
					billedamount,
					allowedamount,
					notallowedamount,
					withholdamount,
					sequesteramount,
					capitationamount,
					interestamount,
					discountamount,
					paidamount,
					contractadjamount,
					deductibleamount,
					copayamount,
					coinsuranceamount,
					rcmcomments,
					rcmbypasscodenum,
					bypassusernum,
					bypassdate,
					editusernum,
					edituserdate,
					originalplan,
					overrideplan,
					secondaryplancode,
					postedinsrank,
					originalinsbalance,
					finalinsbalance,
					originalbalance,
					finalbalance,
					servicepaidcount,
					origservicepaidcount,
					rcmcptcode,
					rcmcptmod1,
					rcmcptmod2,
					rcmcptmod3,
					rcmcptmod4,
					nullamounts,
					svc835num,
					dateofservicefrom,
					dateofserviceto
				},
				new Meldanix.Data.IndexDefinition[]
				{
					rcmdetail2,
					rcmdetail3,
					rcmdetail5,
					rcmdetail4,
					rcmdetail6,
					rcmdetail8,
					rcmdetail7
				},
				Meldanix.Data.DbSpace.AppData,
				typeof(rcmdetail),
				"dranerel");

			// The static field initializer stores this result in _tableDef. initTableDef is
			// internal, so other code in the assembly can call it, and each call builds a new set
			// of definition objects separate from _tableDef.
			return tableDef;
		}
		#endregion
	}
}
