/*
 * Maps one row of the amagendatext table: a piece of text attached to an agenda item, with a text
 * type number, flags, sequence and the text itself. initTableDef builds the six-column schema
 * during static initialization, then the nested Columns handles are created from it and
 * InitializeColumns binds each field to its handle. Setters route changes through
 * setFieldIfDifferent, and SetMaxnumKey assigns agendatextnum only while it is zero, from its own
 * legacy key name rather than the section one.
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
	/// Designated agenda item text
	/// </summary>
	[global::System.Serializable]
	public sealed class amagendatext : DataObject
	{
		/// <summary>
		/// Primary key; zero means unassigned.
		/// </summary>
		private long _agendatextnum;
		private long _agendaitemnum;
		private long _texttypenum;
		private long _flags;
		private long _seqnum;
		/// <summary>
		/// The text itself, a Varchar of length 64000 in initTableDef; starts at the shared default
		/// string instead of null.
		/// </summary>
		private string _agendaitemtext = Common.Default.ONBASE_DEFAULT_STRING;

		/// <summary>
		/// Built once by initTableDef and shared by all instances through GetTableDefinition.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Creating these handles reads _tableDef, so the outer static fields are initialized
		/// first; All keeps the six columns in ColumnDefinition order.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn AGENDATEXTNUM = DatabaseColumn.Create<IntegerColumn>("agendatextnum", _tableDef);
			public static readonly IntegerColumn AGENDAITEMNUM = DatabaseColumn.Create<IntegerColumn>("agendaitemnum", _tableDef);
			public static readonly IntegerColumn TEXTTYPENUM = DatabaseColumn.Create<IntegerColumn>("texttypenum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
			public static readonly VarcharColumn AGENDAITEMTEXT = DatabaseColumn.Create<VarcharColumn>("agendaitemtext", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {AGENDATEXTNUM, AGENDAITEMNUM, TEXTTYPENUM, FLAGS, SEQNUM, AGENDAITEMTEXT });
		}

		public static class ColumnNames
		{
			public const string AGENDATEXTNUM     = "agendatextnum";
			public const string AGENDAITEMNUM     = "agendaitemnum";
			public const string TEXTTYPENUM     = "texttypenum";
			public const string FLAGS     = "flags";
			public const string SEQNUM     = "seqnum";
			public const string AGENDAITEMTEXT     = "agendaitemtext";
		}

	// __________________________________________________________________________________
	#region	Public constructors

		/// <summary>
		/// Default constructor
		/// </summary>
		public amagendatext() : base()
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
		/// Unique identifier of the Text structure
		/// </summary>
			public long agendatextnum
		{
			get
			{
				return _agendatextnum;
			}
			set
			{
				// Passes the field by reference with its column name so setFieldIfDifferent
				// decides on storing it; direct writes to _agendatextnum bypass that.
				setFieldIfDifferent(ref _agendatextnum, value, "agendatextnum");
			}
		}

		/// <summary>
		/// Unique identifier for agenda item 
		/// </summary>
			public long agendaitemnum
		{
			get
			{
				return _agendaitemnum;
			}
			set
			{
				setFieldIfDifferent(ref _agendaitemnum, value, "agendaitemnum");
			}
		}

		/// <summary>
		/// Id Link to settings.xml file
		/// </summary>
			public long texttypenum
		{
			get
			{
				return _texttypenum;
			}
			set
			{
				setFieldIfDifferent(ref _texttypenum, value, "texttypenum");
			}
		}

		/// <summary>
		/// None = 0, Deleted = 1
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
		/// Contains plain text of agenda item comment
		/// </summary>
			public string agendaitemtext
		{
			get
			{
				return _agendaitemtext;
			}
			set
			{
				setFieldIfDifferent(ref _agendaitemtext, value, "agendaitemtext");
			}
		}

		private static string _tableName;
		/// <summary>
		/// Hides the base TableName; typeof(amagendatext).Name gives "amagendatext", matching
		/// initTableDef, and is cached after the first read.
		/// </summary>
		public new static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(amagendatext).Name;
				}
				return _tableName;
			}
		}

		#endregion

	// __________________________________________________________________________________

		#region Column mapping definitions

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Binds each private field by reference to its handle, in Columns.All order; a field
			// missing here has no column binding.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _agendatextnum, Columns.AGENDATEXTNUM);
				objectMapper.MapColumn(ref _agendaitemnum, Columns.AGENDAITEMNUM);
				objectMapper.MapColumn(ref _texttypenum, Columns.TEXTTYPENUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
				objectMapper.MapColumn(ref _agendaitemtext, Columns.AGENDAITEMTEXT);
			});
		}
		#endregion

	// __________________________________________________________________________________

		#region Public Methods

		public override void SetMaxnumKey(string dataSourceName)
		{
			// A text row created with agendatextnum 0 gets a key from LegacyKeys.AgendaTextNum,
			// while a loaded row keeps its existing key.
			if (this.agendatextnum == 0)
			{
				this.agendatextnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AgendaTextNum);
			}

		}

		public override bool UseNonStandardKeyGeneration { get { return false; }}

		#endregion

	// __________________________________________________________________________________

		internal static TableDefinition initTableDef()
		{
			// Six definitions; each Property string names a private field and has to follow any
			// rename by hand.
			ColumnDefinition[] columns = new ColumnDefinition[6];
			columns[0] = new ColumnDefinition("agendatextnum", Meldanix.Data.DataType.Integer);
				columns[0].Property = "_agendatextnum";
				columns[0].IsPrimary = true;
				columns[0].IsIdentity = false;
				// Only the key column gets a nonzero MaxNumKey, a different value from the 369
				// used on the section keys.
				columns[0].MaxNumKey = 375;

			columns[1] = new ColumnDefinition("agendaitemnum", Meldanix.Data.DataType.Integer);
				columns[1].Property = "_agendaitemnum";
				columns[1].IsPrimary = false;
				columns[1].IsIdentity = false;
				columns[1].MaxNumKey = 0;

			columns[2] = new ColumnDefinition("texttypenum", Meldanix.Data.DataType.Integer);
				columns[2].Property = "_texttypenum";
				columns[2].IsPrimary = false;
				columns[2].IsIdentity = false;
				columns[2].MaxNumKey = 0;

			columns[3] = new ColumnDefinition("flags", Meldanix.Data.DataType.Integer);
				columns[3].Property = "_flags";
				columns[3].IsPrimary = false;
				columns[3].IsIdentity = false;
				columns[3].MaxNumKey = 0;

			columns[4] = new ColumnDefinition("seqnum", Meldanix.Data.DataType.Integer);
				columns[4].Property = "_seqnum";
				columns[4].IsPrimary = false;
				columns[4].IsIdentity = false;
				columns[4].MaxNumKey = 0;

			columns[5] = new ColumnDefinition("agendaitemtext", Meldanix.Data.DataType.Varchar, ((Int64)64000));
				columns[5].Property = "_agendaitemtext";
				columns[5].IsPrimary = false;
				columns[5].IsIdentity = false;
				columns[5].MaxNumKey = 0;

			IndexDefinition[] indexes = new IndexDefinition[2];
			indexes[0] = new IndexDefinition("amagendatext1", new ColumnDefinition[] { columns[0] } , DbSpace.DranerelIndex);
			indexes[0].IsUnique = true;

			// Second index covers agendaitemnum and is not marked unique, so one agenda item can
			// have many text rows, told apart by texttypenum and seqnum.
			indexes[1] = new IndexDefinition("amagendatext2", new ColumnDefinition[] { columns[1] } , DbSpace.DranerelIndex);
			return new TableDefinition("amagendatext", columns, indexes, DbSpace.DranerelIndex, typeof(FenteLor.amagendatext), "dranerel");
		}
	}
}
