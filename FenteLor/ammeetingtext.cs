/*
 * Maps one row of the ammeetingtext table onto an object: a key, four integer columns and one text
 * column. Each value sits in a private field behind a property that writes through
 * setFieldIfDifferent. initTableDef builds the shared definition once, declaring meetingtext as a
 * Varchar of up to 64000 characters. It indexes the key uniquely and ammeetingnum non-uniquely.
 * InitializeColumns binds the six fields by reference to their Columns entries, and SetMaxnumKey
 * draws a key from KeyGenerator only while ammeetingtextnum is zero.
 */
using Meldanix.Data;
using System;
namespace FenteLor
{
	#region ammeetingtext
	/// <summary>
	/// A class representing a row in the ammeetingtext database table.
	/// </summary>
	[Serializable]
	public sealed class ammeetingtext : DataObject
	{
		/// <summary>
		/// Primary key; zero marks it as unassigned for SetMaxnumKey.
		/// </summary>
		private long _ammeetingtextnum;
		/// <summary>
		/// Uses the same column name as ammeeting's primary key but is not unique here, so many
		/// rows can share one value; the ammeetingtext2 index covers it.
		/// </summary>
		private long _ammeetingnum;
		private long _texttypenum;
		private long _flags;
		private long _seqnum;
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		private static string _tableName;


		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#region Property and field definitions

		/// <summary>Initialize this instance.</summary>
		public ammeetingtext()
		{
		}

		public long ammeetingtextnum
		{
			get
			{
				return _ammeetingtextnum;
			}
			set
			{
				// The literal equals ColumnNames.AMMEETINGTEXTNUM, as in every setter of this
				// class.
				setFieldIfDifferent(ref _ammeetingtextnum, value, "ammeetingtextnum");
			}
		}
		public long ammeetingnum
		{
			get
			{
				return _ammeetingnum;
			}
			set
			{
				setFieldIfDifferent(ref _ammeetingnum, value, "ammeetingnum");
			}
		}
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
		public string meetingtext
		{
			get
			{
				return _meetingtext;
			}
			set
			{
				setFieldIfDifferent(ref _meetingtext, value, "meetingtext");
			}
		}
		#endregion // Property and field definitions
		#region Default values

		/// <summary>
		/// Starts at Common.Default.ONBASE_DEFAULT_STRING rather than null; the long fields start
		/// at 0.
		/// </summary>
		private string _meetingtext = Common.Default.ONBASE_DEFAULT_STRING;

		#endregion // Default values
		
		public static string TableName
		{
			get
			{
				if(_tableName == null)
				{
					// Caches "ammeetingtext", matching the table name literal in initTableDef.
					_tableName = typeof(ammeetingtext).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				// Six bindings, one per column definition, in the same order as initTableDef and
				// Columns.All.
				objectMapper.MapColumn(ref _ammeetingtextnum, Columns.AMMEETINGTEXTNUM);
				objectMapper.MapColumn(ref _ammeetingnum, Columns.AMMEETINGNUM);
				objectMapper.MapColumn(ref _texttypenum, Columns.TEXTTYPENUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
				objectMapper.MapColumn(ref _meetingtext, Columns.MEETINGTEXT);
			});
		}
		
		public override void SetMaxnumKey(string dataSourceName)
		{
			// A nonzero key is kept, so only a row that still has no key gets one from
			// KeyGenerator.
			if (ammeetingtextnum == 0)
			{
				ammeetingtextnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AMMeetingTextNum);
			}
		}

		public override bool UseNonStandardKeyGeneration { get { return false; } }

	#region Static column names

		public static class Columns
		{
			public static readonly IntegerColumn AMMEETINGTEXTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.AMMEETINGTEXTNUM, _tableDef);
			public static readonly IntegerColumn AMMEETINGNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.AMMEETINGNUM, _tableDef);
			public static readonly IntegerColumn TEXTTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.TEXTTYPENUM, _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEQNUM, _tableDef);
			/// <summary>
			/// Declared as VarcharColumn to match DataType.Varchar in initTableDef, while the text
			/// columns of the other two tables are CharColumn.
			/// </summary>
			public static readonly VarcharColumn MEETINGTEXT = DatabaseColumn.Create<VarcharColumn>(ColumnNames.MEETINGTEXT, _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { AMMEETINGTEXTNUM, AMMEETINGNUM, TEXTTYPENUM, FLAGS, SEQNUM, MEETINGTEXT });
		}
		#endregion // Static column names

		#region Column name constants
		public static class ColumnNames
		{
					public const string AMMEETINGTEXTNUM = "ammeetingtextnum";
		public const string AMMEETINGNUM = "ammeetingnum";
		public const string TEXTTYPENUM = "texttypenum";
		public const string FLAGS = "flags";
		public const string SEQNUM = "seqnum";
		public const string MEETINGTEXT = "meetingtext";

		}

				#endregion // Column name constants

		#region Definition Code

		internal static TableDefinition initTableDef()
		{
			// Only the key column is primary and carries a nonzero MaxNumKey; meetingtext allows
			// up to 64000 characters.
			ColumnDefinition[] cols = new ColumnDefinition[]
			{
				new ColumnDefinition(ColumnNames.AMMEETINGTEXTNUM, DataType.Integer) { Property = "_ammeetingtextnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 934 },
				new ColumnDefinition(ColumnNames.AMMEETINGNUM, DataType.Integer) { Property = "_ammeetingnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.TEXTTYPENUM, DataType.Integer) { Property = "_texttypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.FLAGS, DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.SEQNUM, DataType.Integer) { Property = "_seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.MEETINGTEXT, DataType.Varchar, (long)64000) { Property = "_meetingtext", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			};

			// cols[0] and cols[1] tie the two indexes to array positions, so reordering the column
			// list would move the indexes onto other columns.
			IndexDefinition[] indexes = new IndexDefinition[]
			{
				new IndexDefinition("ammeetingtext1", new ColumnDefinition[] { cols[0] }, DbSpace.Index) { IsUnique = true },
				new IndexDefinition("ammeetingtext2", new ColumnDefinition[] { cols[1] }, DbSpace.Index),
			};

			// Table and indexes share DbSpace.Index, and the name literal matches TableName.
			return new TableDefinition("ammeetingtext", cols, indexes, DbSpace.Index, typeof(ammeetingtext), "dranerel");
		}
		#endregion // Definition Code
	}
	#endregion // ammeetingtext
}
