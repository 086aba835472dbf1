/*
 * Maps one row of the raclaim table to an object. Each of the 67 columns has a private field, a
 * public property and a name constant, and the static Columns class binds typed column objects to
 * the one table definition that initTableDef builds during static initialization. Property setters
 * send every write through setFieldIfDifferent with the column name, while InitializeColumns gives
 * the base class a delegate that reads or writes the same fields by ref through a mapper. The
 * claim number is the primary key, and SetMaxnumKey draws it from a key generator while it is
 * still 0. A column change must be made in all these places together, in the same order.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// Represents a record in the raclaim table.
	/// </summary>
	[Serializable]
	public sealed class raclaim: DataObject 
	{
		/// <summary>
		/// String and DateTime fields start at the shared defaults rather than null or
		/// DateTime.MinValue, so an unset value is the same everywhere in the schema.
		/// </summary>
		private string _externracid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// The DateTime fields from here down share one default constant. Code that asks whether a
		/// date was entered must compare against that constant, not against DateTime.MinValue or
		/// null. DateTime is a value type, so these fields can never hold null, and the default is
		/// the only marker for a date nobody has set.
		/// </summary>
		private DateTime _medrecrequestdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _medreccomplydate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _medreccomplieddate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _determinationenddate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _determinationdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		/// <summary>
		/// The fi, qic, alj and acr groups each declare a last date to appeal, a decision end date
		/// and a decision date, in that order. The matching status of each group is not kept here
		/// but in a long field declared further down with the other numeric fields.
		/// </summary>
		private DateTime _filastdatetoappeal = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _fidecisionenddate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _fidecisiondate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _qiclastdatetoappeal = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _qicdecisionenddate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _qicdecisiondate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _aljlastdatetoappeal = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _aljdecisionenddate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _aljdecisiondate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _acrlastdatetoappeal = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _acrdecisionenddate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _acrdecisiondate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		/// <summary>
		/// The usdc group has a last date to appeal and a decision date but no decision end date
		/// field or column, unlike the four groups above it. Code that loops over the groups and
		/// expects the same three dates in each has to treat this group apart.
		/// </summary>
		private DateTime _usdclastdatetoappeal = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _usdcdecisiondate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		/// <summary>
		/// These six dates belong to the fi and qic recoup groups, with a date to appeal, a date
		/// filed and a decision date for each. The two filed-date names are spelled differently,
		/// ending in filed for fi and in file for qic. Each must be used exactly as it stands,
		/// because the field, the property, the constant and the stored column name all share that
		/// spelling.
		/// </summary>
		private DateTime _fidatetoappealrecoup = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _fiappealrecoupdatefiled = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _firecoupdecisiondate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _qicdatetoappealrecoup = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _qicappealrecoupdatefile = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _qicrecoupdecisiondate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _dateamountlost = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		/// <summary>
		/// One date-appealed field follows for each of fi, qic, alj, acr and usdc. These are
		/// separate from the last-date-to-appeal fields declared above, so a claim can hold both
		/// the deadline and the actual date for the same group at once.
		/// </summary>
		private DateTime _fidateappealed = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _qicdateappealed = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _aljdateappealed = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _acrdateappealed = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _usdcdateappealed = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		/// <summary>
		/// The remaining dates have no group prefix. Like the others they are plain values: any
		/// ordering between them, such as a decision end date after the decision date, is left to
		/// the calling code, because nothing in this class compares them.
		/// </summary>
		private DateTime _lastdatetorespond = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _dateresponded = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _decisiondate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _decisionenddate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _dateinitiated = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		/// <summary>
		/// This is the second and last string field. It starts at the shared default string rather
		/// than null, so a new claim that never sets it holds that default until a setter runs or a
		/// row is loaded. The column it maps to is declared with room for 100 characters.
		/// </summary>
		private string _outpatientid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		/// <summary>
		/// Initializes a new instance of the <see cref="raclaim"/> class.
		/// </summary>
		public raclaim() : base() {}
		
		/// <summary>
		/// Gets the table definition for the specified data object.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		
		/// <summary>
		/// Used to get and set the racclaimnum column.  
		/// </summary>
		public long racclaimnum
		{
			// The getter returns the field directly, so the claim number that SetMaxnumKey
			// generates shows up here on the same object without a reload. A new object reports 0
			// until a number is set or a row is loaded.
			get
			{
				return _racclaimnum;
			}
			// Setting a nonzero number before the row is saved makes SetMaxnumKey keep it, while
			// setting it back to 0 makes SetMaxnumKey draw a fresh number on its next call.
			// Because this is the primary key, any number set here falls under the unique index
			// raclaim1, so it must not already belong to another row.
			set
			{			
				// Writes go through setFieldIfDifferent with the column name instead of a plain
				// assignment, so the base class can track changes per column.
				setFieldIfDifferent<long>(ref _racclaimnum, value, ColumnNames.RACCLAIMNUM);
			}
		}

		/// <summary>
		/// Used to get and set the externracid column.  
		/// </summary>
		public string externracid
		{
			get
			{
				return _externracid;
			}
			set
			{			
				// The value is passed on as given. This setter neither trims it nor replaces null
				// with the shared default string, and the column is declared with room for 50
				// characters, so length is the caller's concern.
				setFieldIfDifferent<string>(ref _externracid, value, ColumnNames.EXTERNRACID);
			}
		}

		/// <summary>
		/// Used to get and set the raptbillingrecnum column.  
		/// </summary>
		public long raptbillingrecnum
		{
			get
			{
				return _raptbillingrecnum;
			}
			set
			{			
				// Like the other long properties, this one accepts any long value. The Integer
				// column type declared for it in initTableDef, not this setter, decides what the
				// table can hold.
				setFieldIfDifferent<long>(ref _raptbillingrecnum, value, ColumnNames.RAPTBILLINGRECNUM);
			}
		}

		/// <summary>
		/// Used to get and set the claimmgntusernum column.  
		/// </summary>
		public long claimmgntusernum
		{
			get
			{
				return _claimmgntusernum;
			}
			set
			{			
				setFieldIfDifferent<long>(ref _claimmgntusernum, value, ColumnNames.CLAIMMGNTUSERNUM);
			}
		}

		/// <summary>
		/// Used to get and set the raauditareanum column.  
		/// </summary>
		public long raauditareanum
		{
			get
			{
				return _raauditareanum;
			}
			set
			{			
				setFieldIfDifferent<long>(ref _raauditareanum, value, ColumnNames.RAAUDITAREANUM);
			}
		}

		/// <summary>
		/// Used to get and set the currentclaimlevel column.  
		/// </summary>
		public long currentclaimlevel
		{
			get
			{
				return _currentclaimlevel;
			}
			set
			{			
				// The level and the status of the claim are two separate columns. Setting one
				// leaves the other as it was, so a caller that changes both has to call both
				// setters.
				setFieldIfDifferent<long>(ref _currentclaimlevel, value, ColumnNames.CURRENTCLAIMLEVEL);
			}
		}

		/// <summary>
		/// Used to get and set the currentclaimstatus column.  
		/// </summary>
		public long currentclaimstatus
		{
			get
			{
				return _currentclaimstatus;
			}
			set
			{			
				setFieldIfDifferent<long>(ref _currentclaimstatus, value, ColumnNames.CURRENTCLAIMSTATUS);
			}
		}

		/// <summary>
		/// Used to get and set the medrecrequestdate column.  
		/// </summary>
		public DateTime medrecrequestdate
		{
			get
			{
				return _medrecrequestdate;
			}
			set
			{			
				// Date setters take the value as it is, including its Kind and its time of day. No
				// conversion to local or universal time and no truncation to a date happens in
				// this class.
				setFieldIfDifferent<DateTime>(ref _medrecrequestdate, value, ColumnNames.MEDRECREQUESTDATE);
			}
		}

		/// <summary>
		/// Used to get and set the medreccomplydate column.  
		/// </summary>
		public DateTime medreccomplydate
		{
			get
			{
				return _medreccomplydate;
			}
			set
			{			
				setFieldIfDifferent<DateTime>(ref _medreccomplydate, value, ColumnNames.MEDRECCOMPLYDATE);
			}
		}

		/// <summary>
		/// Used to get and set the medreccomplieddate column.  
		/// </summary>
		public DateTime medreccomplieddate
		{
			get
			{
				return _medreccomplieddate;
			}
			set
			{			
				setFieldIfDifferent<DateTime>(ref _medreccomplieddate, value, ColumnNames.MEDRECCOMPLIEDDATE);
			}
		}

		/// <summary>
		/// Used to get and set the medreccomplystatus column.  
		/// </summary>
		public long medreccomplystatus
		{
			get
			{
				return _medreccomplystatus;
			}
			set
			{			
				// This status is a long column that sits after the three medrec dates in the table
				// order. Columns.All, the map action and the columns array in initTableDef all
				// follow that order.
				setFieldIfDifferent<long>(ref _medreccomplystatus, value, ColumnNames.MEDRECCOMPLYSTATUS);
			}
		}

		/// <summary>
		/// Used to get and set the determinationenddate column.  
		/// </summary>
		public DateTime determinationenddate
		{
			get
			{
				return _determinationenddate;
			}
			set
			{			
				// The determination columns are declared as end date, status, date. The fi group
				// instead puts the last date to appeal first and then end date, status and date.
				// Column order follows these declarations, not any pattern in the names.
				setFieldIfDifferent<DateTime>(ref _determinationenddate, value, ColumnNames.DETERMINATIONENDDATE);
			}
		}

		/// <summary>
		/// Used to get and set the determinationstatus column.  
		/// </summary>
		public long determinationstatus
		{
			get
			{
				return _determinationstatus;
			}
			set
			{			
				setFieldIfDifferent<long>(ref _determinationstatus, value, ColumnNames.DETERMINATIONSTATUS);
			}
		}

		/// <summary>
		/// Used to get and set the determinationdate column.  
		/// </summary>
		public DateTime determinationdate
		{
			get
			{
				return _determinationdate;
			}
			set
			{			
				setFieldIfDifferent<DateTime>(ref _determinationdate, value, ColumnNames.DETERMINATIONDATE);
			}
		}

		/// <summary>
		/// Used to get and set the filastdatetoappeal column.  
		/// </summary>
		public DateTime filastdatetoappeal
		{
			get
			{
				return _filastdatetoappeal;
			}
			set
			{			
				setFieldIfDifferent<DateTime>(ref _filastdatetoappeal, value, ColumnNames.FILASTDATETOAPPEAL);
			}
		}

		/// <summary>
		/// Used to get and set the fidecisionenddate column.  
		/// </summary>
		public DateTime fidecisionenddate
		{
			get
			{
				return _fidecisionenddate;
			}
			set
			{			
				setFieldIfDifferent<DateTime>(ref _fidecisionenddate, value, ColumnNames.FIDECISIONENDDATE);
			}
		}

		/// <summary>
		/// Used to get and set the fidecisionstatus column.  
		/// </summary>
		public long fidecisionstatus
		{
			get
			{
				return _fidecisionstatus;
			}
			set
			{			
				// A group's status is a long held in a field declared with the other numeric
				// fields, not next to the group's dates. It starts at 0 like every numeric field,
				// so 0 is what a new claim reports before any status is set.
				setFieldIfDifferent<long>(ref _fidecisionstatus, value, ColumnNames.FIDECISIONSTATUS);
			}
		}

		/// <summary>
		/// Used to get and set the fidecisiondate column.  
		/// </summary>
		public DateTime fidecisiondate
		{
			get
			{
				return _fidecisiondate;
			}
			set
			{			
				setFieldIfDifferent<DateTime>(ref _fidecisiondate, value, ColumnNames.FIDECISIONDATE);
			}
		}

		/// <summary>
		/// Used to get and set the qiclastdatetoappeal column.  
		/// </summary>
		public DateTime qiclastdatetoappeal
		{
			get
			{
				return _qiclastdatetoappeal;
			}
			set
			{			
				setFieldIfDifferent<DateTime>(ref _qiclastdatetoappeal, value, ColumnNames.QICLASTDATETOAPPEAL);
			}
		}

		/// <summary>
		/// Used to get and set the qicdecisionenddate column.  
		/// </summary>
		public DateTime qicdecisionenddate
		{
			get
			{
				return _qicdecisionenddate;
			}
			set
			{			
				setFieldIfDifferent<DateTime>(ref _qicdecisionenddate, value, ColumnNames.QICDECISIONENDDATE);
			}
		}

		/// <summary>
		/// Used to get and set the qicdecisionstatus column.  
		/// </summary>
		public long qicdecisionstatus
		{
			get
			{
				return _qicdecisionstatus;
			}
			set
			{			
				setFieldIfDifferent<long>(ref _qicdecisionstatus, value, ColumnNames.QICDECISIONSTATUS);
			}
		}

		/// <summary>
		/// Used to get and set the qicdecisiondate column.  
		/// </summary>
		public DateTime qicdecisiondate
		{
			get
			{
				return _qicdecisiondate;
			}
			set
			{			
				setFieldIfDifferent<DateTime>(ref _qicdecisiondate, value, ColumnNames.QICDECISIONDATE);
			}
		}

		/// <summary>
		/// Used to get and set the aljlastdatetoappeal column.  
		/// </summary>
		public DateTime aljlastdatetoappeal
		{
			get
			{
				return _aljlastdatetoappeal;
			}
			set
			{			
				setFieldIfDifferent<DateTime>(ref _aljlastdatetoappeal, value, ColumnNames.ALJLASTDATETOAPPEAL);
			}
		}

		/// <summary>
		/// Used to get and set the aljdecisionenddate column.  
		/// </summary>
		public DateTime aljdecisionenddate
		{
			get
			{
				return _aljdecisionenddate;
			}
			set
			{			
				setFieldIfDifferent<DateTime>(ref _aljdecisionenddate, value, ColumnNames.ALJDECISIONENDDATE);
			}
		}

		/// <summary>
		/// Used to get and set the aljdecisionstatus column.  
		/// </summary>
		public long aljdecisionstatus
		{
			get
			{
				return _aljdecisionstatus;
			}
			set
			{			
				setFieldIfDifferent<long>(ref _aljdecisionstatus, value, ColumnNames.ALJDECISIONSTATUS);
			}
		}

		/// <summary>
		/// Used to get and set the aljdecisiondate column.  
		/// </summary>
		public DateTime aljdecisiondate
		{
			get
			{
				return _aljdecisiondate;
			}
			set
			{			
				setFieldIfDifferent<DateTime>(ref _aljdecisiondate, value, ColumnNames.ALJDECISIONDATE);
			}
		}

		/// <summary>
		/// Used to get and set the acrlastdatetoappeal column.  
		/// </summary>
		public DateTime acrlastdatetoappeal
		{
			get
			{
				return _acrlastdatetoappeal;
			}
			set
			{			
				setFieldIfDifferent<DateTime>(ref _acrlastdatetoappeal, value, ColumnNames.ACRLASTDATETOAPPEAL);
			}
		}

		/// <summary>
		/// Used to get and set the acrdecisionenddate column.  
		/// </summary>
		public DateTime acrdecisionenddate
		{
			get
			{
				return _acrdecisionenddate;
			}
			set
			{			
				setFieldIfDifferent<DateTime>(ref _acrdecisionenddate, value, ColumnNames.ACRDECISIONENDDATE);
			}
		}

		/// <summary>
		/// Used to get and set the acrdecisionstatus column.  
		/// </summary>
		public long acrdecisionstatus
		{
			get
			{
				return _acrdecisionstatus;
			}
			set
			{			
				setFieldIfDifferent<long>(ref _acrdecisionstatus, value, ColumnNames.ACRDECISIONSTATUS);
			}
		}

		/// <summary>
		/// Used to get and set the acrdecisiondate column.  
		/// </summary>
		public DateTime acrdecisiondate
		{
			get
			{
				return _acrdecisiondate;
			}
			set
			{			
				setFieldIfDifferent<DateTime>(ref _acrdecisiondate, value, ColumnNames.ACRDECISIONDATE);
			}
		}

		/// <summary>
		/// Used to get and set the usdclastdatetoappeal column.  
		/// </summary>
		public DateTime usdclastdatetoappeal
		{
			get
			{
				return _usdclastdatetoappeal;
			}
			set
			{			
				setFieldIfDifferent<DateTime>(ref _usdclastdatetoappeal, value, ColumnNames.USDCLASTDATETOAPPEAL);
			}
		}

		/// <summary>
		/// Used to get and set the usdcdecisionstatus column.  
		/// </summary>
		public long usdcdecisionstatus
		{
			get
			{
				return _usdcdecisionstatus;
			}
			set
			{			
				// The usdc status directly follows its last date to appeal in table order, since
				// this group has no decision end date column between them.
				setFieldIfDifferent<long>(ref _usdcdecisionstatus, value, ColumnNames.USDCDECISIONSTATUS);
			}
		}

		/// <summary>
		/// Used to get and set the usdcdecisiondate column.  
		/// </summary>
		public DateTime usdcdecisiondate
		{
			get
			{
				return _usdcdecisiondate;
			}
			set
			{			
				setFieldIfDifferent<DateTime>(ref _usdcdecisiondate, value, ColumnNames.USDCDECISIONDATE);
			}
		}

		/// <summary>
		/// Used to get and set the fidatetoappealrecoup column.  
		/// </summary>
		public DateTime fidatetoappealrecoup
		{
			get
			{
				return _fidatetoappealrecoup;
			}
			set
			{			
				setFieldIfDifferent<DateTime>(ref _fidatetoappealrecoup, value, ColumnNames.FIDATETOAPPEALRECOUP);
			}
		}

		/// <summary>
		/// Used to get and set the fiappealrecoupdatefiled column.  
		/// </summary>
		public DateTime fiappealrecoupdatefiled
		{
			get
			{
				return _fiappealrecoupdatefiled;
			}
			set
			{			
				setFieldIfDifferent<DateTime>(ref _fiappealrecoupdatefiled, value, ColumnNames.FIAPPEALRECOUPDATEFILED);
			}
		}

		/// <summary>
		/// Used to get and set the firecoupdecisionstatus column.  
		/// </summary>
		public long firecoupdecisionstatus
		{
			get
			{
				return _firecoupdecisionstatus;
			}
			set
			{			
				setFieldIfDifferent<long>(ref _firecoupdecisionstatus, value, ColumnNames.FIRECOUPDECISIONSTATUS);
			}
		}

		/// <summary>
		/// Used to get and set the firecoupdecisiondate column.  
		/// </summary>
		public DateTime firecoupdecisiondate
		{
			get
			{
				return _firecoupdecisiondate;
			}
			set
			{			
				setFieldIfDifferent<DateTime>(ref _firecoupdecisiondate, value, ColumnNames.FIRECOUPDECISIONDATE);
			}
		}

		/// <summary>
		/// Used to get and set the qicdatetoappealrecoup column.  
		/// </summary>
		public DateTime qicdatetoappealrecoup
		{
			get
			{
				return _qicdatetoappealrecoup;
			}
			set
			{			
				setFieldIfDifferent<DateTime>(ref _qicdatetoappealrecoup, value, ColumnNames.QICDATETOAPPEALRECOUP);
			}
		}

		/// <summary>
		/// Used to get and set the qicappealrecoupdatefile column.  
		/// </summary>
		public DateTime qicappealrecoupdatefile
		{
			get
			{
				return _qicappealrecoupdatefile;
			}
			set
			{			
				setFieldIfDifferent<DateTime>(ref _qicappealrecoupdatefile, value, ColumnNames.QICAPPEALRECOUPDATEFILE);
			}
		}

		/// <summary>
		/// Used to get and set the qicrecoupdecisionstatus column.  
		/// </summary>
		public long qicrecoupdecisionstatus
		{
			get
			{
				return _qicrecoupdecisionstatus;
			}
			set
			{			
				setFieldIfDifferent<long>(ref _qicrecoupdecisionstatus, value, ColumnNames.QICRECOUPDECISIONSTATUS);
			}
		}

		/// <summary>
		/// Used to get and set the qicrecoupdecisiondate column.  
		/// </summary>
		public DateTime qicrecoupdecisiondate
		{
			get
			{
				return _qicrecoupdecisiondate;
			}
			set
			{			
				setFieldIfDifferent<DateTime>(ref _qicrecoupdecisiondate, value, ColumnNames.QICRECOUPDECISIONDATE);
			}
		}

		/// <summary>
		/// Used to get and set the dateamountlost column.  
		/// </summary>
		public DateTime dateamountlost
		{
			get
			{
				return _dateamountlost;
			}
			set
			{			
				// This is the last date before the money columns. It is a DateTime column even
				// though the columns around it hold amounts and a holder number.
				setFieldIfDifferent<DateTime>(ref _dateamountlost, value, ColumnNames.DATEAMOUNTLOST);
			}
		}

		/// <summary>
		/// Used to get and set the medreccompliancecost column.  
		/// </summary>
		public decimal medreccompliancecost
		{
			get
			{
				return _medreccompliancecost;
			}
			set
			{			
				// The amount properties are decimal and pass the value on unrounded. How many
				// decimal places survive in the table depends on the Currency column the value is
				// stored in, not on this setter.
				setFieldIfDifferent<decimal>(ref _medreccompliancecost, value, ColumnNames.MEDRECCOMPLIANCECOST);
			}
		}

		/// <summary>
		/// Used to get and set the whoholdsmoney column.  
		/// </summary>
		public long whoholdsmoney
		{
			get
			{
				return _whoholdsmoney;
			}
			set
			{			
				// Although it sits among the money columns, this property is a long and its column
				// is Integer, not Currency, so it holds a whole number rather than an amount.
				setFieldIfDifferent<long>(ref _whoholdsmoney, value, ColumnNames.WHOHOLDSMONEY);
			}
		}

		/// <summary>
		/// Used to get and set the amountdenied column.  
		/// </summary>
		public decimal amountdenied
		{
			get
			{
				return _amountdenied;
			}
			set
			{			
				setFieldIfDifferent<decimal>(ref _amountdenied, value, ColumnNames.AMOUNTDENIED);
			}
		}

		/// <summary>
		/// Used to get and set the medicareclaimamount column.  
		/// </summary>
		public decimal medicareclaimamount
		{
			get
			{
				return _medicareclaimamount;
			}
			set
			{			
				setFieldIfDifferent<decimal>(ref _medicareclaimamount, value, ColumnNames.MEDICARECLAIMAMOUNT);
			}
		}

		/// <summary>
		/// Used to get and set the amountreturned column.  
		/// </summary>
		public decimal amountreturned
		{
			get
			{
				return _amountreturned;
			}
			set
			{			
				setFieldIfDifferent<decimal>(ref _amountreturned, value, ColumnNames.AMOUNTRETURNED);
			}
		}

		/// <summary>
		/// Used to get and set the addamntawarded column.  
		/// </summary>
		public decimal addamntawarded
		{
			get
			{
				return _addamntawarded;
			}
			set
			{			
				setFieldIfDifferent<decimal>(ref _addamntawarded, value, ColumnNames.ADDAMNTAWARDED);
			}
		}

		/// <summary>
		/// Used to get and set the addamntreceived column.  
		/// </summary>
		public decimal addamntreceived
		{
			get
			{
				return _addamntreceived;
			}
			set
			{			
				setFieldIfDifferent<decimal>(ref _addamntreceived, value, ColumnNames.ADDAMNTRECEIVED);
			}
		}

		/// <summary>
		/// Used to get and set the flags column.  
		/// </summary>
		public long flags
		{
			get
			{
				return _flags;
			}
			set
			{			
				// The whole flag set is one long value. A caller that changes a single bit has to
				// read the current value, combine the bit into it and write the result back,
				// because this setter replaces all bits at once.
				setFieldIfDifferent<long>(ref _flags, value, ColumnNames.FLAGS);
			}
		}

		/// <summary>
		/// Used to get and set the fidateappealed column.  
		/// </summary>
		public DateTime fidateappealed
		{
			get
			{
				return _fidateappealed;
			}
			set
			{			
				setFieldIfDifferent<DateTime>(ref _fidateappealed, value, ColumnNames.FIDATEAPPEALED);
			}
		}

		/// <summary>
		/// Used to get and set the qicdateappealed column.  
		/// </summary>
		public DateTime qicdateappealed
		{
			get
			{
				return _qicdateappealed;
			}
			set
			{			
				setFieldIfDifferent<DateTime>(ref _qicdateappealed, value, ColumnNames.QICDATEAPPEALED);
			}
		}

		/// <summary>
		/// Used to get and set the aljdateappealed column.  
		/// </summary>
		public DateTime aljdateappealed
		{
			get
			{
				return _aljdateappealed;
			}
			set
			{			
				setFieldIfDifferent<DateTime>(ref _aljdateappealed, value, ColumnNames.ALJDATEAPPEALED);
			}
		}

		/// <summary>
		/// Used to get and set the acrdateappealed column.  
		/// </summary>
		public DateTime acrdateappealed
		{
			get
			{
				return _acrdateappealed;
			}
			set
			{			
				setFieldIfDifferent<DateTime>(ref _acrdateappealed, value, ColumnNames.ACRDATEAPPEALED);
			}
		}

		/// <summary>
		/// Used to get and set the usdcdateappealed column.  
		/// </summary>
		public DateTime usdcdateappealed
		{
			get
			{
				return _usdcdateappealed;
			}
			set
			{			
				setFieldIfDifferent<DateTime>(ref _usdcdateappealed, value, ColumnNames.USDCDATEAPPEALED);
			}
		}

		/// <summary>
		/// Used to get and set the actionable column.  
		/// </summary>
		public long actionable
		{
			get
			{
				return _actionable;
			}
			set
			{			
				// actionable is stored as a long, not a bool, so the setter accepts any long. Only
				// the callers decide which values they use.
				setFieldIfDifferent<long>(ref _actionable, value, ColumnNames.ACTIONABLE);
			}
		}

		/// <summary>
		/// Used to get and set the lastdatetorespond column.  
		/// </summary>
		public DateTime lastdatetorespond
		{
			get
			{
				return _lastdatetorespond;
			}
			set
			{			
				setFieldIfDifferent<DateTime>(ref _lastdatetorespond, value, ColumnNames.LASTDATETORESPOND);
			}
		}

		/// <summary>
		/// Used to get and set the dateresponded column.  
		/// </summary>
		public DateTime dateresponded
		{
			get
			{
				return _dateresponded;
			}
			set
			{			
				setFieldIfDifferent<DateTime>(ref _dateresponded, value, ColumnNames.DATERESPONDED);
			}
		}

		/// <summary>
		/// Used to get and set the decisiondate column.  
		/// </summary>
		public DateTime decisiondate
		{
			get
			{
				return _decisiondate;
			}
			set
			{			
				setFieldIfDifferent<DateTime>(ref _decisiondate, value, ColumnNames.DECISIONDATE);
			}
		}

		/// <summary>
		/// Used to get and set the decisionenddate column.  
		/// </summary>
		public DateTime decisionenddate
		{
			get
			{
				return _decisionenddate;
			}
			set
			{			
				setFieldIfDifferent<DateTime>(ref _decisionenddate, value, ColumnNames.DECISIONENDDATE);
			}
		}

		/// <summary>
		/// Used to get and set the dateinitiated column.  
		/// </summary>
		public DateTime dateinitiated
		{
			get
			{
				return _dateinitiated;
			}
			set
			{			
				setFieldIfDifferent<DateTime>(ref _dateinitiated, value, ColumnNames.DATEINITIATED);
			}
		}

		/// <summary>
		/// Used to get and set the raclaimtype column.  
		/// </summary>
		public long raclaimtype
		{
			get
			{
				return _raclaimtype;
			}
			set
			{			
				setFieldIfDifferent<long>(ref _raclaimtype, value, ColumnNames.RACLAIMTYPE);
			}
		}

		/// <summary>
		/// Used to get and set the medrecpagecnt column.  
		/// </summary>
		public long medrecpagecnt
		{
			get
			{
				return _medrecpagecnt;
			}
			set
			{			
				setFieldIfDifferent<long>(ref _medrecpagecnt, value, ColumnNames.MEDRECPAGECNT);
			}
		}

		/// <summary>
		/// Used to get and set the seqnum column.  
		/// </summary>
		public long seqnum
		{
			get
			{
				return _seqnum;
			}
			set
			{			
				setFieldIfDifferent<long>(ref _seqnum, value, ColumnNames.SEQNUM);
			}
		}

		/// <summary>
		/// Used to get and set the outpatientid column.  
		/// </summary>
		public string outpatientid
		{
			get
			{
				// For a new object that has never been set or loaded, this returns the shared
				// default string, not null.
				return _outpatientid;
			}
			set
			{			
				setFieldIfDifferent<string>(ref _outpatientid, value, ColumnNames.OUTPATIENTID);
			}
		}

		/// <summary>
		/// Used to get and set the raaudittypenum column.  
		/// </summary>
		public long raaudittypenum
		{
			get
			{
				return _raaudittypenum;
			}
			set
			{			
				// This column has its own non-unique index, raclaim2. Many claims may share an
				// audit type value, and lookups by it can use that index.
				setFieldIfDifferent<long>(ref _raaudittypenum, value, ColumnNames.RAAUDITTYPENUM);
			}
		}

		/// <summary>
		/// Used to get and set the raauditornum column.  
		/// </summary>
		public long raauditornum
		{
			get
			{
				return _raauditornum;
			}
			set
			{			
				// Indexed by raclaim3, which is non-unique like raclaim2. A claim with no auditor
				// set keeps 0 and shares that key in the index with every other such claim.
				setFieldIfDifferent<long>(ref _raauditornum, value, ColumnNames.RAAUDITORNUM);
			}
		}

		/// <summary>
		/// Numeric fields have no initializer, so they start at 0. For the claim number, that 0 is
		/// what SetMaxnumKey treats as unset.
		/// </summary>
		private long _racclaimnum;
		/// <summary>
		/// The numeric fields below follow table order after _racclaimnum. Their declaration order
		/// does not affect loading, because the map action pairs each field with its column by ref,
		/// one call at a time.
		/// </summary>
		private long _raptbillingrecnum;
		private long _claimmgntusernum;
		private long _raauditareanum;
		private long _currentclaimlevel;
		private long _currentclaimstatus;
		/// <summary>
		/// The status fields from here hold plain long codes. The setters apply no range check, so
		/// any long reaches the field, and a new object reports 0 for each until a row is loaded or
		/// a setter runs.
		/// </summary>
		private long _medreccomplystatus;
		private long _determinationstatus;
		private long _fidecisionstatus;
		private long _qicdecisionstatus;
		private long _aljdecisionstatus;
		private long _acrdecisionstatus;
		private long _usdcdecisionstatus;
		private long _firecoupdecisionstatus;
		private long _qicrecoupdecisionstatus;
		/// <summary>
		/// Amount fields are decimal and start at 0m. On a new claim, an amount of zero and an
		/// amount that was never entered therefore look the same.
		/// </summary>
		private decimal _medreccompliancecost;
		private long _whoholdsmoney;
		private decimal _amountdenied;
		private decimal _medicareclaimamount;
		private decimal _amountreturned;
		private decimal _addamntawarded;
		private decimal _addamntreceived;
		private long _flags;
		private long _actionable;
		private long _raclaimtype;
		private long _medrecpagecnt;
		private long _seqnum;
		private long _raaudittypenum;
		private long _raauditornum;
		/// <summary>
		/// Every instance returns the same shared definition. Changing it at runtime would affect
		/// all claims.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			// The instance method lets base-class code reach the schema through any raclaim
			// object. It returns the static definition built once by initTableDef rather than
			// building a new one per call.
			return _tableDef;
		}

		/// <summary>
		/// Holds the cached table name. It starts null, and the TableName getter uses null as the
		/// signal to compute it.
		/// </summary>
		private static string _tableName;
		
		/// <summary>
		/// Gets the name of the table to which this class corresponds.
		/// </summary>
		public static string TableName
		{
			get
			{
				// The name is computed lazily and cached. Threads that race here all compute the
				// same value, so the worst case is a repeated assignment.
				if(_tableName == null)
				{
					// typeof(raclaim).Name gives the class name without its namespace, so the
					// cached value is raclaim, the same text passed as the table name to
					// TableDefinition.
					_tableName = typeof(raclaim).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// The anonymous method captures this instance, so every MapColumn call inside it works on
		/// this object's own fields each time the delegate is invoked. The field references are
		/// bound to the instance that registered the delegate.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The mapper gets the fields by ref, so loading a row writes the fields directly. This
			// bypasses the setters and their change tracking.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
															// Each mapping must pair a field with the column of
															// the same name and type. A mismatch would load
															// values into the wrong member.
															objectMapper.MapColumn(ref _racclaimnum, Columns.RACCLAIMNUM);
															// externracid is the first of the two string fields.
															// It pairs with a CharColumn, matching its string
															// field and the Char definition in initTableDef.
															objectMapper.MapColumn(ref _externracid, Columns.EXTERNRACID);
															objectMapper.MapColumn(ref _raptbillingrecnum, Columns.RAPTBILLINGRECNUM);
															objectMapper.MapColumn(ref _claimmgntusernum, Columns.CLAIMMGNTUSERNUM);
															objectMapper.MapColumn(ref _raauditareanum, Columns.RAAUDITAREANUM);
															objectMapper.MapColumn(ref _currentclaimlevel, Columns.CURRENTCLAIMLEVEL);
															objectMapper.MapColumn(ref _currentclaimstatus, Columns.CURRENTCLAIMSTATUS);
															// The date fields pair with DateTimeColumn entries.
															// When a row is loaded, the value from the row
															// replaces the shared default that the field started
															// with.
															objectMapper.MapColumn(ref _medrecrequestdate, Columns.MEDRECREQUESTDATE);
															objectMapper.MapColumn(ref _medreccomplydate, Columns.MEDRECCOMPLYDATE);
															objectMapper.MapColumn(ref _medreccomplieddate, Columns.MEDRECCOMPLIEDDATE);
															objectMapper.MapColumn(ref _medreccomplystatus, Columns.MEDRECCOMPLYSTATUS);
															objectMapper.MapColumn(ref _determinationenddate, Columns.DETERMINATIONENDDATE);
															objectMapper.MapColumn(ref _determinationstatus, Columns.DETERMINATIONSTATUS);
															objectMapper.MapColumn(ref _determinationdate, Columns.DETERMINATIONDATE);
															objectMapper.MapColumn(ref _filastdatetoappeal, Columns.FILASTDATETOAPPEAL);
															objectMapper.MapColumn(ref _fidecisionenddate, Columns.FIDECISIONENDDATE);
															// Each status sits between its group's end date and
															// decision date here, as in the table, so this list
															// reads in table order rather than grouping fields
															// by type.
															objectMapper.MapColumn(ref _fidecisionstatus, Columns.FIDECISIONSTATUS);
															objectMapper.MapColumn(ref _fidecisiondate, Columns.FIDECISIONDATE);
															objectMapper.MapColumn(ref _qiclastdatetoappeal, Columns.QICLASTDATETOAPPEAL);
															objectMapper.MapColumn(ref _qicdecisionenddate, Columns.QICDECISIONENDDATE);
															objectMapper.MapColumn(ref _qicdecisionstatus, Columns.QICDECISIONSTATUS);
															objectMapper.MapColumn(ref _qicdecisiondate, Columns.QICDECISIONDATE);
															objectMapper.MapColumn(ref _aljlastdatetoappeal, Columns.ALJLASTDATETOAPPEAL);
															objectMapper.MapColumn(ref _aljdecisionenddate, Columns.ALJDECISIONENDDATE);
															objectMapper.MapColumn(ref _aljdecisionstatus, Columns.ALJDECISIONSTATUS);
															objectMapper.MapColumn(ref _aljdecisiondate, Columns.ALJDECISIONDATE);
															objectMapper.MapColumn(ref _acrlastdatetoappeal, Columns.ACRLASTDATETOAPPEAL);
															objectMapper.MapColumn(ref _acrdecisionenddate, Columns.ACRDECISIONENDDATE);
															objectMapper.MapColumn(ref _acrdecisionstatus, Columns.ACRDECISIONSTATUS);
															objectMapper.MapColumn(ref _acrdecisiondate, Columns.ACRDECISIONDATE);
															objectMapper.MapColumn(ref _usdclastdatetoappeal, Columns.USDCLASTDATETOAPPEAL);
															objectMapper.MapColumn(ref _usdcdecisionstatus, Columns.USDCDECISIONSTATUS);
															objectMapper.MapColumn(ref _usdcdecisiondate, Columns.USDCDECISIONDATE);
															objectMapper.MapColumn(ref _fidatetoappealrecoup, Columns.FIDATETOAPPEALRECOUP);
															objectMapper.MapColumn(ref _fiappealrecoupdatefiled, Columns.FIAPPEALRECOUPDATEFILED);
															objectMapper.MapColumn(ref _firecoupdecisionstatus, Columns.FIRECOUPDECISIONSTATUS);
															objectMapper.MapColumn(ref _firecoupdecisiondate, Columns.FIRECOUPDECISIONDATE);
															objectMapper.MapColumn(ref _qicdatetoappealrecoup, Columns.QICDATETOAPPEALRECOUP);
															objectMapper.MapColumn(ref _qicappealrecoupdatefile, Columns.QICAPPEALRECOUPDATEFILE);
															objectMapper.MapColumn(ref _qicrecoupdecisionstatus, Columns.QICRECOUPDECISIONSTATUS);
															objectMapper.MapColumn(ref _qicrecoupdecisiondate, Columns.QICRECOUPDECISIONDATE);
															objectMapper.MapColumn(ref _dateamountlost, Columns.DATEAMOUNTLOST);
															// From here the money columns map decimal fields to
															// CurrencyColumn objects. The Integer columns
															// whoholdsmoney and flags are mixed in at their
															// table positions.
															objectMapper.MapColumn(ref _medreccompliancecost, Columns.MEDRECCOMPLIANCECOST);
															objectMapper.MapColumn(ref _whoholdsmoney, Columns.WHOHOLDSMONEY);
															objectMapper.MapColumn(ref _amountdenied, Columns.AMOUNTDENIED);
															objectMapper.MapColumn(ref _medicareclaimamount, Columns.MEDICARECLAIMAMOUNT);
															objectMapper.MapColumn(ref _amountreturned, Columns.AMOUNTRETURNED);
															objectMapper.MapColumn(ref _addamntawarded, Columns.ADDAMNTAWARDED);
															objectMapper.MapColumn(ref _addamntreceived, Columns.ADDAMNTRECEIVED);
															objectMapper.MapColumn(ref _flags, Columns.FLAGS);
															objectMapper.MapColumn(ref _fidateappealed, Columns.FIDATEAPPEALED);
															objectMapper.MapColumn(ref _qicdateappealed, Columns.QICDATEAPPEALED);
															objectMapper.MapColumn(ref _aljdateappealed, Columns.ALJDATEAPPEALED);
															objectMapper.MapColumn(ref _acrdateappealed, Columns.ACRDATEAPPEALED);
															objectMapper.MapColumn(ref _usdcdateappealed, Columns.USDCDATEAPPEALED);
															objectMapper.MapColumn(ref _actionable, Columns.ACTIONABLE);
															objectMapper.MapColumn(ref _lastdatetorespond, Columns.LASTDATETORESPOND);
															objectMapper.MapColumn(ref _dateresponded, Columns.DATERESPONDED);
															objectMapper.MapColumn(ref _decisiondate, Columns.DECISIONDATE);
															objectMapper.MapColumn(ref _decisionenddate, Columns.DECISIONENDDATE);
															objectMapper.MapColumn(ref _dateinitiated, Columns.DATEINITIATED);
															objectMapper.MapColumn(ref _raclaimtype, Columns.RACLAIMTYPE);
															objectMapper.MapColumn(ref _medrecpagecnt, Columns.MEDRECPAGECNT);
															objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
															// outpatientid is the second string mapping, again
															// to a CharColumn.
															objectMapper.MapColumn(ref _outpatientid, Columns.OUTPATIENTID);
															objectMapper.MapColumn(ref _raaudittypenum, Columns.RAAUDITTYPENUM);
															// The last two mappings feed the indexed columns
															// raaudittypenum and raauditornum. With them the
															// list has one mapping for each field.
															objectMapper.MapColumn(ref _raauditornum, Columns.RAAUDITORNUM);
										});			
		}

		/// <summary>
		/// Each column object is bound to the shared table definition by its name, so these names
		/// must match the ColumnDefinition names in initTableDef.
		/// </summary>
		public static class Columns
		{
            /// <summary>
            /// Integer columns map to long fields throughout this class.
            /// </summary>
            public static readonly IntegerColumn RACCLAIMNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RACCLAIMNUM, raclaim._tableDef);
            /// <summary>
            /// Each Create call takes a name constant and the shared table definition. Reading
            /// raclaim._tableDef here makes raclaim's static initializer run first, so the
            /// definition exists before any column object is bound to it.
            /// </summary>
            public static readonly CharColumn EXTERNRACID = DatabaseColumn.Create<CharColumn>(ColumnNames.EXTERNRACID, raclaim._tableDef);
            public static readonly IntegerColumn RAPTBILLINGRECNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RAPTBILLINGRECNUM, raclaim._tableDef);
            public static readonly IntegerColumn CLAIMMGNTUSERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CLAIMMGNTUSERNUM, raclaim._tableDef);
            public static readonly IntegerColumn RAAUDITAREANUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RAAUDITAREANUM, raclaim._tableDef);
            public static readonly IntegerColumn CURRENTCLAIMLEVEL = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CURRENTCLAIMLEVEL, raclaim._tableDef);
            public static readonly IntegerColumn CURRENTCLAIMSTATUS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CURRENTCLAIMSTATUS, raclaim._tableDef);
            /// <summary>
            /// DateTimeColumn goes with DataType.DateTime in initTableDef and with a DateTime
            /// field, so the three have to change together.
            /// </summary>
            public static readonly DateTimeColumn MEDRECREQUESTDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.MEDRECREQUESTDATE, raclaim._tableDef);
            public static readonly DateTimeColumn MEDRECCOMPLYDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.MEDRECCOMPLYDATE, raclaim._tableDef);
            public static readonly DateTimeColumn MEDRECCOMPLIEDDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.MEDRECCOMPLIEDDATE, raclaim._tableDef);
            public static readonly IntegerColumn MEDRECCOMPLYSTATUS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MEDRECCOMPLYSTATUS, raclaim._tableDef);
            public static readonly DateTimeColumn DETERMINATIONENDDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.DETERMINATIONENDDATE, raclaim._tableDef);
            public static readonly IntegerColumn DETERMINATIONSTATUS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DETERMINATIONSTATUS, raclaim._tableDef);
            public static readonly DateTimeColumn DETERMINATIONDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.DETERMINATIONDATE, raclaim._tableDef);
            public static readonly DateTimeColumn FILASTDATETOAPPEAL = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.FILASTDATETOAPPEAL, raclaim._tableDef);
            public static readonly DateTimeColumn FIDECISIONENDDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.FIDECISIONENDDATE, raclaim._tableDef);
            public static readonly IntegerColumn FIDECISIONSTATUS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FIDECISIONSTATUS, raclaim._tableDef);
            public static readonly DateTimeColumn FIDECISIONDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.FIDECISIONDATE, raclaim._tableDef);
            public static readonly DateTimeColumn QICLASTDATETOAPPEAL = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.QICLASTDATETOAPPEAL, raclaim._tableDef);
            public static readonly DateTimeColumn QICDECISIONENDDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.QICDECISIONENDDATE, raclaim._tableDef);
            public static readonly IntegerColumn QICDECISIONSTATUS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.QICDECISIONSTATUS, raclaim._tableDef);
            public static readonly DateTimeColumn QICDECISIONDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.QICDECISIONDATE, raclaim._tableDef);
            public static readonly DateTimeColumn ALJLASTDATETOAPPEAL = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.ALJLASTDATETOAPPEAL, raclaim._tableDef);
            public static readonly DateTimeColumn ALJDECISIONENDDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.ALJDECISIONENDDATE, raclaim._tableDef);
            public static readonly IntegerColumn ALJDECISIONSTATUS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ALJDECISIONSTATUS, raclaim._tableDef);
            public static readonly DateTimeColumn ALJDECISIONDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.ALJDECISIONDATE, raclaim._tableDef);
            public static readonly DateTimeColumn ACRLASTDATETOAPPEAL = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.ACRLASTDATETOAPPEAL, raclaim._tableDef);
            public static readonly DateTimeColumn ACRDECISIONENDDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.ACRDECISIONENDDATE, raclaim._tableDef);
            public static readonly IntegerColumn ACRDECISIONSTATUS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ACRDECISIONSTATUS, raclaim._tableDef);
            public static readonly DateTimeColumn ACRDECISIONDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.ACRDECISIONDATE, raclaim._tableDef);
            public static readonly DateTimeColumn USDCLASTDATETOAPPEAL = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.USDCLASTDATETOAPPEAL, raclaim._tableDef);
            public static readonly IntegerColumn USDCDECISIONSTATUS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USDCDECISIONSTATUS, raclaim._tableDef);
            public static readonly DateTimeColumn USDCDECISIONDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.USDCDECISIONDATE, raclaim._tableDef);
            public static readonly DateTimeColumn FIDATETOAPPEALRECOUP = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.FIDATETOAPPEALRECOUP, raclaim._tableDef);
            public static readonly DateTimeColumn FIAPPEALRECOUPDATEFILED = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.FIAPPEALRECOUPDATEFILED, raclaim._tableDef);
            public static readonly IntegerColumn FIRECOUPDECISIONSTATUS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FIRECOUPDECISIONSTATUS, raclaim._tableDef);
            public static readonly DateTimeColumn FIRECOUPDECISIONDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.FIRECOUPDECISIONDATE, raclaim._tableDef);
            public static readonly DateTimeColumn QICDATETOAPPEALRECOUP = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.QICDATETOAPPEALRECOUP, raclaim._tableDef);
            public static readonly DateTimeColumn QICAPPEALRECOUPDATEFILE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.QICAPPEALRECOUPDATEFILE, raclaim._tableDef);
            public static readonly IntegerColumn QICRECOUPDECISIONSTATUS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.QICRECOUPDECISIONSTATUS, raclaim._tableDef);
            public static readonly DateTimeColumn QICRECOUPDECISIONDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.QICRECOUPDECISIONDATE, raclaim._tableDef);
            public static readonly DateTimeColumn DATEAMOUNTLOST = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.DATEAMOUNTLOST, raclaim._tableDef);
            /// <summary>
            /// CurrencyColumn goes with DataType.Currency and a decimal field. This is the first of
            /// six such columns.
            /// </summary>
            public static readonly CurrencyColumn MEDRECCOMPLIANCECOST = DatabaseColumn.Create<CurrencyColumn>(ColumnNames.MEDRECCOMPLIANCECOST, raclaim._tableDef);
            public static readonly IntegerColumn WHOHOLDSMONEY = DatabaseColumn.Create<IntegerColumn>(ColumnNames.WHOHOLDSMONEY, raclaim._tableDef);
            public static readonly CurrencyColumn AMOUNTDENIED = DatabaseColumn.Create<CurrencyColumn>(ColumnNames.AMOUNTDENIED, raclaim._tableDef);
            public static readonly CurrencyColumn MEDICARECLAIMAMOUNT = DatabaseColumn.Create<CurrencyColumn>(ColumnNames.MEDICARECLAIMAMOUNT, raclaim._tableDef);
            public static readonly CurrencyColumn AMOUNTRETURNED = DatabaseColumn.Create<CurrencyColumn>(ColumnNames.AMOUNTRETURNED, raclaim._tableDef);
            public static readonly CurrencyColumn ADDAMNTAWARDED = DatabaseColumn.Create<CurrencyColumn>(ColumnNames.ADDAMNTAWARDED, raclaim._tableDef);
            public static readonly CurrencyColumn ADDAMNTRECEIVED = DatabaseColumn.Create<CurrencyColumn>(ColumnNames.ADDAMNTRECEIVED, raclaim._tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, raclaim._tableDef);
            public static readonly DateTimeColumn FIDATEAPPEALED = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.FIDATEAPPEALED, raclaim._tableDef);
            public static readonly DateTimeColumn QICDATEAPPEALED = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.QICDATEAPPEALED, raclaim._tableDef);
            public static readonly DateTimeColumn ALJDATEAPPEALED = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.ALJDATEAPPEALED, raclaim._tableDef);
            public static readonly DateTimeColumn ACRDATEAPPEALED = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.ACRDATEAPPEALED, raclaim._tableDef);
            public static readonly DateTimeColumn USDCDATEAPPEALED = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.USDCDATEAPPEALED, raclaim._tableDef);
            public static readonly IntegerColumn ACTIONABLE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ACTIONABLE, raclaim._tableDef);
            public static readonly DateTimeColumn LASTDATETORESPOND = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.LASTDATETORESPOND, raclaim._tableDef);
            public static readonly DateTimeColumn DATERESPONDED = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.DATERESPONDED, raclaim._tableDef);
            public static readonly DateTimeColumn DECISIONDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.DECISIONDATE, raclaim._tableDef);
            public static readonly DateTimeColumn DECISIONENDDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.DECISIONENDDATE, raclaim._tableDef);
            public static readonly DateTimeColumn DATEINITIATED = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.DATEINITIATED, raclaim._tableDef);
            public static readonly IntegerColumn RACLAIMTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RACLAIMTYPE, raclaim._tableDef);
            public static readonly IntegerColumn MEDRECPAGECNT = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MEDRECPAGECNT, raclaim._tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEQNUM, raclaim._tableDef);
            /// <summary>
            /// OUTPATIENTID is the second CharColumn. Like EXTERNRACID it binds to a Char
            /// definition that carries a length, here 100.
            /// </summary>
            public static readonly CharColumn OUTPATIENTID = DatabaseColumn.Create<CharColumn>(ColumnNames.OUTPATIENTID, raclaim._tableDef);
            public static readonly IntegerColumn RAAUDITTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RAAUDITTYPENUM, raclaim._tableDef);
            /// <summary>
            /// These readonly fields are set once, when Columns is first used, and then shared.
            /// Every caller that refers to a column through this class gets the same column object.
            /// </summary>
            public static readonly IntegerColumn RAAUDITORNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RAAUDITORNUM, raclaim._tableDef);
            /// <summary>
            /// All lists every column in table order, for selects that need the whole row.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                RACCLAIMNUM				,
                EXTERNRACID				,
                RAPTBILLINGRECNUM       	,
                CLAIMMGNTUSERNUM        	,
                RAAUDITAREANUM          	,
                CURRENTCLAIMLEVEL       	,
                CURRENTCLAIMSTATUS      	,
                MEDRECREQUESTDATE       	,
                MEDRECCOMPLYDATE        	,
                MEDRECCOMPLIEDDATE      	,
                MEDRECCOMPLYSTATUS      	,
                DETERMINATIONENDDATE    	,
                DETERMINATIONSTATUS     	,
                DETERMINATIONDATE       	,
                FILASTDATETOAPPEAL      	,
                FIDECISIONENDDATE       	,
                FIDECISIONSTATUS        	,
                FIDECISIONDATE          	,
                QICLASTDATETOAPPEAL     	,
                QICDECISIONENDDATE      	,
                QICDECISIONSTATUS       	,
                QICDECISIONDATE         	,
                ALJLASTDATETOAPPEAL     	,
                ALJDECISIONENDDATE      	,
                ALJDECISIONSTATUS       	,
                ALJDECISIONDATE         	,
                ACRLASTDATETOAPPEAL     	,
                ACRDECISIONENDDATE      	,
                ACRDECISIONSTATUS       	,
                ACRDECISIONDATE         	,
                USDCLASTDATETOAPPEAL    	,
                USDCDECISIONSTATUS      	,
                USDCDECISIONDATE        	,
                FIDATETOAPPEALRECOUP    	,
                FIAPPEALRECOUPDATEFILED 	,
                FIRECOUPDECISIONSTATUS  	,
                FIRECOUPDECISIONDATE    	,
                QICDATETOAPPEALRECOUP   	,
                QICAPPEALRECOUPDATEFILE 	,
                QICRECOUPDECISIONSTATUS 	,
                QICRECOUPDECISIONDATE   	,
                DATEAMOUNTLOST			,
                MEDRECCOMPLIANCECOST    	,
                WHOHOLDSMONEY           	,
                AMOUNTDENIED            	,
                MEDICARECLAIMAMOUNT     	,
                AMOUNTRETURNED          	,
                ADDAMNTAWARDED          	,
                ADDAMNTRECEIVED         	,
                FLAGS                   	,
                FIDATEAPPEALED          	,
                QICDATEAPPEALED         	,
                ALJDATEAPPEALED         	,
                ACRDATEAPPEALED         	,
                USDCDATEAPPEALED        	,
                ACTIONABLE              	,
                LASTDATETORESPOND       	,
                DATERESPONDED           	,
                DECISIONDATE            	,
                DECISIONENDDATE         	,
                DATEINITIATED           	,
                RACLAIMTYPE             	,
                MEDRECPAGECNT           	,
                SEQNUM                  	,
                OUTPATIENTID            	,
                RAAUDITTYPENUM          	,
                RAAUDITORNUM });
		}
		
		/// <summary>
		/// These strings are the stored column names. They must match the names in initTableDef and
		/// are also passed to setFieldIfDifferent to mark which column changed.
		/// </summary>
		public static class ColumnNames
		{

			/// <summary>
			/// These are const, so their values are copied into any code that uses them when that
			/// code is compiled. Changing a value here also needs every dependent assembly
			/// recompiled. The matching literal in initTableDef must be edited by hand, since
			/// initTableDef writes the names as literals instead of using these constants.
			/// </summary>
			public const string RACCLAIMNUM = "racclaimnum";
			public const string EXTERNRACID = "externracid";
			public const string RAPTBILLINGRECNUM = "raptbillingrecnum";
			public const string CLAIMMGNTUSERNUM = "claimmgntusernum";
			public const string RAAUDITAREANUM = "raauditareanum";
			public const string CURRENTCLAIMLEVEL = "currentclaimlevel";
			public const string CURRENTCLAIMSTATUS = "currentclaimstatus";
			public const string MEDRECREQUESTDATE = "medrecrequestdate";
			public const string MEDRECCOMPLYDATE = "medreccomplydate";
			public const string MEDRECCOMPLIEDDATE = "medreccomplieddate";
			public const string MEDRECCOMPLYSTATUS = "medreccomplystatus";
			public const string DETERMINATIONENDDATE = "determinationenddate";
			public const string DETERMINATIONSTATUS = "determinationstatus";
			public const string DETERMINATIONDATE = "determinationdate";
			public const string FILASTDATETOAPPEAL = "filastdatetoappeal";
			public const string FIDECISIONENDDATE = "fidecisionenddate";
			public const string FIDECISIONSTATUS = "fidecisionstatus";
			public const string FIDECISIONDATE = "fidecisiondate";
			public const string QICLASTDATETOAPPEAL = "qiclastdatetoappeal";
			public const string QICDECISIONENDDATE = "qicdecisionenddate";
			public const string QICDECISIONSTATUS = "qicdecisionstatus";
			public const string QICDECISIONDATE = "qicdecisiondate";
			public const string ALJLASTDATETOAPPEAL = "aljlastdatetoappeal";
			public const string ALJDECISIONENDDATE = "aljdecisionenddate";
			public const string ALJDECISIONSTATUS = "aljdecisionstatus";
			public const string ALJDECISIONDATE = "aljdecisiondate";
			public const string ACRLASTDATETOAPPEAL = "acrlastdatetoappeal";
			public const string ACRDECISIONENDDATE = "acrdecisionenddate";
			public const string ACRDECISIONSTATUS = "acrdecisionstatus";
			public const string ACRDECISIONDATE = "acrdecisiondate";
			public const string USDCLASTDATETOAPPEAL = "usdclastdatetoappeal";
			public const string USDCDECISIONSTATUS = "usdcdecisionstatus";
			public const string USDCDECISIONDATE = "usdcdecisiondate";
			public const string FIDATETOAPPEALRECOUP = "fidatetoappealrecoup";
			public const string FIAPPEALRECOUPDATEFILED = "fiappealrecoupdatefiled";
			public const string FIRECOUPDECISIONSTATUS = "firecoupdecisionstatus";
			public const string FIRECOUPDECISIONDATE = "firecoupdecisiondate";
			public const string QICDATETOAPPEALRECOUP = "qicdatetoappealrecoup";
			public const string QICAPPEALRECOUPDATEFILE = "qicappealrecoupdatefile";
			public const string QICRECOUPDECISIONSTATUS = "qicrecoupdecisionstatus";
			public const string QICRECOUPDECISIONDATE = "qicrecoupdecisiondate";
			public const string DATEAMOUNTLOST = "dateamountlost";
			public const string MEDRECCOMPLIANCECOST = "medreccompliancecost";
			public const string WHOHOLDSMONEY = "whoholdsmoney";
			public const string AMOUNTDENIED = "amountdenied";
			public const string MEDICARECLAIMAMOUNT = "medicareclaimamount";
			public const string AMOUNTRETURNED = "amountreturned";
			public const string ADDAMNTAWARDED = "addamntawarded";
			public const string ADDAMNTRECEIVED = "addamntreceived";
			public const string FLAGS = "flags";
			public const string FIDATEAPPEALED = "fidateappealed";
			public const string QICDATEAPPEALED = "qicdateappealed";
			public const string ALJDATEAPPEALED = "aljdateappealed";
			public const string ACRDATEAPPEALED = "acrdateappealed";
			public const string USDCDATEAPPEALED = "usdcdateappealed";
			public const string ACTIONABLE = "actionable";
			public const string LASTDATETORESPOND = "lastdatetorespond";
			public const string DATERESPONDED = "dateresponded";
			public const string DECISIONDATE = "decisiondate";
			public const string DECISIONENDDATE = "decisionenddate";
			public const string DATEINITIATED = "dateinitiated";
			public const string RACLAIMTYPE = "raclaimtype";
			public const string MEDRECPAGECNT = "medrecpagecnt";
			public const string SEQNUM = "seqnum";
			public const string OUTPATIENTID = "outpatientid";
			public const string RAAUDITTYPENUM = "raaudittypenum";
			public const string RAAUDITORNUM = "raauditornum";
		}

		/// <summary>
		/// Initializes the TableDefinition for this table.
		/// </summary>
		internal static TableDefinition initTableDef() {

			// The column type here must agree with the Columns entry and the field type. For
			// example, Integer goes with IntegerColumn and a long field.
			ColumnDefinition racclaimnum = new ColumnDefinition("racclaimnum", DataType.Integer);
			// Property holds the private field name as a string, so the compiler does not catch a
			// mismatch. Renaming _racclaimnum without editing this string would leave it naming a
			// field that no longer exists.
			racclaimnum.Property = "_racclaimnum";
			// The claim number is the primary key but not an identity column. The database does
			// not generate it; SetMaxnumKey must fill it in before the row is saved.
			racclaimnum.IsPrimary = true;
			racclaimnum.IsIdentity = false;
			// This is the only column with a nonzero MaxNumKey, which ties the primary key to the
			// key counter. Every other column uses 0.
			racclaimnum.MaxNumKey = 440;
// The external id column holds up to 50 characters; longer values do not fit the column.
ColumnDefinition externracid = new ColumnDefinition("externracid", DataType.Char, 50);
			// Like every other definition here, externracid gets Property, IsPrimary, IsIdentity
			// and MaxNumKey set explicitly, even where the values are false and 0, so each block
			// lists the same four settings.
			externracid.Property = "_externracid";
			externracid.IsPrimary = false;
			externracid.IsIdentity = false;
			externracid.MaxNumKey = 0;
// Integer definitions take no length argument. Only the two Char columns pass one, and DateTime
// and Currency columns do not.
ColumnDefinition raptbillingrecnum = new ColumnDefinition("raptbillingrecnum", DataType.Integer);
			raptbillingrecnum.Property = "_raptbillingrecnum";
			raptbillingrecnum.IsPrimary = false;
			raptbillingrecnum.IsIdentity = false;
			raptbillingrecnum.MaxNumKey = 0;
ColumnDefinition claimmgntusernum = new ColumnDefinition("claimmgntusernum", DataType.Integer);
			claimmgntusernum.Property = "_claimmgntusernum";
			claimmgntusernum.IsPrimary = false;
			claimmgntusernum.IsIdentity = false;
			claimmgntusernum.MaxNumKey = 0;
ColumnDefinition raauditareanum = new ColumnDefinition("raauditareanum", DataType.Integer);
			raauditareanum.Property = "_raauditareanum";
			raauditareanum.IsPrimary = false;
			raauditareanum.IsIdentity = false;
			raauditareanum.MaxNumKey = 0;
ColumnDefinition currentclaimlevel = new ColumnDefinition("currentclaimlevel", DataType.Integer);
			currentclaimlevel.Property = "_currentclaimlevel";
			currentclaimlevel.IsPrimary = false;
			currentclaimlevel.IsIdentity = false;
			currentclaimlevel.MaxNumKey = 0;
ColumnDefinition currentclaimstatus = new ColumnDefinition("currentclaimstatus", DataType.Integer);
			currentclaimstatus.Property = "_currentclaimstatus";
			currentclaimstatus.IsPrimary = false;
			currentclaimstatus.IsIdentity = false;
			currentclaimstatus.MaxNumKey = 0;
ColumnDefinition medrecrequestdate = new ColumnDefinition("medrecrequestdate", DataType.DateTime);
			medrecrequestdate.Property = "_medrecrequestdate";
			medrecrequestdate.IsPrimary = false;
			medrecrequestdate.IsIdentity = false;
			medrecrequestdate.MaxNumKey = 0;
ColumnDefinition medreccomplydate = new ColumnDefinition("medreccomplydate", DataType.DateTime);
			medreccomplydate.Property = "_medreccomplydate";
			medreccomplydate.IsPrimary = false;
			medreccomplydate.IsIdentity = false;
			medreccomplydate.MaxNumKey = 0;
ColumnDefinition medreccomplieddate = new ColumnDefinition("medreccomplieddate", DataType.DateTime);
			medreccomplieddate.Property = "_medreccomplieddate";
			medreccomplieddate.IsPrimary = false;
			medreccomplieddate.IsIdentity = false;
			medreccomplieddate.MaxNumKey = 0;
ColumnDefinition medreccomplystatus = new ColumnDefinition("medreccomplystatus", DataType.Integer);
			medreccomplystatus.Property = "_medreccomplystatus";
			medreccomplystatus.IsPrimary = false;
			medreccomplystatus.IsIdentity = false;
			medreccomplystatus.MaxNumKey = 0;
// The determination columns come in the same end date, status, date order as their fields and
// properties. Keeping that order here keeps the columns array, Columns.All and the map action
// aligned.
ColumnDefinition determinationenddate = new ColumnDefinition("determinationenddate", DataType.DateTime);
			determinationenddate.Property = "_determinationenddate";
			determinationenddate.IsPrimary = false;
			determinationenddate.IsIdentity = false;
			determinationenddate.MaxNumKey = 0;
ColumnDefinition determinationstatus = new ColumnDefinition("determinationstatus", DataType.Integer);
			determinationstatus.Property = "_determinationstatus";
			determinationstatus.IsPrimary = false;
			determinationstatus.IsIdentity = false;
			determinationstatus.MaxNumKey = 0;
ColumnDefinition determinationdate = new ColumnDefinition("determinationdate", DataType.DateTime);
			determinationdate.Property = "_determinationdate";
			determinationdate.IsPrimary = false;
			determinationdate.IsIdentity = false;
			determinationdate.MaxNumKey = 0;
// Each appeal group follows this same pattern: last date to appeal, decision end date, status,
// decision date. The status is the only Integer among them.
ColumnDefinition filastdatetoappeal = new ColumnDefinition("filastdatetoappeal", DataType.DateTime);
			filastdatetoappeal.Property = "_filastdatetoappeal";
			filastdatetoappeal.IsPrimary = false;
			filastdatetoappeal.IsIdentity = false;
			filastdatetoappeal.MaxNumKey = 0;
ColumnDefinition fidecisionenddate = new ColumnDefinition("fidecisionenddate", DataType.DateTime);
			fidecisionenddate.Property = "_fidecisionenddate";
			fidecisionenddate.IsPrimary = false;
			fidecisionenddate.IsIdentity = false;
			fidecisionenddate.MaxNumKey = 0;
ColumnDefinition fidecisionstatus = new ColumnDefinition("fidecisionstatus", DataType.Integer);
			fidecisionstatus.Property = "_fidecisionstatus";
			fidecisionstatus.IsPrimary = false;
			fidecisionstatus.IsIdentity = false;
			fidecisionstatus.MaxNumKey = 0;
ColumnDefinition fidecisiondate = new ColumnDefinition("fidecisiondate", DataType.DateTime);
			fidecisiondate.Property = "_fidecisiondate";
			fidecisiondate.IsPrimary = false;
			fidecisiondate.IsIdentity = false;
			fidecisiondate.MaxNumKey = 0;
ColumnDefinition qiclastdatetoappeal = new ColumnDefinition("qiclastdatetoappeal", DataType.DateTime);
			qiclastdatetoappeal.Property = "_qiclastdatetoappeal";
			qiclastdatetoappeal.IsPrimary = false;
			qiclastdatetoappeal.IsIdentity = false;
			qiclastdatetoappeal.MaxNumKey = 0;
ColumnDefinition qicdecisionenddate = new ColumnDefinition("qicdecisionenddate", DataType.DateTime);
			qicdecisionenddate.Property = "_qicdecisionenddate";
			qicdecisionenddate.IsPrimary = false;
			qicdecisionenddate.IsIdentity = false;
			qicdecisionenddate.MaxNumKey = 0;
ColumnDefinition qicdecisionstatus = new ColumnDefinition("qicdecisionstatus", DataType.Integer);
			qicdecisionstatus.Property = "_qicdecisionstatus";
			qicdecisionstatus.IsPrimary = false;
			qicdecisionstatus.IsIdentity = false;
			qicdecisionstatus.MaxNumKey = 0;
ColumnDefinition qicdecisiondate = new ColumnDefinition("qicdecisiondate", DataType.DateTime);
			qicdecisiondate.Property = "_qicdecisiondate";
			qicdecisiondate.IsPrimary = false;
			qicdecisiondate.IsIdentity = false;
			qicdecisiondate.MaxNumKey = 0;
ColumnDefinition aljlastdatetoappeal = new ColumnDefinition("aljlastdatetoappeal", DataType.DateTime);
			aljlastdatetoappeal.Property = "_aljlastdatetoappeal";
			aljlastdatetoappeal.IsPrimary = false;
			aljlastdatetoappeal.IsIdentity = false;
			aljlastdatetoappeal.MaxNumKey = 0;
ColumnDefinition aljdecisionenddate = new ColumnDefinition("aljdecisionenddate", DataType.DateTime);
			aljdecisionenddate.Property = "_aljdecisionenddate";
			aljdecisionenddate.IsPrimary = false;
			aljdecisionenddate.IsIdentity = false;
			aljdecisionenddate.MaxNumKey = 0;
ColumnDefinition aljdecisionstatus = new ColumnDefinition("aljdecisionstatus", DataType.Integer);
			aljdecisionstatus.Property = "_aljdecisionstatus";
			aljdecisionstatus.IsPrimary = false;
			aljdecisionstatus.IsIdentity = false;
			aljdecisionstatus.MaxNumKey = 0;
ColumnDefinition aljdecisiondate = new ColumnDefinition("aljdecisiondate", DataType.DateTime);
			aljdecisiondate.Property = "_aljdecisiondate";
			aljdecisiondate.IsPrimary = false;
			aljdecisiondate.IsIdentity = false;
			aljdecisiondate.MaxNumKey = 0;
ColumnDefinition acrlastdatetoappeal = new ColumnDefinition("acrlastdatetoappeal", DataType.DateTime);
			acrlastdatetoappeal.Property = "_acrlastdatetoappeal";
			acrlastdatetoappeal.IsPrimary = false;
			acrlastdatetoappeal.IsIdentity = false;
			acrlastdatetoappeal.MaxNumKey = 0;
ColumnDefinition acrdecisionenddate = new ColumnDefinition("acrdecisionenddate", DataType.DateTime);
			acrdecisionenddate.Property = "_acrdecisionenddate";
			acrdecisionenddate.IsPrimary = false;
			acrdecisionenddate.IsIdentity = false;
			acrdecisionenddate.MaxNumKey = 0;
ColumnDefinition acrdecisionstatus = new ColumnDefinition("acrdecisionstatus", DataType.Integer);
			acrdecisionstatus.Property = "_acrdecisionstatus";
			acrdecisionstatus.IsPrimary = false;
			acrdecisionstatus.IsIdentity = false;
			acrdecisionstatus.MaxNumKey = 0;
ColumnDefinition acrdecisiondate = new ColumnDefinition("acrdecisiondate", DataType.DateTime);
			acrdecisiondate.Property = "_acrdecisiondate";
			acrdecisiondate.IsPrimary = false;
			acrdecisiondate.IsIdentity = false;
			acrdecisiondate.MaxNumKey = 0;
// The usdc definitions have no decision end date, so this group is three columns here: last date
// to appeal, status, date.
ColumnDefinition usdclastdatetoappeal = new ColumnDefinition("usdclastdatetoappeal", DataType.DateTime);
			usdclastdatetoappeal.Property = "_usdclastdatetoappeal";
			usdclastdatetoappeal.IsPrimary = false;
			usdclastdatetoappeal.IsIdentity = false;
			usdclastdatetoappeal.MaxNumKey = 0;
ColumnDefinition usdcdecisionstatus = new ColumnDefinition("usdcdecisionstatus", DataType.Integer);
			usdcdecisionstatus.Property = "_usdcdecisionstatus";
			usdcdecisionstatus.IsPrimary = false;
			usdcdecisionstatus.IsIdentity = false;
			usdcdecisionstatus.MaxNumKey = 0;
ColumnDefinition usdcdecisiondate = new ColumnDefinition("usdcdecisiondate", DataType.DateTime);
			usdcdecisiondate.Property = "_usdcdecisiondate";
			usdcdecisiondate.IsPrimary = false;
			usdcdecisiondate.IsIdentity = false;
			usdcdecisiondate.MaxNumKey = 0;
// The recoup groups for fi and qic start here. Each has a date to appeal, a date filed, a status
// and a decision date.
ColumnDefinition fidatetoappealrecoup = new ColumnDefinition("fidatetoappealrecoup", DataType.DateTime);
			fidatetoappealrecoup.Property = "_fidatetoappealrecoup";
			fidatetoappealrecoup.IsPrimary = false;
			fidatetoappealrecoup.IsIdentity = false;
			fidatetoappealrecoup.MaxNumKey = 0;
ColumnDefinition fiappealrecoupdatefiled = new ColumnDefinition("fiappealrecoupdatefiled", DataType.DateTime);
			fiappealrecoupdatefiled.Property = "_fiappealrecoupdatefiled";
			fiappealrecoupdatefiled.IsPrimary = false;
			fiappealrecoupdatefiled.IsIdentity = false;
			fiappealrecoupdatefiled.MaxNumKey = 0;
ColumnDefinition firecoupdecisionstatus = new ColumnDefinition("firecoupdecisionstatus", DataType.Integer);
			firecoupdecisionstatus.Property = "_firecoupdecisionstatus";
			firecoupdecisionstatus.IsPrimary = false;
			firecoupdecisionstatus.IsIdentity = false;
			firecoupdecisionstatus.MaxNumKey = 0;
ColumnDefinition firecoupdecisiondate = new ColumnDefinition("firecoupdecisiondate", DataType.DateTime);
			firecoupdecisiondate.Property = "_firecoupdecisiondate";
			firecoupdecisiondate.IsPrimary = false;
			firecoupdecisiondate.IsIdentity = false;
			firecoupdecisiondate.MaxNumKey = 0;
ColumnDefinition qicdatetoappealrecoup = new ColumnDefinition("qicdatetoappealrecoup", DataType.DateTime);
			qicdatetoappealrecoup.Property = "_qicdatetoappealrecoup";
			qicdatetoappealrecoup.IsPrimary = false;
			qicdatetoappealrecoup.IsIdentity = false;
			qicdatetoappealrecoup.MaxNumKey = 0;
// The stored name is qicappealrecoupdatefile, without the final d that the fi version has.
// Property, the field and the ColumnNames constant all follow the same spelling.
ColumnDefinition qicappealrecoupdatefile = new ColumnDefinition("qicappealrecoupdatefile", DataType.DateTime);
			qicappealrecoupdatefile.Property = "_qicappealrecoupdatefile";
			qicappealrecoupdatefile.IsPrimary = false;
			qicappealrecoupdatefile.IsIdentity = false;
			qicappealrecoupdatefile.MaxNumKey = 0;
ColumnDefinition qicrecoupdecisionstatus = new ColumnDefinition("qicrecoupdecisionstatus", DataType.Integer);
			qicrecoupdecisionstatus.Property = "_qicrecoupdecisionstatus";
			qicrecoupdecisionstatus.IsPrimary = false;
			qicrecoupdecisionstatus.IsIdentity = false;
			qicrecoupdecisionstatus.MaxNumKey = 0;
ColumnDefinition qicrecoupdecisiondate = new ColumnDefinition("qicrecoupdecisiondate", DataType.DateTime);
			qicrecoupdecisiondate.Property = "_qicrecoupdecisiondate";
			qicrecoupdecisiondate.IsPrimary = false;
			qicrecoupdecisiondate.IsIdentity = false;
			qicrecoupdecisiondate.MaxNumKey = 0;
ColumnDefinition dateamountlost = new ColumnDefinition("dateamountlost", DataType.DateTime);
			dateamountlost.Property = "_dateamountlost";
			dateamountlost.IsPrimary = false;
			dateamountlost.IsIdentity = false;
			dateamountlost.MaxNumKey = 0;
// Money columns use the Currency type, mapped to decimal fields, to avoid the rounding of binary
// floating point.
ColumnDefinition medreccompliancecost = new ColumnDefinition("medreccompliancecost", DataType.Currency);
			medreccompliancecost.Property = "_medreccompliancecost";
			medreccompliancecost.IsPrimary = false;
			medreccompliancecost.IsIdentity = false;
			medreccompliancecost.MaxNumKey = 0;
// whoholdsmoney is Integer even though it sits among Currency columns. That is why its field is a
// long and its Columns entry an IntegerColumn.
ColumnDefinition whoholdsmoney = new ColumnDefinition("whoholdsmoney", DataType.Integer);
			whoholdsmoney.Property = "_whoholdsmoney";
			whoholdsmoney.IsPrimary = false;
			whoholdsmoney.IsIdentity = false;
			whoholdsmoney.MaxNumKey = 0;
// amountdenied and the amounts after it use DataType.Currency with no length or scale argument, so
// their precision is whatever the Currency type gives them.
ColumnDefinition amountdenied = new ColumnDefinition("amountdenied", DataType.Currency);
			amountdenied.Property = "_amountdenied";
			amountdenied.IsPrimary = false;
			amountdenied.IsIdentity = false;
			amountdenied.MaxNumKey = 0;
ColumnDefinition medicareclaimamount = new ColumnDefinition("medicareclaimamount", DataType.Currency);
			medicareclaimamount.Property = "_medicareclaimamount";
			medicareclaimamount.IsPrimary = false;
			medicareclaimamount.IsIdentity = false;
			medicareclaimamount.MaxNumKey = 0;
ColumnDefinition amountreturned = new ColumnDefinition("amountreturned", DataType.Currency);
			amountreturned.Property = "_amountreturned";
			amountreturned.IsPrimary = false;
			amountreturned.IsIdentity = false;
			amountreturned.MaxNumKey = 0;
ColumnDefinition addamntawarded = new ColumnDefinition("addamntawarded", DataType.Currency);
			addamntawarded.Property = "_addamntawarded";
			addamntawarded.IsPrimary = false;
			addamntawarded.IsIdentity = false;
			addamntawarded.MaxNumKey = 0;
ColumnDefinition addamntreceived = new ColumnDefinition("addamntreceived", DataType.Currency);
			addamntreceived.Property = "_addamntreceived";
			addamntreceived.IsPrimary = false;
			addamntreceived.IsIdentity = false;
			addamntreceived.MaxNumKey = 0;
// flags is declared as an ordinary Integer column, like the status columns. Nothing in the
// definition marks it as a set of bits.
ColumnDefinition flags = new ColumnDefinition("flags", DataType.Integer);
			flags.Property = "_flags";
			flags.IsPrimary = false;
			flags.IsIdentity = false;
			flags.MaxNumKey = 0;
// The date-appealed columns for the five groups come next, one each for fi, qic, alj, acr and
// usdc.
ColumnDefinition fidateappealed = new ColumnDefinition("fidateappealed", DataType.DateTime);
			fidateappealed.Property = "_fidateappealed";
			fidateappealed.IsPrimary = false;
			fidateappealed.IsIdentity = false;
			fidateappealed.MaxNumKey = 0;
ColumnDefinition qicdateappealed = new ColumnDefinition("qicdateappealed", DataType.DateTime);
			qicdateappealed.Property = "_qicdateappealed";
			qicdateappealed.IsPrimary = false;
			qicdateappealed.IsIdentity = false;
			qicdateappealed.MaxNumKey = 0;
ColumnDefinition aljdateappealed = new ColumnDefinition("aljdateappealed", DataType.DateTime);
			aljdateappealed.Property = "_aljdateappealed";
			aljdateappealed.IsPrimary = false;
			aljdateappealed.IsIdentity = false;
			aljdateappealed.MaxNumKey = 0;
ColumnDefinition acrdateappealed = new ColumnDefinition("acrdateappealed", DataType.DateTime);
			acrdateappealed.Property = "_acrdateappealed";
			acrdateappealed.IsPrimary = false;
			acrdateappealed.IsIdentity = false;
			acrdateappealed.MaxNumKey = 0;
ColumnDefinition usdcdateappealed = new ColumnDefinition("usdcdateappealed", DataType.DateTime);
			usdcdateappealed.Property = "_usdcdateappealed";
			usdcdateappealed.IsPrimary = false;
			usdcdateappealed.IsIdentity = false;
			usdcdateappealed.MaxNumKey = 0;
// actionable is declared as Integer, which is why its field and property are long.
ColumnDefinition actionable = new ColumnDefinition("actionable", DataType.Integer);
			actionable.Property = "_actionable";
			actionable.IsPrimary = false;
			actionable.IsIdentity = false;
			actionable.MaxNumKey = 0;
// lastdatetorespond, dateresponded, decisiondate, decisionenddate and dateinitiated carry no group
// prefix. They are plain DateTime columns like the grouped ones.
ColumnDefinition lastdatetorespond = new ColumnDefinition("lastdatetorespond", DataType.DateTime);
			lastdatetorespond.Property = "_lastdatetorespond";
			lastdatetorespond.IsPrimary = false;
			lastdatetorespond.IsIdentity = false;
			lastdatetorespond.MaxNumKey = 0;
ColumnDefinition dateresponded = new ColumnDefinition("dateresponded", DataType.DateTime);
			dateresponded.Property = "_dateresponded";
			dateresponded.IsPrimary = false;
			dateresponded.IsIdentity = false;
			dateresponded.MaxNumKey = 0;
ColumnDefinition decisiondate = new ColumnDefinition("decisiondate", DataType.DateTime);
			decisiondate.Property = "_decisiondate";
			decisiondate.IsPrimary = false;
			decisiondate.IsIdentity = false;
			decisiondate.MaxNumKey = 0;
ColumnDefinition decisionenddate = new ColumnDefinition("decisionenddate", DataType.DateTime);
			decisionenddate.Property = "_decisionenddate";
			decisionenddate.IsPrimary = false;
			decisionenddate.IsIdentity = false;
			decisionenddate.MaxNumKey = 0;
ColumnDefinition dateinitiated = new ColumnDefinition("dateinitiated", DataType.DateTime);
			dateinitiated.Property = "_dateinitiated";
			dateinitiated.IsPrimary = false;
			dateinitiated.IsIdentity = false;
			dateinitiated.MaxNumKey = 0;
// raclaimtype is an Integer column with no index, so lookups by claim type cannot use any of the
// three indices defined below.
ColumnDefinition raclaimtype = new ColumnDefinition("raclaimtype", DataType.Integer);
			raclaimtype.Property = "_raclaimtype";
			raclaimtype.IsPrimary = false;
			raclaimtype.IsIdentity = false;
			raclaimtype.MaxNumKey = 0;
ColumnDefinition medrecpagecnt = new ColumnDefinition("medrecpagecnt", DataType.Integer);
			medrecpagecnt.Property = "_medrecpagecnt";
			medrecpagecnt.IsPrimary = false;
			medrecpagecnt.IsIdentity = false;
			medrecpagecnt.MaxNumKey = 0;
// SetMaxnumKey looks only at racclaimnum. Because seqnum has MaxNumKey 0 and is not the key, the
// key counter does not fill it, and callers supply its value.
ColumnDefinition seqnum = new ColumnDefinition("seqnum", DataType.Integer);
			seqnum.Property = "_seqnum";
			seqnum.IsPrimary = false;
			seqnum.IsIdentity = false;
			seqnum.MaxNumKey = 0;
// The outpatient id column holds up to 100 characters.
ColumnDefinition outpatientid = new ColumnDefinition("outpatientid", DataType.Char, 100);
			outpatientid.Property = "_outpatientid";
			outpatientid.IsPrimary = false;
			outpatientid.IsIdentity = false;
			outpatientid.MaxNumKey = 0;
// raaudittypenum and raauditornum are the last two definitions. Apart from the key, they are the
// only columns an index below refers to.
ColumnDefinition raaudittypenum = new ColumnDefinition("raaudittypenum", DataType.Integer);
			raaudittypenum.Property = "_raaudittypenum";
			raaudittypenum.IsPrimary = false;
			raaudittypenum.IsIdentity = false;
			raaudittypenum.MaxNumKey = 0;
ColumnDefinition raauditornum = new ColumnDefinition("raauditornum", DataType.Integer);
			raauditornum.Property = "_raauditornum";
			raauditornum.IsPrimary = false;
			raauditornum.IsIdentity = false;
			raauditornum.MaxNumKey = 0;
// The order here matches Columns.All and the map action. A new column has to be added to the
// fields, the properties, ColumnNames, Columns, the map action and this array together.
ColumnDefinition[] columns = { racclaimnum, externracid, raptbillingrecnum, claimmgntusernum, raauditareanum, currentclaimlevel, currentclaimstatus, medrecrequestdate, medreccomplydate, medreccomplieddate, medreccomplystatus, determinationenddate, determinationstatus, determinationdate, filastdatetoappeal, fidecisionenddate, fidecisionstatus, fidecisiondate, qiclastdatetoappeal, qicdecisionenddate, qicdecisionstatus, qicdecisiondate, aljlastdatetoappeal, aljdecisionenddate, aljdecisionstatus, aljdecisiondate, acrlastdatetoappeal, acrdecisionenddate, acrdecisionstatus, acrdecisiondate, usdclastdatetoappeal, usdcdecisionstatus, usdcdecisiondate, fidatetoappealrecoup, fiappealrecoupdatefiled, firecoupdecisionstatus, firecoupdecisiondate, qicdatetoappealrecoup, qicappealrecoupdatefile, qicrecoupdecisionstatus, qicrecoupdecisiondate, dateamountlost, medreccompliancecost, whoholdsmoney, amountdenied, medicareclaimamount, amountreturned, addamntawarded, addamntreceived, flags, fidateappealed, qicdateappealed, aljdateappealed, acrdateappealed, usdcdateappealed, actionable, lastdatetorespond, dateresponded, decisiondate, decisionenddate, dateinitiated, raclaimtype, medrecpagecnt, seqnum, outpatientid, raaudittypenum, raauditornum };

		// raclaim1 is the unique index behind the primary key, so a duplicate claim number is
		// rejected by the database. raclaim2 and raclaim3 are non-unique lookups on audit type and
		// auditor.
		IndexDefinition[] indices = { new IndexDefinition("raclaim1", new ColumnDefinition[] { racclaimnum }, DbSpace.Table) { IsUnique = true }, new IndexDefinition("raclaim2", new ColumnDefinition[] { raaudittypenum }, DbSpace.Table), new IndexDefinition("raclaim3", new ColumnDefinition[] { raauditornum }, DbSpace.Table) 
		};
		// The table name string must stay equal to the class name, because TableName returns
		// typeof(raclaim).Name.
			return new TableDefinition("raclaim",columns,indices,DbSpace.Table, typeof(raclaim), "dranerel");
		}


		/// <summary>
		/// dataSourceName is passed straight to KeyGenerator.GenerateLegacyKey and is used for
		/// nothing else here. For example, a new claim still at 0 receives whatever number the
		/// generator returns, say 5021. A second call then sees 5021 and does nothing, so calling
		/// this more than once does not change the key.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// A zero key means the claim number has not been set yet, so only then is a new one
			// drawn. A nonzero number assigned by the caller is kept as it is. Because 0 counts as
			// unset, this path can never store 0 as a real claim number.
			if (this.racclaimnum == 0) //only set if column isn't already set!  Allows explicit setting of column number
			{
				// If GenerateLegacyKey throws, the assignment below never runs and the claim
				// number stays 0, so a later call tries again.
				long nextID;
				// The next number comes from the legacy key counter for claim numbers in the named
				// data source, so numbers are unique per data source, not per process.
				nextID = KeyGenerator.GenerateLegacyKey(dataSourceName , LegacyKeys.RACClaimNum); //column maxnum
				// Assigning through the property rather than the field lets the base class see the
				// primary key change.
				this.racclaimnum = nextID;
			}
		}

		/// <summary>
		/// Returning false keeps this table on the standard key path, so SetMaxnumKey is the method
		/// that gives new rows their claim number.
		/// </summary>
		public override bool UseNonStandardKeyGeneration { 
			get
			{
				// The value is a constant, not a setting, so every raclaim instance gives the same
				// answer.
				return false; 
			}}
    }
}
