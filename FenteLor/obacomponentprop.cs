/*
 * Maps one row of the obacomponentprop table onto a serializable DataObject with five fields. The
 * static initTableDef builds the table's column and index definitions once into _tableDef, and
 * both GetTableDefinition and the typed descriptors in Columns draw on that same definition.
 * InitializeColumns ties each backing field to its descriptor for the mapper, while the property
 * setters route changes through the base class's setFieldIfDifferent. SetMaxnumKey fills the
 * primary key from KeyGenerator only while it is still zero.
 */
using Meldanix.Data;

namespace FenteLor {
    
    [System.Serializable()]
    public sealed class obacomponentprop : DataObject {
        
        public static class Columns
        {
            /// <summary>
            /// Each descriptor is built from the outer _tableDef, so the first use of Columns
            /// forces the outer static initializer, and with it initTableDef, to run before any of
            /// these fields exist.
            /// </summary>
            public static readonly IntegerColumn OBACOMPPROPNUM = DatabaseColumn.Create<IntegerColumn>("obacomppropnum", _tableDef);
            public static readonly IntegerColumn OBACOMPNUM = DatabaseColumn.Create<IntegerColumn>("obacompnum", _tableDef);
            public static readonly IntegerColumn OBACOMPPROP = DatabaseColumn.Create<IntegerColumn>("obacompprop", _tableDef);
            public static readonly CharColumn OBAVALUE = DatabaseColumn.Create<CharColumn>("obavalue", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// All gathers the five descriptors in the same order as the column definitions in
            /// initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(OBACOMPPROPNUM, OBACOMPNUM, OBACOMPPROP, OBAVALUE, FLAGS);
        }

        public static class ColumnNames
        {
            /// <summary>
            /// These literals must match the names passed to ColumnDefinition in initTableDef and
            /// to the Columns descriptors; nothing ties them together at compile time.
            /// </summary>
            public const string OBACOMPPROPNUM = "obacomppropnum";
            public const string OBACOMPNUM = "obacompnum";
            public const string OBACOMPPROP = "obacompprop";
            public const string OBAVALUE = "obavalue";
            public const string FLAGS = "flags";
        }

        private long _obacomppropnum;
        private long _obacompnum;
        private long _obacompprop;
        /// <summary>
        /// The string field starts at the shared default string instead of null, while the long
        /// fields start at zero.
        /// </summary>
        private string _obavalue = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _flags;

        #region Constructors
        public obacomponentprop () {}
    	#endregion

        #region Accessors

        public long obacomppropnum { 
          get { return _obacomppropnum; }
          set {
            // Writes go through setFieldIfDifferent with the property name instead of assigning
            // the field directly.
            setFieldIfDifferent(ref _obacomppropnum, value, nameof(obacomppropnum));
          }
        }

        public long obacompnum { 
          get { return _obacompnum; }
          set {
            setFieldIfDifferent(ref _obacompnum, value, nameof(obacompnum));
          }
        }

        public long obacompprop { 
          get { return _obacompprop; }
          set {
            setFieldIfDifferent(ref _obacompprop, value, nameof(obacompprop));
          }
        }

        public string obavalue { 
          get { return _obavalue; }
          set {
            setFieldIfDifferent(ref _obavalue, value, nameof(obavalue));
          }
        }

        public long flags { 
          get { return _flags; }
          set {
            setFieldIfDifferent(ref _flags, value, nameof(flags));
          }
        }

        [System.NonSerialized()]
        private static string _tableName = null;
        /// <summary>
        /// Resolves lazily to the class name, obacomponentprop; initTableDef reads it while the
        /// statics initialize, so the first read normally happens there.
        /// </summary>
        public static string TableName {
            get {
                if (_tableName == null) {
                    _tableName = typeof(obacomponentprop).Name;
                }
                return _tableName;
            }
        }
        #endregion

		[System.NonSerialized()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
            // Each backing field is handed to the mapper by reference with its Columns descriptor,
            // so anything the mapper writes through these refs lands in the fields directly and
            // skips the property setters.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _obacomppropnum, Columns.OBACOMPPROPNUM);
                objectMapper.MapColumn(ref _obacompnum, Columns.OBACOMPNUM);
                objectMapper.MapColumn(ref _obacompprop, Columns.OBACOMPPROP);
                objectMapper.MapColumn(ref _obavalue, Columns.OBAVALUE);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            }
            );
        }

		public override void SetMaxnumKey(string dataSourceName)
		{
            // Zero marks an unassigned key: a new object with obacomppropnum 0 gets a generated
            // value, while one already holding 57 keeps 57. The generated value is assigned
            // through the property setter.
            if (this.obacomppropnum == 0)
            {
                this.obacomppropnum = KeyGenerator.GenerateLegacyKey(dataSourceName, FenteLor.LegacyKeys.ObaCompPropNum);
            }
		}

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

		internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[5];

            columns[0] = new ColumnDefinition("obacomppropnum", DataType.Integer);
            columns[0].Property  = "_obacomppropnum";
            // This is the only primary column, and the only one with a nonzero MaxNumKey (1422);
            // the other four columns carry 0.
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 1422;

            columns[1] = new ColumnDefinition("obacompnum", DataType.Integer);
            columns[1].Property  = "_obacompnum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;

            columns[2] = new ColumnDefinition("obacompprop", DataType.Integer);
            columns[2].Property  = "_obacompprop";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;

            // obavalue is a fixed-width Char column of 255.
            columns[3] = new ColumnDefinition("obavalue", DataType.Char, 255);
            columns[3].Property  = "_obavalue";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;

            columns[4] = new ColumnDefinition("flags", DataType.Integer);
            columns[4].Property  = "_flags";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;


            // The first index is unique on the primary column. The second, on obacompnum, is not
            // unique, so many rows can share one obacompnum.
            IndexDefinition[] indexes = new IndexDefinition[2];

            indexes[0] = new IndexDefinition("obacomponentprop1", new ColumnDefinition[] {
                    columns[0]
                }, Meldanix.Data.DbSpace.Default);
            indexes[0].IsUnique = true;


            indexes[1] = new IndexDefinition("obacomponentprop2", new ColumnDefinition[] {
                    columns[1]
                }, Meldanix.Data.DbSpace.Default);

			// TableName resolves through the lazy getter above.
			return new TableDefinition(
                TableName,
		        columns, indexes,
				Meldanix.Data.DbSpace.Default,
				typeof(obacomponentprop), "dranerel");
		}

	};
}
