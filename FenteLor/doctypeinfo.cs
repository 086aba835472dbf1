namespace FenteLor
{
	using System;
	using Meldanix.Data;
	/// <summary>
	/// Defines extended document type information: Document Type Information and Document Type Extension details.
	/// </summary>
	[Serializable]
	public sealed class doctypeinfo : DataObject
	{
		/// <summary><para>Gets the table definition object that describes the doctypeinfo table.</para></summary>
		/// <returns>The TableDefinition object that contains the definition of the doctypeinfo table.</returns>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			// Returns the single static definition shared by all doctypeinfo instances.
			return doctypeinfo._tableDef;
		}
		/// <summary>
		/// Primary key of this table. The column is SmallInt, so long values outside that range
		/// cannot be stored.
		/// </summary>
		private long _itemtypenum;
		/// <summary>
		/// Gets or sets the itemtypenum property for the doctypeinfo type.
		/// The itemtypenum property type is long.
		/// </summary>
		public long itemtypenum
		{
			get
			{
				return this._itemtypenum;
			}
			set
			{
				// The property name string must match, because it is the name under which the
				// change is recorded.
				base.setFieldIfDifferent<long>(ref this._itemtypenum, value, "itemtypenum");
			}
		}
		/// <summary>
		/// The four text fields start at the shared default string instead of null. Each maps to a
		/// 255-character column.
		/// </summary>
		private string _departmentuse = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Gets or sets the departmentuse property for the doctypeinfo type.
		/// The departmentuse property type is string.
		/// </summary>
		public string departmentuse
		{
			get
			{
				return this._departmentuse;
			}
			set
			{
				base.setFieldIfDifferent<String>(ref this._departmentuse, value, "departmentuse");
			}
		}
		private string _documentsource = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Gets or sets the documentsource property for the doctypeinfo type.
		/// The documentsource property type is string.
		/// </summary>
		public string documentsource
		{
			get
			{
				return this._documentsource;
			}
			set
			{
				base.setFieldIfDifferent<String>(ref this._documentsource, value, "documentsource");
			}
		}
		private string _businessapp = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Gets or sets the businessapp property for the doctypeinfo type.
		/// The businessapp property type is string.
		/// </summary>
		public string businessapp
		{
			get
			{
				return this._businessapp;
			}
			set
			{
				base.setFieldIfDifferent<String>(ref this._businessapp, value, "businessapp");
			}
		}
		private string _workflowuse = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Gets or sets the workflowuse property for the doctypeinfo type.
		/// The workflowuse property type is string.
		/// </summary>
		public string workflowuse
		{
			get
			{
				return this._workflowuse;
			}
			set
			{
				base.setFieldIfDifferent<String>(ref this._workflowuse, value, "workflowuse");
			}
		}
		private static string _tableName;
		/// <summary>
		/// Gets the name of the database table that stores doctypeinfo records.
		/// </summary>
		public static string TableName
		{
			get
			{
				// Lazy initialization. Concurrent first reads all assign the same string.
				if (doctypeinfo._tableName == null)
				{
					// Derived from the class name, which happens to equal the "doctypeinfo"
					// literal in initTableDef. Renaming the class would separate the two.
					doctypeinfo._tableName = typeof(FenteLor.doctypeinfo).Name;
				}
				return doctypeinfo._tableName;
			}
		}
		/// <summary>
		/// Column definitions for this data object.
		/// </summary>
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			// Every persisted field must be mapped here by reference, or it is skipped on load and
			// save.
			builder.SetMapAction((objectMapper) =>
			{
				objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
				objectMapper.MapColumn(ref _departmentuse, Columns.DEPARTMENTUSE);
				objectMapper.MapColumn(ref _documentsource, Columns.DOCUMENTSOURCE);
				objectMapper.MapColumn(ref _businessapp, Columns.BUSINESSAPP);
				objectMapper.MapColumn(ref _workflowuse, Columns.WORKFLOWUSE);
			});
		}
		/// <summary>
		/// Performs the processing required to find the first unused key in a MaxnumKey column.
		/// </summary>
		/// <param name="dataSourceName">The name of the data source that this object will be saved in. Passed to calls to MaxnumKeys.GetUnreservedKey.</param>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
		/// <summary>
		/// Performs the processing required to use a nonstandard method to generate new primary keys for a record.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			// Standard key generation is used. No column has a MaxNumKey value, so the caller
			// provides itemtypenum.
			get
			{
				return false;
			}
		}
		/// <summary>
		/// Initializes the table definition used for the doctypeinfo table.
		/// </summary>
		/// <returns>The TableDefinition object for doctypeinfo.</returns>
		internal static TableDefinition initTableDef()
		{
			// Property strings must exactly match the backing field names declared above.
			ColumnDefinition[] columns =
			{
				new ColumnDefinition("itemtypenum", DataType.SmallInt)
				{
					Property = "_itemtypenum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("departmentuse", DataType.StringFixedLength, 255)
				{
					Property = "_departmentuse",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("documentsource", DataType.StringFixedLength, 255)
				{
					Property = "_documentsource",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("businessapp", DataType.StringFixedLength, 255)
				{
					Property = "_businessapp",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("workflowuse", DataType.StringFixedLength, 255)
				{
					Property = "_workflowuse",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				}
			};
			// Indexes columns[0], which is itemtypenum. Unlike doctypeext1, this index does not
			// set IsUnique, so any uniqueness rests on the primary key flag alone.
			IndexDefinition[] indexes =
			{
				new IndexDefinition("doctypeinfo1", new ColumnDefinition[] { columns[0] }, DbSpace.Main)
			};
			// Placed in DbSpace.Main and bound to doctypeinfo. The literal table name must match
			// the name used by the database.
			return new TableDefinition("doctypeinfo", columns, indexes, DbSpace.Main, typeof(FenteLor.doctypeinfo), "dranerel");
		}
		/// <summary>
		/// Initializes a new instance of the doctypeinfo class with default values.
		/// </summary>
		public doctypeinfo()
		{
		}

		/// <summary>
		/// Static reference to the table definition of this data object.
		/// </summary>
		[NonSerialized]
		static TableDefinition _tableDef = doctypeinfo.initTableDef();

		/// <summary>
		/// Static references to all columns.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Reference to itemtypenum column.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemtypenum", _tableDef);
			/// <summary>
			/// Reference to departmentuse column.
			/// </summary>
			public static readonly Meldanix.Data.CharColumn DEPARTMENTUSE = DatabaseColumn.Create<Meldanix.Data.CharColumn>("departmentuse", _tableDef);
			/// <summary>
			/// Reference to documentsource column.
			/// </summary>
			public static readonly Meldanix.Data.CharColumn DOCUMENTSOURCE = DatabaseColumn.Create<Meldanix.Data.CharColumn>("documentsource", _tableDef);
			/// <summary>
			/// Reference to businessapp column.
			/// </summary>
			public static readonly Meldanix.Data.CharColumn BUSINESSAPP = DatabaseColumn.Create<Meldanix.Data.CharColumn>("businessapp", _tableDef);
			/// <summary>
			/// Reference to workflowuse column.
			/// </summary>
			public static readonly Meldanix.Data.CharColumn WORKFLOWUSE = DatabaseColumn.Create<Meldanix.Data.CharColumn>("workflowuse", _tableDef);
			/// <summary>
			/// Reference to all columns in this data object.
			/// </summary>
			public static readonly Meldanix.Data.AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ITEMTYPENUM, DEPARTMENTUSE, DOCUMENTSOURCE, BUSINESSAPP, WORKFLOWUSE });
		}
		/// <summary>
		/// Static reference to all column names.
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// Reference to the itemtypenum column name.
			/// </summary>
			public const string ITEMTYPENUM = "itemtypenum";
			/// <summary>
			/// Reference to the departmentuse column name.
			/// </summary>
			public const string DEPARTMENTUSE = "departmentuse";
			/// <summary>
			/// Reference to the documentsource column name.
			/// </summary>
			public const string DOCUMENTSOURCE = "documentsource";
			/// <summary>
			/// Reference to the businessapp column name.
			/// </summary>
			public const string BUSINESSAPP = "businessapp";
			/// <summary>
			/// Reference to the workflowuse column name.
			/// </summary>
			public const string WORKFLOWUSE = "workflowuse";
		}
	}
}
