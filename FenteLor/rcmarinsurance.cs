using System;
using System.Linq;
using Meldanix.Data;
using Meldanix.Logging;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// Base class for the rcmarinsurance data object
	/// </summary>
	[Serializable]
	public sealed class rcmarinsurance : DataObject
	{
		#region Column Properties

		/// <summary>
		/// Number representing an RCM A/R Insurance.
		/// </summary>
		public long rcmarinsurancenum
		{
			get { return _rcmarinsurancenum; }
			set { setFieldIfDifferent(ref _rcmarinsurancenum, value, "rcmarinsurancenum"); }
		}

		/// <summary>
		/// Policy Number for insured.
		/// </summary>
		public string insuredpolicynumber
		{
			get { return _insuredpolicynumber; }
			// The string argument must equal the column name "insuredpolicynumber".
			set { setFieldIfDifferent(ref _insuredpolicynumber, value, "insuredpolicynumber"); }
		}

		/// <summary>
		/// Group Number.
		/// </summary>
		public string rcmgroupnumber
		{
			get { return _rcmgroupnumber; }
			set { setFieldIfDifferent(ref _rcmgroupnumber, value, "rcmgroupnumber"); }
		}
		#endregion

		/// <summary>
		/// Name of the target database table
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					// The name is taken from the class, while initTableDef uses the literal
					// "rcmarinsurance". Both must change together.
					_tableName = typeof(rcmarinsurance).Name;
				}
				return _tableName;
			}
		}

		/// <inheritdoc />
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}


		/// <inheritdoc />
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				// Fields are bound by reference, so they must stay non-readonly.
				objectMapper.MapColumn(ref _rcmarinsurancenum, Columns.RCMARINSURANCENUM);
				objectMapper.MapColumn(ref _insuredpolicynumber, Columns.INSUREDPOLICYNUMBER);
				objectMapper.MapColumn(ref _rcmgroupnumber, Columns.RCMGROUPNUMBER);
			});
		}

		#region Non-Standard Key Generation

		/// <inheritdoc />
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Zero marks an unassigned key. A nonzero number is preserved, so calling this more
			// than once is harmless.
			if (rcmarinsurancenum == 0)
			{
				rcmarinsurancenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RCMARInsuranceNum);
			}
		}

		/// <inheritdoc />
		public override bool UseNonStandardKeyGeneration
		{
			// False for this table. SetMaxnumKey is kept only for when this flag is switched on.
			get
			{
				// Change this to true if you want to defer to SetMaxnumKey() for key generation
				return false;
			}
		}

		#endregion

		#region Column and Index Definitions

		internal static TableDefinition initTableDef()
		{
			// The indexes below reference columns by position (0 key, 1 policy number, 2 group
			// number), so keep this order.
			var columns = new ColumnDefinition[]
			{
				new ColumnDefinition(ColumnNames.RCMARINSURANCENUM, DataType.Integer)
				{
					// This string must match the backing field name exactly.
					Property = "_rcmarinsurancenum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 1307
				},
				new ColumnDefinition(ColumnNames.INSUREDPOLICYNUMBER, DataType.Char, 50)
				{
					Property = "_insuredpolicynumber",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition(ColumnNames.RCMGROUPNUMBER, DataType.Char, 10)
				{
					Property = "_rcmgroupnumber",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
			};

			// Only the key index is unique. rcmarinsurance2 is non-unique and ordered policy
			// number then group number, so it serves lookups by policy number alone or by both,
			// but not by group number alone.
			var indexes = new IndexDefinition[] 
			{
				new IndexDefinition("rcmarinsurance1", new[] { columns[0] }, DbSpace.Residence ) { IsUnique = true },
				new IndexDefinition("rcmarinsurance2", new[] { columns[1], columns[2] }, DbSpace.Residence ),
			};

			// The table name literal must stay in step with TableName.
			return new TableDefinition("rcmarinsurance", columns, indexes, DbSpace.Residence, typeof(rcmarinsurance), "dranerel");
		}

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		#endregion

		#region Columns

		/// <summary>
		/// Declares column metadata
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Number representing an RCM A/R Insurance.
			/// </summary>
			public static readonly IntegerColumn RCMARINSURANCENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMARINSURANCENUM, _tableDef);
			/// <summary>
			/// Policy Number for insured.
			/// </summary>
			public static readonly CharColumn INSUREDPOLICYNUMBER = DatabaseColumn.Create<CharColumn>(ColumnNames.INSUREDPOLICYNUMBER, _tableDef);
			/// <summary>
			/// Group Number.
			/// </summary>
			public static readonly CharColumn RCMGROUPNUMBER = DatabaseColumn.Create<CharColumn>(ColumnNames.RCMGROUPNUMBER, _tableDef);

			/// <summary>
			/// All columns from rcmarinsurance to be used in table-level queries
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
				RCMARINSURANCENUM,
				INSUREDPOLICYNUMBER,
				RCMGROUPNUMBER,
			});

		}

		/// <summary>
		/// Declares string names for table columns
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// Number representing an RCM A/R Insurance.
			/// </summary>
			public const string RCMARINSURANCENUM = "rcmarinsurancenum";
			/// <summary>
			/// Policy Number for insured.
			/// </summary>
			public const string INSUREDPOLICYNUMBER = "insuredpolicynumber";
			/// <summary>
			/// Group Number.
			/// </summary>
			public const string RCMGROUPNUMBER = "rcmgroupnumber";
		}
		#endregion


		#region Member Variables

		private long _rcmarinsurancenum;
		/// <summary>
		/// Text fields default to the shared default string instead of null. The policy number
		/// holds at most 50 characters and the group number at most 10.
		/// </summary>
		private string _insuredpolicynumber = Default.ONBASE_DEFAULT_STRING;
		private string _rcmgroupnumber = Default.ONBASE_DEFAULT_STRING;
		private static string _tableName;

		#endregion
	}
}
