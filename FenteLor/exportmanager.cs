/*
 * Maps rows of the exportmanager table to objects whose single-column primary key, exportmgrnum,
 * can be generated. Each instance keeps a row's eight columns in private fields; property setters
 * pass writes through setFieldIfDifferent, and InitializeColumns binds each field to its Columns
 * entry for reading rows. The definition from initTableDef is built once in a static field and
 * shared by all instances and by the nested Columns class. SetMaxnumKey asks KeyGenerator for a
 * key only while exportmgrnum is still zero, so a key set by the caller or loaded from a row is
 * kept.
 */
#pragma warning disable CS1591
using System;

using Meldanix.Data;
using FenteLor.Common;
namespace FenteLor 
{
	/// <summary>
	/// Table/Class that represents exportmanager records/objects.
	/// </summary>
	[Serializable]
	public sealed class exportmanager : DataObject
	{
		#region Private Column Variables

		// Primary Key Column
		private global::System.Int64 _exportmgrnum;

		// Nullable Columns
		private global::System.String _exportmgrname = Default.ONBASE_DEFAULT_STRING;

		/// <summary>
		/// Declared Char with width 150 in initTableDef; like _exportmgrname it starts at the
		/// Default string constant rather than null.
		/// </summary>
		private global::System.String _autonamestring = Default.ONBASE_DEFAULT_STRING;

		/// <summary>
		/// The numeric columns from here on start at 0, the Int64 default, until set or loaded.
		/// </summary>
		private global::System.Int64 _formatnum;

		private global::System.Int64 _defaultdate;

		private global::System.Int64 _envelopenum;

		private global::System.Int64 _exportmgrflags;

		private global::System.Int64 _numbercopies;
		#endregion // Private Column Variables

		#region Constructors

		/// <summary>
		/// Default Constructor.
		/// </summary>
		public exportmanager()
		{
		}

		#endregion // Constructors

		#region Data Object Implementation

		/// <summary>
		/// Gets the Table Definition for exportmanager.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#region Column Objects

		/// <summary>
		/// Assigning a nonzero value here before SetMaxnumKey runs keeps a key from being
		/// generated.
		/// </summary>
		public global::System.Int64 exportmgrnum
		{
			get { return _exportmgrnum; }
			set { this.setFieldIfDifferent(ref _exportmgrnum, value, "exportmgrnum"); }
		}

		/// <summary>
		/// No length check is made here; initTableDef gives this column a width of 60.
		/// </summary>
		public global::System.String exportmgrname
		{
			get { return _exportmgrname; }
			set { this.setFieldIfDifferent(ref _exportmgrname, value, "exportmgrname"); }
		}

		public global::System.String autonamestring
		{
			get { return _autonamestring; }
			set { this.setFieldIfDifferent(ref _autonamestring, value, "autonamestring"); }
		}

		public global::System.Int64 formatnum
		{
			get { return _formatnum; }
			set { this.setFieldIfDifferent(ref _formatnum, value, "formatnum"); }
		}

		public global::System.Int64 defaultdate
		{
			get { return _defaultdate; }
			set { this.setFieldIfDifferent(ref _defaultdate, value, "defaultdate"); }
		}

		public global::System.Int64 envelopenum
		{
			get { return _envelopenum; }
			set { this.setFieldIfDifferent(ref _envelopenum, value, "envelopenum"); }
		}

		public global::System.Int64 exportmgrflags
		{
			get { return _exportmgrflags; }
			set { this.setFieldIfDifferent(ref _exportmgrflags, value, "exportmgrflags"); }
		}

		public global::System.Int64 numbercopies
		{
			get { return _numbercopies; }
			set { this.setFieldIfDifferent(ref _numbercopies, value, "numbercopies"); }
		}

		#endregion // Column Objects

		#endregion // Data Object Implementation

		#region Table Name
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					// Taken from the class name, so it reads "exportmanager" and follows a rename
					// of the class, while initTableDef keeps its own literal.
					_tableName = typeof(exportmanager).Name;
				}

				return _tableName;
			}
		}
		#endregion // Table Name

		#region Columns

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Each private field is handed by reference with the Columns entry of the same column;
			// a new column needs a line here as well as in initTableDef, Columns and ColumnNames.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _exportmgrnum, Columns.EXPORTMGRNUM);
				objectMapper.MapColumn(ref _exportmgrname, Columns.EXPORTMGRNAME);
				objectMapper.MapColumn(ref _autonamestring, Columns.AUTONAMESTRING);
				objectMapper.MapColumn(ref _formatnum, Columns.FORMATNUM);
				objectMapper.MapColumn(ref _defaultdate, Columns.DEFAULTDATE);
				objectMapper.MapColumn(ref _envelopenum, Columns.ENVELOPENUM);
				objectMapper.MapColumn(ref _exportmgrflags, Columns.EXPORTMGRFLAGS);
				objectMapper.MapColumn(ref _numbercopies, Columns.NUMBERCOPIES);
			});
		}

		#endregion // Columns

		#region Max Keys Methods

		///<summary>
		/// Calculates and sets max num keys for the current object.
		///</summary>
		///<param name="dataSourceName">Data source associated with the maxnum key calculation.</param>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Zero marks a key not yet assigned. Example: a new object has exportmgrnum 0, so a
			// key is generated; an object with exportmgrnum 12 is left as it is.
			if (exportmgrnum == 0)
			{
				// The generated value is written through the exportmgrnum property, so it takes
				// the same setFieldIfDifferent path as any other assignment; the call gets the
				// data source name and LegacyKeys.ExportManager.
				exportmgrnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ExportManager);
			}
		}

		/// <summary>
		/// Returns false for every instance; key values for this table come from SetMaxnumKey
		/// above.
		/// </summary>
		public override bool UseNonStandardKeyGeneration => false;


		#endregion // Keys

#region Table Object Creation

		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] colDefs = new ColumnDefinition[]
			{
				new ColumnDefinition("exportmgrnum", DataType.Integer)
				{
					// Property names the private field as a string, so a rename of _exportmgrnum
					// must be copied here. This is the only column in the file with a nonzero
					// MaxNumKey, and the one SetMaxnumKey fills.
					Property = "_exportmgrnum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 87,
				},
				new ColumnDefinition("exportmgrname", DataType.Char, 60)
				{
					Property = "_exportmgrname",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("autonamestring", DataType.Char, 150)
				{
					Property = "_autonamestring",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("formatnum", DataType.Integer)
				{
					Property = "_formatnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("defaultdate", DataType.Integer)
				{
					Property = "_defaultdate",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("envelopenum", DataType.Integer)
				{
					Property = "_envelopenum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("exportmgrflags", DataType.Integer)
				{
					Property = "_exportmgrflags",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("numbercopies", DataType.Integer)
				{
					Property = "_numbercopies",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
			};

			// Single-column index exportmanager1 on the primary key; it picks the column by
			// position, so colDefs[0] must stay exportmgrnum if the columns are reordered.
			IndexDefinition[] indexDefs = new[]
			{
				new IndexDefinition("exportmanager1", new[]{colDefs[0]}, DbSpace.Data),
			};

			// Runs once, from the static field initializer below; the table name literal here
			// matches the class name that TableName returns.
			return new TableDefinition("exportmanager", colDefs, indexDefs, DbSpace.Data, typeof(exportmanager), "dranerel");
		}

		#endregion // Table Object Creation

		#region Static Members

		public static class Columns
		{
			/// <summary>
			/// These fields read exportmanager._tableDef; first use of Columns runs the outer
			/// class's static initializer, so the definition already exists when each column is
			/// created.
			/// </summary>
			public static readonly IntegerColumn EXPORTMGRNUM = DatabaseColumn.Create<IntegerColumn>("exportmgrnum", _tableDef);
			public static readonly CharColumn EXPORTMGRNAME = DatabaseColumn.Create<CharColumn>("exportmgrname", _tableDef);
			public static readonly CharColumn AUTONAMESTRING = DatabaseColumn.Create<CharColumn>("autonamestring", _tableDef);
			public static readonly IntegerColumn FORMATNUM = DatabaseColumn.Create<IntegerColumn>("formatnum", _tableDef);
			public static readonly IntegerColumn DEFAULTDATE = DatabaseColumn.Create<IntegerColumn>("defaultdate", _tableDef);
			public static readonly IntegerColumn ENVELOPENUM = DatabaseColumn.Create<IntegerColumn>("envelopenum", _tableDef);
			public static readonly IntegerColumn EXPORTMGRFLAGS = DatabaseColumn.Create<IntegerColumn>("exportmgrflags", _tableDef);
			public static readonly IntegerColumn NUMBERCOPIES = DatabaseColumn.Create<IntegerColumn>("numbercopies", _tableDef);
			/// <summary>
			/// All lists the eight columns in the same order as colDefs.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { EXPORTMGRNUM, EXPORTMGRNAME, AUTONAMESTRING, FORMATNUM, DEFAULTDATE, ENVELOPENUM, EXPORTMGRFLAGS, NUMBERCOPIES });
		}

		public static class ColumnNames
		{
			/// <summary>
			/// Compile-time string constants for places that need a column name rather than a
			/// column object; each matches the name used in initTableDef.
			/// </summary>
			public const string EXPORTMGRNUM = "exportmgrnum";
			public const string EXPORTMGRNAME = "exportmgrname";
			public const string AUTONAMESTRING = "autonamestring";
			public const string FORMATNUM = "formatnum";
			public const string DEFAULTDATE = "defaultdate";
			public const string ENVELOPENUM = "envelopenum";
			public const string EXPORTMGRFLAGS = "exportmgrflags";
			public const string NUMBERCOPIES = "numbercopies";
		}

		/// <summary>
		/// Static, so the definition is built on first use of the type and shared by all instances.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Stays null until TableName is first read.
		/// </summary>
		private static string _tableName;
		#endregion // Static Members
	}
}
#pragma warning restore CS1591
