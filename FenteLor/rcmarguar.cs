using System;
using System.Linq;
using Meldanix.Data;
using Meldanix.Logging;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// Base class for the rcmarguar data object
	/// </summary>
	[Serializable]
	public sealed class rcmarguar : DataObject
	{
		#region Column Properties

		/// <summary>
		/// Number representing an RCM A/R Guarantor.
		/// </summary>
		public long rcmarguarnum
		{
			get { return _rcmarguarnum; }
			// The string argument must stay equal to the column name.
			set { setFieldIfDifferent(ref _rcmarguarnum, value, "rcmarguarnum"); }
		}

		/// <summary>
		/// Number representing an RCM Core Contact Info record.
		/// </summary>
		public long rcmcorecontactinfonum
		{
			get { return _rcmcorecontactinfonum; }
			set { setFieldIfDifferent(ref _rcmcorecontactinfonum, value, "rcmcorecontactinfonum"); }
		}

		/// <summary>
		/// User-defined alphanumeric ID code for the Guarantor.
		/// </summary>
		public string rcmguarid
		{
			get { return _rcmguarid; }
			set { setFieldIfDifferent(ref _rcmguarid, value, "rcmguarid"); }
		}

		/// <summary>
		/// Guarantor's last name.
		/// </summary>
		public string rcmguarlastname
		{
			get { return _rcmguarlastname; }
			set { setFieldIfDifferent(ref _rcmguarlastname, value, "rcmguarlastname"); }
		}

		/// <summary>
		/// Guarantor's first name.
		/// </summary>
		public string rcmguarfirstname
		{
			get { return _rcmguarfirstname; }
			set { setFieldIfDifferent(ref _rcmguarfirstname, value, "rcmguarfirstname"); }
		}

		/// <summary>
		/// Middle initial.
		/// </summary>
		public string rcmguarmi
		{
			get { return _rcmguarmi; }
			set { setFieldIfDifferent(ref _rcmguarmi, value, "rcmguarmi"); }
		}

		/// <summary>
		/// Social Security Number.
		/// </summary>
		public string rcmguarssn
		{
			get { return _rcmguarssn; }
			set { setFieldIfDifferent(ref _rcmguarssn, value, "rcmguarssn"); }
		}

		/// <summary>
		/// Marital status of Guarantor.
		/// </summary>
		public long rcmguarmaritalstatus
		{
			get { return _rcmguarmaritalstatus; }
			set { setFieldIfDifferent(ref _rcmguarmaritalstatus, value, "rcmguarmaritalstatus"); }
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
					// "rcmarguar". Both must change together.
					_tableName = typeof(rcmarguar).Name;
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
				// Fields are bound by reference, so they must stay non-readonly. The eight
				// mappings here match the eight entries in Columns.All.
				objectMapper.MapColumn(ref _rcmarguarnum, Columns.RCMARGUARNUM);
				objectMapper.MapColumn(ref _rcmcorecontactinfonum, Columns.RCMCORECONTACTINFONUM);
				objectMapper.MapColumn(ref _rcmguarid, Columns.RCMGUARID);
				objectMapper.MapColumn(ref _rcmguarlastname, Columns.RCMGUARLASTNAME);
				objectMapper.MapColumn(ref _rcmguarfirstname, Columns.RCMGUARFIRSTNAME);
				objectMapper.MapColumn(ref _rcmguarmi, Columns.RCMGUARMI);
				objectMapper.MapColumn(ref _rcmguarssn, Columns.RCMGUARSSN);
				objectMapper.MapColumn(ref _rcmguarmaritalstatus, Columns.RCMGUARMARITALSTATUS);
			});
		}

		#region Non-Standard Key Generation

		/// <inheritdoc />
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Zero is the unassigned marker. A nonzero guarantor number is left alone, so repeated
			// calls are harmless.
			if (rcmarguarnum == 0)
			{
				rcmarguarnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RCMARGuarantorNum);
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
			// The positions in this array are referenced by the indexes below: 0 is the key, 2 is
			// the ID, 3 is the last name and 4 is the first name. Inserting a column before these
			// shifts every index.
			var columns = new ColumnDefinition[]
			{
				new ColumnDefinition(ColumnNames.RCMARGUARNUM, DataType.Integer)
				{
					// This string must name the backing field exactly. Only the key column has a
					// nonzero MaxNumKey.
					Property = "_rcmarguarnum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 1310
				},
				new ColumnDefinition(ColumnNames.RCMCORECONTACTINFONUM, DataType.Integer)
				{
					Property = "_rcmcorecontactinfonum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition(ColumnNames.RCMGUARID, DataType.Char, 40)
				{
					Property = "_rcmguarid",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition(ColumnNames.RCMGUARLASTNAME, DataType.Char, 60)
				{
					Property = "_rcmguarlastname",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition(ColumnNames.RCMGUARFIRSTNAME, DataType.Char, 35)
				{
					Property = "_rcmguarfirstname",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition(ColumnNames.RCMGUARMI, DataType.Char, 20)
				{
					Property = "_rcmguarmi",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition(ColumnNames.RCMGUARSSN, DataType.Char, 11)
				{
					Property = "_rcmguarssn",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition(ColumnNames.RCMGUARMARITALSTATUS, DataType.Integer)
				{
					Property = "_rcmguarmaritalstatus",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
			};

			// rcmarguar1 is unique on the key. rcmarguar2 on the ID is not unique, so two
			// guarantors may share an ID. rcmarguar3 is ordered last name then first name, so it
			// serves lookups by last name alone or by both names, but not by first name alone.
			var indexes = new IndexDefinition[] 
			{
				new IndexDefinition("rcmarguar1", new[] { columns[0] }, DbSpace.Residence ) { IsUnique = true },
				new IndexDefinition("rcmarguar2", new[] { columns[2] }, DbSpace.Residence ),
				new IndexDefinition("rcmarguar3", new[] { columns[3], columns[4] }, DbSpace.Residence ),
			};

			// The table name literal must stay in step with TableName, which is derived from
			// typeof(rcmarguar).
			return new TableDefinition("rcmarguar", columns, indexes, DbSpace.Residence, typeof(rcmarguar), "dranerel");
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
			/// Number representing an RCM A/R Guarantor.
			/// </summary>
			public static readonly IntegerColumn RCMARGUARNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMARGUARNUM, _tableDef);
			/// <summary>
			/// Number representing an RCM Core Contact Info record.
			/// </summary>
			public static readonly IntegerColumn RCMCORECONTACTINFONUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMCORECONTACTINFONUM, _tableDef);
			/// <summary>
			/// User-defined alphanumeric ID code for the Guarantor.
			/// </summary>
			public static readonly CharColumn RCMGUARID = DatabaseColumn.Create<CharColumn>(ColumnNames.RCMGUARID, _tableDef);
			/// <summary>
			/// Guarantor's last name.
			/// </summary>
			public static readonly CharColumn RCMGUARLASTNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.RCMGUARLASTNAME, _tableDef);
			/// <summary>
			/// Guarantor's first name.
			/// </summary>
			public static readonly CharColumn RCMGUARFIRSTNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.RCMGUARFIRSTNAME, _tableDef);
			/// <summary>
			/// Middle initial.
			/// </summary>
			public static readonly CharColumn RCMGUARMI = DatabaseColumn.Create<CharColumn>(ColumnNames.RCMGUARMI, _tableDef);
			/// <summary>
			/// Social Security Number.
			/// </summary>
			public static readonly CharColumn RCMGUARSSN = DatabaseColumn.Create<CharColumn>(ColumnNames.RCMGUARSSN, _tableDef);
			/// <summary>
			/// Marital status of Guarantor.
			/// </summary>
			public static readonly IntegerColumn RCMGUARMARITALSTATUS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMGUARMARITALSTATUS, _tableDef);

			/// <summary>
			/// All columns from rcmarguar to be used in table-level queries
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
				RCMARGUARNUM,
				RCMCORECONTACTINFONUM,
				RCMGUARID,
				RCMGUARLASTNAME,
				RCMGUARFIRSTNAME,
				RCMGUARMI,
				RCMGUARSSN,
				RCMGUARMARITALSTATUS,
			});

		}

		/// <summary>
		/// Declares string names for table columns
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// Number representing an RCM A/R Guarantor.
			/// </summary>
			public const string RCMARGUARNUM = "rcmarguarnum";
			/// <summary>
			/// Number representing an RCM Core Contact Info record.
			/// </summary>
			public const string RCMCORECONTACTINFONUM = "rcmcorecontactinfonum";
			/// <summary>
			/// User-defined alphanumeric ID code for the Guarantor.
			/// </summary>
			public const string RCMGUARID = "rcmguarid";
			/// <summary>
			/// Guarantor's last name.
			/// </summary>
			public const string RCMGUARLASTNAME = "rcmguarlastname";
			/// <summary>
			/// Guarantor's first name.
			/// </summary>
			public const string RCMGUARFIRSTNAME = "rcmguarfirstname";
			/// <summary>
			/// Middle initial.
			/// </summary>
			public const string RCMGUARMI = "rcmguarmi";
			/// <summary>
			/// Social Security Number.
			/// </summary>
			public const string RCMGUARSSN = "rcmguarssn";
			/// <summary>
			/// Marital status of Guarantor.
			/// </summary>
			public const string RCMGUARMARITALSTATUS = "rcmguarmaritalstatus";
		}
		#endregion


		#region Member Variables

		private long _rcmarguarnum;
		private long _rcmcorecontactinfonum;
		/// <summary>
		/// All text fields start at the shared default rather than null.
		/// </summary>
		private string _rcmguarid = Default.ONBASE_DEFAULT_STRING;
		private string _rcmguarlastname = Default.ONBASE_DEFAULT_STRING;
		private string _rcmguarfirstname = Default.ONBASE_DEFAULT_STRING;
		private string _rcmguarmi = Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// The SSN column is 11 characters wide, which fits a dashed form such as "123-45-6789" (9
		/// digits plus 2 dashes). A longer value exceeds the column.
		/// </summary>
		private string _rcmguarssn = Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Marital status is stored as a plain integer code, with 0 as the default.
		/// </summary>
		private long _rcmguarmaritalstatus;
		private static string _tableName;

		#endregion
	}
}
