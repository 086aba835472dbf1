/*
 * Maps one row of the amagendasection table: an outline section with its title, minutes text,
 * number, start time, parent section, sequence and number type. Static initialization runs
 * initTableDef to build the ten-column schema, then the nested Columns handles are created from
 * it, and InitializeColumns binds each private field to its handle. Setters pass every change
 * through setFieldIfDifferent with the column name, and SetMaxnumKey draws a key only while
 * agendasectionnum is zero. The table and both indexes live in the DranerelIndex space, whereas
 * amagendasectemp, with fewer columns, uses DranerelData.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Net.Http;
using System.Xml.Serialization;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// Container for agenda outline sections
	/// </summary>
	[global::System.Serializable]
	public sealed class amagendasection : DataObject
	{
		/// <summary>
		/// Primary key; zero means unassigned and is what SetMaxnumKey checks before drawing a key.
		/// </summary>
		private long _agendasectionnum;
		private string _agendasectionname = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Holds the section's minutes, defined in initTableDef as Varchar with a length of 64000,
		/// against 255 for the Char name column.
		/// </summary>
		private string _amminutes = Common.Default.ONBASE_DEFAULT_STRING;
		private long _agendaoutlinenum;
		private long _flags;
		private long _parentsecnum;
		private long _seqnum;
		/// <summary>
		/// Defined as Char with a length of 30; like the other strings it starts at the shared
		/// default string instead of null.
		/// </summary>
		private string _amnumber = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Starts at Common.Default.ONBASE_DEFAULT_DATETIME instead of default(DateTime), so a
		/// fresh object reports that shared value until a time is set or loaded.
		/// </summary>
		private DateTime _amstarttime = Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _amnumbertypenum;

		/// <summary>
		/// Built once by initTableDef when the type initializes and returned to every instance by
		/// GetTableDefinition.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Creating these handles reads _tableDef, which forces the outer static fields to
		/// initialize first; All lists all ten columns in ColumnDefinition order.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn AGENDASECTIONNUM = DatabaseColumn.Create<IntegerColumn>("agendasectionnum", _tableDef);
			public static readonly CharColumn AGENDASECTIONNAME = DatabaseColumn.Create<CharColumn>("agendasectionname", _tableDef);
			/// <summary>
			/// AMMINUTES is a VarcharColumn while AGENDASECTIONNAME and AMNUMBER are CharColumn,
			/// matching the Varchar and Char types given in initTableDef.
			/// </summary>
			public static readonly VarcharColumn AMMINUTES = DatabaseColumn.Create<VarcharColumn>("amminutes", _tableDef);
			public static readonly IntegerColumn AGENDAOUTLINENUM = DatabaseColumn.Create<IntegerColumn>("agendaoutlinenum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly IntegerColumn PARENTSECNUM = DatabaseColumn.Create<IntegerColumn>("parentsecnum", _tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
			public static readonly CharColumn AMNUMBER = DatabaseColumn.Create<CharColumn>("amnumber", _tableDef);
			public static readonly DateTimeColumn AMSTARTTIME = DatabaseColumn.Create<DateTimeColumn>("amstarttime", _tableDef);
			public static readonly IntegerColumn AMNUMBERTYPENUM = DatabaseColumn.Create<IntegerColumn>("amnumbertypenum", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {AGENDASECTIONNUM, AGENDASECTIONNAME, AMMINUTES, AGENDAOUTLINENUM, FLAGS, PARENTSECNUM, SEQNUM, AMNUMBER, AMSTARTTIME, AMNUMBERTYPENUM });
		}

		/// <summary>
		/// Compile-time constants with the same names as the handles, for places that need a
		/// constant string.
		/// </summary>
		public static class ColumnNames
		{
			public const string AGENDASECTIONNUM     = "agendasectionnum";
			public const string AGENDASECTIONNAME     = "agendasectionname";
			public const string AMMINUTES     = "amminutes";
			public const string AGENDAOUTLINENUM     = "agendaoutlinenum";
			public const string FLAGS     = "flags";
			public const string PARENTSECNUM     = "parentsecnum";
			public const string SEQNUM     = "seqnum";
			public const string AMNUMBER     = "amnumber";
			public const string AMSTARTTIME     = "amstarttime";
			public const string AMNUMBERTYPENUM     = "amnumbertypenum";
		}

	// __________________________________________________________________________________
	#region	Public constructors

		/// <summary>
		/// Default constructor
		/// </summary>
		public amagendasection() : base()
		{
		}
	#endregion

	// __________________________________________________________________________________

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#region Public properties

		/// <summary>
		/// Unique identifier of the Agenda Section
		/// </summary>
			public long agendasectionnum
		{
			get
			{
				return _agendasectionnum;
			}
			set
			{
				// The field goes by reference with its column name, so setFieldIfDifferent decides
				// whether to store the value; writing _agendasectionnum directly would bypass
				// that.
				setFieldIfDifferent(ref _agendasectionnum, value, "agendasectionnum");
			}
		}

		/// <summary>
		/// Contains user supplied title of the Outline section
		/// </summary>
			public string agendasectionname
		{
			get
			{
				return _agendasectionname;
			}
			set
			{
				setFieldIfDifferent(ref _agendasectionname, value, "agendasectionname");
			}
		}

		/// <summary>
		/// Contains text covering all minutes for this agenda section
		/// </summary>
			public string amminutes
		{
			get
			{
				return _amminutes;
			}
			set
			{
				setFieldIfDifferent(ref _amminutes, value, "amminutes");
			}
		}

		/// <summary>
		/// Unique identifier for the agenda outline record the section which is associated with
		/// </summary>
			public long agendaoutlinenum
		{
			get
			{
				return _agendaoutlinenum;
			}
			set
			{
				setFieldIfDifferent(ref _agendaoutlinenum, value, "agendaoutlinenum");
			}
		}

		/// <summary>
		/// None = 0,Deleted = 1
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

		/// <summary>
		/// Parent section number for subtypes
		/// </summary>
			public long parentsecnum
		{
			get
			{
				return _parentsecnum;
			}
			set
			{
				setFieldIfDifferent(ref _parentsecnum, value, "parentsecnum");
			}
		}

		/// <summary>
		/// Attribute for seqnum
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

		/// <summary>
		/// Attribute for number
		/// </summary>
			public string amnumber
		{
			get
			{
				return _amnumber;
			}
			set
			{
				setFieldIfDifferent(ref _amnumber, value, "amnumber");
			}
		}

		/// <summary>
		/// Attribute for datestart
		/// </summary>
			public DateTime amstarttime
		{
			get
			{
				return _amstarttime;
			}
			set
			{
				setFieldIfDifferent(ref _amstarttime, value, "amstarttime");
			}
		}

		/// <summary>
		/// Link to the AMNumberType table
		/// </summary>
			public long amnumbertypenum
		{
			get
			{
				return _amnumbertypenum;
			}
			set
			{
				setFieldIfDifferent(ref _amnumbertypenum, value, "amnumbertypenum");
			}
		}

		private static string _tableName;
		/// <summary>
		/// Hides the base TableName; typeof(amagendasection).Name yields "amagendasection", the
		/// same name initTableDef uses, and the string is cached after the first read.
		/// </summary>
		public new static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(amagendasection).Name;
				}
				return _tableName;
			}
		}

		#endregion

	// __________________________________________________________________________________

		#region Column mapping definitions

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Pairs each private field, passed by reference, with its handle in the same order as
			// Columns.All; a new column needs a field, a handle, a constant, a line here and a
			// ColumnDefinition.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _agendasectionnum, Columns.AGENDASECTIONNUM);
				objectMapper.MapColumn(ref _agendasectionname, Columns.AGENDASECTIONNAME);
				objectMapper.MapColumn(ref _amminutes, Columns.AMMINUTES);
				objectMapper.MapColumn(ref _agendaoutlinenum, Columns.AGENDAOUTLINENUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _parentsecnum, Columns.PARENTSECNUM);
				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
				objectMapper.MapColumn(ref _amnumber, Columns.AMNUMBER);
				objectMapper.MapColumn(ref _amstarttime, Columns.AMSTARTTIME);
				objectMapper.MapColumn(ref _amnumbertypenum, Columns.AMNUMBERTYPENUM);
			});
		}
		#endregion

	// __________________________________________________________________________________

		#region Public Methods

		public override void SetMaxnumKey(string dataSourceName)
		{
			// Only a zero key is replaced: a new section with agendasectionnum 0 gets a key from
			// KeyGenerator, while one loaded with key 42 keeps it.
			if (this.agendasectionnum == 0)
			{
				// Same LegacyKeys.AgendaSectionNum name that amagendasectemp passes.
				this.agendasectionnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AgendaSectionNum);
			}

		}

		public override bool UseNonStandardKeyGeneration { get { return false; }}

		#endregion

	// __________________________________________________________________________________

		internal static TableDefinition initTableDef()
		{
			// Ten definitions in the same order as Columns.All; each Property string must name a
			// private field exactly, since the compiler does not check it.
			ColumnDefinition[] columns = new ColumnDefinition[10];
			columns[0] = new ColumnDefinition("agendasectionnum", Meldanix.Data.DataType.Integer);
				columns[0].Property = "_agendasectionnum";
				columns[0].IsPrimary = true;
				columns[0].IsIdentity = false;
				// Only the key column carries a nonzero MaxNumKey, the same value amagendasectemp
				// sets.
				columns[0].MaxNumKey = 369;

			columns[1] = new ColumnDefinition("agendasectionname", Meldanix.Data.DataType.Char, ((Int64)255));
				columns[1].Property = "_agendasectionname";
				columns[1].IsPrimary = false;
				columns[1].IsIdentity = false;
				columns[1].MaxNumKey = 0;

			// Largest column here: Varchar with a length of 64000, the same size amagendatext
			// gives its text column.
			columns[2] = new ColumnDefinition("amminutes", Meldanix.Data.DataType.Varchar, ((Int64)64000));
				columns[2].Property = "_amminutes";
				columns[2].IsPrimary = false;
				columns[2].IsIdentity = false;
				columns[2].MaxNumKey = 0;

			columns[3] = new ColumnDefinition("agendaoutlinenum", Meldanix.Data.DataType.Integer);
				columns[3].Property = "_agendaoutlinenum";
				columns[3].IsPrimary = false;
				columns[3].IsIdentity = false;
				columns[3].MaxNumKey = 0;

			columns[4] = new ColumnDefinition("flags", Meldanix.Data.DataType.Integer);
				columns[4].Property = "_flags";
				columns[4].IsPrimary = false;
				columns[4].IsIdentity = false;
				columns[4].MaxNumKey = 0;

			columns[5] = new ColumnDefinition("parentsecnum", Meldanix.Data.DataType.Integer);
				columns[5].Property = "_parentsecnum";
				columns[5].IsPrimary = false;
				columns[5].IsIdentity = false;
				columns[5].MaxNumKey = 0;

			columns[6] = new ColumnDefinition("seqnum", Meldanix.Data.DataType.Integer);
				columns[6].Property = "_seqnum";
				columns[6].IsPrimary = false;
				columns[6].IsIdentity = false;
				columns[6].MaxNumKey = 0;

			columns[7] = new ColumnDefinition("amnumber", Meldanix.Data.DataType.Char, ((Int64)30));
				columns[7].Property = "_amnumber";
				columns[7].IsPrimary = false;
				columns[7].IsIdentity = false;
				columns[7].MaxNumKey = 0;

			// DateTime column, given no length argument, unlike the Char and Varchar columns.
			columns[8] = new ColumnDefinition("amstarttime", Meldanix.Data.DataType.DateTime);
				columns[8].Property = "_amstarttime";
				columns[8].IsPrimary = false;
				columns[8].IsIdentity = false;
				columns[8].MaxNumKey = 0;

			columns[9] = new ColumnDefinition("amnumbertypenum", Meldanix.Data.DataType.Integer);
				columns[9].Property = "_amnumbertypenum";
				columns[9].IsPrimary = false;
				columns[9].IsIdentity = false;
				columns[9].MaxNumKey = 0;

			IndexDefinition[] indexes = new IndexDefinition[2];
			// Unique index on the key, stored in the DranerelIndex space like the table itself.
			indexes[0] = new IndexDefinition("amagendasection1", new ColumnDefinition[] { columns[0] } , DbSpace.DranerelIndex);
			indexes[0].IsUnique = true;

			// Second index is on agendaoutlinenum, which sits at columns[3] here but at columns[2]
			// in amagendasectemp because amminutes comes before it; it is not marked unique, so
			// many sections can share an outline.
			indexes[1] = new IndexDefinition("amagendasection2", new ColumnDefinition[] { columns[3] } , DbSpace.DranerelIndex);
			// Table, indexes and data all go in DranerelIndex, bound to this type with the same
			// "dranerel" argument the other two tables pass.
			return new TableDefinition("amagendasection", columns, indexes, DbSpace.DranerelIndex, typeof(FenteLor.amagendasection), "dranerel");
		}
	}
}
