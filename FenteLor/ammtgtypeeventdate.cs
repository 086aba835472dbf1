/*
 * Defines the row for the ammtgtypeeventdate table, whose primary key is ammtgtypeevtdtnum and
 * which has seven long-valued integer columns. _tableDef is built once by the static initializer,
 * and Columns binds its column objects to it. initTableDef must stay free of references to
 * Columns, or those objects would be created against a null definition. SetMaxnumKey is the only
 * place in the class that assigns the key, and it does so only while the key is still unset. Two
 * indexes are declared, a unique one on the key and a second one on ammeetingtypenum.
 */
using System;
using System.Data.SqlClient;
using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.ADCU;
using Common = FenteLor.Common;
using FenteLor;

namespace FenteLor
{
	[Serializable()]
	public sealed class ammtgtypeeventdate : DataObject
	{
		public static class Columns
		{
			/// <summary>
			/// Touching Columns forces ammtgtypeeventdate's static initializer to run first, so
			/// _tableDef is already set when these objects are created.
			/// </summary>
			public static readonly IntegerColumn AMMTGTYPEEVTDTNUM = DatabaseColumn.Create<IntegerColumn>("ammtgtypeevtdtnum", ammtgtypeeventdate._tableDef);
			public static readonly IntegerColumn AMMEETINGTYPENUM = DatabaseColumn.Create<IntegerColumn>("ammeetingtypenum", ammtgtypeeventdate._tableDef);
			public static readonly IntegerColumn AMDATETYPE = DatabaseColumn.Create<IntegerColumn>("amdatetype", ammtgtypeeventdate._tableDef);
			public static readonly IntegerColumn DAYSTODEADLINE = DatabaseColumn.Create<IntegerColumn>("daystodeadline", ammtgtypeeventdate._tableDef);
			public static readonly IntegerColumn DEADLINETIME = DatabaseColumn.Create<IntegerColumn>("deadlinetime", ammtgtypeeventdate._tableDef);
			public static readonly IntegerColumn WCALNUM = DatabaseColumn.Create<IntegerColumn>("wcalnum", ammtgtypeeventdate._tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", ammtgtypeeventdate._tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(AMMTGTYPEEVTDTNUM, AMMEETINGTYPENUM, AMDATETYPE, DAYSTODEADLINE, DEADLINETIME, WCALNUM, FLAGS);
		}
		public static class ColumnNames
		{
			/// <summary>
			/// These strings must match those in Columns, in initTableDef and in each setter call,
			/// because none of those places derives its name from the others.
			/// </summary>
			public const string AMMTGTYPEEVTDTNUM = "ammtgtypeevtdtnum";
			public const string AMMEETINGTYPENUM = "ammeetingtypenum";
			public const string AMDATETYPE = "amdatetype";
			public const string DAYSTODEADLINE = "daystodeadline";
			public const string DEADLINETIME = "deadlinetime";
			public const string WCALNUM = "wcalnum";
			public const string FLAGS = "flags";
		}

		/// <summary>
		/// This holds 0 until a caller assigns it or SetMaxnumKey fills it, and SetMaxnumKey relies
		/// on that 0 to detect an unset key.
		/// </summary>
		private long _ammtgtypeevtdtnum;
		public long ammtgtypeevtdtnum
		{
			get
			{
				return _ammtgtypeevtdtnum;
			}
			set
			{
				setFieldIfDifferent(ref _ammtgtypeevtdtnum, value, "ammtgtypeevtdtnum");
			}
		}

		private long _ammeetingtypenum;
		public long ammeetingtypenum
		{
			get
			{
				return _ammeetingtypenum;
			}
			set
			{
				setFieldIfDifferent(ref _ammeetingtypenum, value, "ammeetingtypenum");
			}
		}

		private long _amdatetype;
		public long amdatetype
		{
			get
			{
				return _amdatetype;
			}
			set
			{
				setFieldIfDifferent(ref _amdatetype, value, "amdatetype");
			}
		}

		private long _daystodeadline;
		public long daystodeadline
		{
			get
			{
				return _daystodeadline;
			}
			set
			{
				setFieldIfDifferent(ref _daystodeadline, value, "daystodeadline");
			}
		}

		private long _deadlinetime;
		public long deadlinetime
		{
			get
			{
				return _deadlinetime;
			}
			set
			{
				setFieldIfDifferent(ref _deadlinetime, value, "deadlinetime");
			}
		}

		private long _wcalnum;
		public long wcalnum
		{
			get
			{
				return _wcalnum;
			}
			set
			{
				setFieldIfDifferent(ref _wcalnum, value, "wcalnum");
			}
		}

		private long _flags;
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



		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		private static string _tableName;

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		public static string TableName
		{
			get
			{
				if (_tableName == null)
					_tableName = typeof(ammtgtypeeventdate).Name;

				return _tableName;
			}
		}


		#region data
		#region mapping
		/// <summary>
		/// The method maps the database columns to the data object for selecting to support mapping aliases
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				// The mapper writes these fields by ref, so values loaded here bypass the setters
				// and setFieldIfDifferent.
				objectMapper.MapColumn(ref _ammtgtypeevtdtnum, Columns.AMMTGTYPEEVTDTNUM);
				objectMapper.MapColumn(ref _ammeetingtypenum, Columns.AMMEETINGTYPENUM);
				objectMapper.MapColumn(ref _amdatetype, Columns.AMDATETYPE);
				objectMapper.MapColumn(ref _daystodeadline, Columns.DAYSTODEADLINE);
				objectMapper.MapColumn(ref _deadlinetime, Columns.DEADLINETIME);
				objectMapper.MapColumn(ref _wcalnum, Columns.WCALNUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}
		#endregion

		#region initTableDef
		/// <summary>
		/// Initialize table definition
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			var columnDefinitions = new ColumnDefinition[]
			{
				new ColumnDefinition("ammtgtypeevtdtnum", DataType.Integer)
				{
					// This is the only column marked IsPrimary and the only one with a nonzero
					// MaxNumKey. Its Property string must equal the backing field name, since a
					// rename of the field does not update it.
					Property = "_ammtgtypeevtdtnum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 1334,
				},
				new ColumnDefinition("ammeetingtypenum", DataType.Integer)
				{
					Property = "_ammeetingtypenum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("amdatetype", DataType.Integer)
				{
					Property = "_amdatetype",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("daystodeadline", DataType.Integer)
				{
					Property = "_daystodeadline",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("deadlinetime", DataType.Integer)
				{
					Property = "_deadlinetime",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("wcalnum", DataType.Integer)
				{
					Property = "_wcalnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("flags", DataType.Integer)
				{
					Property = "_flags",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
			};

			// Both indexes pick their columns by position in columnDefinitions, so reordering that
			// array silently retargets them. Index 1 is marked IsUnique over the key column, while
			// index 2 on ammeetingtypenum is declared without IsUnique.
			IndexDefinition[] indexDefinitions = new IndexDefinition[]
			{
				new IndexDefinition("ammtgtypeeventdate1", new ColumnDefinition[]
					{
						columnDefinitions[0],//ammtgtypeevtdtnum
					}, DbSpace.DataY)
				{IsUnique = true,}
				,
				new IndexDefinition("ammtgtypeeventdate2", new ColumnDefinition[]
					{
						columnDefinitions[1],//ammeetingtypenum
					}, DbSpace.DataY)
				,
			};

			// The table and both of its indexes are placed in DbSpace.DataY.
			return new TableDefinition("ammtgtypeeventdate", columnDefinitions, indexDefinitions, DbSpace.DataY, typeof(ammtgtypeeventdate), "dranerel");
		}
		#endregion

		#endregion

		public override void SetMaxnumKey(string dataSourceName)
		{
			if (ammtgtypeevtdtnum == 0L)
			{
				// Only a key still at 0 is replaced. For example, a new object gets a generated
				// key on its first call, a caller-assigned key such as 42 is kept, and once the
				// key is nonzero, further calls leave it unchanged.
				ammtgtypeevtdtnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AMMeetingTypeEventDateNum);
			}
		}

		public override bool UseNonStandardKeyGeneration => false;
	}
}
