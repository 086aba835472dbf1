/*
 * Represents a named release rule identified by iarulenum, the only primary-key column among these
 * table classes. SetMaxnumKey draws a number from the legacy key generator when none has been
 * assigned, and the unique index on iarulenum guards against duplicate numbers. Fields,
 * properties, map action and the static table definition follow the same pattern as the sibling
 * classes.
 */
using Meldanix.Data;
using System;
using FenteLor.Common;

namespace FenteLor
{
	[Serializable]
	public sealed class iareleaserule : DataObject
	{
		protected internal override TableDefinition GetTableDefinition() => iareleaserule._tableDef;

		private long _iarulenum;
		private string _iarulename = Default.ONBASE_DEFAULT_STRING;
		private long _flags;

		public long iarulenum
		{
			get => _iarulenum;
			set => setFieldIfDifferent(ref _iarulenum, value, nameof(iarulenum));
		}
		public string iarulename
		{
			get => _iarulename;
			set => setFieldIfDifferent(ref _iarulename, value, nameof(iarulename));
		}
		public long flags
		{
			get => _flags;
			set => setFieldIfDifferent(ref _flags, value, nameof(flags));
		}

		public static class Columns
		{
			public static readonly IntegerColumn IARULENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("iarulenum", iareleaserule._tableDef);
			public static readonly CharColumn IARULENAME = Meldanix.Data.DatabaseColumn.Create<CharColumn>("iarulename", iareleaserule._tableDef);
			public static readonly IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("flags", iareleaserule._tableDef);

			public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] {
				IARULENUM,
				IARULENAME,
				FLAGS });
		}

		public static class ColumnNames
		{
			public const string IARULENUM = "iarulenum";
			public const string IARULENAME = "iarulename";
			public const string FLAGS = "flags";
		}

		private static string _tableName;
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = nameof(iareleaserule);
				}

				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((objectMapper) =>
			{
				objectMapper.MapColumn(ref _iarulenum, Columns.IARULENUM);
				objectMapper.MapColumn(ref _iarulename, Columns.IARULENAME);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

		/// <summary>
		/// Zero means unassigned, so a fresh object gets a key from the generator for the given
		/// data source and LegacyKeys.IARuleNum, while a caller-set value such as 17 is kept. A
		/// second call draws no new key as long as the first result was nonzero.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{

			if (this.iarulenum == 0)
			{
				// Assigning through the property rather than the field sends the new key through
				// setFieldIfDifferent, like any other edit.
				this.iarulenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.IARuleNum);
			}
		}

		public override bool UseNonStandardKeyGeneration => false;

		internal static TableDefinition initTableDef()
		{
			// iarulenum is the primary key and the only column with a nonzero MaxNumKey; every
			// other column leaves it at 0.
			ColumnDefinition[] columnDefs =
			{
				new ColumnDefinition("iarulenum", DataType.Integer) { Property = "_iarulenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 954, },
				new ColumnDefinition("iarulename", DataType.Char, 255) { Property = "_iarulename", IsPrimary = false, IsIdentity = false, MaxNumKey = 0, },
				new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0, },
			};

			// The unique index sits on the primary-key column alone.
			IndexDefinition[] indDefs =
			{
				new IndexDefinition("iareleaserule1", new ColumnDefinition[] { columnDefs[0] }, DbSpace.Data) { IsUnique = true, },
			};

			return new TableDefinition("iareleaserule", columnDefs, indDefs, DbSpace.Data, typeof(iareleaserule), "dranerel");
		}

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		public iareleaserule()
			: base()
		{
		}
	}
}
