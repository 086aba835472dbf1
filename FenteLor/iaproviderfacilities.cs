/*
 * Describes one row that links a providerhsinum to a facility name, built the same way as
 * iaprovider. Fields sit behind properties that write through setFieldIfDifferent, a map action
 * binds the fields to columns, and a static table definition backs the Columns class. Unlike
 * iaprovider, the index on providerhsinum is not unique, so one provider number can have many
 * facility rows.
 */
using Meldanix.Data;
using System;
using FenteLor.Common;

namespace FenteLor
{
	[Serializable]
	public sealed class iaproviderfacilities : DataObject
	{
		protected internal override TableDefinition GetTableDefinition() => iaproviderfacilities._tableDef;

		private long _providerhsinum;
		private string _iafacilityname = Default.ONBASE_DEFAULT_STRING;

		public long providerhsinum
		{
			get => _providerhsinum;
			set => setFieldIfDifferent(ref _providerhsinum, value, nameof(providerhsinum));
		}
		public string iafacilityname
		{
			get => _iafacilityname;
			set => setFieldIfDifferent(ref _iafacilityname, value, nameof(iafacilityname));
		}

		public static class Columns
		{
			/// <summary>
			/// Creating these reads iaproviderfacilities._tableDef, so the outer static initializer
			/// must finish building the definition without touching this class.
			/// </summary>
			public static readonly IntegerColumn PROVIDERHSINUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("providerhsinum", iaproviderfacilities._tableDef);
			public static readonly CharColumn IAFACILITYNAME = Meldanix.Data.DatabaseColumn.Create<CharColumn>("iafacilityname", iaproviderfacilities._tableDef);

			public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] {
				PROVIDERHSINUM,
				IAFACILITYNAME });
		}

		public static class ColumnNames
		{
			public const string PROVIDERHSINUM = "providerhsinum";
			public const string IAFACILITYNAME = "iafacilityname";
		}

		private static string _tableName;
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					// Yields "iaproviderfacilities", the same name given to the TableDefinition.
					_tableName = nameof(iaproviderfacilities);
				}

				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((objectMapper) =>
			{
				objectMapper.MapColumn(ref _providerhsinum, Columns.PROVIDERHSINUM);
				objectMapper.MapColumn(ref _iafacilityname, Columns.IAFACILITYNAME);
			});
		}

		/// <summary>
		/// This table has no generated key, so both fields keep the values the caller set.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration => false;


		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columnDefs =
			{
				new ColumnDefinition("providerhsinum", DataType.Integer) { Property = "_providerhsinum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0, },
				new ColumnDefinition("iafacilityname", DataType.Char, 150) { Property = "_iafacilityname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0, },
			};

			// Without IsUnique the index allows duplicates. For example, providerhsinum 5 paired
			// with two different facility names stores two rows, and nothing here stops the same
			// pair from repeating either.
			IndexDefinition[] indDefs =
			{
				new IndexDefinition("iaproviderfacilities1", new ColumnDefinition[] { columnDefs[0] }, DbSpace.Data),
			};

			return new TableDefinition("iaproviderfacilities", columnDefs, indDefs, DbSpace.Data, typeof(iaproviderfacilities), "dranerel");
		}

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		public iaproviderfacilities()
			: base()
		{
		}
	}
}
