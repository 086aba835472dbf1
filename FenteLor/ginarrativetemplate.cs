/*
 * Maps the ginarrativetemplate table: a numbered template with a short description, a long
 * narrative text and flags. initTableDef builds the static TableDefinition once. The nested
 * Columns class creates typed column objects against it by name, and InitializeColumns binds each
 * private field by ref to its column. SetMaxnumKey fills the primary key ginarrtemplatenum from
 * KeyGenerator only while it is zero.
 */
namespace FenteLor {
	using System;
	using Meldanix.Data;


	[Serializable]
	public sealed class ginarrativetemplate : DataObject {
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		
		private long _ginarrtemplatenum;
		/// <summary>
		/// Both text fields start at the shared default string rather than null.
		/// </summary>
		private string _ginarrativedescription = Common.Default.ONBASE_DEFAULT_STRING;
		private string _narrative = Common.Default.ONBASE_DEFAULT_STRING;
		private long _flags;
		private static string _tableName;

		protected internal override TableDefinition GetTableDefinition() { return _tableDef; }


		public long ginarrtemplatenum {
			get => _ginarrtemplatenum;
			// The name string matches the column name in initTableDef and ColumnNames.
			set => setFieldIfDifferent(ref _ginarrtemplatenum, value, "ginarrtemplatenum");
		}

		public string ginarrativedescription {
			get => _ginarrativedescription;
			set => setFieldIfDifferent(ref _ginarrativedescription, value, "ginarrativedescription");
		}

		public string narrative {
			get => _narrative;
			set => setFieldIfDifferent(ref _narrative, value, "narrative");
		}

		public long flags {
			get => _flags;
			set => setFieldIfDifferent(ref _flags, value, "flags");
		}

		public static string TableName {
			get {
				if (_tableName == null) {
					_tableName = typeof(ginarrativetemplate).Name;
				}
				return _tableName;
			}
		}


		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			builder.SetMapAction(objectMapper => {
				objectMapper.MapColumn(ref _ginarrtemplatenum, Columns.GINARRTEMPLATENUM);
				objectMapper.MapColumn(ref _ginarrativedescription, Columns.GINARRATIVEDESCRIPTION);
				objectMapper.MapColumn(ref _narrative, Columns.NARRATIVE);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}


		public override void SetMaxnumKey(string dataSourceName) {
			// Zero means unassigned. A template with ginarrtemplatenum 0 receives
			// GenerateLegacyKey(dataSourceName, LegacyKeys.GINarrTemplateNum), while one with 7
			// keeps 7.
			if (this.ginarrtemplatenum == 0) {
				this.ginarrtemplatenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.GINarrTemplateNum);
			}
		}
		public override bool UseNonStandardKeyGeneration => false;


		internal static TableDefinition initTableDef() {
			ColumnDefinition[] t = new Meldanix.Data.ColumnDefinition[4];
			t[0] = new ColumnDefinition("ginarrtemplatenum", Meldanix.Data.DataType.Integer);
			t[0].Property = "_ginarrtemplatenum";
			t[0].IsPrimary = true;
			t[0].IsIdentity = false;
			// This is the only primary column and the only nonzero MaxNumKey in this table.
			t[0].MaxNumKey = 701;
			// The description is Char of length 50, while the narrative is Varchar of length
			// 64000. Their column classes below are CharColumn and VarcharColumn to match.
			t[1] = new ColumnDefinition("ginarrativedescription", Meldanix.Data.DataType.Char, 50);
			t[1].Property = "_ginarrativedescription";
			t[1].IsPrimary = false;
			t[1].IsIdentity = false;
			t[1].MaxNumKey = 0;
			t[2] = new ColumnDefinition("narrative", Meldanix.Data.DataType.Varchar, 64000);
			t[2].Property = "_narrative";
			t[2].IsPrimary = false;
			t[2].IsIdentity = false;
			t[2].MaxNumKey = 0;
			t[3] = new ColumnDefinition("flags", Meldanix.Data.DataType.Integer);
			t[3].Property = "_flags";
			t[3].IsPrimary = false;
			t[3].IsIdentity = false;
			t[3].MaxNumKey = 0;

			// The one index is unique on the primary key and sits in the same Dranerel space as
			// the table.
			IndexDefinition[] i = new IndexDefinition[] {
				new IndexDefinition("ginarrativetemplate1", new ColumnDefinition[] { t[0] }, Meldanix.Data.DbSpace.Dranerel) {
					IsUnique = true,},
			};
			
			// The table name string equals the class name, so TableName returns the same value.
			return new Meldanix.Data.TableDefinition("ginarrativetemplate", t, i, Meldanix.Data.DbSpace.Dranerel, typeof(ginarrativetemplate), "dranerel");
		}

		public static class Columns {
			public static readonly IntegerColumn GINARRTEMPLATENUM = DatabaseColumn.Create<IntegerColumn>("ginarrtemplatenum", _tableDef);
			public static readonly CharColumn GINARRATIVEDESCRIPTION = DatabaseColumn.Create<CharColumn>("ginarrativedescription", _tableDef);
			/// <summary>
			/// Created as a VarcharColumn because the narrative column is Varchar, unlike the Char
			/// description.
			/// </summary>
			public static readonly VarcharColumn NARRATIVE = DatabaseColumn.Create<VarcharColumn>("narrative", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

			public static readonly AllColumns All = DatabaseColumn.Create(GINARRTEMPLATENUM, GINARRATIVEDESCRIPTION, NARRATIVE, FLAGS);
		}
		
		public static class ColumnNames {
			public const string GINARRTEMPLATENUM = "ginarrtemplatenum";
			public const string GINARRATIVEDESCRIPTION = "ginarrativedescription";
			public const string NARRATIVE = "narrative";
			public const string FLAGS = "flags";
		}
	}
}
