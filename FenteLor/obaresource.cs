/*
 * Maps rows of the obaresource table onto a serializable DataObject with three fields, keyed by
 * obacomppropnum. initTableDef builds the column and index definitions once into the static
 * _tableDef, which both GetTableDefinition and the Columns descriptors reuse, and
 * InitializeColumns binds each backing field to its descriptor. SetMaxnumKey does nothing here, so
 * this class never generates a key and the caller must supply obacomppropnum.
 */
using Meldanix.Data;

namespace FenteLor {
    
    [System.Serializable()]
    public sealed class obaresource : DataObject {
        
        public static class Columns
        {
            public static readonly IntegerColumn OBACOMPPROPNUM = DatabaseColumn.Create<IntegerColumn>("obacomppropnum", _tableDef);
            /// <summary>
            /// OBARESOURCE is a VarcharColumn, matching DataType.String in initTableDef, whereas
            /// the text columns in the neighbouring tables are CharColumn.
            /// </summary>
            public static readonly VarcharColumn OBARESOURCE = DatabaseColumn.Create<VarcharColumn>("obaresource", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(OBACOMPPROPNUM, OBARESOURCE, FLAGS);
        }

        public static class ColumnNames
        {
            public const string OBACOMPPROPNUM = "obacomppropnum";
            public const string OBARESOURCE = "obaresource";
            public const string FLAGS = "flags";
        }

        private long _obacomppropnum;
        /// <summary>
        /// The resource text starts at the shared default string instead of null.
        /// </summary>
        private string _obaresource = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _flags;

        #region Constructors
        public obaresource () {}
    	#endregion

        #region Accessors

        public long obacomppropnum { 
          get { return _obacomppropnum; }
          set {
            setFieldIfDifferent(ref _obacomppropnum, value, nameof(obacomppropnum));
          }
        }

        /// <summary>
        /// The property has a trailing underscore because C# forbids a member named like its
        /// enclosing type. The setter therefore passes the literal "obaresource", since nameof
        /// would yield "obaresource_".
        /// </summary>
        public string obaresource_ { 
          get { return _obaresource; }
          set {
            setFieldIfDifferent(ref _obaresource, value, "obaresource");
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
        public static string TableName {
            get {
                if (_tableName == null) {
                    _tableName = typeof(obaresource).Name;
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
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _obacomppropnum, Columns.OBACOMPPROPNUM);
                // This maps the field _obaresource, not the property obaresource_, so the
                // property's odd name has no effect on the column mapping.
                objectMapper.MapColumn(ref _obaresource, Columns.OBARESOURCE);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            }
            );
        }

		public override void SetMaxnumKey(string dataSourceName)
		{
            // Not using maxnums on this one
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
            ColumnDefinition[] columns = new ColumnDefinition[3];

            columns[0] = new ColumnDefinition("obacomppropnum", DataType.Integer);
            columns[0].Property  = "_obacomppropnum";
            // This is the primary key, but MaxNumKey is 0 and SetMaxnumKey is empty, so
            // obacomppropnum must already be set when a row is written.
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;

            // Declared as String with a length of 64000, far wider than the 255-character Char
            // columns in the neighbouring tables.
            columns[1] = new ColumnDefinition("obaresource", DataType.String, 64000);
            columns[1].Property  = "_obaresource";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;

            columns[2] = new ColumnDefinition("flags", DataType.Integer);
            columns[2].Property  = "_flags";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;


            IndexDefinition[] indexes = new IndexDefinition[1];

            // The only index is unique on the key column, allowing one row per obacomppropnum.
            indexes[0] = new IndexDefinition("obaresource1", new ColumnDefinition[] {
                    columns[0]
                }, Meldanix.Data.DbSpace.Default);
            indexes[0].IsUnique = true;


			return new TableDefinition(
                TableName,
		        columns, indexes,
				Meldanix.Data.DbSpace.Default,
				typeof(obaresource), "dranerel");
		}

	};
}
