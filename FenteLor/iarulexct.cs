/*
 * Stores one pairing of an iacontenttypenum with an iarulenum plus flags, reusing the iarulenum
 * column that iareleaserule treats as its key. The table has no primary key, no index and no key
 * generation. Callers set both numbers, and this class neither stops duplicate pairs nor checks
 * that the rule number exists in iareleaserule. Field, property, map-action and static-definition
 * handling match the sibling classes.
 */
using Meldanix.Data;
using System;
using FenteLor.Common;

namespace FenteLor
{
	[Serializable]
	public sealed class iarulexct : DataObject
	{
		protected internal override TableDefinition GetTableDefinition() => iarulexct._tableDef;

		/// <summary>
		/// Both numbers stay 0 unless set, since SetMaxnumKey fills nothing in.
		/// </summary>
		private long _iacontenttypenum;
		private long _iarulenum;
		private long _flags;

		public long iacontenttypenum
		{
			get => _iacontenttypenum;
			set => setFieldIfDifferent(ref _iacontenttypenum, value, nameof(iacontenttypenum));
		}
		public long iarulenum
		{
			get => _iarulenum;
			set => setFieldIfDifferent(ref _iarulenum, value, nameof(iarulenum));
		}
		public long flags
		{
			get => _flags;
			set => setFieldIfDifferent(ref _flags, value, nameof(flags));
		}

		public static class Columns
		{
			/// <summary>
			/// Creating these runs the iarulexct static initializer first, so _tableDef is ready
			/// when each column reads it.
			/// </summary>
			public static readonly IntegerColumn IACONTENTTYPENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("iacontenttypenum", iarulexct._tableDef);
			public static readonly IntegerColumn IARULENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("iarulenum", iarulexct._tableDef);
			public static readonly IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("flags", iarulexct._tableDef);

			public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] {
				IACONTENTTYPENUM,
				IARULENUM,
				FLAGS });
		}

		public static class ColumnNames
		{
			public const string IACONTENTTYPENUM = "iacontenttypenum";
			public const string IARULENUM = "iarulenum";
			public const string FLAGS = "flags";
		}

		private static string _tableName;
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = nameof(iarulexct);
				}

				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Fields are bound by reference in the same order as columnDefs.
			builder.SetMapAction((objectMapper) =>
			{
				objectMapper.MapColumn(ref _iacontenttypenum, Columns.IACONTENTTYPENUM);
				objectMapper.MapColumn(ref _iarulenum, Columns.IARULENUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

		/// <summary>
		/// Empty: unlike in iareleaserule, iarulenum here is a plain column, so an iarulenum of 0
		/// stays 0.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration => false;


		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columnDefs =
			{
				new ColumnDefinition("iacontenttypenum", DataType.Integer) { Property = "_iacontenttypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0, },
				new ColumnDefinition("iarulenum", DataType.Integer) { Property = "_iarulenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0, },
				new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0, },
			};

			// No index is declared, so the table does not constrain a content-type and rule pair
			// to be unique.
			IndexDefinition[] indDefs =
			{
			};

			return new TableDefinition("iarulexct", columnDefs, indDefs, DbSpace.Data, typeof(iarulexct), "dranerel");
		}

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		public iarulexct()
			: base()
		{
		}
	}
}
