/*
 * Maps one row of the parsefilexitg table onto a serializable data object: the integer columns
 * parsefilenum and itemtypegroupnum, which together form the key. A static definition from
 * initTableDef backs the typed Columns handles. A map delegate binds the private fields by
 * reference, and the setters send changes through setFieldIfDifferent.
 */
using System;

namespace FenteLor
{
	[System.Serializable]
	public sealed class parsefilexitg : Meldanix.Data.DataObject
	{
		#region members
		/// <summary>
		/// Only half of the composite key; one parsefilenum may appear in many rows, each with a
		/// different itemtypegroupnum.
		/// </summary>
		private long _parsefilenum;
		private long _itemtypegroupnum;

		#endregion

		#region Table / Columns definitions

		[NonSerialized]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

		protected internal override Meldanix.Data.TableDefinition GetTableDefinition() => _tableDef;

		public static class Columns
		{
			public static readonly Meldanix.Data.IntegerColumn PARSEFILENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("parsefilenum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ITEMTYPEGROUPNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemtypegroupnum", _tableDef);

			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(
				PARSEFILENUM,
				ITEMTYPEGROUPNUM
			);
		}

		public static class ColumnNames
		{
			public const string PARSEFILENUM = "parsefilenum";
			public const string ITEMTYPEGROUPNUM = "itemtypegroupnum";
		}

		#endregion

		#region Public Properties
		public long parsefilenum { get => _parsefilenum; set => setFieldIfDifferent(ref _parsefilenum, value, "parsefilenum"); }
		public long itemtypegroupnum { get => _itemtypegroupnum; set => setFieldIfDifferent(ref _itemtypegroupnum, value, "itemtypegroupnum"); }

		#endregion

		#region Public constants
		static string _tableName;
		/// <summary>
		/// The table name associated with this type.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = nameof(parsefilexitg);
				}

				return _tableName;
			}
		}

		#endregion

		#region ADO.NET Table Methods

		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			// Both fields mapped here are key columns; the table holds no other data.
			builder.SetMapAction(delegate (Meldanix.Data.IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn/*<long>*/(ref _parsefilenum, Columns.PARSEFILENUM);
				objectMapper.MapColumn/*<long>*/(ref _itemtypegroupnum, Columns.ITEMTYPEGROUPNUM);
			});
		}

		#region GenerateKeys and SetMaxnumKey;
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
		public override bool UseNonStandardKeyGeneration => false;
		#endregion

		internal static Meldanix.Data.TableDefinition initTableDef()
		{
			// Both column definitions set IsPrimary, and the unique index parsefilexitg1 spans
			// col_0 and col_1. The definition therefore permits rows (5, 1) and (5, 2) but
			// declares a second (5, 1) a duplicate.
			Meldanix.Data.ColumnDefinition col_0 = new Meldanix.Data.ColumnDefinition("parsefilenum", Meldanix.Data.DataType.Integer) { Property = "_parsefilenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 };
			Meldanix.Data.ColumnDefinition col_1 = new Meldanix.Data.ColumnDefinition("itemtypegroupnum", Meldanix.Data.DataType.Integer) { Property = "_itemtypegroupnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 };

			return new Meldanix.Data.TableDefinition("parsefilexitg", new Meldanix.Data.ColumnDefinition[] { col_0, col_1 },
			new Meldanix.Data.IndexDefinition[] {new Meldanix.Data.IndexDefinition("parsefilexitg1", new Meldanix.Data.ColumnDefinition[]{col_0, col_1}, Meldanix.Data.DbSpace.System){IsUnique = true}}, Meldanix.Data.DbSpace.System, typeof(parsefilexitg), "dranerel");
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Instantiate a new parsefilexitg instance
		/// </summary>
		public parsefilexitg()
		{
		}

		#endregion
	}
}
