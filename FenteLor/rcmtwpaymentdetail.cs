/*
 * Binds a seven-column table to a DataObject subclass. Each row has its own key rcmtwpmtdtlnum, an
 * rcmeobchecknum, deactivation fields, and an rcmtwpaymentnum with the same name and type as
 * rcmtwpayment's key. The static definition from initTableDef backs the Columns handles, and
 * InitializeColumns maps each backing field to its handle. A column change must therefore be made
 * together in the properties, ColumnNames, Columns, initTableDef and the mapper. SetMaxnumKey
 * assigns rcmtwpmtdtlnum from KeyGenerator only while it is 0, and the table has a unique index on
 * that key plus separate indexes on rcmeobchecknum and rcmtwpaymentnum.
 */
using System;
using Meldanix.Data;
using Meldanix.Unity.Util;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// <para>This file defines the schema for the rcmtwpaymentdetail table</para>
	/// <para>This table holds the information for RCM 2 TW PaymentDetails</para>
	/// <para>This table was defined in the table designer</para>
	/// </summary>
	[Serializable()]
	public sealed class rcmtwpaymentdetail : DataObject
	{
		#region Properties
		/// <summary>
		/// Primary key of this table; unlike in rcmtwpayment, the key is both the first property
		/// and columns[0].
		/// </summary>
		private long _rcmtwpmtdtlnum;
		public long rcmtwpmtdtlnum
		{
		    get { return _rcmtwpmtdtlnum; }
		    set { setFieldIfDifferent(ref _rcmtwpmtdtlnum, value, "rcmtwpmtdtlnum"); }
		}

		private long _rcmeobchecknum;
		public long rcmeobchecknum
		{
		    get { return _rcmeobchecknum; }
		    set { setFieldIfDifferent(ref _rcmeobchecknum, value, "rcmeobchecknum"); }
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
		/// An integer flag rather than a boolean; unlike in rcmtwpayment, it is not part of any
		/// index here.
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

		/// <summary>
		/// Holds an rcmtwpayment key value; as a plain column with MaxNumKey 0, SetMaxnumKey never
		/// fills it, so it stays 0 unless set.
		/// </summary>
		private long _rcmtwpaymentnum;
		public long rcmtwpaymentnum
		{
		    get { return _rcmtwpaymentnum; }
		    set { setFieldIfDifferent(ref _rcmtwpaymentnum, value, "rcmtwpaymentnum"); }
		}

		#endregion

		#region Constructors

		public rcmtwpaymentdetail()
			:base() {}

		#endregion

		#region Database Methods

		#region Column Definition

		public static class ColumnNames
		{
			public const string RCMTWPMTDTLNUM = "rcmtwpmtdtlnum";
			public const string RCMEOBCHECKNUM = "rcmeobchecknum";
			public const string DEACTIVATEDCODENUM = "deactivatedcodenum";
			public const string DEACTIVATEDCOMMENT = "deactivatedcomment";
			public const string DEACTIVATEDFLAG = "deactivatedflag";
			public const string DEACTIVATEDUSERNUM = "deactivatedusernum";
			public const string RCMTWPAYMENTNUM = "rcmtwpaymentnum";
		}

		public static class Columns
		{
			public static readonly IntegerColumn RCMTWPMTDTLNUM = DatabaseColumn.Create<IntegerColumn>("rcmtwpmtdtlnum", _tableDef);
			public static readonly IntegerColumn RCMEOBCHECKNUM = DatabaseColumn.Create<IntegerColumn>("rcmeobchecknum", _tableDef);
			public static readonly IntegerColumn DEACTIVATEDCODENUM = DatabaseColumn.Create<IntegerColumn>("deactivatedcodenum", _tableDef);
			public static readonly CharColumn DEACTIVATEDCOMMENT = DatabaseColumn.Create<CharColumn>("deactivatedcomment", _tableDef);
			public static readonly IntegerColumn DEACTIVATEDFLAG = DatabaseColumn.Create<IntegerColumn>("deactivatedflag", _tableDef);
			public static readonly IntegerColumn DEACTIVATEDUSERNUM = DatabaseColumn.Create<IntegerColumn>("deactivatedusernum", _tableDef);
			public static readonly IntegerColumn RCMTWPAYMENTNUM = DatabaseColumn.Create<IntegerColumn>("rcmtwpaymentnum", _tableDef);
			/// <summary>
			/// All lists the columns in the same order as the columns array, with rcmtwpaymentnum
			/// last.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { RCMTWPMTDTLNUM, RCMEOBCHECKNUM, DEACTIVATEDCODENUM, DEACTIVATEDCOMMENT, DEACTIVATEDFLAG, DEACTIVATEDUSERNUM, RCMTWPAYMENTNUM });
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
                    // Resolves to "rcmtwpaymentdetail" from the class name and is cached after the
                    // first read.
                    _tableName = typeof(rcmtwpaymentdetail).Name;
                }
                return _tableName;
            }
        }

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef; // from [NonSerialized]
        }

		internal static TableDefinition initTableDef()
		{
		  ColumnDefinition[] columns = new ColumnDefinition[7];
		  columns[0] = new ColumnDefinition("rcmtwpmtdtlnum", DataType.Integer);
		  columns[0].Property            = "_rcmtwpmtdtlnum";
		  columns[0].IsPrimary           = true;
		  columns[0].IsIdentity          = false;
		  // Only this column is primary and carries a nonzero MaxNumKey; the rest use 0.
		  columns[0].MaxNumKey           = 1040;
		  columns[1] = new ColumnDefinition("rcmeobchecknum", DataType.Integer);
		  columns[1].Property            = "_rcmeobchecknum";
		  columns[1].IsPrimary           = false;
		  columns[1].IsIdentity          = false;
		  columns[1].MaxNumKey           = 0;
		  columns[2] = new ColumnDefinition("deactivatedcodenum", DataType.Integer);
		  columns[2].Property            = "_deactivatedcodenum";
		  columns[2].IsPrimary           = false;
		  columns[2].IsIdentity          = false;
		  columns[2].MaxNumKey           = 0;
		  columns[3] = new ColumnDefinition("deactivatedcomment", DataType.AnsiChar, 255L);
		  columns[3].Property            = "_deactivatedcomment";
		  columns[3].IsPrimary           = false;
		  columns[3].IsIdentity          = false;
		  columns[3].MaxNumKey           = 0;
		  columns[4] = new ColumnDefinition("deactivatedflag", DataType.Integer);
		  columns[4].Property            = "_deactivatedflag";
		  columns[4].IsPrimary           = false;
		  columns[4].IsIdentity          = false;
		  columns[4].MaxNumKey           = 0;
		  columns[5] = new ColumnDefinition("deactivatedusernum", DataType.Integer);
		  columns[5].Property            = "_deactivatedusernum";
		  columns[5].IsPrimary           = false;
		  columns[5].IsIdentity          = false;
		  columns[5].MaxNumKey           = 0;
		  columns[6] = new ColumnDefinition("rcmtwpaymentnum", DataType.Integer);
		  columns[6].Property            = "_rcmtwpaymentnum";
		  columns[6].IsPrimary           = false;
		  columns[6].IsIdentity          = false;
		  columns[6].MaxNumKey           = 0;
		  // Three single-column indexes, each choosing its column by array position: columns[0] is
		  // the key, columns[1] is rcmeobchecknum and columns[6] is rcmtwpaymentnum, so reordering
		  // the array changes what each index covers.
		  IndexDefinition[] indexes = new IndexDefinition[3];
		  indexes[0] = new IndexDefinition("rcmtwpaymentdetail1", new ColumnDefinition[]{columns[0]}, DbSpace.Data);
		  // Only rcmtwpaymentdetail1 is unique; many detail rows may share an rcmeobchecknum or an
		  // rcmtwpaymentnum.
		  indexes[0].IsUnique          = true;
		  indexes[1] = new IndexDefinition("rcmtwpaymentdetail2", new ColumnDefinition[]{columns[1]}, DbSpace.Data);
		  // Indexing rcmtwpaymentnum supports finding every detail row that carries a given
		  // rcmtwpayment key.
		  indexes[2] = new IndexDefinition("rcmtwpaymentdetail3", new ColumnDefinition[]{columns[6]}, DbSpace.Data);

	return new TableDefinition("rcmtwpaymentdetail", columns, indexes, DbSpace.Data, typeof(rcmtwpaymentdetail), "dranerel");
		}
		#endregion

		#region dataobject mapping
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			 {
			   // Mapping order follows the columns array, and each ref binds the backing field
			   // rather than the property.
			   objectMapper.MapColumn(ref _rcmtwpmtdtlnum, Columns.RCMTWPMTDTLNUM);
			   objectMapper.MapColumn(ref _rcmeobchecknum, Columns.RCMEOBCHECKNUM);
			   objectMapper.MapColumn(ref _deactivatedcodenum, Columns.DEACTIVATEDCODENUM);
			   objectMapper.MapColumn(ref _deactivatedcomment, Columns.DEACTIVATEDCOMMENT);
			   objectMapper.MapColumn(ref _deactivatedflag, Columns.DEACTIVATEDFLAG);
			   objectMapper.MapColumn(ref _deactivatedusernum, Columns.DEACTIVATEDUSERNUM);
			   objectMapper.MapColumn(ref _rcmtwpaymentnum, Columns.RCMTWPAYMENTNUM);
			 });
		}
		#endregion

		#region maxnumkeygeneration
		public override void SetMaxnumKey(string dataSourceName)
		{
			//Makes the rcmtwpmtdtlnum for us as 'RevenueCycleManagementTWPaymentDetailNum'
			if(rcmtwpmtdtlnum == 0)
			{
				// Uses a different LegacyKeys entry than rcmtwpayment's SetMaxnumKey does.
				rcmtwpmtdtlnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementTWPaymentDetailNum);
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
