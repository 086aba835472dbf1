/*
 * Describes a four-column integer table that links a gilocationnum to a gifindtypenum, with a
 * seqnum and flags, and binds it to a DataObject. initTableDef builds the static TableDefinition
 * once. The nested Columns class creates typed column objects by name against that definition.
 * InitializeColumns binds each private field by ref to one of those objects. No column is primary,
 * and SetMaxnumKey is empty, so rows get no generated key.
 */
namespace FenteLor {
	using System;
	using Meldanix.Data;


	[Serializable]
	public sealed class gilocationxfindtype : DataObject {
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		
		private long _gilocationnum;
		private long _gifindtypenum;
		private long _seqnum;
		private long _flags;
		private static string _tableName;

		protected internal override TableDefinition GetTableDefinition() { return _tableDef; }


		public long gilocationnum {
			get => _gilocationnum;
			// The string passed with each change is the column name, the same one used in
			// initTableDef and ColumnNames, so rename all three together.
			set => setFieldIfDifferent(ref _gilocationnum, value, "gilocationnum");
		}

		public long gifindtypenum {
			get => _gifindtypenum;
			set => setFieldIfDifferent(ref _gifindtypenum, value, "gifindtypenum");
		}

		public long seqnum {
			get => _seqnum;
			set => setFieldIfDifferent(ref _seqnum, value, "seqnum");
		}

		public long flags {
			get => _flags;
			set => setFieldIfDifferent(ref _flags, value, "flags");
		}

		public static string TableName {
			get {
				if (_tableName == null) {
					// The class name equals the table name given to TableDefinition. It is
					// computed on the first read and cached.
					_tableName = typeof(gilocationxfindtype).Name;
				}
				return _tableName;
			}
		}


		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			builder.SetMapAction(objectMapper => {
				// Each field is passed by ref, so the mapper can read and write the backing field
				// itself rather than going through the property.
				objectMapper.MapColumn(ref _gilocationnum, Columns.GILOCATIONNUM);
				objectMapper.MapColumn(ref _gifindtypenum, Columns.GIFINDTYPENUM);
				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}


		/// <summary>
		/// Left empty: no column in initTableDef is primary or has a nonzero MaxNumKey, so there is
		/// no key to fill.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) {

		}
		public override bool UseNonStandardKeyGeneration => false;


		internal static TableDefinition initTableDef() {
			// The array size must equal the number of columns filled below. Property holds the
			// private field name, not the public property name.
			ColumnDefinition[] t = new Meldanix.Data.ColumnDefinition[4];
			t[0] = new ColumnDefinition("gilocationnum", Meldanix.Data.DataType.Integer);
			t[0].Property = "_gilocationnum";
			t[0].IsPrimary = false;
			t[0].IsIdentity = false;
			t[0].MaxNumKey = 0;
			t[1] = new ColumnDefinition("gifindtypenum", Meldanix.Data.DataType.Integer);
			t[1].Property = "_gifindtypenum";
			t[1].IsPrimary = false;
			t[1].IsIdentity = false;
			t[1].MaxNumKey = 0;
			t[2] = new ColumnDefinition("seqnum", Meldanix.Data.DataType.Integer);
			t[2].Property = "_seqnum";
			t[2].IsPrimary = false;
			t[2].IsIdentity = false;
			t[2].MaxNumKey = 0;
			t[3] = new ColumnDefinition("flags", Meldanix.Data.DataType.Integer);
			t[3].Property = "_flags";
			t[3].IsPrimary = false;
			t[3].IsIdentity = false;
			t[3].MaxNumKey = 0;

			// The only index covers gilocationnum alone and sets no IsUnique, unlike the key
			// indexes of gilog and ginarrativetemplate.
			IndexDefinition[] i = new IndexDefinition[] {
				new IndexDefinition("gilocationxfindtype1", new ColumnDefinition[] { t[0] }, Meldanix.Data.DbSpace.Dranerel),
			};
			
			// The table and its index live in the Dranerel space, not the System space that gilog uses.
			return new Meldanix.Data.TableDefinition("gilocationxfindtype", t, i, Meldanix.Data.DbSpace.Dranerel, typeof(gilocationxfindtype), "dranerel");
		}

		public static class Columns {
			public static readonly IntegerColumn GILOCATIONNUM = DatabaseColumn.Create<IntegerColumn>("gilocationnum", _tableDef);
			public static readonly IntegerColumn GIFINDTYPENUM = DatabaseColumn.Create<IntegerColumn>("gifindtypenum", _tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

			/// <summary>
			/// Lists the columns in the same order as initTableDef.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(GILOCATIONNUM, GIFINDTYPENUM, SEQNUM, FLAGS);
		}
		
		public static class ColumnNames {
			public const string GILOCATIONNUM = "gilocationnum";
			public const string GIFINDTYPENUM = "gifindtypenum";
			public const string SEQNUM = "seqnum";
			public const string FLAGS = "flags";
		}
	}
}
