/*
 * Maps one row of the lbcustdefineddata table onto an object with three Int64 fields and one
 * string. initTableDef builds the static TableDefinition once during type initialization. In it,
 * lockboxnum and fieldid form the composite primary key, customfieldname is a Char column sized
 * 51, and the only index covers lockboxnum alone. InitializeColumns binds each field to its
 * Columns entry, and each setter passes its field and column name to setFieldIfDifferent.
 */
using System;
using Meldanix.ADCU;
using Meldanix.Data;

namespace FenteLor
{
	[Serializable]
	public sealed class lbcustdefineddata : DataObject
	{
		#region Column variable declaration.

		/// <summary>
		/// Fields without an access keyword are private by default; _customfieldname starts at the
		/// shared default string constant and the integers start at 0.
		/// </summary>
		private Int64		_lockboxnum;Int64		_fieldid;String		_customfieldname = Common.Default.ONBASE_DEFAULT_STRING;
		Int64		_keytypenum;
		#endregion

		#region Database table name

		private static String _tableName = null;

		#endregion

		#region AccessType Sets and Gets (public interface)

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		public Int64 lockboxnum
		{
			get { return _lockboxnum; }
			set { setFieldIfDifferent(ref _lockboxnum, value, "lockboxnum"); }
		}
		public Int64 fieldid
		{
			get { return _fieldid; }
			set { setFieldIfDifferent(ref _fieldid, value, "fieldid"); }
		}
		public String customfieldname
		{
			get { return _customfieldname; }
			set { setFieldIfDifferent(ref _customfieldname, value, "customfieldname"); }
		}
		public Int64 keytypenum
		{
			get { return _keytypenum; }
			set { setFieldIfDifferent(ref _keytypenum, value, "keytypenum"); }
		}

		#endregion // AccessType Sets and Gets (public interface)

		#region Constructors

 

		static public string TableName
		{
			get
			{
				// Lazily cached; the result "lbcustdefineddata" equals the table name given in
				// initTableDef.
				if (_tableName == null)
				{
                    _tableName = typeof(lbcustdefineddata).Name;
				}
				return _tableName;
			}
		}

		#endregion

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Registers the lambda without running it; each field goes to MapColumn by reference,
			// in declaration order.
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
			
			objectMapper.MapColumn(ref _lockboxnum, Columns.LOCKBOXNUM);
			objectMapper.MapColumn(ref _fieldid, Columns.FIELDID);
			objectMapper.MapColumn(ref _customfieldname, Columns.CUSTOMFIELDNAME);
			objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
			
			});
		}

		#region Base Method Overrides
		/// <summary>
		/// Empty: there is no identity column and MaxNumKey is 0 throughout, so this class assigns
		/// neither lockboxnum nor fieldid.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			
		}

		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		#endregion

		#region Static Definition

		internal	static TableDefinition initTableDef()
		{
			ColumnDefinition[] aColumns = new ColumnDefinition[]
			{
				new ColumnDefinition("lockboxnum", DataType.Int)
				{
					Property = "_lockboxnum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("fieldid", DataType.Int)
				{
					Property = "_fieldid",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("customfieldname", DataType.Char, 51)
				{
					Property = "_customfieldname",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("keytypenum", DataType.Int)
				{
					Property = "_keytypenum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				}
			};

			// Only position 0, lockboxnum, is indexed, the leading part of the two-column primary
			// key; reordering aColumns would move this index to another column.
			IndexDefinition[] aIndices = new IndexDefinition[]
			{
				new IndexDefinition("lbcustdefineddata1", new ColumnDefinition[]{aColumns[0]}, DbSpace.IndexSpace)
			};
			// The type passed is lbcustdefineddata itself, tying this definition to the class
			// whose GetTableDefinition returns it.
			return new TableDefinition("lbcustdefineddata", aColumns, aIndices, DbSpace.RowSpace, typeof(lbcustdefineddata), "dranerel");
		}
		[NonSerialized]
		static		TableDefinition _tableDef = initTableDef();

		#endregion


		#region Helper classes to decrease Reflection calls.

		public static class Columns
		{
			/// <summary>
			/// Reading _tableDef runs the outer static initializer if it has not yet run, so the
			/// definition exists before these column objects are created.
			/// </summary>
			public static readonly IntegerColumn LOCKBOXNUM= DatabaseColumn.Create<IntegerColumn>("lockboxnum", _tableDef);
			public static readonly IntegerColumn FIELDID= DatabaseColumn.Create<IntegerColumn>("fieldid", _tableDef);
			public static readonly CharColumn CUSTOMFIELDNAME= DatabaseColumn.Create<CharColumn>("customfieldname", _tableDef);
			public static readonly IntegerColumn KEYTYPENUM= DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(LOCKBOXNUM,
			                                                              FIELDID,
			                                                              CUSTOMFIELDNAME,
			                                                              KEYTYPENUM);
		}

		public static class ColumnNames
		{
			public const String LOCKBOXNUM = "lockboxnum";
			public const String FIELDID = "fieldid";
			public const String CUSTOMFIELDNAME = "customfieldname";
			public const String KEYTYPENUM = "keytypenum";
		}
		#endregion
	}
}
