/*
 * Maps one row of the "rcmbilling" table onto a DataObject with 24 typed columns. Each property
 * setter hands its backing field by reference, along with a ColumnNames string, to the base helper
 * setFieldIfDifferent. InitializeColumns registers a delegate that binds the same fields to the
 * Columns entries, so the mapper can read and write them directly. A single static TableDefinition
 * is built by initTableDef when the type is initialised; GetTableDefinition returns it, and every
 * Columns entry is created against it. Before an insert, SetMaxnumKey fills the primary key from
 * KeyGenerator when it is still zero.
 */
using System;
using System.ComponentModel;
using Meldanix.Data;

namespace FenteLor
{
	[Serializable]
	public sealed class rcmbilling: DataObject
	{
		
		/// <summary>
		/// Returns the one static definition built by initTableDef, so every rcmbilling instance
		/// shares the same column and index metadata rather than building its own.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		
		#region Properties

		/// <summary>
		/// Primary key of the row. Zero means no key has been assigned yet, which is the condition
		/// SetMaxnumKey tests before generating one.
		/// </summary>
		public long rcmbillingnum
		{
			get
			{
				return this._rcmbillingnum;
			}
			set
			{
				// The setter never assigns _rcmbillingnum itself. It passes the field by reference
				// with the column name string to the base helper, and every other property in this
				// region follows the same pattern.
				setFieldIfDifferent(ref this._rcmbillingnum, value, ColumnNames.RCMBILLINGNUM);
			}
			
		}private long _rcmbillingnum;
		
		public string rcminvoicenumber
		{
			get
			{
				return this._rcminvoicenumber;
			}
			set
			{
				setFieldIfDifferent(ref this._rcminvoicenumber, value, ColumnNames.RCMINVOICENUMBER);
			}
			
		}private string _rcminvoicenumber = Common.Default.ONBASE_DEFAULT_STRING;
		
		public long rcmincidentnum
		{
			get
			{
				return this._rcmincidentnum;
			}
			set
			{
				setFieldIfDifferent(ref this._rcmincidentnum, value, ColumnNames.RCMINCIDENTNUM);
			}
			
		}private long _rcmincidentnum;
		
		/// <summary>
		/// Stored in the "finalbilldate" DateTime column; the setter goes through the same base
		/// helper as every other property.
		/// </summary>
		public System.DateTime finalbilldate
		{
			get
			{
				return this._finalbilldate;
			}
			set
			{
				setFieldIfDifferent(ref this._finalbilldate, value, ColumnNames.FINALBILLDATE);
			}
			
		}private System.DateTime _finalbilldate = Common.Default.ONBASE_DEFAULT_DATETIME;
		
		public System.DateTime originalbilldate
		{
			get
			{
				return this._originalbilldate;
			}
			set
			{
				setFieldIfDifferent(ref this._originalbilldate, value, ColumnNames.ORIGINALBILLDATE);
			}
			
		}private System.DateTime _originalbilldate = Common.Default.ONBASE_DEFAULT_DATETIME;
		
		/// <summary>
		/// Paired with dateofserviceto to give a service date range. Nothing in this class checks
		/// that "from" is not later than "to"; each setter accepts any value.
		/// </summary>
		public System.DateTime dateofservicefrom
		{
			get
			{
				return this._dateofservicefrom;
			}
			set
			{
				setFieldIfDifferent(ref this._dateofservicefrom, value, ColumnNames.DATEOFSERVICEFROM);
			}
			
		}private System.DateTime _dateofservicefrom = Common.Default.ONBASE_DEFAULT_DATETIME;
		
		public System.DateTime dateofserviceto
		{
			get
			{
				return this._dateofserviceto;
			}
			set
			{
				setFieldIfDifferent(ref this._dateofserviceto, value, ColumnNames.DATEOFSERVICETO);
			}
			
		}private System.DateTime _dateofserviceto = Common.Default.ONBASE_DEFAULT_DATETIME;
		
		/// <summary>
		/// A long property backed by a column declared as DataType.Integer in initTableDef. The
		/// whole-number columns in this class all follow that long-to-Integer pairing.
		/// </summary>
		public long numberoftimesbilled
		{
			get
			{
				return this._numberoftimesbilled;
			}
			set
			{
				setFieldIfDifferent(ref this._numberoftimesbilled, value, ColumnNames.NUMBEROFTIMESBILLED);
			}
			
		}private long _numberoftimesbilled;
		
		/// <summary>
		/// A decimal property mapped to a DataType.Currency column. The decimal field starts at 0
		/// because it has no initializer.
		/// </summary>
		public decimal totalcharges
		{
			get
			{
				return this._totalcharges;
			}
			set
			{
				setFieldIfDifferent(ref this._totalcharges, value, ColumnNames.TOTALCHARGES);
			}
			
		}private decimal _totalcharges;
		
		/// <summary>
		/// Also a decimal stored as Currency. No relation to totalcharges is enforced here; the two
		/// amounts are set independently.
		/// </summary>
		public decimal expectedreimbamount
		{
			get
			{
				return this._expectedreimbamount;
			}
			set
			{
				setFieldIfDifferent(ref this._expectedreimbamount, value, ColumnNames.EXPECTEDREIMBAMOUNT);
			}
			
		}private decimal _expectedreimbamount;
		
		public long originalfcnum
		{
			get
			{
				return this._originalfcnum;
			}
			set
			{
				setFieldIfDifferent(ref this._originalfcnum, value, ColumnNames.ORIGINALFCNUM);
			}
			
		}private long _originalfcnum;
		
		/// <summary>
		/// Declared in initTableDef as Char with length 10, so a maintainer changing the values
		/// written here should keep within that declared size.
		/// </summary>
		public string billingstatus
		{
			get
			{
				return this._billingstatus;
			}
			set
			{
				setFieldIfDifferent(ref this._billingstatus, value, ColumnNames.BILLINGSTATUS);
			}
			
		}private string _billingstatus = Common.Default.ONBASE_DEFAULT_STRING;
		
		public long rcminscoveragenum
		{
			get
			{
				return this._rcminscoveragenum;
			}
			set
			{
				setFieldIfDifferent(ref this._rcminscoveragenum, value, ColumnNames.RCMINSCOVERAGENUM);
			}
			
		}private long _rcminscoveragenum;
		
		public long rcminscompanynum
		{
			get
			{
				return this._rcminscompanynum;
			}
			set
			{
				setFieldIfDifferent(ref this._rcminscompanynum, value, ColumnNames.RCMINSCOMPANYNUM);
			}
			
		}private long _rcminscompanynum;
		
		public string rcmunitnumber
		{
			get
			{
				return this._rcmunitnumber;
			}
			set
			{
				setFieldIfDifferent(ref this._rcmunitnumber, value, ColumnNames.RCMUNITNUMBER);
			}
			
		}private string _rcmunitnumber = Common.Default.ONBASE_DEFAULT_STRING;
		
		/// <summary>
		/// Declared as Char with length 80, the widest character column in this table definition.
		/// </summary>
		public string claimnpi
		{
			get
			{
				return this._claimnpi;
			}
			set
			{
				setFieldIfDifferent(ref this._claimnpi, value, ColumnNames.CLAIMNPI);
			}
			
		}private string _claimnpi = Common.Default.ONBASE_DEFAULT_STRING;
		
		public long origin
		{
			get
			{
				return this._origin;
			}
			set
			{
				setFieldIfDifferent(ref this._origin, value, ColumnNames.ORIGIN);
			}
			
		}private long _origin;
		
		/// <summary>
		/// Declared as Char with length 5, the narrowest character column in the definition.
		/// </summary>
		public string rcmfinancialclass
		{
			get
			{
				return this._rcmfinancialclass;
			}
			set
			{
				setFieldIfDifferent(ref this._rcmfinancialclass, value, ColumnNames.RCMFINANCIALCLASS);
			}
			
		}private string _rcmfinancialclass = Common.Default.ONBASE_DEFAULT_STRING;
		
		/// <summary>
		/// Indexed by "rcmbilling4" in initTableDef, one of the five single-column secondary
		/// indexes alongside the invoice, incident, insurance company and billing type columns.
		/// </summary>
		public long rcmhostsystemnum
		{
			get
			{
				return this._rcmhostsystemnum;
			}
			set
			{
				setFieldIfDifferent(ref this._rcmhostsystemnum, value, ColumnNames.RCMHOSTSYSTEMNUM);
			}
			
		}private long _rcmhostsystemnum;
		
		/// <summary>
		/// Despite holding a count-like long, this is an ordinary Integer column with no special
		/// handling; it maps and saves like every other field.
		/// </summary>
		public long nullamounts
		{
			get
			{
				return this._nullamounts;
			}
			set
			{
				setFieldIfDifferent(ref this._nullamounts, value, ColumnNames.NULLAMOUNTS);
			}
			
		}private long _nullamounts;
		
		public long cobrank
		{
			get
			{
				return this._cobrank;
			}
			set
			{
				setFieldIfDifferent(ref this._cobrank, value, ColumnNames.COBRANK);
			}
			
		}private long _cobrank;
		
		public long originalbatchnum
		{
			get
			{
				return this._originalbatchnum;
			}
			set
			{
				setFieldIfDifferent(ref this._originalbatchnum, value, ColumnNames.ORIGINALBATCHNUM);
			}
			
		}private long _originalbatchnum;
		
		public long lastbatchnum
		{
			get
			{
				return this._lastbatchnum;
			}
			set
			{
				setFieldIfDifferent(ref this._lastbatchnum, value, ColumnNames.LASTBATCHNUM);
			}
			
		}private long _lastbatchnum;
		
		/// <summary>
		/// Last field in every ordered list in this class: the mapping delegate, the definition's
		/// column array, Columns.All and ColumnNames. It is also indexed by "rcmbilling6".
		/// </summary>
		public long rcmbillingtypenum
		{
			get
			{
				return this._rcmbillingtypenum;
			}
			set
			{
				setFieldIfDifferent(ref this._rcmbillingtypenum, value, ColumnNames.RCMBILLINGTYPENUM);
			}
			
		}private long _rcmbillingtypenum;
		
		#endregion
		/// <summary>
		/// Lazily caches typeof(rcmbilling).Name, which is the same text as the "rcmbilling" name
		/// given to the TableDefinition. Two threads racing here would both store that same string,
		/// so the value read is the same either way.
		/// </summary>
		public static string TableName
		{
			get
			{
				if(_tableName == null) _tableName = typeof(rcmbilling).Name;
				return _tableName;
			}
		}
		private static string _tableName;
		
		/// <summary>
		/// Registers a delegate rather than mapping immediately, so the mapper decides when to run
		/// it. Each MapColumn call pairs a field, passed by reference, with its Columns entry. The
		/// delegate captures this, so it always reads and writes the fields of the instance whose
		/// InitializeColumns was called.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate(Meldanix.Data.IDataObjectMapper objectMapper)
			{
				// Adding a column means updating five places together: a property and field, a
				// MapColumn line here, a ColumnDefinition in initTableDef and its entry in the
				// table's column array, a Columns field and All entry, and a ColumnNames constant.
				objectMapper.MapColumn(ref this._rcmbillingnum, rcmbilling.Columns.RCMBILLINGNUM);
				objectMapper.MapColumn(ref this._rcminvoicenumber, rcmbilling.Columns.RCMINVOICENUMBER);
				objectMapper.MapColumn(ref this._rcmincidentnum, rcmbilling.Columns.RCMINCIDENTNUM);
				objectMapper.MapColumn(ref this._finalbilldate, rcmbilling.Columns.FINALBILLDATE);
				objectMapper.MapColumn(ref this._originalbilldate, rcmbilling.Columns.ORIGINALBILLDATE);
				objectMapper.MapColumn(ref this._dateofservicefrom, rcmbilling.Columns.DATEOFSERVICEFROM);
				objectMapper.MapColumn(ref this._dateofserviceto, rcmbilling.Columns.DATEOFSERVICETO);
				objectMapper.MapColumn(ref this._numberoftimesbilled, rcmbilling.Columns.NUMBEROFTIMESBILLED);
				objectMapper.MapColumn(ref this._totalcharges, rcmbilling.Columns.TOTALCHARGES);
				objectMapper.MapColumn(ref this._expectedreimbamount, rcmbilling.Columns.EXPECTEDREIMBAMOUNT);
				objectMapper.MapColumn(ref this._originalfcnum, rcmbilling.Columns.ORIGINALFCNUM);
				objectMapper.MapColumn(ref this._billingstatus, rcmbilling.Columns.BILLINGSTATUS);
				objectMapper.MapColumn(ref this._rcminscoveragenum, rcmbilling.Columns.RCMINSCOVERAGENUM);
				objectMapper.MapColumn(ref this._rcminscompanynum, rcmbilling.Columns.RCMINSCOMPANYNUM);
				objectMapper.MapColumn(ref this._rcmunitnumber, rcmbilling.Columns.RCMUNITNUMBER);
				objectMapper.MapColumn(ref this._claimnpi, rcmbilling.Columns.CLAIMNPI);
				objectMapper.MapColumn(ref this._origin, rcmbilling.Columns.ORIGIN);
				objectMapper.MapColumn(ref this._rcmfinancialclass, rcmbilling.Columns.RCMFINANCIALCLASS);
				objectMapper.MapColumn(ref this._rcmhostsystemnum, rcmbilling.Columns.RCMHOSTSYSTEMNUM);
				objectMapper.MapColumn(ref this._nullamounts, rcmbilling.Columns.NULLAMOUNTS);
				objectMapper.MapColumn(ref this._cobrank, rcmbilling.Columns.COBRANK);
				objectMapper.MapColumn(ref this._originalbatchnum, rcmbilling.Columns.ORIGINALBATCHNUM);
				objectMapper.MapColumn(ref this._lastbatchnum, rcmbilling.Columns.LASTBATCHNUM);
				objectMapper.MapColumn(ref this._rcmbillingtypenum, rcmbilling.Columns.RCMBILLINGTYPENUM);
			});
		}

		/// <summary>
		/// This sets Maxnum if this object does not have a key available. Insert Methods should call this first 
		/// </summary>
		/// <param name="dataSourceName">the data source name. </param>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Only a zero key is replaced, so calling this twice, or on an object loaded with a
			// key, leaves the key unchanged. For example, a key of 57 stays 57, while a key of 0
			// is filled from KeyGenerator.GenerateLegacyKey using the given data source name and
			// LegacyKeys.RevenueCycleManagementBillingNum.
			if(this.rcmbillingnum == 0)	{
				// Assigns through the property rather than the field, so the new key also passes
				// through setFieldIfDifferent like any other change.
				rcmbillingnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementBillingNum);
			}
		}

		/// <summary>
		/// Returns false, so this type reports standard key generation; combined with IsIdentity
		/// false on the key column, the key comes from SetMaxnumKey rather than the database.
		/// </summary>
		public override bool UseNonStandardKeyGeneration {
			get { return false; }
		}
		/// <summary>
		/// The static initializer runs initTableDef once, when the type is initialised. The nested
		/// Columns class reads _tableDef in its own field initializers, and reading this outer
		/// static field makes sure rcmbilling's static initialisation, and so this initializer, has
		/// run first.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Builds every ColumnDefinition, then the indexes that reference them, then the
		/// TableDefinition that takes both arrays. Indexes must be built after the columns they
		/// hold, so this order cannot be swapped.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// Each column's Property string names the private backing field, not the public
			// property, so renaming a field without updating this string breaks the link between
			// them.
			ColumnDefinition rcmbillingnum=new ColumnDefinition("rcmbillingnum", DataType.Integer);
			rcmbillingnum.Property = "_rcmbillingnum";
			// The only primary-key column. IsIdentity is false because the value is assigned in
			// code by SetMaxnumKey, not by the database.
			rcmbillingnum.IsPrimary = true;
			rcmbillingnum.IsIdentity = false;
			// This is the only column given a nonzero MaxNumKey; every other column below sets 0.
			rcmbillingnum.MaxNumKey = 1045;
			
			// Char columns pass a third argument for length: 40 here, and 10, 10, 80 and 5 for the
			// other character columns.
			ColumnDefinition rcminvoicenumber=new ColumnDefinition("rcminvoicenumber", DataType.Char, 40);
			rcminvoicenumber.Property = "_rcminvoicenumber";
			rcminvoicenumber.IsPrimary = false;
			rcminvoicenumber.IsIdentity = false;
			rcminvoicenumber.MaxNumKey = 0;
			
			ColumnDefinition rcmincidentnum=new ColumnDefinition("rcmincidentnum", DataType.Integer);
			rcmincidentnum.Property = "_rcmincidentnum";
			rcmincidentnum.IsPrimary = false;
			rcmincidentnum.IsIdentity = false;
			rcmincidentnum.MaxNumKey = 0;
			
			ColumnDefinition finalbilldate=new ColumnDefinition("finalbilldate", DataType.DateTime);
			finalbilldate.Property = "_finalbilldate";
			finalbilldate.IsPrimary = false;
			finalbilldate.IsIdentity = false;
			finalbilldate.MaxNumKey = 0;
			
			ColumnDefinition originalbilldate=new ColumnDefinition("originalbilldate", DataType.DateTime);
			originalbilldate.Property = "_originalbilldate";
			originalbilldate.IsPrimary = false;
			originalbilldate.IsIdentity = false;
			originalbilldate.MaxNumKey = 0;
			
			ColumnDefinition dateofservicefrom=new ColumnDefinition("dateofservicefrom", DataType.DateTime);
			dateofservicefrom.Property = "_dateofservicefrom";
			dateofservicefrom.IsPrimary = false;
			dateofservicefrom.IsIdentity = false;
			dateofservicefrom.MaxNumKey = 0;
			
			ColumnDefinition dateofserviceto=new ColumnDefinition("dateofserviceto", DataType.DateTime);
			dateofserviceto.Property = "_dateofserviceto";
			dateofserviceto.IsPrimary = false;
			dateofserviceto.IsIdentity = false;
			dateofserviceto.MaxNumKey = 0;
			
			// Declared Integer although the backing field is long, matching the IntegerColumn
			// created for it in Columns.
			ColumnDefinition numberoftimesbilled=new ColumnDefinition("numberoftimesbilled", DataType.Integer);
			numberoftimesbilled.Property = "_numberoftimesbilled";
			numberoftimesbilled.IsPrimary = false;
			numberoftimesbilled.IsIdentity = false;
			numberoftimesbilled.MaxNumKey = 0;
			
			ColumnDefinition totalcharges=new ColumnDefinition("totalcharges", DataType.Currency);
			totalcharges.Property = "_totalcharges";
			totalcharges.IsPrimary = false;
			totalcharges.IsIdentity = false;
			totalcharges.MaxNumKey = 0;
			
			ColumnDefinition expectedreimbamount=new ColumnDefinition("expectedreimbamount", DataType.Currency);
			expectedreimbamount.Property = "_expectedreimbamount";
			expectedreimbamount.IsPrimary = false;
			expectedreimbamount.IsIdentity = false;
			expectedreimbamount.MaxNumKey = 0;
			
			ColumnDefinition originalfcnum=new ColumnDefinition("originalfcnum", DataType.Integer);
			originalfcnum.Property = "_originalfcnum";
			originalfcnum.IsPrimary = false;
			originalfcnum.IsIdentity = false;
			originalfcnum.MaxNumKey = 0;
			
			ColumnDefinition billingstatus=new ColumnDefinition("billingstatus", DataType.Char, 10);
			billingstatus.Property = "_billingstatus";
			billingstatus.IsPrimary = false;
			billingstatus.IsIdentity = false;
			billingstatus.MaxNumKey = 0;
			
			ColumnDefinition rcminscoveragenum=new ColumnDefinition("rcminscoveragenum", DataType.Integer);
			rcminscoveragenum.Property = "_rcminscoveragenum";
			rcminscoveragenum.IsPrimary = false;
			rcminscoveragenum.IsIdentity = false;
			rcminscoveragenum.MaxNumKey = 0;
			
			ColumnDefinition rcminscompanynum=new ColumnDefinition("rcminscompanynum", DataType.Integer);
			rcminscompanynum.Property = "_rcminscompanynum";
			rcminscompanynum.IsPrimary = false;
			rcminscompanynum.IsIdentity = false;
			rcminscompanynum.MaxNumKey = 0;
			
			ColumnDefinition rcmunitnumber=new ColumnDefinition("rcmunitnumber", DataType.Char, 10);
			rcmunitnumber.Property = "_rcmunitnumber";
			rcmunitnumber.IsPrimary = false;
			rcmunitnumber.IsIdentity = false;
			rcmunitnumber.MaxNumKey = 0;
			
			ColumnDefinition claimnpi=new ColumnDefinition("claimnpi", DataType.Char, 80);
			claimnpi.Property = "_claimnpi";
			claimnpi.IsPrimary = false;
			claimnpi.IsIdentity = false;
			claimnpi.MaxNumKey = 0;
			
			ColumnDefinition origin=new ColumnDefinition("origin", DataType.Integer);
			origin.Property = "_origin";
			origin.IsPrimary = false;
			origin.IsIdentity = false;
			origin.MaxNumKey = 0;
			
			ColumnDefinition rcmfinancialclass=new ColumnDefinition("rcmfinancialclass", DataType.Char, 5);
			rcmfinancialclass.Property = "_rcmfinancialclass";
			rcmfinancialclass.IsPrimary = false;
			rcmfinancialclass.IsIdentity = false;
			rcmfinancialclass.MaxNumKey = 0;
			
			ColumnDefinition rcmhostsystemnum=new ColumnDefinition("rcmhostsystemnum", DataType.Integer);
			rcmhostsystemnum.Property = "_rcmhostsystemnum";
			rcmhostsystemnum.IsPrimary = false;
			rcmhostsystemnum.IsIdentity = false;
			rcmhostsystemnum.MaxNumKey = 0;
			
			ColumnDefinition nullamounts=new ColumnDefinition("nullamounts", DataType.Integer);
			nullamounts.Property = "_nullamounts";
			nullamounts.IsPrimary = false;
			nullamounts.IsIdentity = false;
			nullamounts.MaxNumKey = 0;
			
			ColumnDefinition cobrank=new ColumnDefinition("cobrank", DataType.Integer);
			cobrank.Property = "_cobrank";
			cobrank.IsPrimary = false;
			cobrank.IsIdentity = false;
			cobrank.MaxNumKey = 0;
			
			ColumnDefinition originalbatchnum=new ColumnDefinition("originalbatchnum", DataType.Integer);
			originalbatchnum.Property = "_originalbatchnum";
			originalbatchnum.IsPrimary = false;
			originalbatchnum.IsIdentity = false;
			originalbatchnum.MaxNumKey = 0;
			
			ColumnDefinition lastbatchnum=new ColumnDefinition("lastbatchnum", DataType.Integer);
			lastbatchnum.Property = "_lastbatchnum";
			lastbatchnum.IsPrimary = false;
			lastbatchnum.IsIdentity = false;
			lastbatchnum.MaxNumKey = 0;
			
			ColumnDefinition rcmbillingtypenum=new ColumnDefinition("rcmbillingtypenum", DataType.Integer);
			rcmbillingtypenum.Property = "_rcmbillingtypenum";
			rcmbillingtypenum.IsPrimary = false;
			rcmbillingtypenum.IsIdentity = false;
			rcmbillingtypenum.MaxNumKey = 0;
			
			// The index on the primary key is the only one marked unique; the other five
			// single-column indexes set no IsUnique value here.
			IndexDefinition index0=new IndexDefinition("rcmbilling1", new ColumnDefinition[] { rcmbillingnum}, DbSpace.Index);
					index0.IsUnique = true;
			// Indexes the invoice number column so lookups by invoice do not depend on the primary
			// key.
			IndexDefinition index1=new IndexDefinition("rcmbilling2", new ColumnDefinition[] { rcminvoicenumber}, DbSpace.Index);
			IndexDefinition index2=new IndexDefinition("rcmbilling3", new ColumnDefinition[] { rcmincidentnum}, DbSpace.Index);
			IndexDefinition index3=new IndexDefinition("rcmbilling4", new ColumnDefinition[] { rcmhostsystemnum}, DbSpace.Index);
			IndexDefinition index4=new IndexDefinition("rcmbilling5", new ColumnDefinition[] { rcminscompanynum}, DbSpace.Index);
			IndexDefinition index5=new IndexDefinition("rcmbilling6", new ColumnDefinition[] { rcmbillingtypenum}, DbSpace.Index);
			
			// The column array follows the same order as the mapping delegate and Columns.All. The
			// last arguments give the index array, the DbSpace, the mapped type and a final string
			// passed as given.
			TableDefinition td = new TableDefinition("rcmbilling", new ColumnDefinition[]{

					rcmbillingnum,
					rcminvoicenumber,
					rcmincidentnum,
					finalbilldate,
					originalbilldate,
					dateofservicefrom,
					dateofserviceto,
					numberoftimesbilled,
					totalcharges,
					expectedreimbamount,
					originalfcnum,
					billingstatus,
					rcminscoveragenum,
					rcminscompanynum,
					rcmunitnumber,
					claimnpi,
					origin,
					rcmfinancialclass,
					rcmhostsystemnum,
					nullamounts,
					cobrank,
					originalbatchnum,
					lastbatchnum,
		rcmbillingtypenum
            
			}, new IndexDefinition[] { index0,index1,index2,index3,index4,index5 }	, DbSpace.Index, typeof(rcmbilling) ,"dranerel");
			// The returned object becomes _tableDef, which GetTableDefinition and every Columns
			// entry depend on.
			return td;
		}

		/// <summary>
		/// Creates an object with only the field initializer defaults: zero for numbers and the
		/// rcmbillingnum key, and the Common.Default values for strings and dates.
		/// </summary>
		public rcmbilling()
		{
		}
		
		#region "Column Name Constants"
		/// <summary>
		/// Class <c>Columns</c> Holds a collection of column name constants to use when querying database objects.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Each entry is created by column name against _tableDef, so the string must match a
			/// ColumnDefinition name in initTableDef. The column class type (Integer, Char,
			/// DateTime, Currency) matches the DataType declared there.
			/// </summary>
			public static readonly IntegerColumn RCMBILLINGNUM = DatabaseColumn.Create<IntegerColumn>("rcmbillingnum",_tableDef);
			public static readonly CharColumn RCMINVOICENUMBER = DatabaseColumn.Create<CharColumn>("rcminvoicenumber",_tableDef);
			public static readonly IntegerColumn RCMINCIDENTNUM = DatabaseColumn.Create<IntegerColumn>("rcmincidentnum",_tableDef);
			public static readonly DateTimeColumn FINALBILLDATE = DatabaseColumn.Create<DateTimeColumn>("finalbilldate",_tableDef);
			public static readonly DateTimeColumn ORIGINALBILLDATE = DatabaseColumn.Create<DateTimeColumn>("originalbilldate",_tableDef);
			public static readonly DateTimeColumn DATEOFSERVICEFROM = DatabaseColumn.Create<DateTimeColumn>("dateofservicefrom",_tableDef);
			public static readonly DateTimeColumn DATEOFSERVICETO = DatabaseColumn.Create<DateTimeColumn>("dateofserviceto",_tableDef);
			public static readonly IntegerColumn NUMBEROFTIMESBILLED = DatabaseColumn.Create<IntegerColumn>("numberoftimesbilled",_tableDef);
			/// <summary>
			/// A CurrencyColumn, matching the DataType.Currency declaration and the decimal backing
			/// field.
			/// </summary>
			public static readonly CurrencyColumn TOTALCHARGES = DatabaseColumn.Create<CurrencyColumn>("totalcharges",_tableDef);
			public static readonly CurrencyColumn EXPECTEDREIMBAMOUNT = DatabaseColumn.Create<CurrencyColumn>("expectedreimbamount",_tableDef);
			public static readonly IntegerColumn ORIGINALFCNUM = DatabaseColumn.Create<IntegerColumn>("originalfcnum",_tableDef);
			public static readonly CharColumn BILLINGSTATUS = DatabaseColumn.Create<CharColumn>("billingstatus",_tableDef);
			public static readonly IntegerColumn RCMINSCOVERAGENUM = DatabaseColumn.Create<IntegerColumn>("rcminscoveragenum",_tableDef);
			public static readonly IntegerColumn RCMINSCOMPANYNUM = DatabaseColumn.Create<IntegerColumn>("rcminscompanynum",_tableDef);
			public static readonly CharColumn RCMUNITNUMBER = DatabaseColumn.Create<CharColumn>("rcmunitnumber",_tableDef);
			public static readonly CharColumn CLAIMNPI = DatabaseColumn.Create<CharColumn>("claimnpi",_tableDef);
			public static readonly IntegerColumn ORIGIN = DatabaseColumn.Create<IntegerColumn>("origin",_tableDef);
			public static readonly CharColumn RCMFINANCIALCLASS = DatabaseColumn.Create<CharColumn>("rcmfinancialclass",_tableDef);
			public static readonly IntegerColumn RCMHOSTSYSTEMNUM = DatabaseColumn.Create<IntegerColumn>("rcmhostsystemnum",_tableDef);
			public static readonly IntegerColumn NULLAMOUNTS = DatabaseColumn.Create<IntegerColumn>("nullamounts",_tableDef);
			public static readonly IntegerColumn COBRANK = DatabaseColumn.Create<IntegerColumn>("cobrank",_tableDef);
			public static readonly IntegerColumn ORIGINALBATCHNUM = DatabaseColumn.Create<IntegerColumn>("originalbatchnum",_tableDef);
			public static readonly IntegerColumn LASTBATCHNUM = DatabaseColumn.Create<IntegerColumn>("lastbatchnum",_tableDef);
			public static readonly IntegerColumn RCMBILLINGTYPENUM = DatabaseColumn.Create<IntegerColumn>("rcmbillingtypenum",_tableDef);
			/// <summary>
			/// Combines all 24 column objects in definition order. It can only be built after the
			/// individual fields above, because static initializers run in textual order and a
			/// later field here would still be null.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {	RCMBILLINGNUM,
				RCMINVOICENUMBER,
				RCMINCIDENTNUM,
				FINALBILLDATE,
				ORIGINALBILLDATE,
				DATEOFSERVICEFROM,
				DATEOFSERVICETO,
				NUMBEROFTIMESBILLED,
				TOTALCHARGES,
				EXPECTEDREIMBAMOUNT,
				ORIGINALFCNUM,
				BILLINGSTATUS,
				RCMINSCOVERAGENUM,
				RCMINSCOMPANYNUM,
				RCMUNITNUMBER,
				CLAIMNPI,
				ORIGIN,
				RCMFINANCIALCLASS,
				RCMHOSTSYSTEMNUM,
				NULLAMOUNTS,
				COBRANK,
				ORIGINALBATCHNUM,
				LASTBATCHNUM,
				RCMBILLINGTYPENUM });
		}
		/// <summary>
		/// Class <c>ColumnNames</c> Holds a collection of column name constant strings to use when querying database objects.
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// Plain string constants that the property setters pass to setFieldIfDifferent. Each
			/// must equal the corresponding name used in initTableDef and in Columns.
			/// </summary>
			public const string RCMBILLINGNUM = "rcmbillingnum";
			public const string RCMINVOICENUMBER = "rcminvoicenumber";
			public const string RCMINCIDENTNUM = "rcmincidentnum";
			public const string FINALBILLDATE = "finalbilldate";
			public const string ORIGINALBILLDATE = "originalbilldate";
			public const string DATEOFSERVICEFROM = "dateofservicefrom";
			public const string DATEOFSERVICETO = "dateofserviceto";
			public const string NUMBEROFTIMESBILLED = "numberoftimesbilled";
			public const string TOTALCHARGES = "totalcharges";
			public const string EXPECTEDREIMBAMOUNT = "expectedreimbamount";
			public const string ORIGINALFCNUM = "originalfcnum";
			public const string BILLINGSTATUS = "billingstatus";
			public const string RCMINSCOVERAGENUM = "rcminscoveragenum";
			public const string RCMINSCOMPANYNUM = "rcminscompanynum";
			public const string RCMUNITNUMBER = "rcmunitnumber";
			public const string CLAIMNPI = "claimnpi";
			public const string ORIGIN = "origin";
			public const string RCMFINANCIALCLASS = "rcmfinancialclass";
			public const string RCMHOSTSYSTEMNUM = "rcmhostsystemnum";
			public const string NULLAMOUNTS = "nullamounts";
			public const string COBRANK = "cobrank";
			public const string ORIGINALBATCHNUM = "originalbatchnum";
			public const string LASTBATCHNUM = "lastbatchnum";
			/// <summary>
			/// Last constant, matching the last column in the table definition and the last entry
			/// of Columns.All.
			/// </summary>
			public const string RCMBILLINGTYPENUM = "rcmbillingtypenum";
		}
		#endregion
	}
    
}
