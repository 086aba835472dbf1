using System;
using Meldanix.Types;
using Meldanix.Data;


namespace FenteLor
{
	/// <summary>
	/// The data class representing the OnBase ACHIEVE table rsinvoiceaccttrn
	/// </summary>
	[Serializable()]
	public sealed partial class rsinvoiceaccttrn : DataObject
	{
		/// <summary>
		/// Typed column handles for rsinvoiceaccttrn, built from ColumnNames against the shared
		/// table definition. The partial class fields, including _tableDef, are declared in the
		/// other file of this class. Static initializers there are expected to run before these, so
		/// that _tableDef is already set when each column is created.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Represents the OnBase ACHIEVE column invoicetranssnum in the table rsinvoiceaccttrn
			/// </summary>
			public static readonly IntegerColumn INVOICETRANSSNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.INVOICETRANSSNUM, _tableDef);
			/// <summary>
			/// Represents the OnBase ACHIEVE column transactiondate in the table rsinvoiceaccttrn
			/// </summary>
			public static readonly DateTimeColumn TRANSACTIONDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.TRANSACTIONDATE, _tableDef);
			/// <summary>
			/// Represents the OnBase ACHIEVE column transactiondesc in the table rsinvoiceaccttrn
			/// </summary>
			public static readonly CharColumn TRANSACTIONDESC = DatabaseColumn.Create<CharColumn>(ColumnNames.TRANSACTIONDESC, _tableDef);
			/// <summary>
			/// Represents the OnBase ACHIEVE column debitamount in the table rsinvoiceaccttrn
			/// </summary>
			public static readonly CurrencyColumn DEBITAMOUNT = DatabaseColumn.Create<CurrencyColumn>(ColumnNames.DEBITAMOUNT, _tableDef);
			/// <summary>
			/// Represents the OnBase ACHIEVE column creditamount in the table rsinvoiceaccttrn
			/// </summary>
			public static readonly CurrencyColumn CREDITAMOUNT = DatabaseColumn.Create<CurrencyColumn>(ColumnNames.CREDITAMOUNT, _tableDef);
			/// <summary>
			/// Represents the OnBase ACHIEVE column balanceamount in the table rsinvoiceaccttrn
			/// </summary>
			public static readonly CurrencyColumn BALANCEAMOUNT = DatabaseColumn.Create<CurrencyColumn>(ColumnNames.BALANCEAMOUNT, _tableDef);
			/// <summary>
			/// Represents the OnBase ACHIEVE column rsaccountnum in the table rsinvoiceaccttrn
			/// </summary>
			public static readonly IntegerColumn RSACCOUNTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RSACCOUNTNUM, _tableDef);
			/// <summary>
			/// Represents the OnBase ACHIEVE column rsreceiptnum in the table rsinvoiceaccttrn
			/// </summary>
			public static readonly IntegerColumn RSRECEIPTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RSRECEIPTNUM, _tableDef);
			/// <summary>
			/// Represents the OnBase ACHIEVE column invoicestatus in the table rsinvoiceaccttrn
			/// </summary>
			public static readonly IntegerColumn INVOICESTATUS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.INVOICESTATUS, _tableDef);


			/// <summary>
			/// Represents all of the OnBase ACHIEVE columns in the table rsinvoiceaccttrn
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{
				INVOICETRANSSNUM,
				TRANSACTIONDATE,
				TRANSACTIONDESC,
				DEBITAMOUNT,
				CREDITAMOUNT,
				BALANCEAMOUNT,
				RSACCOUNTNUM,
				RSRECEIPTNUM,
				INVOICESTATUS});
		}

		/// <summary>
		/// This class defines the column names for the OnBase ACHIEVE database columns in the table rsinvoiceaccttrn
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// Represents the OnBase ACHIEVE column invoicetranssnum in the table rsinvoiceaccttrn
			/// </summary>
			public const string INVOICETRANSSNUM = "invoicetranssnum"; //Integer
			/// <summary>
			/// Represents the OnBase ACHIEVE column transactiondate in the table rsinvoiceaccttrn
			/// </summary>
			public const string TRANSACTIONDATE = "transactiondate"; //DateTime
			/// <summary>
			/// Represents the OnBase ACHIEVE column transactiondesc in the table rsinvoiceaccttrn
			/// </summary>
			public const string TRANSACTIONDESC = "transactiondesc"; //Char
			/// <summary>
			/// Represents the OnBase ACHIEVE column debitamount in the table rsinvoiceaccttrn
			/// </summary>
			public const string DEBITAMOUNT = "debitamount"; //Currency
			/// <summary>
			/// Represents the OnBase ACHIEVE column creditamount in the table rsinvoiceaccttrn
			/// </summary>
			public const string CREDITAMOUNT = "creditamount"; //Currency
			/// <summary>
			/// Represents the OnBase ACHIEVE column balanceamount in the table rsinvoiceaccttrn
			/// </summary>
			public const string BALANCEAMOUNT = "balanceamount"; //Currency
			/// <summary>
			/// Represents the OnBase ACHIEVE column rsaccountnum in the table rsinvoiceaccttrn
			/// </summary>
			public const string RSACCOUNTNUM = "rsaccountnum"; //Integer
			/// <summary>
			/// Represents the OnBase ACHIEVE column rsreceiptnum in the table rsinvoiceaccttrn
			/// </summary>
			public const string RSRECEIPTNUM = "rsreceiptnum"; //Integer
			/// <summary>
			/// Represents the OnBase ACHIEVE column invoicestatus in the table rsinvoiceaccttrn
			/// </summary>
			public const string INVOICESTATUS = "invoicestatus"; //Integer
		}
	}
}
