using System;
using Meldanix.Data;
using Meldanix.ADCU;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>Provides access to the chtsearchfieldcfg table.</summary>

	[Serializable()]
	public sealed class chtsearchfieldcfg : DataObject
	{

		/// <summary>
		/// Static initialisation runs initTableDef once per type, before any instance exists. The
		/// nested Columns class reads _tableDef, so this field must be assigned before Columns is
		/// first used.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		private long _fieldnum;
		private long _uicontext;
		private long _seqnum;
		private long _chtsrchfldenabled;
		private long _flags;

		/// <summary>Read-Only access to the Database Table Definition.</summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}



		/// <summary>Access to the fieldnum field.</summary>
		public long fieldnum
		{
			get { return _fieldnum; }
			// The base helper gets the column name together with the new value, so a changed value
			// is recorded against that column.
			set { base.setFieldIfDifferent(ref _fieldnum, value, "fieldnum"); }
		}



		/// <summary>Access to the uicontext field.</summary>
		public long uicontext
		{
			get { return _uicontext; }
			set { base.setFieldIfDifferent(ref _uicontext, value, "uicontext"); }
		}



		/// <summary>Access to the seqnum field.</summary>
		public long seqnum
		{
			get { return _seqnum; }
			set { base.setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
		}



		/// <summary>Access to the chtsrchfldenabled field.</summary>
		public long chtsrchfldenabled
		{
			get { return _chtsrchfldenabled; }
			set { base.setFieldIfDifferent(ref _chtsrchfldenabled, value, "chtsrchfldenabled"); }
		}



		/// <summary>Access to the flags field.</summary>
		public long flags
		{
			get { return _flags; }
			set { base.setFieldIfDifferent(ref _flags, value, "flags"); }
		}

		private static string _tableName;

		/// <summary>Provides the DB database TableName for this object.</summary>
		public static string TableName
		{
			get
			{
				// The name is computed lazily and cached. If two threads race, both store the same
				// string, so the result is always the class name.
				if (_tableName == null) { _tableName = typeof(chtsearchfieldcfg).Name; }
				return _tableName;
			}
		}


		/// <summary>
		/// Binds each private field to its column, so reads and writes go straight to the fields
		/// and skip the property setters. Each column appears once, in the same order as
		/// Columns.All.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Fields are passed by ref so the mapper can fill them in place when it loads a row.
			// Adding a column needs a field, a Columns entry, a ColumnNames constant, a
			// ColumnDefinition and a MapColumn call here.
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
				objectMapper.MapColumn(ref _fieldnum, Columns.FIELDNUM);

				objectMapper.MapColumn(ref _uicontext, Columns.UICONTEXT);

				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);

				objectMapper.MapColumn(ref _chtsrchfldenabled, Columns.CHTSRCHFLDENABLED);

				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}



		/// <summary>
		/// Left empty because every column has MaxNumKey 0, so there is no key to generate. The
		/// caller supplies fieldnum and uicontext.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{



		}

		/// <summary>
		/// False keeps key generation on the standard path. That fits the empty SetMaxnumKey above.
		/// </summary>
		public override bool UseNonStandardKeyGeneration => false;

		/// <summary>Provides a column reference for all the supported columns.</summary>
		public static class Columns
		{
			public static readonly IntegerColumn FIELDNUM = DatabaseColumn.Create<IntegerColumn>("fieldnum", _tableDef);

			public static readonly IntegerColumn UICONTEXT = DatabaseColumn.Create<IntegerColumn>("uicontext", _tableDef);

			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);

			public static readonly IntegerColumn CHTSRCHFLDENABLED = DatabaseColumn.Create<IntegerColumn>("chtsrchfldenabled", _tableDef);

			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);


			/// <summary>
			/// All lists the columns in table order. It must hold every column from initTableDef,
			/// or the columns left out are not included wherever All is used.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(FIELDNUM, UICONTEXT, SEQNUM, CHTSRCHFLDENABLED, FLAGS);
		}

		/// <summary>Provides the constant names for the supported columns.</summary>
		public static class ColumnNames
		{
			/// <summary>
			/// These constants must match the names given to DatabaseColumn.Create and
			/// ColumnDefinition, since columns are matched by name.
			/// </summary>
			public const string FIELDNUM = "fieldnum";

			public const string UICONTEXT = "uicontext";

			public const string SEQNUM = "seqnum";

			public const string CHTSRCHFLDENABLED = "chtsrchfldenabled";

			public const string FLAGS = "flags";


		}

		/// <summary>
		/// The order of the columns array is used by position. indexes[0] and indexes[1] pick
		/// columns[1] and columns[0], so moving a column would move an index onto another column.
		/// </summary>
		internal static TableDefinition initTableDef()
		{

			ColumnDefinition[] columns = new ColumnDefinition[5];

			columns[0] = new ColumnDefinition("fieldnum", DataType.Long);
			// Property holds the name of the backing field as a plain string, so the compiler does
			// not check it. Renaming _fieldnum means changing this string as well.
			columns[0].Property = "_fieldnum";
			// fieldnum and uicontext together form the composite primary key. Each pair may appear
			// only once, but either value on its own can repeat.
			columns[0].IsPrimary = true;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 0;
			//Setting as Regular Column since Maxnum Key Value was 0

			columns[1] = new ColumnDefinition("uicontext", DataType.Long);
			columns[1].Property = "_uicontext";
			columns[1].IsPrimary = true;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			//Setting as Regular Column since Maxnum Key Value was 0

			columns[2] = new ColumnDefinition("seqnum", DataType.Long);
			columns[2].Property = "_seqnum";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
			//Setting as Regular Column since Maxnum Key Value was 0

			columns[3] = new ColumnDefinition("chtsrchfldenabled", DataType.Long);
			columns[3].Property = "_chtsrchfldenabled";
			columns[3].IsPrimary = false;
			columns[3].IsIdentity = false;
			columns[3].MaxNumKey = 0;
			//Setting as Regular Column since Maxnum Key Value was 0

			columns[4] = new ColumnDefinition("flags", DataType.Long);
			columns[4].Property = "_flags";
			columns[4].IsPrimary = false;
			columns[4].IsIdentity = false;
			columns[4].MaxNumKey = 0;
			//Setting as Regular Column since Maxnum Key Value was 0

			IndexDefinition[] indexes = new IndexDefinition[2];
			// Each key column also gets its own single-column index, so lookups by uicontext alone
			// or by fieldnum alone do not need both key parts. Both indexes live in DbSpace.Meta,
			// the same space as the table.
			indexes[0] = new IndexDefinition("chtsearchfieldcfg1", new ColumnDefinition[] { columns[1] }, DbSpace.Meta);
			indexes[1] = new IndexDefinition("chtsearchfieldcfg2", new ColumnDefinition[] { columns[0] }, DbSpace.Meta);


			// The table name here matches the class name, and TableName is built from that class
			// name. Renaming the class without changing this string would make the two differ.
			return new TableDefinition("chtsearchfieldcfg", columns, indexes, DbSpace.Meta, typeof(chtsearchfieldcfg), "dranerel");
		}
		public chtsearchfieldcfg()
		{

		}

	}



	/// <summary>Provides access to the chtxdiagnosis table.</summary>

	[Serializable()]
	public sealed class chtxdiagnosis : DataObject
	{

		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		private long _chtnum;
		private long _diagnum;
		private long _seqnum;
		private long _diagnosistype;
		private long _diagnosispriority;
		/// <summary>
		/// The field starts from the shared default date rather than DateTime's own default. An
		/// unsaved record therefore holds the same empty date as other tables.
		/// </summary>
		private DateTime _diagnosisdatetime = Default.ONBASE_DEFAULT_DATETIME;
		private long _flags;

		/// <summary>Read-Only access to the Database Table Definition.</summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}



		/// <summary>Access to the chtnum field.</summary>
		public long chtnum
		{
			get { return _chtnum; }
			set { base.setFieldIfDifferent(ref _chtnum, value, "chtnum"); }
		}



		/// <summary>Access to the diagnum field.</summary>
		public long diagnum
		{
			get { return _diagnum; }
			set { base.setFieldIfDifferent(ref _diagnum, value, "diagnum"); }
		}



		/// <summary>Access to the seqnum field.</summary>
		public long seqnum
		{
			get { return _seqnum; }
			set { base.setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
		}



		/// <summary>Access to the diagnosistype field.</summary>
		public long diagnosistype
		{
			get { return _diagnosistype; }
			set { base.setFieldIfDifferent(ref _diagnosistype, value, "diagnosistype"); }
		}



		/// <summary>Access to the diagnosispriority field.</summary>
		public long diagnosispriority
		{
			get { return _diagnosispriority; }
			set { base.setFieldIfDifferent(ref _diagnosispriority, value, "diagnosispriority"); }
		}



		/// <summary>Access to the diagnosisdatetime field.</summary>
		public DateTime diagnosisdatetime
		{
			get { return _diagnosisdatetime; }
			set { base.setFieldIfDifferent(ref _diagnosisdatetime, value, "diagnosisdatetime"); }
		}



		/// <summary>Access to the flags field.</summary>
		public long flags
		{
			get { return _flags; }
			set { base.setFieldIfDifferent(ref _flags, value, "flags"); }
		}

		private static string _tableName;

		/// <summary>Provides the DB database TableName for this object.</summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null) { _tableName = typeof(chtxdiagnosis).Name; }
				return _tableName;
			}
		}


		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
				objectMapper.MapColumn(ref _chtnum, Columns.CHTNUM);

				objectMapper.MapColumn(ref _diagnum, Columns.DIAGNUM);

				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);

				objectMapper.MapColumn(ref _diagnosistype, Columns.DIAGNOSISTYPE);

				objectMapper.MapColumn(ref _diagnosispriority, Columns.DIAGNOSISPRIORITY);

				objectMapper.MapColumn(ref _diagnosisdatetime, Columns.DIAGNOSISDATETIME);

				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}



		public override void SetMaxnumKey(string dataSourceName)
		{



		}

		public override bool UseNonStandardKeyGeneration => false;

		/// <summary>Provides a column reference for all the supported columns.</summary>
		public static class Columns
		{
			public static readonly IntegerColumn CHTNUM = DatabaseColumn.Create<IntegerColumn>("chtnum", _tableDef);

			public static readonly IntegerColumn DIAGNUM = DatabaseColumn.Create<IntegerColumn>("diagnum", _tableDef);

			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);

			public static readonly IntegerColumn DIAGNOSISTYPE = DatabaseColumn.Create<IntegerColumn>("diagnosistype", _tableDef);

			public static readonly IntegerColumn DIAGNOSISPRIORITY = DatabaseColumn.Create<IntegerColumn>("diagnosispriority", _tableDef);

			public static readonly DateTimeColumn DIAGNOSISDATETIME = DatabaseColumn.Create<DateTimeColumn>("diagnosisdatetime", _tableDef);

			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);


			public static readonly AllColumns All = DatabaseColumn.Create(CHTNUM, DIAGNUM, SEQNUM, DIAGNOSISTYPE, DIAGNOSISPRIORITY, DIAGNOSISDATETIME, FLAGS);
		}

		/// <summary>Provides the constant names for the supported columns.</summary>
		public static class ColumnNames
		{
			public const string CHTNUM = "chtnum";

			public const string DIAGNUM = "diagnum";

			public const string SEQNUM = "seqnum";

			public const string DIAGNOSISTYPE = "diagnosistype";

			public const string DIAGNOSISPRIORITY = "diagnosispriority";

			public const string DIAGNOSISDATETIME = "diagnosisdatetime";

			public const string FLAGS = "flags";


		}

		/// <summary>
		/// No column is primary or has a MaxNumKey. Rows are identified only by their values, and
		/// more than one diagnosis may share a chtnum.
		/// </summary>
		internal static TableDefinition initTableDef()
		{

			ColumnDefinition[] columns = new ColumnDefinition[7];

			columns[0] = new ColumnDefinition("chtnum", DataType.Long);
			columns[0].Property = "_chtnum";
			columns[0].IsPrimary = false;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 0;
			//Setting as Regular Column since Maxnum Key Value was 0

			columns[1] = new ColumnDefinition("diagnum", DataType.Long);
			columns[1].Property = "_diagnum";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			//Setting as Regular Column since Maxnum Key Value was 0

			columns[2] = new ColumnDefinition("seqnum", DataType.Long);
			columns[2].Property = "_seqnum";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
			//Setting as Regular Column since Maxnum Key Value was 0

			columns[3] = new ColumnDefinition("diagnosistype", DataType.Long);
			columns[3].Property = "_diagnosistype";
			columns[3].IsPrimary = false;
			columns[3].IsIdentity = false;
			columns[3].MaxNumKey = 0;
			//Setting as Regular Column since Maxnum Key Value was 0

			columns[4] = new ColumnDefinition("diagnosispriority", DataType.Long);
			columns[4].Property = "_diagnosispriority";
			columns[4].IsPrimary = false;
			columns[4].IsIdentity = false;
			columns[4].MaxNumKey = 0;
			//Setting as Regular Column since Maxnum Key Value was 0

			columns[5] = new ColumnDefinition("diagnosisdatetime", DataType.DateTime);
			columns[5].Property = "_diagnosisdatetime";
			columns[5].IsPrimary = false;
			columns[5].IsIdentity = false;
			columns[5].MaxNumKey = 0;
			//Setting as Regular Column since Maxnum Key Value was 0

			columns[6] = new ColumnDefinition("flags", DataType.Long);
			columns[6].Property = "_flags";
			columns[6].IsPrimary = false;
			columns[6].IsIdentity = false;
			columns[6].MaxNumKey = 0;
			//Setting as Regular Column since Maxnum Key Value was 0

			IndexDefinition[] indexes = new IndexDefinition[1];
			// The only index is on chtnum, the first column, so reading all diagnoses of one chart
			// uses it. Moving columns[0] would change which column is indexed.
			indexes[0] = new IndexDefinition("chtxdiagnosis1", new ColumnDefinition[] { columns[0] }, DbSpace.Main);


			// Unlike chtsearchfieldcfg, this table and its index are stored in DbSpace.Main.
			return new TableDefinition("chtxdiagnosis", columns, indexes, DbSpace.Main, typeof(chtxdiagnosis), "dranerel");
		}
		public chtxdiagnosis()
		{

		}

	}



	/// <summary>Provides access to the chtxdiagrelgroup table.</summary>

	[Serializable()]
	public sealed class chtxdiagrelgroup : DataObject
	{

		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		private long _chtnum;
		private long _diagrelgroupnum;
		private long _seqnum;

		/// <summary>Read-Only access to the Database Table Definition.</summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}



		/// <summary>Access to the chtnum field.</summary>
		public long chtnum
		{
			get { return _chtnum; }
			set { base.setFieldIfDifferent(ref _chtnum, value, "chtnum"); }
		}



		/// <summary>Access to the diagrelgroupnum field.</summary>
		public long diagrelgroupnum
		{
			get { return _diagrelgroupnum; }
			set { base.setFieldIfDifferent(ref _diagrelgroupnum, value, "diagrelgroupnum"); }
		}



		/// <summary>Access to the seqnum field.</summary>
		public long seqnum
		{
			get { return _seqnum; }
			set { base.setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
		}

		private static string _tableName;

		/// <summary>Provides the DB database TableName for this object.</summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null) { _tableName = typeof(chtxdiagrelgroup).Name; }
				return _tableName;
			}
		}


		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
				objectMapper.MapColumn(ref _chtnum, Columns.CHTNUM);

				objectMapper.MapColumn(ref _diagrelgroupnum, Columns.DIAGRELGROUPNUM);

				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
			});
		}



		public override void SetMaxnumKey(string dataSourceName)
		{



		}

		public override bool UseNonStandardKeyGeneration => false;

		/// <summary>Provides a column reference for all the supported columns.</summary>
		public static class Columns
		{
			public static readonly IntegerColumn CHTNUM = DatabaseColumn.Create<IntegerColumn>("chtnum", _tableDef);

			public static readonly IntegerColumn DIAGRELGROUPNUM = DatabaseColumn.Create<IntegerColumn>("diagrelgroupnum", _tableDef);

			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);


			public static readonly AllColumns All = DatabaseColumn.Create(CHTNUM, DIAGRELGROUPNUM, SEQNUM);
		}

		/// <summary>Provides the constant names for the supported columns.</summary>
		public static class ColumnNames
		{
			public const string CHTNUM = "chtnum";

			public const string DIAGRELGROUPNUM = "diagrelgroupnum";

			public const string SEQNUM = "seqnum";


		}

		/// <summary>
		/// This table has no primary key and no generated key. chtnum is indexed so a chart's group
		/// rows can be found, and seqnum is stored as given.
		/// </summary>
		internal static TableDefinition initTableDef()
		{

			ColumnDefinition[] columns = new ColumnDefinition[3];

			columns[0] = new ColumnDefinition("chtnum", DataType.Long);
			columns[0].Property = "_chtnum";
			columns[0].IsPrimary = false;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 0;
			//Setting as Regular Column since Maxnum Key Value was 0

			columns[1] = new ColumnDefinition("diagrelgroupnum", DataType.Long);
			columns[1].Property = "_diagrelgroupnum";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			//Setting as Regular Column since Maxnum Key Value was 0

			columns[2] = new ColumnDefinition("seqnum", DataType.Long);
			columns[2].Property = "_seqnum";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
			//Setting as Regular Column since Maxnum Key Value was 0

			IndexDefinition[] indexes = new IndexDefinition[1];
			// This is an index on chtnum, columns[0]. It is not unique, so one chart can list
			// several groups.
			indexes[0] = new IndexDefinition("chtxdiagrelgroup1", new ColumnDefinition[] { columns[0] }, DbSpace.Main);


			return new TableDefinition("chtxdiagrelgroup", columns, indexes, DbSpace.Main, typeof(chtxdiagrelgroup), "dranerel");
		}
		public chtxdiagrelgroup()
		{

		}

	}



	/// <summary>Provides access to the chtxlocation table.</summary>

	[Serializable()]
	public sealed class chtxlocation : DataObject
	{

		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		private long _chtnum;
		private long _unitnum;
		/// <summary>
		/// Both string fields start from the shared default string, never null. Code that reads a
		/// record that was never loaded gets that default.
		/// </summary>
		private string _clroom = Default.ONBASE_DEFAULT_STRING;
		private string _bed = Default.ONBASE_DEFAULT_STRING;
		private DateTime _starttime = Default.ONBASE_DEFAULT_DATETIME;

		/// <summary>Read-Only access to the Database Table Definition.</summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}



		/// <summary>Access to the chtnum field.</summary>
		public long chtnum
		{
			get { return _chtnum; }
			set { base.setFieldIfDifferent(ref _chtnum, value, "chtnum"); }
		}



		/// <summary>Access to the unitnum field.</summary>
		public long unitnum
		{
			get { return _unitnum; }
			set { base.setFieldIfDifferent(ref _unitnum, value, "unitnum"); }
		}



		/// <summary>Access to the clroom field.</summary>
		public string clroom
		{
			get { return _clroom; }
			set { base.setFieldIfDifferent(ref _clroom, value, "clroom"); }
		}



		/// <summary>Access to the bed field.</summary>
		public string bed
		{
			get { return _bed; }
			set { base.setFieldIfDifferent(ref _bed, value, "bed"); }
		}



		/// <summary>Access to the starttime field.</summary>
		public DateTime starttime
		{
			get { return _starttime; }
			set { base.setFieldIfDifferent(ref _starttime, value, "starttime"); }
		}

		private static string _tableName;

		/// <summary>Provides the DB database TableName for this object.</summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null) { _tableName = typeof(chtxlocation).Name; }
				return _tableName;
			}
		}


		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
				objectMapper.MapColumn(ref _chtnum, Columns.CHTNUM);

				objectMapper.MapColumn(ref _unitnum, Columns.UNITNUM);

				objectMapper.MapColumn(ref _clroom, Columns.CLROOM);

				objectMapper.MapColumn(ref _bed, Columns.BED);

				objectMapper.MapColumn(ref _starttime, Columns.STARTTIME);
			});
		}



		public override void SetMaxnumKey(string dataSourceName)
		{



		}

		public override bool UseNonStandardKeyGeneration => false;

		/// <summary>Provides a column reference for all the supported columns.</summary>
		public static class Columns
		{
			public static readonly IntegerColumn CHTNUM = DatabaseColumn.Create<IntegerColumn>("chtnum", _tableDef);

			public static readonly IntegerColumn UNITNUM = DatabaseColumn.Create<IntegerColumn>("unitnum", _tableDef);

			public static readonly CharColumn CLROOM = DatabaseColumn.Create<CharColumn>("clroom", _tableDef);

			public static readonly CharColumn BED = DatabaseColumn.Create<CharColumn>("bed", _tableDef);

			public static readonly DateTimeColumn STARTTIME = DatabaseColumn.Create<DateTimeColumn>("starttime", _tableDef);


			public static readonly AllColumns All = DatabaseColumn.Create(CHTNUM, UNITNUM, CLROOM, BED, STARTTIME);
		}

		/// <summary>Provides the constant names for the supported columns.</summary>
		public static class ColumnNames
		{
			public const string CHTNUM = "chtnum";

			public const string UNITNUM = "unitnum";

			public const string CLROOM = "clroom";

			public const string BED = "bed";

			public const string STARTTIME = "starttime";


		}

		internal static TableDefinition initTableDef()
		{

			ColumnDefinition[] columns = new ColumnDefinition[5];

			columns[0] = new ColumnDefinition("chtnum", DataType.Long);
			columns[0].Property = "_chtnum";
			columns[0].IsPrimary = false;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 0;
			//Setting as Regular Column since Maxnum Key Value was 0

			columns[1] = new ColumnDefinition("unitnum", DataType.Long);
			columns[1].Property = "_unitnum";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			//Setting as Regular Column since Maxnum Key Value was 0

			columns[2] = new ColumnDefinition("clroom", DataType.Char, 10);
			columns[2].Property = "_clroom";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
			//Setting as Regular Column since Maxnum Key Value was 0

			columns[3] = new ColumnDefinition("bed", DataType.Char, 9);
			columns[3].Property = "_bed";
			columns[3].IsPrimary = false;
			columns[3].IsIdentity = false;
			columns[3].MaxNumKey = 0;
			//Setting as Regular Column since Maxnum Key Value was 0

			columns[4] = new ColumnDefinition("starttime", DataType.DateTime);
			columns[4].Property = "_starttime";
			columns[4].IsPrimary = false;
			columns[4].IsIdentity = false;
			columns[4].MaxNumKey = 0;
			//Setting as Regular Column since Maxnum Key Value was 0

			IndexDefinition[] indexes = new IndexDefinition[1];
			// Location rows are found by chart through this chtnum index. The table has no primary
			// key, so one chart may hold several locations.
			indexes[0] = new IndexDefinition("chtxlocation1", new ColumnDefinition[] { columns[0] }, DbSpace.Main);


			return new TableDefinition("chtxlocation", columns, indexes, DbSpace.Main, typeof(chtxlocation), "dranerel");
		}
		public chtxlocation()
		{

		}

	}



	/// <summary>Provides access to the chtxprocedure table.</summary>

	[Serializable()]
	public sealed class chtxprocedure : DataObject
	{

		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		private long _chtnum;
		private long _medprocnum;
		private long _seqnum;

		/// <summary>Read-Only access to the Database Table Definition.</summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}



		/// <summary>Access to the chtnum field.</summary>
		public long chtnum
		{
			get { return _chtnum; }
			set { base.setFieldIfDifferent(ref _chtnum, value, "chtnum"); }
		}



		/// <summary>Access to the medprocnum field.</summary>
		public long medprocnum
		{
			get { return _medprocnum; }
			set { base.setFieldIfDifferent(ref _medprocnum, value, "medprocnum"); }
		}



		/// <summary>Access to the seqnum field.</summary>
		public long seqnum
		{
			get { return _seqnum; }
			set { base.setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
		}

		private static string _tableName;

		/// <summary>Provides the DB database TableName for this object.</summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null) { _tableName = typeof(chtxprocedure).Name; }
				return _tableName;
			}
		}


		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
				objectMapper.MapColumn(ref _chtnum, Columns.CHTNUM);

				objectMapper.MapColumn(ref _medprocnum, Columns.MEDPROCNUM);

				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
			});
		}



		public override void SetMaxnumKey(string dataSourceName)
		{



		}

		public override bool UseNonStandardKeyGeneration => false;

		/// <summary>Provides a column reference for all the supported columns.</summary>
		public static class Columns
		{
			public static readonly IntegerColumn CHTNUM = DatabaseColumn.Create<IntegerColumn>("chtnum", _tableDef);

			public static readonly IntegerColumn MEDPROCNUM = DatabaseColumn.Create<IntegerColumn>("medprocnum", _tableDef);

			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);


			public static readonly AllColumns All = DatabaseColumn.Create(CHTNUM, MEDPROCNUM, SEQNUM);
		}

		/// <summary>Provides the constant names for the supported columns.</summary>
		public static class ColumnNames
		{
			public const string CHTNUM = "chtnum";

			public const string MEDPROCNUM = "medprocnum";

			public const string SEQNUM = "seqnum";


		}

		/// <summary>
		/// This follows the same layout as chtxdiagrelgroup: three Long columns, none of them key
		/// or generated, with an index on chtnum only.
		/// </summary>
		internal static TableDefinition initTableDef()
		{

			ColumnDefinition[] columns = new ColumnDefinition[3];

			columns[0] = new ColumnDefinition("chtnum", DataType.Long);
			columns[0].Property = "_chtnum";
			columns[0].IsPrimary = false;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 0;
			//Setting as Regular Column since Maxnum Key Value was 0

			columns[1] = new ColumnDefinition("medprocnum", DataType.Long);
			columns[1].Property = "_medprocnum";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			//Setting as Regular Column since Maxnum Key Value was 0

			columns[2] = new ColumnDefinition("seqnum", DataType.Long);
			columns[2].Property = "_seqnum";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
			//Setting as Regular Column since Maxnum Key Value was 0

			IndexDefinition[] indexes = new IndexDefinition[1];
			// The chtnum index sits in DbSpace.Main together with the table, so one chart's
			// procedures are read through it.
			indexes[0] = new IndexDefinition("chtxprocedure1", new ColumnDefinition[] { columns[0] }, DbSpace.Main);


			return new TableDefinition("chtxprocedure", columns, indexes, DbSpace.Main, typeof(chtxprocedure), "dranerel");
		}
		public chtxprocedure()
		{

		}

	}
}
