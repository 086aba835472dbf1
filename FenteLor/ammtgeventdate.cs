/*
 * Defines the in-memory row for the ammtgeventdate table, which has four columns, no primary key
 * and one index on ammeetingnum. The static initializer builds _tableDef once through
 * initTableDef, and the nested Columns class reads _tableDef to bind its column objects.
 * initTableDef must therefore never reference Columns, or those objects would be created while
 * _tableDef is still null. Setters pass changes through setFieldIfDifferent, while
 * InitializeColumns binds the same backing fields by ref for selects.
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
	public sealed class ammtgeventdate : DataObject
	{
		public static class Columns
		{
			/// <summary>
			/// Reading Columns first runs the outer type's static initializer, because it touches
			/// ammtgeventdate._tableDef, so the definition is already built when each column object
			/// is created.
			/// </summary>
			public static readonly IntegerColumn AMMEETINGNUM = DatabaseColumn.Create<IntegerColumn>("ammeetingnum", ammtgeventdate._tableDef);
			public static readonly IntegerColumn AMDATETYPE = DatabaseColumn.Create<IntegerColumn>("amdatetype", ammtgeventdate._tableDef);
			public static readonly DateTimeColumn AMEVENTDATE = DatabaseColumn.Create<DateTimeColumn>("ameventdate", ammtgeventdate._tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", ammtgeventdate._tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(AMMEETINGNUM, AMDATETYPE, AMEVENTDATE, FLAGS);
		}
		public static class ColumnNames
		{
			/// <summary>
			/// These strings repeat the names used in Columns, in initTableDef and in the setters,
			/// so renaming a column means changing all four places together.
			/// </summary>
			public const string AMMEETINGNUM = "ammeetingnum";
			public const string AMDATETYPE = "amdatetype";
			public const string AMEVENTDATE = "ameventdate";
			public const string FLAGS = "flags";
		}

		private long _ammeetingnum;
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

		/// <summary>
		/// Starts at the shared default date rather than DateTime.MinValue, so an instance whose
		/// ameventdate was never assigned reports that default.
		/// </summary>
		private DateTime _ameventdate = Common.Default.ONBASE_DEFAULT_DATETIME;
		public DateTime ameventdate
		{
			get
			{
				return _ameventdate;
			}
			set
			{
				setFieldIfDifferent(ref _ameventdate, value, "ameventdate");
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
				// The name is cached on first read, and it equals the table name string that
				// initTableDef passes to TableDefinition.
				if (_tableName == null)
					_tableName = typeof(ammtgeventdate).Name;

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
				// Passing the fields by ref lets the mapper write them directly, which skips the
				// property setters and setFieldIfDifferent.
				objectMapper.MapColumn(ref _ammeetingnum, Columns.AMMEETINGNUM);
				objectMapper.MapColumn(ref _amdatetype, Columns.AMDATETYPE);
				objectMapper.MapColumn(ref _ameventdate, Columns.AMEVENTDATE);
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
				new ColumnDefinition("ammeetingnum", DataType.Integer)
				{
					// Property holds the backing field's name as text, and renaming the field does
					// not update it. Every column has IsPrimary false and MaxNumKey 0.
					Property = "_ammeetingnum",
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
				new ColumnDefinition("ameventdate", DataType.DateTime)
				{
					Property = "_ameventdate",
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

			// The index picks its column by array position, so reordering columnDefinitions
			// changes which column is indexed. IsUnique is not set here.
			IndexDefinition[] indexDefinitions = new IndexDefinition[]
			{
				new IndexDefinition("ammtgeventdate1", new ColumnDefinition[]
					{
						columnDefinitions[0],//ammeetingnum
					}, DbSpace.DataA)
				,
			};

			return new TableDefinition("ammtgeventdate", columnDefinitions, indexDefinitions, DbSpace.DataA, typeof(ammtgeventdate), "dranerel");
		}
		#endregion

		#endregion

		/// <summary>
		/// Left empty because no column is primary or carries a MaxNumKey, so there is no key value
		/// to fill.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration => false;
	}
}
