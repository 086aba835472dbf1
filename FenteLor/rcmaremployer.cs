using System;
using System.Linq;
using Meldanix.Data;
using Meldanix.Logging;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// Base class for the rcmaremployer data object
	/// </summary>
	[Serializable]
	public sealed class rcmaremployer : DataObject
	{
		#region Column Properties

		/// <summary>
		/// Number representing an RCM A/R Employer.
		/// </summary>
		public long rcmaremployernum
		{
			// The setter below passes "rcmaremployernum" as the field name, so renaming the
			// property also means updating that string to match.
			get { return _rcmaremployernum; }
			set { setFieldIfDifferent(ref _rcmaremployernum, value, "rcmaremployernum"); }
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
		/// Name of the RCM A/R Employer.
		/// </summary>
		public string rcmaremployername
		{
			get { return _rcmaremployername; }
			set { setFieldIfDifferent(ref _rcmaremployername, value, "rcmaremployername"); }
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
					// The table name comes from the class name. Renaming the class changes this
					// value but not the "rcmaremployer" literal in initTableDef.
					_tableName = typeof(rcmaremployer).Name;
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
				// Each column is bound to its backing field by reference, so these fields must
				// stay non-readonly.
				objectMapper.MapColumn(ref _rcmaremployernum, Columns.RCMAREMPLOYERNUM);
				objectMapper.MapColumn(ref _rcmcorecontactinfonum, Columns.RCMCORECONTACTINFONUM);
				objectMapper.MapColumn(ref _rcmaremployername, Columns.RCMAREMPLOYERNAME);
			});
		}

		#region Non-Standard Key Generation

		/// <inheritdoc />
		public override void SetMaxnumKey(string dataSourceName)
		{
			// A key of 0 counts as unassigned. A nonzero key, whether set by the caller or already
			// loaded, is kept, so calling this twice never allocates a second key.
			if (rcmaremployernum == 0)
			{
				rcmaremployernum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RCMAREmployerNum);
			}
		}

		/// <inheritdoc />
		public override bool UseNonStandardKeyGeneration
		{
			// Always false for this table. SetMaxnumKey is kept only for the case where this flag
			// is switched on.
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
			// Index definitions below refer to these columns by position, so reordering this array
			// silently re-targets the indexes.
			var columns = new ColumnDefinition[]
			{
				new ColumnDefinition(ColumnNames.RCMAREMPLOYERNUM, DataType.Integer)
				{
					// Property must name the backing field exactly; renaming _rcmaremployernum
					// without updating this string breaks the mapping. Only the primary column
					// carries a nonzero MaxNumKey.
					Property = "_rcmaremployernum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 1311
				},
				new ColumnDefinition(ColumnNames.RCMCORECONTACTINFONUM, DataType.Integer)
				{
					Property = "_rcmcorecontactinfonum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition(ColumnNames.RCMAREMPLOYERNAME, DataType.Char, 30)
				{
					Property = "_rcmaremployername",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
			};

			var indexes = new IndexDefinition[] 
			{
				new IndexDefinition("rcmaremployer1", new[] { columns[0] }, DbSpace.Residence ) { IsUnique = true },
				new IndexDefinition("rcmaremployer2", new[] { columns[2] }, DbSpace.Residence ),
			};

			return new TableDefinition("rcmaremployer", columns, indexes, DbSpace.Residence, typeof(rcmaremployer), "dranerel");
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
			/// Number representing an RCM A/R Employer.
			/// </summary>
			public static readonly IntegerColumn RCMAREMPLOYERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMAREMPLOYERNUM, _tableDef);
			/// <summary>
			/// Number representing an RCM Core Contact Info record.
			/// </summary>
			public static readonly IntegerColumn RCMCORECONTACTINFONUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMCORECONTACTINFONUM, _tableDef);
			/// <summary>
			/// Name of the RCM A/R Employer.
			/// </summary>
			public static readonly CharColumn RCMAREMPLOYERNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.RCMAREMPLOYERNAME, _tableDef);

			/// <summary>
			/// All columns from rcmaremployer to be used in table-level queries
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
				RCMAREMPLOYERNUM,
				RCMCORECONTACTINFONUM,
				RCMAREMPLOYERNAME,
			});

		}

		/// <summary>
		/// Declares string names for table columns
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// Number representing an RCM A/R Employer.
			/// </summary>
			public const string RCMAREMPLOYERNUM = "rcmaremployernum";
			/// <summary>
			/// Number representing an RCM Core Contact Info record.
			/// </summary>
			public const string RCMCORECONTACTINFONUM = "rcmcorecontactinfonum";
			/// <summary>
			/// Name of the RCM A/R Employer.
			/// </summary>
			public const string RCMAREMPLOYERNAME = "rcmaremployername";
		}
		#endregion


		#region Member Variables

		private long _rcmaremployernum;
		private long _rcmcorecontactinfonum;
		/// <summary>
		/// Strings start at the shared default rather than null, so an unsaved record still maps a
		/// defined value.
		/// </summary>
		private string _rcmaremployername = Default.ONBASE_DEFAULT_STRING;
		private static string _tableName;

		#endregion
	}
}
