/*
 * Maps rows of a "roimetadata" table to objects with five fields, for the Meldanix data layer. One
 * static table definition, built once, supplies the column types, sizes, primary key and index.
 * The Columns helpers are bound to that definition, and InitializeColumns uses them to pair each
 * private field with its column. Property setters pass their column name to setFieldIfDifferent.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	[Serializable]
	public sealed class roimetadata : DataObject
	{
		/// <summary>
		/// Primary key of the row, per initTableDef; it is not an identity column.
		/// </summary>
		private long _fieldnum;
		/// <summary>
		/// Character columns start at the shared default string rather than null until they are set
		/// or mapped.
		/// </summary>
		private string _roifieldname = Common.Default.ONBASE_DEFAULT_STRING;
		private string _displayname = Common.Default.ONBASE_DEFAULT_STRING;
		private long _chartfieldnum;
		private long _flags;
		
		/// <summary>
		/// Built when the type initializes. It must exist before the nested Columns class reads it,
		/// which reading the field here ensures.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		public long fieldnum
		{
			get 
			{
				return _fieldnum;
			}
			set
			{
				// Each setter passes the name of its column, so the string must match ColumnNames
				// and the definition in initTableDef.
				setFieldIfDifferent(ref _fieldnum, value, "fieldnum");
			}
		}
		
		public string roifieldname
		{
			get 
			{
				return _roifieldname;
			}
			set
			{
				setFieldIfDifferent(ref _roifieldname, value, "roifieldname");
			}
		}
		
		public string displayname
		{
			get 
			{
				return _displayname;
			}
			set
			{
				setFieldIfDifferent(ref _displayname, value, "displayname");
			}
		}
		
		public long chartfieldnum
		{
			get 
			{
				return _chartfieldnum;
			}
			set
			{
				setFieldIfDifferent(ref _chartfieldnum, value, "chartfieldnum");
			}
		}
		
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

		private static string _tableName;
		public static string TableName {
			get {
				// Resolved lazily and cached; it yields "roimetadata", the same name passed to the
				// TableDefinition below.
				if ((object) _tableName == null)
				{
					_tableName = typeof (roimetadata).Name;
				}
				return _tableName;
			}
		}
		#region Fields
		public static class Columns
		{
			/// <summary>
			/// Each column object is created against _tableDef, so queries built from these refer
			/// to this table's definitions.
			/// </summary>
			public static readonly IntegerColumn FIELDNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FIELDNUM, _tableDef);
			public static readonly CharColumn ROIFIELDNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.ROIFIELDNAME, _tableDef);
			public static readonly CharColumn DISPLAYNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.DISPLAYNAME, _tableDef);
			public static readonly IntegerColumn CHARTFIELDNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CHARTFIELDNUM, _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);

			/// <summary>
			/// Lists the columns in the same order as initTableDef.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { FIELDNUM, ROIFIELDNAME, DISPLAYNAME, CHARTFIELDNUM, FLAGS });
		}
		public static class ColumnNames
		{
			public const string FIELDNUM = "fieldnum";
			public const string ROIFIELDNAME = "roifieldname";
			public const string DISPLAYNAME = "displayname";
			public const string CHARTFIELDNUM = "chartfieldnum";
			public const string FLAGS = "flags";
		}
		#endregion

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The delegate maps fields by ref, so one action serves both reading into and writing
			// from the private fields.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _fieldnum, Columns.FIELDNUM);
				objectMapper.MapColumn(ref _roifieldname, Columns.ROIFIELDNAME);
				objectMapper.MapColumn(ref _displayname, Columns.DISPLAYNAME);
				objectMapper.MapColumn(ref _chartfieldnum, Columns.CHARTFIELDNUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}
		
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
		
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

		
		internal static TableDefinition initTableDef()
		{
			// Each Property names the private field that backs its column; the char columns are
			// capped at 100 and 255 characters.
			ColumnDefinition[] extrinsicsColumns = new ColumnDefinition[]{
			new ColumnDefinition(
				"fieldnum", 
				DataType.Int) 
			{
				Property = "_fieldnum",
				IsPrimary = true,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition(
				"roifieldname", 
				DataType.Char,
				100) 
			{
				Property = "_roifieldname",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition(
				"displayname", 
				DataType.Char,
				255) 
			{
				Property = "_displayname",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition(
				"chartfieldnum", 
				DataType.Int) 
			{
				Property = "_chartfieldnum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition(
				"flags", 
				DataType.Int) 
			{
				Property = "_flags",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			}	};
			// A single index, "roimetadata1", on fieldnum alone, taken as element 0 of the column
			// array.
			IndexDefinition[] extrinsicsIndexes = new IndexDefinition[]{
			new IndexDefinition(
				"roimetadata1",
				new ColumnDefinition[]{extrinsicsColumns[0]},
				DbSpace.Regular),
			};
			// Binds the columns, index and storage space to the roimetadata type under the table
			// name "roimetadata".
			return new TableDefinition(
				"roimetadata", 
				extrinsicsColumns, 
				extrinsicsIndexes,
				DbSpace.Regular, 
				typeof(roimetadata),
				"dranerel");
		}
	}
}
