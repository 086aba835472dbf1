/*
 * Binds a ten-column table to a DataObject subclass. Each row carries a batch number, a comment,
 * deactivation fields, a finance number, matched and reconciled dates, and its own key
 * rcmtwpaymentnum. initTableDef builds the static definition once, Columns creates typed handles
 * against it, and InitializeColumns maps each backing field to its handle, so the names must agree
 * in all of these places. Unlike the host import tables, this one has a primary key with a nonzero
 * MaxNumKey, has two indexes and lives in DbSpace.Data. SetMaxnumKey fills rcmtwpaymentnum from
 * KeyGenerator only while it is still 0.
 */
using System;
using Meldanix.Data;
using Meldanix.Unity.Util;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// <para>This file defines the schema for the rcmtwpayment table</para>
	/// <para>This table holds the information for RCM 2 TW Payments</para>
	/// <para>This table was defined in the table designer</para>
	/// </summary>
	[Serializable()]
	public sealed class rcmtwpayment : DataObject
	{
		#region Properties
		private long _batchnum;
		public long batchnum
		{
		    get { return _batchnum; }
		    set { setFieldIfDifferent(ref _batchnum, value, "batchnum"); }
		}

		/// <summary>
		/// Limited to 255 characters by its column definition in initTableDef.
		/// </summary>
		private string _twpmtcomment = Default.ONBASE_DEFAULT_STRING;
		public string twpmtcomment
		{
		    get { return _twpmtcomment; }
		    set { setFieldIfDifferent(ref _twpmtcomment, value, "twpmtcomment"); }
		}

		private long _deactivatedcodenum;
		public long deactivatedcodenum
		{
		    get { return _deactivatedcodenum; }
		    set { setFieldIfDifferent(ref _deactivatedcodenum, value, "deactivatedcodenum"); }
		}

		private string _deactivatedcomment = Default.ONBASE_DEFAULT_STRING;
		public string deactivatedcomment
		{
		    get { return _deactivatedcomment; }
		    set { setFieldIfDifferent(ref _deactivatedcomment, value, "deactivatedcomment"); }
		}

		/// <summary>
		/// Stored as an integer rather than a boolean, and used as the middle column of index
		/// rcmtwpayment3.
		/// </summary>
		private long _deactivatedflag;
		public long deactivatedflag
		{
		    get { return _deactivatedflag; }
		    set { setFieldIfDifferent(ref _deactivatedflag, value, "deactivatedflag"); }
		}

		private long _deactivatedusernum;
		public long deactivatedusernum
		{
		    get { return _deactivatedusernum; }
		    set { setFieldIfDifferent(ref _deactivatedusernum, value, "deactivatedusernum"); }
		}

		private long _rcmtwfinancenum;
		public long rcmtwfinancenum
		{
		    get { return _rcmtwfinancenum; }
		    set { setFieldIfDifferent(ref _rcmtwfinancenum, value, "rcmtwfinancenum"); }
		}

		/// <summary>
		/// Both date fields start at Default.ONBASE_DEFAULT_DATETIME, so a new payment carries that
		/// default until a date is set.
		/// </summary>
		private DateTime _matcheddate = Default.ONBASE_DEFAULT_DATETIME;
		public DateTime matcheddate
		{
		    get { return _matcheddate; }
		    set { setFieldIfDifferent(ref _matcheddate, value, "matcheddate"); }
		}

		private DateTime _reconcileddate = Default.ONBASE_DEFAULT_DATETIME;
		public DateTime reconcileddate
		{
		    get { return _reconcileddate; }
		    set { setFieldIfDifferent(ref _reconcileddate, value, "reconcileddate"); }
		}

		/// <summary>
		/// Primary key; it is declared last among the properties but placed first in ColumnNames,
		/// Columns and the columns array, and the indexes refer to it by that array position.
		/// </summary>
		private long _rcmtwpaymentnum;
		public long rcmtwpaymentnum
		{
		    get { return _rcmtwpaymentnum; }
		    set { setFieldIfDifferent(ref _rcmtwpaymentnum, value, "rcmtwpaymentnum"); }
		}

		#endregion

		#region Constructors

		public rcmtwpayment()
			:base() {}

		#endregion

		#region Database Methods

		#region Column Definition

		public static class ColumnNames
		{
			public const string RCMTWPAYMENTNUM = "rcmtwpaymentnum";
			public const string BATCHNUM = "batchnum";
			public const string TWPMTCOMMENT = "twpmtcomment";
			public const string DEACTIVATEDCODENUM = "deactivatedcodenum";
			public const string DEACTIVATEDCOMMENT = "deactivatedcomment";
			public const string DEACTIVATEDFLAG = "deactivatedflag";
			public const string DEACTIVATEDUSERNUM = "deactivatedusernum";
			public const string RCMTWFINANCENUM = "rcmtwfinancenum";
			public const string MATCHEDDATE = "matcheddate";
			public const string RECONCILEDDATE = "reconcileddate";
		}

		public static class Columns
		{
			public static readonly IntegerColumn RCMTWPAYMENTNUM = DatabaseColumn.Create<IntegerColumn>("rcmtwpaymentnum", _tableDef);
			public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);
			public static readonly CharColumn TWPMTCOMMENT = DatabaseColumn.Create<CharColumn>("twpmtcomment", _tableDef);
			public static readonly IntegerColumn DEACTIVATEDCODENUM = DatabaseColumn.Create<IntegerColumn>("deactivatedcodenum", _tableDef);
			public static readonly CharColumn DEACTIVATEDCOMMENT = DatabaseColumn.Create<CharColumn>("deactivatedcomment", _tableDef);
			public static readonly IntegerColumn DEACTIVATEDFLAG = DatabaseColumn.Create<IntegerColumn>("deactivatedflag", _tableDef);
			public static readonly IntegerColumn DEACTIVATEDUSERNUM = DatabaseColumn.Create<IntegerColumn>("deactivatedusernum", _tableDef);
			public static readonly IntegerColumn RCMTWFINANCENUM = DatabaseColumn.Create<IntegerColumn>("rcmtwfinancenum", _tableDef);
			public static readonly DateTimeColumn MATCHEDDATE = DatabaseColumn.Create<DateTimeColumn>("matcheddate", _tableDef);
			public static readonly DateTimeColumn RECONCILEDDATE = DatabaseColumn.Create<DateTimeColumn>("reconcileddate", _tableDef);
			/// <summary>
			/// All follows the columns array order, with the key first.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { RCMTWPAYMENTNUM, BATCHNUM, TWPMTCOMMENT, DEACTIVATEDCODENUM, DEACTIVATEDCOMMENT, DEACTIVATEDFLAG, DEACTIVATEDUSERNUM, RCMTWFINANCENUM, MATCHEDDATE, RECONCILEDDATE });
		}

		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

        private static string _tableName;

        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // Built from the class name on first read and cached; it equals the literal
                    // "rcmtwpayment" in initTableDef only while the class and the table share a
                    // name.
                    _tableName = typeof(rcmtwpayment).Name;
                }
                return _tableName;
            }
        }

        protected internal override TableDefinition GetTableDefinition()
        {
            // Every instance returns the same static definition built by initTableDef.
            return _tableDef; // from [NonSerialized]
        }

		internal static TableDefinition initTableDef()
		{
		  ColumnDefinition[] columns = new ColumnDefinition[10];
		  columns[0] = new ColumnDefinition("rcmtwpaymentnum", DataType.Integer);
		  columns[0].Property            = "_rcmtwpaymentnum";
		  // Only column 0 is primary and has a nonzero MaxNumKey; every other column keeps 0.
		  columns[0].IsPrimary           = true;
		  columns[0].IsIdentity          = false;
		  columns[0].MaxNumKey           = 1039;
		  columns[1] = new ColumnDefinition("batchnum", DataType.Integer);
		  columns[1].Property            = "_batchnum";
		  columns[1].IsPrimary           = false;
		  columns[1].IsIdentity          = false;
		  columns[1].MaxNumKey           = 0;
		  columns[2] = new ColumnDefinition("twpmtcomment", DataType.AnsiChar, 255L);
		  columns[2].Property            = "_twpmtcomment";
		  columns[2].IsPrimary           = false;
		  columns[2].IsIdentity          = false;
		  columns[2].MaxNumKey           = 0;
		  columns[3] = new ColumnDefinition("deactivatedcodenum", DataType.Integer);
		  columns[3].Property            = "_deactivatedcodenum";
		  columns[3].IsPrimary           = false;
		  columns[3].IsIdentity          = false;
		  columns[3].MaxNumKey           = 0;
		  columns[4] = new ColumnDefinition("deactivatedcomment", DataType.AnsiChar, 255L);
		  columns[4].Property            = "_deactivatedcomment";
		  columns[4].IsPrimary           = false;
		  columns[4].IsIdentity          = false;
		  columns[4].MaxNumKey           = 0;
		  columns[5] = new ColumnDefinition("deactivatedflag", DataType.Integer);
		  columns[5].Property            = "_deactivatedflag";
		  columns[5].IsPrimary           = false;
		  columns[5].IsIdentity          = false;
		  columns[5].MaxNumKey           = 0;
		  columns[6] = new ColumnDefinition("deactivatedusernum", DataType.Integer);
		  columns[6].Property            = "_deactivatedusernum";
		  columns[6].IsPrimary           = false;
		  columns[6].IsIdentity          = false;
		  columns[6].MaxNumKey           = 0;
		  columns[7] = new ColumnDefinition("rcmtwfinancenum", DataType.Integer);
		  columns[7].Property            = "_rcmtwfinancenum";
		  columns[7].IsPrimary           = false;
		  columns[7].IsIdentity          = false;
		  columns[7].MaxNumKey           = 0;
		  columns[8] = new ColumnDefinition("matcheddate", DataType.DateTime);
		  columns[8].Property            = "_matcheddate";
		  columns[8].IsPrimary           = false;
		  columns[8].IsIdentity          = false;
		  columns[8].MaxNumKey           = 0;
		  columns[9] = new ColumnDefinition("reconcileddate", DataType.DateTime);
		  columns[9].Property            = "_reconcileddate";
		  columns[9].IsPrimary           = false;
		  columns[9].IsIdentity          = false;
		  columns[9].MaxNumKey           = 0;
		  // Indexes pick their columns by array position, so reordering the columns array changes
		  // which columns each index covers; here columns[0] is rcmtwpaymentnum, columns[1] is
		  // batchnum and columns[5] is deactivatedflag.
		  IndexDefinition[] indexes = new IndexDefinition[2];
		  indexes[0] = new IndexDefinition("rcmtwpayment1", new ColumnDefinition[]{columns[0]}, DbSpace.Data);
		  // rcmtwpayment1 is unique on the key alone, so two rows cannot share an rcmtwpaymentnum.
		  indexes[0].IsUnique          = true;
		  // rcmtwpayment3 leads with batchnum, then deactivatedflag, then the key, so it serves
		  // lookups filtered by batch, or by batch and flag together; it is not marked unique.
		  indexes[1] = new IndexDefinition("rcmtwpayment3", new ColumnDefinition[]{columns[1], columns[5], columns[0]}, DbSpace.Data);

	// DbSpace.Data is used for both the table and its indexes.
	return new TableDefinition("rcmtwpayment", columns, indexes, DbSpace.Data, typeof(rcmtwpayment), "dranerel");
		}
		#endregion

		#region dataobject mapping
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			 {
			   // Each ref binds the backing field itself, not the property, and the field's type
			   // matches its handle: long for IntegerColumn, string for CharColumn, DateTime for
			   // DateTimeColumn.
			   objectMapper.MapColumn(ref _rcmtwpaymentnum, Columns.RCMTWPAYMENTNUM);
			   objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
			   objectMapper.MapColumn(ref _twpmtcomment, Columns.TWPMTCOMMENT);
			   objectMapper.MapColumn(ref _deactivatedcodenum, Columns.DEACTIVATEDCODENUM);
			   objectMapper.MapColumn(ref _deactivatedcomment, Columns.DEACTIVATEDCOMMENT);
			   objectMapper.MapColumn(ref _deactivatedflag, Columns.DEACTIVATEDFLAG);
			   objectMapper.MapColumn(ref _deactivatedusernum, Columns.DEACTIVATEDUSERNUM);
			   objectMapper.MapColumn(ref _rcmtwfinancenum, Columns.RCMTWFINANCENUM);
			   objectMapper.MapColumn(ref _matcheddate, Columns.MATCHEDDATE);
			   objectMapper.MapColumn(ref _reconcileddate, Columns.RECONCILEDDATE);
			 });
		}
		#endregion

		#region maxnumkeygeneration
		public override void SetMaxnumKey(string dataSourceName)
		{
			//Makes the rcmtwpaymentnum for us as 'RevenueCycleManagementTWPaymentNum'
			if(rcmtwpaymentnum == 0)
			{
				// The assignment goes through the property setter, so it reaches
				// setFieldIfDifferent like any other change.
				rcmtwpaymentnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementTWPaymentNum);
			}
		}

		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				// No blob fields... don't need to use the non-standard key generation
				return false;
			}
		}

		#endregion

		#endregion
	}
}
