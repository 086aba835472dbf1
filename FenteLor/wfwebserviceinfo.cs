/*
 * Maps one row of the wfwebserviceinfo table to a serializable DataObject with a numeric key, a
 * name, a WSDL location and a flags value. initTableDef builds the table description once, when
 * the type is initialized. GetTableDefinition hands that description to the base class, and the
 * typed Columns handles are created against it. InitializeColumns binds each backing field to its
 * column handle, while the public setters pass changes through setFieldIfDifferent. SetMaxnumKey
 * fills in a generated key only for rows whose key is still zero.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// WebServiceInfo Import Export Table Entity
	/// </summary>
	[Serializable]
	public sealed class wfwebserviceinfo : DataObject
	{
		/// <summary>
		/// Returns the TableDefinition object that describes the database table into which this class is mapped.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			// Every instance returns the same static definition object, so any change made to it
			// through one row is seen by all rows of this type.
			return _tableDef;
		}
		#region Data Fields
		long _webservicenum;
		public long webservicenum
		{
			get
			{
				return _webservicenum;
			}
			set
			{
				// The setter goes through setFieldIfDifferent with the column name as a string,
				// rather than assigning the field directly.
				setFieldIfDifferent(ref _webservicenum, value, "webservicenum");
			}
		}
		/// <summary>
		/// Text fields start from Common.Default.ONBASE_DEFAULT_STRING rather than null.
		/// </summary>
		string _webservicename = Common.Default.ONBASE_DEFAULT_STRING;
		public string webservicename
		{
			get
			{
				return _webservicename;
			}
			set
			{
				setFieldIfDifferent(ref _webservicename, value, "webservicename");
			}
		}
		string _wsdllocation = Common.Default.ONBASE_DEFAULT_STRING;
		public string wsdllocation
		{
			get
			{
				return _wsdllocation;
			}
			set
			{
				setFieldIfDifferent(ref _wsdllocation, value, "wsdllocation");
			}
		}
		long _flags;
		public long flags
		{
			get
			{
				return _flags;
			}
			set
			{
				setFieldIfDifferent(ref _flags, value, "flags");
			}
		}
		#endregion

		/// <summary>
		/// Built once during static initialization. The nested Columns class reads this field, so
		/// touching Columns first runs this type's static initializer, and the definition exists
		/// before any column handle is created.
		/// </summary>
		[NonSerialized]
		internal static TableDefinition _tableDef = initTableDef();

		public static class Columns
		{
			public static readonly IntegerColumn WEBSERVICENUM = DatabaseColumn.Create<IntegerColumn>("webservicenum", _tableDef);
			public static readonly CharColumn WEBSERVICENAME = DatabaseColumn.Create<CharColumn>("webservicename", _tableDef);
			public static readonly CharColumn WSDLLOCATION = DatabaseColumn.Create<CharColumn>("wsdllocation", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

			/// <summary>
			/// All lists the four handles in the same order as the column definitions in
			/// initTableDef.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { WEBSERVICENUM, WEBSERVICENAME, WSDLLOCATION, FLAGS });
		}

		public static class ColumnNames
		{
			public const string WEBSERVICENUM = "webservicenum";
			public const string WEBSERVICENAME = "webservicename";
			public const string WSDLLOCATION = "wsdllocation";
			public const string FLAGS = "flags";
		}

		static string _tableName = default(string);

		public static string TableName
		{
			get
			{
				// On first read this is set to the class name, which equals the "wfwebserviceinfo"
				// literal given to TableDefinition. Renaming the class would change this value but
				// not that literal.
				if ((_tableName) == null)
					_tableName = typeof(wfwebserviceinfo).Name;

				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The mapper receives the backing fields by ref, so it can reach them without the
			// property setters or setFieldIfDifferent.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _webservicenum, Columns.WEBSERVICENUM);
				objectMapper.MapColumn(ref _webservicename, Columns.WEBSERVICENAME);
				objectMapper.MapColumn(ref _wsdllocation, Columns.WSDLLOCATION);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

		public override void SetMaxnumKey(string dataSourceName)
		{
			// Zero means the row has no key yet. A new row with webservicenum 0 gets a generated
			// key, while one carrying 42 keeps 42.
			if (webservicenum == 0)
			{
				webservicenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.WebServiceNum);
			}
		}

		public override bool UseNonStandardKeyGeneration { get { return false; } }

		internal static TableDefinition initTableDef()
		{
			ColumnDefinition webservicenumColumn = new ColumnDefinition("webservicenum", DataType.INTEGER);
			webservicenumColumn.Property = "_webservicenum";
			webservicenumColumn.IsPrimary = true;
			webservicenumColumn.IsIdentity = false;
			// Only the primary key column carries a nonzero MaxNumKey; every other column here
			// sets 0.
			webservicenumColumn.MaxNumKey = 537;
			// The name is 128 characters wide; wsdllocation below is 255.
			ColumnDefinition webservicenameColumn = new ColumnDefinition("webservicename", DataType.CHAR, 128L);
			webservicenameColumn.Property = "_webservicename";
			webservicenameColumn.IsPrimary = false;
			webservicenameColumn.IsIdentity = false;
			webservicenameColumn.MaxNumKey = 0;
			ColumnDefinition wsdllocationColumn = new ColumnDefinition("wsdllocation", DataType.CHAR, 255L);
			wsdllocationColumn.Property = "_wsdllocation";
			wsdllocationColumn.IsPrimary = false;
			wsdllocationColumn.IsIdentity = false;
			wsdllocationColumn.MaxNumKey = 0;
			ColumnDefinition flagsColumn = new ColumnDefinition("flags", DataType.INTEGER);
			flagsColumn.Property = "_flags";
			flagsColumn.IsPrimary = false;
			flagsColumn.IsIdentity = false;
			flagsColumn.MaxNumKey = 0;
			ColumnDefinition[] columnDefArray = new ColumnDefinition[] {
				webservicenumColumn,
				webservicenameColumn,
				wsdllocationColumn,
				flagsColumn};
			var indexDefinitions = new IndexDefinition[1];
			// The single unique index covers only the key column.
			indexDefinitions[0] = new IndexDefinition("wfwebserviceinfo1", new ColumnDefinition[] { webservicenumColumn }, DbSpace.None);
			indexDefinitions[0].IsUnique = true;
			return new TableDefinition("wfwebserviceinfo", columnDefArray, indexDefinitions, DbSpace.None, typeof(wfwebserviceinfo), "dranerel");
		}
	} // wfwebserviceinfo
}
