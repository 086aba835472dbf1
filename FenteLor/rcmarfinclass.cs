using System;
using System.Linq;
using Meldanix.Data;
using Meldanix.Logging;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// Base class for the rcmarfinclass data object
	/// </summary>
	[Serializable]
	public sealed class rcmarfinclass : DataObject
	{
		#region Column Properties

		/// <summary>
		/// Number representing an RCM A/R Financial Class.
		/// </summary>
		public long rcmarfinclassnum
		{
			get { return _rcmarfinclassnum; }
			set { setFieldIfDifferent(ref _rcmarfinclassnum, value, "rcmarfinclassnum"); }
		}

		/// <summary>
		/// User-defined text describing the unique A/R Financial Class.
		/// </summary>
		public string rcmarfinclass_
		{
			get { return _rcmarfinclass; }
			// The member carries a trailing underscore because a C# member cannot share its
			// enclosing type's name. The column name passed here has no underscore.
			set { setFieldIfDifferent(ref _rcmarfinclass, value, "rcmarfinclass"); }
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
					// Derived from the class name. Renaming the class changes this value but not
					// the "rcmarfinclass" literal in initTableDef.
					_tableName = typeof(rcmarfinclass).Name;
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
				objectMapper.MapColumn(ref _rcmarfinclassnum, Columns.RCMARFINCLASSNUM);
				// Fields are bound by reference, so they must stay non-readonly.
				objectMapper.MapColumn(ref _rcmarfinclass, Columns.RCMARFINCLASS);
			});
		}

		#region Non-Standard Key Generation

		/// <inheritdoc />
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Zero means no key has been assigned yet. An existing key is never replaced.
			if (rcmarfinclassnum == 0)
			{
				rcmarfinclassnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RCMARFinancialClassNum);
			}
		}

		/// <inheritdoc />
		public override bool UseNonStandardKeyGeneration
		{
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
			var columns = new ColumnDefinition[]
			{
				new ColumnDefinition(ColumnNames.RCMARFINCLASSNUM, DataType.Integer)
				{
					// This string must match the backing field name exactly.
					Property = "_rcmarfinclassnum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 1304
				},
				new ColumnDefinition(ColumnNames.RCMARFINCLASS, DataType.Char, 5)
				{
					Property = "_rcmarfinclass",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
			};

			var indexes = new IndexDefinition[] 
			{
				new IndexDefinition("rcmarfinclass1", new[] { columns[0] }, DbSpace.Residence ) { IsUnique = true },
			};

			return new TableDefinition("rcmarfinclass", columns, indexes, DbSpace.Residence, typeof(rcmarfinclass), "dranerel");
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
			/// Number representing an RCM A/R Financial Class.
			/// </summary>
			public static readonly IntegerColumn RCMARFINCLASSNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMARFINCLASSNUM, _tableDef);
			/// <summary>
			/// User-defined text describing the unique A/R Financial Class.
			/// </summary>
			public static readonly CharColumn RCMARFINCLASS = DatabaseColumn.Create<CharColumn>(ColumnNames.RCMARFINCLASS, _tableDef);

			/// <summary>
			/// All columns from rcmarfinclass to be used in table-level queries
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
				RCMARFINCLASSNUM,
				RCMARFINCLASS,
			});

		}

		/// <summary>
		/// Declares string names for table columns
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// Number representing an RCM A/R Financial Class.
			/// </summary>
			public const string RCMARFINCLASSNUM = "rcmarfinclassnum";
			/// <summary>
			/// User-defined text describing the unique A/R Financial Class.
			/// </summary>
			public const string RCMARFINCLASS = "rcmarfinclass";
		}
		#endregion


		#region Member Variables

		private long _rcmarfinclassnum;
		/// <summary>
		/// Defaults to the shared default string instead of null.
		/// </summary>
		private string _rcmarfinclass = Default.ONBASE_DEFAULT_STRING;
		private static string _tableName;

		#endregion
	}
}
