#pragma warning disable 109
#pragma warning disable 108
using System;

using System.Collections.Generic;

using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// Defines a scripted import operation. Its number is the primary key and its name is also
	/// unique.
	/// </summary>
	[Serializable]
	public sealed class unityscriptedoper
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
		/// Zero means unassigned. SetMaxnumKey replaces it with a generated legacy key during
		/// migration.
		/// </summary>
		private long	_unityopernum;
		public long	unityopernum
		{
			get { return _unityopernum; }
			set { setFieldIfDifferent( ref _unityopernum, value, ColumnNames.UNITYOPERNUM); }
		}

		#endregion

		#region Properties

		/// <summary>
		/// Has the unique index unityscriptedoper4, so two operations cannot share a name. The
		/// default string is used in place of null, and the column holds at most 255 characters.
		/// </summary>
		private string _unityopername = Common.Default.ONBASE_DEFAULT_STRING;
		public string unityopername
		{
			get { return _unityopername; }
			set { setFieldIfDifferent( ref _unityopername, value, ColumnNames.UNITYOPERNAME); }
		}

		#endregion

		#region Properties

		private long	_unityhandlernum;
		public long	unityhandlernum
		{
			get { return _unityhandlernum; }
			set { setFieldIfDifferent( ref _unityhandlernum, value, ColumnNames.UNITYHANDLERNUM); }
		}

		#endregion

		#region Properties

		/// <summary>
		/// The column comment lists 0 as none, 1 as file import and 2 as database load. The field
		/// defaults to 0, and the column is indexed as unityscriptedoper2.
		/// </summary>
		private long	_unityimporttype;
		public long	unityimporttype
		{
			get { return _unityimporttype; }
			set { setFieldIfDifferent( ref _unityimporttype, value, ColumnNames.UNITYIMPORTTYPE); }
		}

		#endregion

		#region Properties

		private long	_unityhandcatnum;
		public long	unityhandcatnum
		{
			get { return _unityhandcatnum; }
			set { setFieldIfDifferent( ref _unityhandcatnum, value, ColumnNames.UNITYHANDCATNUM); }
		}

		#endregion

		#region Properties

		private long	_defaultdxlvl;
		public long	defaultdxlvl
		{
			get { return _defaultdxlvl; }
			set { setFieldIfDifferent( ref _defaultdxlvl, value, ColumnNames.DEFAULTDXLVL); }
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
			/// <summary>A unique integer identifier assigned to this unity operation.</summary>
			public static readonly IntegerColumn UNITYOPERNUM	 = DatabaseColumn.Create<IntegerColumn>("unityopernum", _tableDef);
			/// <summary>The display name of this operation, as shown in the administrative ISYS snap-in.</summary>
			public static readonly CharColumn UNITYOPERNAME	 = DatabaseColumn.Create<CharColumn>("unityopername", _tableDef);
			/// <summary>A unique integer identifier referencing the FenteLor.unityimporthandler table. This table contains the codebase of each handler for imported files. Each operation can be associated with a single handler.</summary>
			public static readonly IntegerColumn UNITYHANDLERNUM	 = DatabaseColumn.Create<IntegerColumn>("unityhandlernum", _tableDef);
			/// <summary>Categorizes this operation with respect to the type of files that are imported into Unity. Values are:
			///	0 - None
			///	1 - File Import
			///	2 - Database Load</summary>
			public static readonly IntegerColumn UNITYIMPORTTYPE	 = DatabaseColumn.Create<IntegerColumn>("unityimporttype", _tableDef);
			/// <summary>If this operation automatically registers files with Text Retrieval, specifies the document handling category to use when registering the imported files.</summary>
			public static readonly IntegerColumn UNITYHANDCATNUM	 = DatabaseColumn.Create<IntegerColumn>("unityhandcatnum", _tableDef);
			/// <summary>If this operation automatically registers files with Text Retrieval, specifies the default text retrieval automation level for handling imported documents.</summary>
			public static readonly IntegerColumn DEFAULTDXLVL	 = DatabaseColumn.Create<IntegerColumn>("defaultdxlvl", _tableDef);
			/// <summary>All table columns.</summary>
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { UNITYOPERNUM, UNITYOPERNAME, UNITYHANDLERNUM, UNITYIMPORTTYPE, UNITYHANDCATNUM, DEFAULTDXLVL });
		}

		/// <summary>
		/// Table-specific column names
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>A unique integer identifier assigned to this unity operation.</summary>
			public const string UNITYOPERNUM = "unityopernum";
			/// <summary>The display name of this operation, as shown in the administrative ISYS snap-in.</summary>
			public const string UNITYOPERNAME = "unityopername";
			/// <summary>A unique integer identifier referencing the FenteLor.unityimporthandler table. This table contains the codebase of each handler for imported files. Each operation can be associated with a single handler.</summary>
			public const string UNITYHANDLERNUM = "unityhandlernum";
			/// <summary>Categorizes this operation with respect to the type of files that are imported into Unity. Values are:
			///	0 - None
			///	1 - File Import
			///	2 - Database Load</summary>
			public const string UNITYIMPORTTYPE = "unityimporttype";
			/// <summary>If this operation automatically registers files with Text Retrieval, specifies the document handling category to use when registering the imported files.</summary>
			public const string UNITYHANDCATNUM = "unityhandcatnum";
			/// <summary>If this operation automatically registers files with Text Retrieval, specifies the default text retrieval automation level for handling imported documents.</summary>
			public const string DEFAULTDXLVL = "defaultdxlvl";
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
					_tableName = typeof(unityscriptedoper).Name;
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
					objectMapper.MapColumn(ref _unityopernum, Columns.UNITYOPERNUM);
					objectMapper.MapColumn(ref _unityopername, Columns.UNITYOPERNAME);
					objectMapper.MapColumn(ref _unityhandlernum, Columns.UNITYHANDLERNUM);
					objectMapper.MapColumn(ref _unityimporttype, Columns.UNITYIMPORTTYPE);
					objectMapper.MapColumn(ref _unityhandcatnum, Columns.UNITYHANDCATNUM);
					objectMapper.MapColumn(ref _defaultdxlvl, Columns.DEFAULTDXLVL);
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
			// Only rows without a key get one, so a row whose key was carried over keeps it and
			// running the method twice does not change it.
			if (unityopernum == 0)
			{
				// Uses the legacy counter for this key type, scoped to the given data source.
				unityopernum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.UnityOperNum);
			}
		}

		/// <summary>
		/// Returns false, so the legacy generation above is the only special key handling for this
		/// table.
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
		/// Indexes refer to columns by array position: 0 is the number, 1 is the name, 2 is the
		/// handler and 3 is the import type. Keep positions aligned if the array changes.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columns = new ColumnDefinition[6] {
				new ColumnDefinition("unityopernum", DataType.Integer)
					{
						// MaxNumKey is set to 399 on the key column only. The other tables here
						// leave it at 0.
						Property = "_unityopernum",
						IsPrimary = true,
						IsIdentity = false,
						MaxNumKey = 399
					},
				new ColumnDefinition("unityopername", DataType.Char, 255)
					{
						Property = "_unityopername",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0
					},
				new ColumnDefinition("unityhandlernum", DataType.Integer)
					{
						Property = "_unityhandlernum",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0
					},
				new ColumnDefinition("unityimporttype", DataType.Integer)
					{
						Property = "_unityimporttype",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0
					},
				new ColumnDefinition("unityhandcatnum", DataType.Integer)
					{
						Property = "_unityhandcatnum",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0
					},
				new ColumnDefinition("defaultdxlvl", DataType.Integer)
					{
						Property = "_defaultdxlvl",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0
					}
			};

			IndexDefinition[] indexes = new IndexDefinition[]
			{
				new IndexDefinition("unityscriptedoper1", new ColumnDefinition[] { columns[0] }, DbSpace.Content )
					{
						IsUnique = true,
					},
				new IndexDefinition("unityscriptedoper2", new ColumnDefinition[] { columns[3] }, DbSpace.Content ),
				new IndexDefinition("unityscriptedoper3", new ColumnDefinition[] { columns[2] }, DbSpace.Content ),
				new IndexDefinition("unityscriptedoper4", new ColumnDefinition[] { columns[1] }, DbSpace.Content )
					{
						IsUnique = true,
					}
			};

			return new TableDefinition(
				"unityscriptedoper",
				columns,
				indexes,
				DbSpace.Content,
				typeof ( unityscriptedoper),
				"dranerel" );
		}
		#endregion
	}
}
#pragma warning restore 109
#pragma warning restore 108
