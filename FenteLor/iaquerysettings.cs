/*
 * Holds three numeric settings (default time span, maximum file size and flags) as one row, using
 * the same field, property, map-action and static-definition pattern as the other table classes
 * here. The table has no primary key, no index and no generated key. Nothing in this class
 * identifies one row or stops several rows from existing, so callers decide which row they read.
 */
using Meldanix.Data;
using System;
using FenteLor.Common;

namespace FenteLor
{
	[Serializable]
	public sealed class iaquerysettings : DataObject
	{
		protected internal override TableDefinition GetTableDefinition() => iaquerysettings._tableDef;

		/// <summary>
		/// All three start at 0 until a row is mapped in or a caller sets them. This code does not
		/// fix the units of the time span or the file size.
		/// </summary>
		private long _defaulttimespan;
		private long _maxfilesize;
		private long _flags;

		public long defaulttimespan
		{
			get => _defaulttimespan;
			set => setFieldIfDifferent(ref _defaulttimespan, value, nameof(defaulttimespan));
		}
		public long maxfilesize
		{
			get => _maxfilesize;
			set => setFieldIfDifferent(ref _maxfilesize, value, nameof(maxfilesize));
		}
		public long flags
		{
			get => _flags;
			set => setFieldIfDifferent(ref _flags, value, nameof(flags));
		}

		public static class Columns
		{
			/// <summary>
			/// Each column reads iaquerysettings._tableDef, which runs the outer static initializer
			/// first.
			/// </summary>
			public static readonly IntegerColumn DEFAULTTIMESPAN = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("defaulttimespan", iaquerysettings._tableDef);
			public static readonly IntegerColumn MAXFILESIZE = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("maxfilesize", iaquerysettings._tableDef);
			public static readonly IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("flags", iaquerysettings._tableDef);

			public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] {
				DEFAULTTIMESPAN,
				MAXFILESIZE,
				FLAGS });
		}

		public static class ColumnNames
		{
			public const string DEFAULTTIMESPAN = "defaulttimespan";
			public const string MAXFILESIZE = "maxfilesize";
			public const string FLAGS = "flags";
		}

		private static string _tableName;
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = nameof(iaquerysettings);
				}

				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Mapping order follows the column definitions. A new setting needs a field, property,
			// column, ColumnNames entry, MapColumn call and ColumnDefinition added together.
			builder.SetMapAction((objectMapper) =>
			{
				objectMapper.MapColumn(ref _defaulttimespan, Columns.DEFAULTTIMESPAN);
				objectMapper.MapColumn(ref _maxfilesize, Columns.MAXFILESIZE);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

		/// <summary>
		/// There is nothing to generate, because no column has a nonzero MaxNumKey.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration => false;


		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columnDefs =
			{
				new ColumnDefinition("defaulttimespan", DataType.Integer) { Property = "_defaulttimespan", IsPrimary = false, IsIdentity = false, MaxNumKey = 0, },
				new ColumnDefinition("maxfilesize", DataType.Integer) { Property = "_maxfilesize", IsPrimary = false, IsIdentity = false, MaxNumKey = 0, },
				new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0, },
			};

			// An empty array, not null, is passed, which declares a table with no indexes.
			IndexDefinition[] indDefs =
			{
			};

			return new TableDefinition("iaquerysettings", columnDefs, indDefs, DbSpace.Data, typeof(iaquerysettings), "dranerel");
		}

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		public iaquerysettings()
			: base()
		{
		}
	}
}
