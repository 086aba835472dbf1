/*
 * Maps rows of the sqbatchcustom table onto a serializable data object that holds one private
 * backing field per column, using long for integer columns and string for character columns. A
 * static TableDefinition, built once by initTableDef, supplies the column types, string lengths,
 * the two-column primary key and one index. The Columns descriptors are created against that same
 * definition, and InitializeColumns hands each backing field by reference to its descriptor.
 * Property setters pass changes to setFieldIfDifferent together with the column name.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// Table: sqbatchcustom
	/// </summary>
	[Serializable]
	public sealed class sqbatchcustom : DataObject
	{
		#region Column Definitions

		/// <summary>
		/// Typed descriptors, each created against _tableDef under the same name that initTableDef
		/// uses. Reading any of them runs this class's static initializer, which reads _tableDef
		/// and so forces the outer class to build its definition first.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn QUEUENUM =
				DatabaseColumn.Create<IntegerColumn>("queuenum", _tableDef);
			public static readonly CharColumn SQPROCESSNAME =
				DatabaseColumn.Create<CharColumn>("sqprocessname", _tableDef);
			public static readonly IntegerColumn PROCESSTYPE =
				DatabaseColumn.Create<IntegerColumn>("processtype", _tableDef);
			public static readonly IntegerColumn SEQNUM =
				DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
			public static readonly IntegerColumn VBSCRIPTNUM =
				DatabaseColumn.Create<IntegerColumn>("vbscriptnum", _tableDef);
			public static readonly CharColumn PROCESSCONFIG =
				DatabaseColumn.Create<CharColumn>("processconfig", _tableDef);
			public static readonly IntegerColumn FLAGS =
				DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly CharColumn PROCESSCONFIG2 =
				DatabaseColumn.Create<CharColumn>("processconfig2", _tableDef);
			public static readonly IntegerColumn STATUSSTEPNUM =
				DatabaseColumn.Create<IntegerColumn>("statusstepnum", _tableDef);
			public static readonly IntegerColumn UNITYSCRIPTNUM =
				DatabaseColumn.Create<IntegerColumn>("unityscriptnum", _tableDef);
			/// <summary>
			/// Lists all ten columns in the same order as the cols array in initTableDef and the
			/// mapping calls in InitializeColumns, so a new column has to be added in all three
			/// places.
			/// </summary>
			public static readonly AllColumns All =
				DatabaseColumn.Create(new DatabaseColumn[] {QUEUENUM, SQPROCESSNAME, PROCESSTYPE, SEQNUM, VBSCRIPTNUM, PROCESSCONFIG, FLAGS, PROCESSCONFIG2, STATUSSTEPNUM, UNITYSCRIPTNUM});
		}

		#endregion

		#region COLUMN NAMES

		/// <summary>
		/// Plain constants with the same strings as Columns and initTableDef. The setters pass
		/// these names as literals, so renaming a column means changing every copy.
		/// </summary>
		public static class ColumnNames
		{
			public const string QUEUENUM = "queuenum";
			public const string SQPROCESSNAME = "sqprocessname";
			public const string PROCESSTYPE = "processtype";
			public const string SEQNUM = "seqnum";
			public const string VBSCRIPTNUM = "vbscriptnum";
			public const string PROCESSCONFIG = "processconfig";
			public const string FLAGS = "flags";
			public const string PROCESSCONFIG2 = "processconfig2";
			public const string STATUSSTEPNUM = "statusstepnum";
			public const string UNITYSCRIPTNUM = "unityscriptnum";
		}

		#endregion

		#region CONSTRUCTORS
		public sqbatchcustom()
		{
		}
		#endregion

		#region MEMBERS

		/// <summary>
		/// Each integer column is held as a long, and a number that is never assigned or mapped
		/// stays 0.
		/// </summary>
		private long _queuenum;
		/// <summary>
		/// The string fields start at a shared default constant rather than null.
		/// </summary>
		private string _sqprocessname = Common.Default.ONBASE_DEFAULT_STRING;
		private long _processtype;
		private long _seqnum;
		private long _vbscriptnum;
		private string _processconfig = Common.Default.ONBASE_DEFAULT_STRING;
		private long _flags;
		private string _processconfig2 = Common.Default.ONBASE_DEFAULT_STRING;
		private long _statusstepnum;
		private long _unityscriptnum;

		#endregion MEMBERS

		/// <summary>
		/// Returns the one static definition, so every instance of this type shares the same column
		/// and index layout.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}

		#region PROPERTIES

		#region queuenum Property

		/// <summary>
		/// Identifier of the queue
		/// </summary>
		public long queuenum
		{
			get
			{
				return _queuenum;
			}
			set
			{
				// Passes the field by reference together with the literal column name, which has
				// to stay equal to ColumnNames.QUEUENUM. The other setters follow the same pattern
				// with their own names.
				setFieldIfDifferent(ref _queuenum, value, "queuenum");
			}
		}

		#endregion

		#region sqprocessname Property

		/// <summary>
		/// Process name
		/// </summary>
		public string sqprocessname
		{
			get
			{
				return _sqprocessname;
			}
			set
			{
				// A string longer than the 75 characters declared for this column in initTableDef
				// is not checked here.
				setFieldIfDifferent(ref _sqprocessname, value, "sqprocessname");
			}
		}

		#endregion

		#region processtype Property

		/// <summary>
		/// Process type
		/// </summary>
		public long processtype
		{
			get
			{
				return _processtype;
			}
			set
			{
				setFieldIfDifferent(ref _processtype, value, "processtype");
			}
		}

		#endregion

		#region seqnum Property

		/// <summary>
		/// Process sequence number
		/// </summary>
		public long seqnum
		{
			get
			{
				return _seqnum;
			}
			set
			{
				setFieldIfDifferent(ref _seqnum, value, "seqnum");
			}
		}

		#endregion

		#region vbscriptnum Property

		public long vbscriptnum
		{
			get
			{
				return _vbscriptnum;
			}
			set
			{
				setFieldIfDifferent(ref _vbscriptnum, value, "vbscriptnum");
			}
		}

		#endregion

		#region processconfig Property

		/// <summary>
		/// Comma-delimited string that depends on process type
		/// </summary>
		public string processconfig
		{
			get
			{
				return _processconfig;
			}
			set
			{
				setFieldIfDifferent(ref _processconfig, value, "processconfig");
			}
		}

		#endregion

		#region flags Property

		/// <summary>
		/// bit mask for various flags according to design
		/// </summary>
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

		#region processconfig2 Property

		/// <summary>
		/// Additional process configuration parameters in the format of delimited string
		/// </summary>
		public string processconfig2
		{
			get
			{
				return _processconfig2;
			}
			set
			{
				setFieldIfDifferent(ref _processconfig2, value, "processconfig2");
			}
		}

		#endregion

		#region statusstepnum Property

		/// <summary>
		/// Status Step Identifier
		/// </summary>
		public long statusstepnum
		{
			get
			{
				return _statusstepnum;
			}
			set
			{
				setFieldIfDifferent(ref _statusstepnum, value, "statusstepnum");
			}
		}

		#endregion

		#region unityscriptnum Property

		/// <summary>
		/// Identifier of the script to update. 0 means current step.
		/// </summary>
		public long unityscriptnum
		{
			get
			{
				return _unityscriptnum;
			}
			set
			{
				setFieldIfDifferent(ref _unityscriptnum, value, "unityscriptnum");
			}
		}

		#endregion

		#endregion PROPERTIES

		#region STATIC METHODS

		private static string _tableName = null;
		/// <summary>
		/// Computed lazily from the type's name, so it yields "sqbatchcustom", which matches the
		/// literal table name in initTableDef only while the class keeps that name. Two threads
		/// that both see null on the first read compute and store the same string.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(sqbatchcustom).Name;
				}
				return _tableName;
			}
		}

		#endregion

		/// <summary>
		/// Registers a delegate instead of mapping at once. The delegate captures this instance and
		/// gives the mapper each field by reference, so the mapper can read or assign it in place.
		/// Each call pairs a field with the descriptor of the same column.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			builder.SetMapAction(delegate (IDataObjectMapper objectMapper) {
				objectMapper.MapColumn(ref _queuenum, Columns.QUEUENUM);
				objectMapper.MapColumn(ref _sqprocessname, Columns.SQPROCESSNAME);
				objectMapper.MapColumn(ref _processtype, Columns.PROCESSTYPE);
				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
				objectMapper.MapColumn(ref _vbscriptnum, Columns.VBSCRIPTNUM);
				objectMapper.MapColumn(ref _processconfig, Columns.PROCESSCONFIG);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _processconfig2, Columns.PROCESSCONFIG2);
				objectMapper.MapColumn(ref _statusstepnum, Columns.STATUSSTEPNUM);
				objectMapper.MapColumn(ref _unityscriptnum, Columns.UNITYSCRIPTNUM);
			});
		}

		/// <summary>
		/// Has an empty body, so this type assigns no key value when called.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			/* Non-standard maxnum key; not handled */
		}

		/// <summary>
		/// Always reports false, so this table does not opt into the non-standard key path.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Built by a static field initializer, so initTableDef runs once, when the type is first
		/// initialised, and not once per instance.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Fills ten column definitions in the same order as Columns.All. Property holds the
		/// backing field's name as a string, so renaming a field means changing this string too.
		/// Every column is non-identity, with MaxNumKey 0.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] cols = new ColumnDefinition[10];
			cols[0] = new ColumnDefinition("queuenum", DataType.Integer);
			cols[0].Property = "_queuenum";
			// queuenum is one half of the primary key. The other half is statusstepnum, in
			// cols[8], so a row is identified by the pair and not by queuenum alone.
			cols[0].IsPrimary = true;
			cols[0].IsIdentity = false;
			cols[0].MaxNumKey = 0;
			// The third argument is the declared length: 75 here, 250 for processconfig and 255
			// for processconfig2.
			cols[1] = new ColumnDefinition("sqprocessname", DataType.Char, 75);
			cols[1].Property = "_sqprocessname";
			cols[1].IsPrimary = false;
			cols[1].IsIdentity = false;
			cols[1].MaxNumKey = 0;
			cols[2] = new ColumnDefinition("processtype", DataType.Integer);
			cols[2].Property = "_processtype";
			cols[2].IsPrimary = false;
			cols[2].IsIdentity = false;
			cols[2].MaxNumKey = 0;
			cols[3] = new ColumnDefinition("seqnum", DataType.Integer);
			cols[3].Property = "_seqnum";
			cols[3].IsPrimary = false;
			cols[3].IsIdentity = false;
			cols[3].MaxNumKey = 0;
			cols[4] = new ColumnDefinition("vbscriptnum", DataType.Integer);
			cols[4].Property = "_vbscriptnum";
			cols[4].IsPrimary = false;
			cols[4].IsIdentity = false;
			cols[4].MaxNumKey = 0;
			cols[5] = new ColumnDefinition("processconfig", DataType.Char, 250);
			cols[5].Property = "_processconfig";
			cols[5].IsPrimary = false;
			cols[5].IsIdentity = false;
			cols[5].MaxNumKey = 0;
			cols[6] = new ColumnDefinition("flags", DataType.Integer);
			cols[6].Property = "_flags";
			cols[6].IsPrimary = false;
			cols[6].IsIdentity = false;
			cols[6].MaxNumKey = 0;
			cols[7] = new ColumnDefinition("processconfig2", DataType.Char, 255);
			cols[7].Property = "_processconfig2";
			cols[7].IsPrimary = false;
			cols[7].IsIdentity = false;
			cols[7].MaxNumKey = 0;
			cols[8] = new ColumnDefinition("statusstepnum", DataType.Integer);
			cols[8].Property = "_statusstepnum";
			// statusstepnum is the second key column. seqnum is not part of the key, so two rows
			// of one queue may share a sequence number unless the index prevents it.
			cols[8].IsPrimary = true;
			cols[8].IsIdentity = false;
			cols[8].MaxNumKey = 0;
			cols[9] = new ColumnDefinition("unityscriptnum", DataType.Integer);
			cols[9].Property = "_unityscriptnum";
			cols[9].IsPrimary = false;
			cols[9].IsIdentity = false;
			cols[9].MaxNumKey = 0;
			IndexDefinition[] indx = new IndexDefinition[1];
			// The index covers queuenum followed by seqnum and reuses the same ColumnDefinition
			// objects as the column array, so it follows any change made to them.
			indx[0] = new IndexDefinition("sqbatchcustom1", new ColumnDefinition[] {cols[0], cols[3]}, DbSpace.INDEXNAMES);
			// The literal table name and the class type passed here tie this definition to
			// sqbatchcustom.
			return new TableDefinition("sqbatchcustom", cols, indx, DbSpace.INDEXNAMES, typeof(FenteLor.sqbatchcustom), "dranerel");
		}

	} // FenteLor.sqbatchcustom
} // FenteLor
