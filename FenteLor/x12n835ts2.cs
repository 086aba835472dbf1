using System;
using Meldanix.ADCU;
using Meldanix.Data;
using FenteLor;


namespace FenteLor
{
	/// <summary>Table that holds EDI Standard Version 6010 835 or 835p Healthcare Claim Payment/Advice fields which...</summary>
	[System.Serializable]
	public sealed class x12n835ts2 : Meldanix.Data.DataObject
	{
		/// <summary>
		/// Built once, when the type is first used, by initTableDef. Every Columns entry reads this
		/// field, so it must be set before the nested Columns class builds its columns. Touching
		/// Columns triggers this type's static setup first, so that holds.
		/// </summary>
		[NonSerialized]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

		/// <summary/>
		public static class Columns
		{
			/// <summary> Unique id assigned based on the number of 837p batches to identify the batch being processed.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn BATCHNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("batchnum", _tableDef);
			/// <summary> Identifies the ST Transaction Set Header segment associated with this LX segment utilized to prov...</summary>
			public static readonly Meldanix.Data.IntegerColumn ST835NUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("st835num", _tableDef);
			/// <summary> Unique id assigned to the current 835 LX transaction within the dranerel.x12n835ts2 table utilized to...</summary>
			public static readonly Meldanix.Data.IntegerColumn LX835NUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("lx835num", _tableDef);
			/// <summary> Contains the unique segment identifier name to identify a particular loop allowing the mapping p...</summary>
			public static readonly Meldanix.Data.CharColumn LOOPID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("loopid", _tableDef);
			/// <summary> Identifies the relative sequence of the current segment in the EDI X12 document.</summary>
			public static readonly Meldanix.Data.IntegerColumn SEGPOSITION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("segposition", _tableDef);
			/// <summary> Identifies the relative sequence of the current transaction set in the EDI X12 document file.</summary>
			public static readonly Meldanix.Data.IntegerColumn SETPOSITION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("setposition", _tableDef);
			/// <summary> Total Claim Charge Amount.</summary>
			public static readonly Meldanix.Data.CurrencyColumn TS201AMOUNT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CurrencyColumn>("ts201amount", _tableDef);
			/// <summary> Total Claim Non-covered Amount.</summary>
			public static readonly Meldanix.Data.CurrencyColumn TS202AMOUNT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CurrencyColumn>("ts202amount", _tableDef);
			/// <summary> Total Contractual Adjustment Amount.</summary>
			public static readonly Meldanix.Data.CurrencyColumn TS203AMOUNT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CurrencyColumn>("ts203amount", _tableDef);
			/// <summary> Total Medicare Adjustment Amount.</summary>
			public static readonly Meldanix.Data.CurrencyColumn TS204AMOUNT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CurrencyColumn>("ts204amount", _tableDef);
			/// <summary> Total Medicaid Adjustment Amount.</summary>
			public static readonly Meldanix.Data.CurrencyColumn TS205AMOUNT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CurrencyColumn>("ts205amount", _tableDef);
			/// <summary> Total Net Covered Amount.</summary>
			public static readonly Meldanix.Data.CurrencyColumn TS206AMOUNT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CurrencyColumn>("ts206amount", _tableDef);
			/// <summary> Total Service Unit Count.</summary>
			public static readonly Meldanix.Data.IntegerColumn TS207QUANTITY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ts207quantity", _tableDef);
			/// <summary> Total Denied Amount.</summary>
			public static readonly Meldanix.Data.CurrencyColumn TS208AMOUNT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CurrencyColumn>("ts208amount", _tableDef);
			/// <summary> Health Care Invoice Total Amount.</summary>
			public static readonly Meldanix.Data.CurrencyColumn TS209AMOUNT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CurrencyColumn>("ts209amount", _tableDef);
			/// <summary> Number Of Reversal Remittance Status.</summary>
			public static readonly Meldanix.Data.IntegerColumn TS210QUANTITY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ts210quantity", _tableDef);
			/// <summary> Number Of Complete Remittance Status.</summary>
			public static readonly Meldanix.Data.IntegerColumn TS211QUANTITY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ts211quantity", _tableDef);
			/// <summary> Number Of Unprocessable Information Remittance Status.</summary>
			public static readonly Meldanix.Data.IntegerColumn TS212QUANTITY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ts212quantity", _tableDef);
			/// <summary> Number Of NonPayable Professional Claim Remittance Status.</summary>
			public static readonly Meldanix.Data.IntegerColumn TS213QUANTITY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ts213quantity", _tableDef);
			/// <summary> Number Of Auto Adjusted Remittance Status.</summary>
			public static readonly Meldanix.Data.IntegerColumn TS214QUANTITY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ts214quantity", _tableDef);
			/// <summary> Line Item Total Denied Amount.</summary>
			public static readonly Meldanix.Data.CurrencyColumn TS215AMOUNT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CurrencyColumn>("ts215amount", _tableDef);
			/// <summary> Number Of Return To Provider Remittance Status.</summary>
			public static readonly Meldanix.Data.IntegerColumn TS216QUANTITY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ts216quantity", _tableDef);
			/// <summary> Total Primary Payer Paid Amount.</summary>
			public static readonly Meldanix.Data.CurrencyColumn TS217AMOUNT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CurrencyColumn>("ts217amount", _tableDef);
			/// <summary> Total Secondary Payer Paid Amount.</summary>
			public static readonly Meldanix.Data.CurrencyColumn TS218AMOUNT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CurrencyColumn>("ts218amount", _tableDef);
			/// <summary> Total Tertiary Payer Paid Amount.</summary>
			public static readonly Meldanix.Data.CurrencyColumn TS219AMOUNT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CurrencyColumn>("ts219amount", _tableDef);

			/// <summary> Columns constant that is used with the {@link Meldanix.Data.DataObjects.Query} findObject methods
			/// to indicate that all columns should be searched/returned. </summary>
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[]{ BATCHNUM, ST835NUM, LX835NUM, LOOPID, SEGPOSITION, SETPOSITION, TS201AMOUNT, TS202AMOUNT, TS203AMOUNT, TS204AMOUNT, TS205AMOUNT, TS206AMOUNT, TS207QUANTITY, TS208AMOUNT, TS209AMOUNT, TS210QUANTITY, TS211QUANTITY, TS212QUANTITY, TS213QUANTITY, TS214QUANTITY, TS215AMOUNT, TS216QUANTITY, TS217AMOUNT, TS218AMOUNT, TS219AMOUNT});
		}
		
		/// <summary/>
		public static class ColumnNames
		{
			/// <summary> Unique id assigned based on the number of 837p batches to identify the batch being processed.
			/// </summary>
			public const string BATCHNUM = "batchnum";
			/// <summary> Identifies the ST Transaction Set Header segment associated with this LX segment utilized to prov...</summary>
			public const string ST835NUM = "st835num";
			/// <summary> Unique id assigned to the current 835 LX transaction within the dranerel.x12n835ts2 table utilized to...</summary>
			public const string LX835NUM = "lx835num";
			/// <summary> Contains the unique segment identifier name to identify a particular loop allowing the mapping p...</summary>
			public const string LOOPID = "loopid";
			/// <summary> Identifies the relative sequence of the current segment in the EDI X12 document.</summary>
			public const string SEGPOSITION = "segposition";
			/// <summary> Identifies the relative sequence of the current transaction set in the EDI X12 document file.</summary>
			public const string SETPOSITION = "setposition";
			/// <summary> Total Claim Charge Amount.</summary>
			public const string TS201AMOUNT = "ts201amount";
			/// <summary> Total Claim Non-covered Amount.</summary>
			public const string TS202AMOUNT = "ts202amount";
			/// <summary> Total Contractual Adjustment Amount.</summary>
			public const string TS203AMOUNT = "ts203amount";
			/// <summary> Total Medicare Adjustment Amount.</summary>
			public const string TS204AMOUNT = "ts204amount";
			/// <summary> Total Medicaid Adjustment Amount.</summary>
			public const string TS205AMOUNT = "ts205amount";
			/// <summary> Total Net Covered Amount.</summary>
			public const string TS206AMOUNT = "ts206amount";
			/// <summary> Total Service Unit Count.</summary>
			public const string TS207QUANTITY = "ts207quantity";
			/// <summary> Total Denied Amount.</summary>
			public const string TS208AMOUNT = "ts208amount";
			/// <summary> Health Care Invoice Total Amount.</summary>
			public const string TS209AMOUNT = "ts209amount";
			/// <summary> Number Of Reversal Remittance Status.</summary>
			public const string TS210QUANTITY = "ts210quantity";
			/// <summary> Number Of Complete Remittance Status.</summary>
			public const string TS211QUANTITY = "ts211quantity";
			/// <summary> Number Of Unprocessable Information Remittance Status.</summary>
			public const string TS212QUANTITY = "ts212quantity";
			/// <summary> Number Of NonPayable Professional Claim Remittance Status.</summary>
			public const string TS213QUANTITY = "ts213quantity";
			/// <summary> Number Of Auto Adjusted Remittance Status.</summary>
			public const string TS214QUANTITY = "ts214quantity";
			/// <summary> Line Item Total Denied Amount.</summary>
			public const string TS215AMOUNT = "ts215amount";
			/// <summary> Number Of Return To Provider Remittance Status.</summary>
			public const string TS216QUANTITY = "ts216quantity";
			/// <summary> Total Primary Payer Paid Amount.</summary>
			public const string TS217AMOUNT = "ts217amount";
			/// <summary> Total Secondary Payer Paid Amount.</summary>
			public const string TS218AMOUNT = "ts218amount";
			/// <summary> Total Tertiary Payer Paid Amount.</summary>
			public const string TS219AMOUNT = "ts219amount";
		}

		
		
		
		/// <summary> Create new instance of x12n835ts2 object based on Schema {@link FenteLor.Default_} table
		/// x12n835ts2.<BR/>
		/// Table that holds EDI Standard Version 6010 835 or 835p Healthcare Claim Payment/Advice fields which
		/// provide transactions for healthcare claim and payment information that identifies transaction sets for use
		/// by healthcare insurance payers and healthcare providers. This table serves to contain
		/// summary monetary amounts in the TS2 segment, LX transaction loop identifier, the 837p ST,LX and TS2
		/// anchor segment counters,and parent to x12n835ts3 and x12n835sv1 tables.
		/// </summary>
		public x12n835ts2()
			: base()
		{
		}


		private long _batchnum;
		private long _st835num;
		private long _lx835num;
		/// <summary>
		/// Starts at the shared default string rather than null, so a new unsaved record never
		/// holds a null loop id.
		/// </summary>
		private string _loopid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _segposition;
		private long _setposition;
		private decimal _ts201amount;
		private decimal _ts202amount;
		private decimal _ts203amount;
		private decimal _ts204amount;
		private decimal _ts205amount;
		private decimal _ts206amount;
		private long _ts207quantity;
		private decimal _ts208amount;
		private decimal _ts209amount;
		private long _ts210quantity;
		private long _ts211quantity;
		private long _ts212quantity;
		private long _ts213quantity;
		private long _ts214quantity;
		private decimal _ts215amount;
		private long _ts216quantity;
		private decimal _ts217amount;
		private decimal _ts218amount;
		private decimal _ts219amount;
		/// <summary>
		/// Filled on first read of TableName, not at type load.
		/// </summary>
		private static string _tableName;


		
		
		
		/// <summary>
		/// Returns the one shared static definition, so every instance sees the same column and
		/// index layout. Changes made to it at run time would affect every record of this type.
		/// </summary>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
            return _tableDef;
		}

		
		
		

		/// <summary> Unique id assigned based on the number of 837p batches to identify the batch being processed.
		/// </summary>
		public long batchnum
		{
			get
			{
				return _batchnum;
			}
			
			set
			{
				// The string passed here must match the column name used in Columns and
				// ColumnNames. Each setter below follows the same rule for its own column.
				setFieldIfDifferent<long>(ref this._batchnum, value, "batchnum");
			}
		}

		/// <summary> Identifies the ST Transaction Set Header segment associated with this LX segment utilized to prov...</summary>
		public long st835num
		{
			get
			{
				return _st835num;
			}
			
			set
			{
				setFieldIfDifferent<long>(ref this._st835num, value, "st835num");
			}
		}

		/// <summary> Unique id assigned to the current 835 LX transaction within the dranerel.x12n835ts2 table utilized to...</summary>
		public long lx835num
		{
			get
			{
				return _lx835num;
			}
			
			set
			{
				setFieldIfDifferent<long>(ref this._lx835num, value, "lx835num");
			}
		}

		/// <summary> Contains the unique segment identifier name to identify a particular loop allowing the mapping p...</summary>
		public string loopid
		{
			get
			{
				return _loopid;
			}
			
			set
			{
				// Accepts any string, including null or one longer than the five characters the
				// loopid column is defined with. No length check is made here.
				setFieldIfDifferent<string>(ref this._loopid, value, "loopid");
			}
		}

		/// <summary> Identifies the relative sequence of the current segment in the EDI X12 document.</summary>
		public long segposition
		{
			get
			{
				return _segposition;
			}
			
			set
			{
				setFieldIfDifferent<long>(ref this._segposition, value, "segposition");
			}
		}

		/// <summary> Identifies the relative sequence of the current transaction set in the EDI X12 document file.</summary>
		public long setposition
		{
			get
			{
				return _setposition;
			}
			
			set
			{
				setFieldIfDifferent<long>(ref this._setposition, value, "setposition");
			}
		}

		/// <summary> Total Claim Charge Amount.</summary>
		public decimal ts201amount
		{
			get
			{
				return _ts201amount;
			}
			
			set
			{
				setFieldIfDifferent<decimal>(ref this._ts201amount, value, "ts201amount");
			}
		}

		/// <summary> Total Claim Non-covered Amount.</summary>
		public decimal ts202amount
		{
			get
			{
				return _ts202amount;
			}
			
			set
			{
				setFieldIfDifferent<decimal>(ref this._ts202amount, value, "ts202amount");
			}
		}

		/// <summary> Total Contractual Adjustment Amount.</summary>
		public decimal ts203amount
		{
			get
			{
				return _ts203amount;
			}
			
			set
			{
				setFieldIfDifferent<decimal>(ref this._ts203amount, value, "ts203amount");
			}
		}

		/// <summary> Total Medicare Adjustment Amount.</summary>
		public decimal ts204amount
		{
			get
			{
				return _ts204amount;
			}
			
			set
			{
				setFieldIfDifferent<decimal>(ref this._ts204amount, value, "ts204amount");
			}
		}

		/// <summary> Total Medicaid Adjustment Amount.</summary>
		public decimal ts205amount
		{
			get
			{
				return _ts205amount;
			}
			
			set
			{
				setFieldIfDifferent<decimal>(ref this._ts205amount, value, "ts205amount");
			}
		}

		/// <summary> Total Net Covered Amount.</summary>
		public decimal ts206amount
		{
			get
			{
				return _ts206amount;
			}
			
			set
			{
				setFieldIfDifferent<decimal>(ref this._ts206amount, value, "ts206amount");
			}
		}

		/// <summary> Total Service Unit Count.</summary>
		public long ts207quantity
		{
			get
			{
				return _ts207quantity;
			}
			
			set
			{
				setFieldIfDifferent<long>(ref this._ts207quantity, value, "ts207quantity");
			}
		}

		/// <summary> Total Denied Amount.</summary>
		public decimal ts208amount
		{
			get
			{
				return _ts208amount;
			}
			
			set
			{
				setFieldIfDifferent<decimal>(ref this._ts208amount, value, "ts208amount");
			}
		}

		/// <summary> Health Care Invoice Total Amount.</summary>
		public decimal ts209amount
		{
			get
			{
				return _ts209amount;
			}
			
			set
			{
				setFieldIfDifferent<decimal>(ref this._ts209amount, value, "ts209amount");
			}
		}

		/// <summary> Number Of Reversal Remittance Status.</summary>
		public long ts210quantity
		{
			get
			{
				return _ts210quantity;
			}
			
			set
			{
				setFieldIfDifferent<long>(ref this._ts210quantity, value, "ts210quantity");
			}
		}

		/// <summary> Number Of Complete Remittance Status.</summary>
		public long ts211quantity
		{
			get
			{
				return _ts211quantity;
			}
			
			set
			{
				setFieldIfDifferent<long>(ref this._ts211quantity, value, "ts211quantity");
			}
		}

		/// <summary> Number Of Unprocessable Information Remittance Status.</summary>
		public long ts212quantity
		{
			get
			{
				return _ts212quantity;
			}
			
			set
			{
				setFieldIfDifferent<long>(ref this._ts212quantity, value, "ts212quantity");
			}
		}

		/// <summary> Number Of NonPayable Professional Claim Remittance Status.</summary>
		public long ts213quantity
		{
			get
			{
				return _ts213quantity;
			}
			
			set
			{
				setFieldIfDifferent<long>(ref this._ts213quantity, value, "ts213quantity");
			}
		}

		/// <summary> Number Of Auto Adjusted Remittance Status.</summary>
		public long ts214quantity
		{
			get
			{
				return _ts214quantity;
			}
			
			set
			{
				setFieldIfDifferent<long>(ref this._ts214quantity, value, "ts214quantity");
			}
		}

		/// <summary> Line Item Total Denied Amount.</summary>
		public decimal ts215amount
		{
			get
			{
				return _ts215amount;
			}
			
			set
			{
				setFieldIfDifferent<decimal>(ref this._ts215amount, value, "ts215amount");
			}
		}

		/// <summary> Number Of Return To Provider Remittance Status.</summary>
		public long ts216quantity
		{
			get
			{
				return _ts216quantity;
			}
			
			set
			{
				setFieldIfDifferent<long>(ref this._ts216quantity, value, "ts216quantity");
			}
		}

		/// <summary> Total Primary Payer Paid Amount.</summary>
		public decimal ts217amount
		{
			get
			{
				return _ts217amount;
			}
			
			set
			{
				setFieldIfDifferent<decimal>(ref this._ts217amount, value, "ts217amount");
			}
		}

		/// <summary> Total Secondary Payer Paid Amount.</summary>
		public decimal ts218amount
		{
			get
			{
				return _ts218amount;
			}
			
			set
			{
				setFieldIfDifferent<decimal>(ref this._ts218amount, value, "ts218amount");
			}
		}

		/// <summary> Total Tertiary Payer Paid Amount.</summary>
		public decimal ts219amount
		{
			get
			{
				return _ts219amount;
			}
			
			set
			{
				setFieldIfDifferent<decimal>(ref this._ts219amount, value, "ts219amount");
			}
		}

		/// <summary>
		/// The name comes from the class name, which currently matches the "x12n835ts2" passed to
		/// TableDefinition. Renaming the class would make the two differ.
		/// </summary>
		public static string TableName
		{
			get
			{
				// Two threads can both see null and both assign, but both assign the same name, so
				// the result is the same either way.
				if (_tableName == null)
				{
					_tableName = typeof(x12n835ts2).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// Binds each backing field by reference to its column, so reading and writing a row fills
		/// and reads these fields directly. The setters are not called during this step.
		/// </summary>
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			// The mapping lists the 25 columns in the same order as Columns.All and the
			// initTableDef array. Adding a column means adding it in all three places, plus a
			// field and a property.
			builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper) =>{
					objectMapper.MapColumn(ref _batchnum, x12n835ts2.Columns.BATCHNUM);
					objectMapper.MapColumn(ref _st835num, x12n835ts2.Columns.ST835NUM);
					objectMapper.MapColumn(ref _lx835num, x12n835ts2.Columns.LX835NUM);
					// loopid is the only text column. All other mapped fields are long, for
					// integer columns, or decimal, for currency columns.
					objectMapper.MapColumn(ref _loopid, x12n835ts2.Columns.LOOPID);
					objectMapper.MapColumn(ref _segposition, x12n835ts2.Columns.SEGPOSITION);
					objectMapper.MapColumn(ref _setposition, x12n835ts2.Columns.SETPOSITION);
					objectMapper.MapColumn(ref _ts201amount, x12n835ts2.Columns.TS201AMOUNT);
					objectMapper.MapColumn(ref _ts202amount, x12n835ts2.Columns.TS202AMOUNT);
					objectMapper.MapColumn(ref _ts203amount, x12n835ts2.Columns.TS203AMOUNT);
					objectMapper.MapColumn(ref _ts204amount, x12n835ts2.Columns.TS204AMOUNT);
					objectMapper.MapColumn(ref _ts205amount, x12n835ts2.Columns.TS205AMOUNT);
					objectMapper.MapColumn(ref _ts206amount, x12n835ts2.Columns.TS206AMOUNT);
					objectMapper.MapColumn(ref _ts207quantity, x12n835ts2.Columns.TS207QUANTITY);
					objectMapper.MapColumn(ref _ts208amount, x12n835ts2.Columns.TS208AMOUNT);
					objectMapper.MapColumn(ref _ts209amount, x12n835ts2.Columns.TS209AMOUNT);
					objectMapper.MapColumn(ref _ts210quantity, x12n835ts2.Columns.TS210QUANTITY);
					objectMapper.MapColumn(ref _ts211quantity, x12n835ts2.Columns.TS211QUANTITY);
					objectMapper.MapColumn(ref _ts212quantity, x12n835ts2.Columns.TS212QUANTITY);
					objectMapper.MapColumn(ref _ts213quantity, x12n835ts2.Columns.TS213QUANTITY);
					objectMapper.MapColumn(ref _ts214quantity, x12n835ts2.Columns.TS214QUANTITY);
					objectMapper.MapColumn(ref _ts215amount, x12n835ts2.Columns.TS215AMOUNT);
					objectMapper.MapColumn(ref _ts216quantity, x12n835ts2.Columns.TS216QUANTITY);
					objectMapper.MapColumn(ref _ts217amount, x12n835ts2.Columns.TS217AMOUNT);
					objectMapper.MapColumn(ref _ts218amount, x12n835ts2.Columns.TS218AMOUNT);
					objectMapper.MapColumn(ref _ts219amount, x12n835ts2.Columns.TS219AMOUNT);
				});
		}




		/// <summary>
		/// Left empty because no column has a MaxNumKey, so there is no key counter to advance.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
		/// <summary>
		/// false keeps key handling on the standard path. This table defines no primary or identity
		/// column for that path to fill.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Builds the schema description for this record type: 25 columns, three single-column
		/// indexes, the data space, and the "dranerel" owner. Called only from the static field
		/// initializer.
		/// </summary>
		internal static Meldanix.Data.TableDefinition initTableDef()
		{
			// Integer columns are backed by long fields, so values in the full 64-bit range can be
			// held in memory.
			Meldanix.Data.ColumnDefinition batchnum = new Meldanix.Data.ColumnDefinition("batchnum", Meldanix.Data.DataType.Integer);
			// Property names the private backing field as a string. Renaming a field without
			// updating this string breaks the link between the field and its column, and the
			// compiler will not catch it.
			batchnum.Property = "_batchnum";
			// No column in this table is primary or identity, so rows have no single key. They are
			// reached through the batchnum, st835num and lx835num indexes.
			batchnum.IsPrimary = false;
			batchnum.IsIdentity = false;
			// 0 means no key counter is tied to this column. This matches SetMaxnumKey doing
			// nothing.
			batchnum.MaxNumKey = 0;


			// st835num links this row to its ST transaction set header. It gets its own index,
			// x12n835ts21, for lookups by header.
			Meldanix.Data.ColumnDefinition st835num = new Meldanix.Data.ColumnDefinition("st835num", Meldanix.Data.DataType.Integer);
			st835num.Property = "_st835num";
			st835num.IsPrimary = false;
			st835num.IsIdentity = false;
			st835num.MaxNumKey = 0;


			// lx835num identifies the LX loop. It is indexed separately as x12n835ts22.
			Meldanix.Data.ColumnDefinition lx835num = new Meldanix.Data.ColumnDefinition("lx835num", Meldanix.Data.DataType.Integer);
			lx835num.Property = "_lx835num";
			lx835num.IsPrimary = false;
			lx835num.IsIdentity = false;
			lx835num.MaxNumKey = 0;


			// Character column limited to 5 characters. This is the only column given an explicit
			// length.
			Meldanix.Data.ColumnDefinition loopid = new Meldanix.Data.ColumnDefinition("loopid", Meldanix.Data.DataType.Character, 5);
			loopid.Property = "_loopid";
			loopid.IsPrimary = false;
			loopid.IsIdentity = false;
			loopid.MaxNumKey = 0;


			// segposition and setposition record where the segment and the transaction set sit in
			// the source document. Neither is indexed.
			Meldanix.Data.ColumnDefinition segposition = new Meldanix.Data.ColumnDefinition("segposition", Meldanix.Data.DataType.Integer);
			segposition.Property = "_segposition";
			segposition.IsPrimary = false;
			segposition.IsIdentity = false;
			segposition.MaxNumKey = 0;


			Meldanix.Data.ColumnDefinition setposition = new Meldanix.Data.ColumnDefinition("setposition", Meldanix.Data.DataType.Integer);
			setposition.Property = "_setposition";
			setposition.IsPrimary = false;
			setposition.IsIdentity = false;
			setposition.MaxNumKey = 0;


			// Currency columns are backed by decimal fields, so amounts such as 1234.56 are held
			// without binary rounding.
			Meldanix.Data.ColumnDefinition ts201amount = new Meldanix.Data.ColumnDefinition("ts201amount", Meldanix.Data.DataType.Currency);
			ts201amount.Property = "_ts201amount";
			ts201amount.IsPrimary = false;
			ts201amount.IsIdentity = false;
			ts201amount.MaxNumKey = 0;


			Meldanix.Data.ColumnDefinition ts202amount = new Meldanix.Data.ColumnDefinition("ts202amount", Meldanix.Data.DataType.Currency);
			ts202amount.Property = "_ts202amount";
			ts202amount.IsPrimary = false;
			ts202amount.IsIdentity = false;
			ts202amount.MaxNumKey = 0;


			Meldanix.Data.ColumnDefinition ts203amount = new Meldanix.Data.ColumnDefinition("ts203amount", Meldanix.Data.DataType.Currency);
			ts203amount.Property = "_ts203amount";
			ts203amount.IsPrimary = false;
			ts203amount.IsIdentity = false;
			ts203amount.MaxNumKey = 0;


			Meldanix.Data.ColumnDefinition ts204amount = new Meldanix.Data.ColumnDefinition("ts204amount", Meldanix.Data.DataType.Currency);
			ts204amount.Property = "_ts204amount";
			ts204amount.IsPrimary = false;
			ts204amount.IsIdentity = false;
			ts204amount.MaxNumKey = 0;


			Meldanix.Data.ColumnDefinition ts205amount = new Meldanix.Data.ColumnDefinition("ts205amount", Meldanix.Data.DataType.Currency);
			ts205amount.Property = "_ts205amount";
			ts205amount.IsPrimary = false;
			ts205amount.IsIdentity = false;
			ts205amount.MaxNumKey = 0;


			Meldanix.Data.ColumnDefinition ts206amount = new Meldanix.Data.ColumnDefinition("ts206amount", Meldanix.Data.DataType.Currency);
			ts206amount.Property = "_ts206amount";
			ts206amount.IsPrimary = false;
			ts206amount.IsIdentity = false;
			ts206amount.MaxNumKey = 0;


			// A count, not an amount, so it uses Integer rather than Currency. The same holds for
			// ts210 to ts214 and ts216.
			Meldanix.Data.ColumnDefinition ts207quantity = new Meldanix.Data.ColumnDefinition("ts207quantity", Meldanix.Data.DataType.Integer);
			ts207quantity.Property = "_ts207quantity";
			ts207quantity.IsPrimary = false;
			ts207quantity.IsIdentity = false;
			ts207quantity.MaxNumKey = 0;


			Meldanix.Data.ColumnDefinition ts208amount = new Meldanix.Data.ColumnDefinition("ts208amount", Meldanix.Data.DataType.Currency);
			ts208amount.Property = "_ts208amount";
			ts208amount.IsPrimary = false;
			ts208amount.IsIdentity = false;
			ts208amount.MaxNumKey = 0;


			Meldanix.Data.ColumnDefinition ts209amount = new Meldanix.Data.ColumnDefinition("ts209amount", Meldanix.Data.DataType.Currency);
			ts209amount.Property = "_ts209amount";
			ts209amount.IsPrimary = false;
			ts209amount.IsIdentity = false;
			ts209amount.MaxNumKey = 0;


			Meldanix.Data.ColumnDefinition ts210quantity = new Meldanix.Data.ColumnDefinition("ts210quantity", Meldanix.Data.DataType.Integer);
			ts210quantity.Property = "_ts210quantity";
			ts210quantity.IsPrimary = false;
			ts210quantity.IsIdentity = false;
			ts210quantity.MaxNumKey = 0;


			Meldanix.Data.ColumnDefinition ts211quantity = new Meldanix.Data.ColumnDefinition("ts211quantity", Meldanix.Data.DataType.Integer);
			ts211quantity.Property = "_ts211quantity";
			ts211quantity.IsPrimary = false;
			ts211quantity.IsIdentity = false;
			ts211quantity.MaxNumKey = 0;


			Meldanix.Data.ColumnDefinition ts212quantity = new Meldanix.Data.ColumnDefinition("ts212quantity", Meldanix.Data.DataType.Integer);
			ts212quantity.Property = "_ts212quantity";
			ts212quantity.IsPrimary = false;
			ts212quantity.IsIdentity = false;
			ts212quantity.MaxNumKey = 0;


			Meldanix.Data.ColumnDefinition ts213quantity = new Meldanix.Data.ColumnDefinition("ts213quantity", Meldanix.Data.DataType.Integer);
			ts213quantity.Property = "_ts213quantity";
			ts213quantity.IsPrimary = false;
			ts213quantity.IsIdentity = false;
			ts213quantity.MaxNumKey = 0;


			Meldanix.Data.ColumnDefinition ts214quantity = new Meldanix.Data.ColumnDefinition("ts214quantity", Meldanix.Data.DataType.Integer);
			ts214quantity.Property = "_ts214quantity";
			ts214quantity.IsPrimary = false;
			ts214quantity.IsIdentity = false;
			ts214quantity.MaxNumKey = 0;


			// A line-item total that sits between two count columns. Keep it Currency even though
			// its neighbours are counts.
			Meldanix.Data.ColumnDefinition ts215amount = new Meldanix.Data.ColumnDefinition("ts215amount", Meldanix.Data.DataType.Currency);
			ts215amount.Property = "_ts215amount";
			ts215amount.IsPrimary = false;
			ts215amount.IsIdentity = false;
			ts215amount.MaxNumKey = 0;


			Meldanix.Data.ColumnDefinition ts216quantity = new Meldanix.Data.ColumnDefinition("ts216quantity", Meldanix.Data.DataType.Integer);
			ts216quantity.Property = "_ts216quantity";
			ts216quantity.IsPrimary = false;
			ts216quantity.IsIdentity = false;
			ts216quantity.MaxNumKey = 0;


			Meldanix.Data.ColumnDefinition ts217amount = new Meldanix.Data.ColumnDefinition("ts217amount", Meldanix.Data.DataType.Currency);
			ts217amount.Property = "_ts217amount";
			ts217amount.IsPrimary = false;
			ts217amount.IsIdentity = false;
			ts217amount.MaxNumKey = 0;


			Meldanix.Data.ColumnDefinition ts218amount = new Meldanix.Data.ColumnDefinition("ts218amount", Meldanix.Data.DataType.Currency);
			ts218amount.Property = "_ts218amount";
			ts218amount.IsPrimary = false;
			ts218amount.IsIdentity = false;
			ts218amount.MaxNumKey = 0;


			Meldanix.Data.ColumnDefinition ts219amount = new Meldanix.Data.ColumnDefinition("ts219amount", Meldanix.Data.DataType.Currency);
			ts219amount.Property = "_ts219amount";
			ts219amount.IsPrimary = false;
			ts219amount.IsIdentity = false;
			ts219amount.MaxNumKey = 0;


			// The column array order sets the table's column order and must stay in line with
			// Columns.All and the mapping.
			return new Meldanix.Data.TableDefinition("x12n835ts2",
					new Meldanix.Data.ColumnDefinition[]{ batchnum, st835num, lx835num, loopid, segposition, setposition, ts201amount, ts202amount, ts203amount, ts204amount, ts205amount, ts206amount, ts207quantity, ts208amount, ts209amount, ts210quantity, ts211quantity, ts212quantity, ts213quantity, ts214quantity, ts215amount, ts216quantity, ts217amount, ts218amount, ts219amount },
					new Meldanix.Data.IndexDefinition[]{ new Meldanix.Data.IndexDefinition("x12n835ts21", new Meldanix.Data.ColumnDefinition[] { st835num }, Meldanix.Data.DbSpace.Data), new Meldanix.Data.IndexDefinition("x12n835ts22", new Meldanix.Data.ColumnDefinition[] { lx835num }, Meldanix.Data.DbSpace.Data), new Meldanix.Data.IndexDefinition("x12n835ts23", new Meldanix.Data.ColumnDefinition[] { batchnum }, Meldanix.Data.DbSpace.Data) },
					Meldanix.Data.DbSpace.Data, 
					typeof(x12n835ts2),
					"dranerel");
		}
	}
}
