/*
 * Maps one row of the rsinvoiceaccttrn table onto a DataObject. Nine private fields hold the
 * column values, and the properties expose them, sending every write through the base class's
 * setFieldIfDifferent. initTableDef builds one static table definition that describes the columns,
 * their types, the primary key and three indexes; GetTableDefinition hands it to the base class,
 * and the nested Columns objects are created from it. InitializeColumns registers a delegate that
 * passes each field by ref together with its column. SetMaxnumKey fills the primary key from
 * KeyGenerator only while that key is still zero.
 */
using System;
using Meldanix.Types;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// The data class representing the OnBase ACHIEVE table rsinvoiceaccttrn
	/// </summary>
	public sealed partial class rsinvoiceaccttrn : DataObject
	{
		#region Fields
		/// <summary>
		/// Primary key field; zero is the long default and is the value SetMaxnumKey treats as not
		/// yet assigned.
		/// </summary>
		private long _invoicetranssnum;
		/// <summary>
		/// Starts at the shared default from Common.Default instead of the type's own default, and
		/// the description field below does the same for its string.
		/// </summary>
		private System.DateTime _transactiondate = Common.Default.ONBASE_DEFAULT_DATETIME;
		private string _transactiondesc = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// The three amounts map to Currency columns and start at zero.
		/// </summary>
		private decimal _debitamount;
		private decimal _creditamount;
		private decimal _balanceamount;
		private long _rsaccountnum;
		private long _rsreceiptnum;
		private long _invoicestatus;
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		#endregion
		#region Properties

		public long invoicetranssnum
		{
			get
			{
				return _invoicetranssnum;
			}
			set
			{
				// Every setter passes its field by ref with the column name spelled as in
				// ColumnNames, so a new property has to follow the same pattern.
				base.setFieldIfDifferent(ref _invoicetranssnum, value, "invoicetranssnum");
			}
		}

		public System.DateTime transactiondate
		{
			get
			{
				return _transactiondate;
			}
			set
			{
				base.setFieldIfDifferent(ref _transactiondate, value, "transactiondate");
			}
		}

		public string transactiondesc
		{
			get
			{
				return _transactiondesc;
			}
			set
			{
				base.setFieldIfDifferent(ref _transactiondesc, value, "transactiondesc");
			}
		}

		public decimal debitamount
		{
			get
			{
				return _debitamount;
			}
			set
			{
				base.setFieldIfDifferent(ref _debitamount, value, "debitamount");
			}
		}

		public decimal creditamount
		{
			get
			{
				return _creditamount;
			}
			set
			{
				base.setFieldIfDifferent(ref _creditamount, value, "creditamount");
			}
		}

		public decimal balanceamount
		{
			get
			{
				return _balanceamount;
			}
			set
			{
				base.setFieldIfDifferent(ref _balanceamount, value, "balanceamount");
			}
		}

		public long rsaccountnum
		{
			get
			{
				return _rsaccountnum;
			}
			set
			{
				base.setFieldIfDifferent(ref _rsaccountnum, value, "rsaccountnum");
			}
		}

		public long rsreceiptnum
		{
			get
			{
				return _rsreceiptnum;
			}
			set
			{
				base.setFieldIfDifferent(ref _rsreceiptnum, value, "rsreceiptnum");
			}
		}

		public long invoicestatus
		{
			get
			{
				return _invoicestatus;
			}
			set
			{
				base.setFieldIfDifferent(ref _invoicestatus, value, "invoicestatus");
			}
		}
		#endregion
		#region Virtual Methods and Properties
		static private string _tableName;
		/// <summary>
		/// This property returns the standard name of the OnBase ACHIEVE table represented by this class 
		/// </summary>
		public static string TableName
		{
            get
            {
                // Set on first read from the class name, which is the same string initTableDef
                // passes as the table name, so renaming the class would change it.
                if (_tableName == null)
                {
                    _tableName = typeof(rsinvoiceaccttrn).Name; 
                }
                return _tableName; 
            }
        }

		protected internal override TableDefinition GetTableDefinition()
		{
			// Returns the one static definition built when the type initializes, so every instance
			// shares the same object.
			return _tableDef;
		}
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Each MapColumn call pairs a field, passed by ref, with its Columns entry; every
			// column declared in initTableDef has one line here, and an added column needs one
			// too.
			builder.SetMapAction(
				delegate (IDataObjectMapper objectMapper)
				{
								objectMapper.MapColumn(ref _invoicetranssnum, Columns.INVOICETRANSSNUM);
				objectMapper.MapColumn(ref _transactiondate, Columns.TRANSACTIONDATE);
				objectMapper.MapColumn(ref _transactiondesc, Columns.TRANSACTIONDESC);
				objectMapper.MapColumn(ref _debitamount, Columns.DEBITAMOUNT);
				objectMapper.MapColumn(ref _creditamount, Columns.CREDITAMOUNT);
				objectMapper.MapColumn(ref _balanceamount, Columns.BALANCEAMOUNT);
				objectMapper.MapColumn(ref _rsaccountnum, Columns.RSACCOUNTNUM);
				objectMapper.MapColumn(ref _rsreceiptnum, Columns.RSRECEIPTNUM);
				objectMapper.MapColumn(ref _invoicestatus, Columns.INVOICESTATUS);

				
				});
			}
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Only a zero key is replaced, so a key the caller already set is kept and a second
			// call draws no further key.
			if (this.invoicetranssnum == 0)
			{
				this.invoicetranssnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.InvoiceTransNum);
			}
		}
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}
		# endregion Virtual Methods
		#region Table Definition
		internal static TableDefinition initTableDef()
		{
			// Positions in this array matter, because the indexes below refer to columns[0],
			// columns[1] and columns[6] by index; reordering the array changes which columns they
			// cover.
			ColumnDefinition[] columns = new ColumnDefinition[9];
			columns[0] = new ColumnDefinition("invoicetranssnum", DataType.Integer);
			// Property must match the private field name exactly.
			columns[0].Property = "_invoicetranssnum";
			// invoicetranssnum is the only primary column and the only one with a nonzero
			// MaxNumKey; it is not marked identity, so its value comes from SetMaxnumKey.
			columns[0].IsPrimary = true;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 425;
			columns[1] = new ColumnDefinition("transactiondate", DataType.DateTime);
			columns[1].Property = "_transactiondate";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			// The description column is declared with length 250.
			columns[2] = new ColumnDefinition("transactiondesc", DataType.Char, 250L);
			columns[2].Property = "_transactiondesc";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
			columns[3] = new ColumnDefinition("debitamount", DataType.Currency);
			columns[3].Property = "_debitamount";
			columns[3].IsPrimary = false;
			columns[3].IsIdentity = false;
			columns[3].MaxNumKey = 0;
			columns[4] = new ColumnDefinition("creditamount", DataType.Currency);
			columns[4].Property = "_creditamount";
			columns[4].IsPrimary = false;
			columns[4].IsIdentity = false;
			columns[4].MaxNumKey = 0;
			columns[5] = new ColumnDefinition("balanceamount", DataType.Currency);
			columns[5].Property = "_balanceamount";
			columns[5].IsPrimary = false;
			columns[5].IsIdentity = false;
			columns[5].MaxNumKey = 0;
			columns[6] = new ColumnDefinition("rsaccountnum", DataType.Integer);
			columns[6].Property = "_rsaccountnum";
			columns[6].IsPrimary = false;
			columns[6].IsIdentity = false;
			columns[6].MaxNumKey = 0;
			columns[7] = new ColumnDefinition("rsreceiptnum", DataType.Integer);
			columns[7].Property = "_rsreceiptnum";
			columns[7].IsPrimary = false;
			columns[7].IsIdentity = false;
			columns[7].MaxNumKey = 0;
			columns[8] = new ColumnDefinition("invoicestatus", DataType.Integer);
			columns[8].Property = "_invoicestatus";
			columns[8].IsPrimary = false;
			columns[8].IsIdentity = false;
			columns[8].MaxNumKey = 0;
			IndexDefinition[] indexes = new IndexDefinition[3];
			indexes[0] = new IndexDefinition("rsinvoiceaccttrn1", new ColumnDefinition[] { columns[0] }, DbSpace.Data);
			indexes[0].IsUnique = true;
			// This index and the next hold the account and date columns in opposite orders, so a
			// search that leads with either column has a matching index; neither index is marked
			// unique.
			indexes[1] = new IndexDefinition("rsinvoiceaccttrn2", new ColumnDefinition[] { columns[6], columns[1] }, DbSpace.Data);
			indexes[2] = new IndexDefinition("rsinvoiceaccttrn3", new ColumnDefinition[] { columns[1], columns[6] }, DbSpace.Data);
			return new TableDefinition("rsinvoiceaccttrn", columns, indexes, DbSpace.Data, typeof(rsinvoiceaccttrn), "dranerel");
		}
		#endregion Table Definition
	}
}
