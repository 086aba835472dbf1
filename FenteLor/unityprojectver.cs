#pragma warning disable 109
#pragma warning disable 108
using System;

using System.Collections.Generic;

using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// Maps one revision of a project. Project number and version number together form the primary
	/// key.
	/// </summary>
	[Serializable]
	public sealed class unityprojectver
		: DataObject
	{
		/// <summary>
		/// Returns the definition shared by every instance, which is built once when the type is
		/// first used.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

	#region Properties

		/// <summary>
		/// This is half of the composite primary key, so each project may have many versions but
		/// each version number only once.
		/// </summary>
		private long	_unityprojectnum;
		public long	unityprojectnum
		{
			get { return _unityprojectnum; }
			set { setFieldIfDifferent( ref _unityprojectnum, value, ColumnNames.UNITYPROJECTNUM); }
		}

		#endregion

		#region Properties

		private long	_projectversionnum;
		public long	projectversionnum
		{
			get { return _projectversionnum; }
			set { setFieldIfDifferent( ref _projectversionnum, value, ColumnNames.PROJECTVERSIONNUM); }
		}

		#endregion

		#region Properties

		/// <summary>
		/// The default string is used in place of null, so a new row saves with a value. The column
		/// holds at most 255 characters.
		/// </summary>
		private string _objectcomment = Common.Default.ONBASE_DEFAULT_STRING;
		public string objectcomment
		{
			get { return _objectcomment; }
			set { setFieldIfDifferent( ref _objectcomment, value, ColumnNames.OBJECTCOMMENT); }
		}

		#endregion

		#region Properties

		/// <summary>
		/// Records when the revision last changed, paired with usernum for who changed it.
		/// </summary>
		private DateTime _lastmodified = Common.Default.ONBASE_DEFAULT_DATETIME;
		public DateTime lastmodified
		{
			get { return _lastmodified; }
			set { setFieldIfDifferent( ref _lastmodified, value, ColumnNames.LASTMODIFIED); }
		}

		#endregion

		#region Properties

		/// <summary>
		/// This column has its own index, unityprojectver2, so looking up versions by assembly
		/// avoids a table scan.
		/// </summary>
		private long	_unityassemblynum;
		public long	unityassemblynum
		{
			get { return _unityassemblynum; }
			set { setFieldIfDifferent( ref _unityassemblynum, value, ColumnNames.UNITYASSEMBLYNUM); }
		}

		#endregion

		#region Properties

		private long	_usernum;
		public long	usernum
		{
			get { return _usernum; }
			set { setFieldIfDifferent( ref _usernum, value, ColumnNames.USERNUM); }
		}

		#endregion

		#region Table Information

		/// <summary>
		/// Must be declared before the Columns class is used, because each column there is created
		/// against this definition. Marked NonSerialized so the shared definition is not copied
		/// with each serialized row.
		/// </summary>
		[NonSerialized] private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Table-specific columns
		/// </summary>
		public static class Columns
		{
			/// <summary>A unique integer identifier assigned to this Unity project.</summary>
			public static readonly IntegerColumn UNITYPROJECTNUM	 = DatabaseColumn.Create<IntegerColumn>("unityprojectnum", _tableDef);
			/// <summary>A unique integer identifier assigned to this build version of the Unity project.</summary>
			public static readonly IntegerColumn PROJECTVERSIONNUM	 = DatabaseColumn.Create<IntegerColumn>("projectversionnum", _tableDef);
			/// <summary>A text description of this revision of the Unity project.</summary>
			public static readonly CharColumn OBJECTCOMMENT	 = DatabaseColumn.Create<CharColumn>("objectcomment", _tableDef);
			/// <summary>The date and time at which this Unity project was last updated.</summary>
			public static readonly DateTimeColumn LASTMODIFIED	 = DatabaseColumn.Create<DateTimeColumn>("lastmodified", _tableDef);
			/// <summary>A unique integer identifier assigned to the Unity assembly that contains the code of this project.</summary>
			public static readonly IntegerColumn UNITYASSEMBLYNUM	 = DatabaseColumn.Create<IntegerColumn>("unityassemblynum", _tableDef);
			/// <summary>A unique integer identifier assigned to the user that last updated this Unity project version.</summary>
			public static readonly IntegerColumn USERNUM	 = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
			/// <summary>All table columns.</summary>
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { UNITYPROJECTNUM, PROJECTVERSIONNUM, OBJECTCOMMENT, LASTMODIFIED, UNITYASSEMBLYNUM, USERNUM });
		}

		/// <summary>
		/// Table-specific column names
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>A unique integer identifier assigned to this Unity project.</summary>
			public const string UNITYPROJECTNUM = "unityprojectnum";
			/// <summary>A unique integer identifier assigned to this build version of the Unity project.</summary>
			public const string PROJECTVERSIONNUM = "projectversionnum";
			/// <summary>A text description of this revision of the Unity project.</summary>
			public const string OBJECTCOMMENT = "objectcomment";
			/// <summary>The date and time at which this Unity project was last updated.</summary>
			public const string LASTMODIFIED = "lastmodified";
			/// <summary>A unique integer identifier assigned to the Unity assembly that contains the code of this project.</summary>
			public const string UNITYASSEMBLYNUM = "unityassemblynum";
			/// <summary>A unique integer identifier assigned to the user that last updated this Unity project version.</summary>
			public const string USERNUM = "usernum";
		}

		/// <summary>
		/// The table name.
		/// </summary>
		private static string _tableName;

		/// <summary>
		/// Lazily returns the class name, which matches the table name given to TableDefinition.
		/// </summary>
		public  static string	TableName
		{
			get
			{
				if(_tableName == null)
				{
					_tableName = typeof(unityprojectver).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// Initializes all columns for this data object
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Each column in Columns.All needs a matching MapColumn line here, or that field is
			// never loaded or saved.
			builder
				.SetMapAction(
				delegate(IDataObjectMapper objectMapper)
				{
					objectMapper.MapColumn(ref _unityprojectnum, Columns.UNITYPROJECTNUM);
					objectMapper.MapColumn(ref _projectversionnum, Columns.PROJECTVERSIONNUM);
					objectMapper.MapColumn(ref _objectcomment, Columns.OBJECTCOMMENT);
					objectMapper.MapColumn(ref _lastmodified, Columns.LASTMODIFIED);
					objectMapper.MapColumn(ref _unityassemblynum, Columns.UNITYASSEMBLYNUM);
					objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
				});
		}
		#endregion

		#region Migration Helper
		/// <summary>
		/// Sets the maximum numeric value for the primary key for this data object, if needed.
		/// </summary>
		/// <param name="dataSourceName">The data source name</param>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		/// <summary>
		/// False means keys follow the standard path. SetMaxnumKey generates nothing, since both
		/// key parts are supplied by the caller.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}
		#endregion

		#region Constructor
		/// <summary>
		/// Indexes refer to columns by array position: 0 and 1 are the key pair, and 4 is
		/// unityassemblynum. Keep positions aligned if the array changes.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columns = new ColumnDefinition[6] {
				new ColumnDefinition("unityprojectnum", DataType.Integer)
					{
						Property = "_unityprojectnum",
						IsPrimary = true,
						IsIdentity = false,
						MaxNumKey = 0
					},
				new ColumnDefinition("projectversionnum", DataType.Integer)
					{
						Property = "_projectversionnum",
						IsPrimary = true,
						IsIdentity = false,
						MaxNumKey = 0
					},
				new ColumnDefinition("objectcomment", DataType.Char, 255)
					{
						Property = "_objectcomment",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0
					},
				new ColumnDefinition("lastmodified", DataType.DateTime)
					{
						Property = "_lastmodified",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0
					},
				new ColumnDefinition("unityassemblynum", DataType.Integer)
					{
						Property = "_unityassemblynum",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0
					},
				new ColumnDefinition("usernum", DataType.Integer)
					{
						Property = "_usernum",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0
					}
			};

			// The key-pair index is not flagged IsUnique, even though both of its columns are
			// marked IsPrimary.
			IndexDefinition[] indexes = new IndexDefinition[]
			{
				new IndexDefinition("unityprojectver1", new ColumnDefinition[] { columns[0], columns[1] }, DbSpace.Content ),
				new IndexDefinition("unityprojectver2", new ColumnDefinition[] { columns[4] }, DbSpace.Content )
			};

			return new TableDefinition(
				"unityprojectver",
				columns,
				indexes,
				DbSpace.Content,
				typeof ( unityprojectver),
				"dranerel" );
		}
		#endregion
	}
}
#pragma warning restore 109
#pragma warning restore 108
