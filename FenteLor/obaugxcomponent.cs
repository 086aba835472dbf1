/*
 * Maps rows of the obaugxcomponent table onto a serializable DataObject; each row pairs a
 * usergroupnum with an obacompnum and carries a flags value. The static _tableDef built by
 * initTableDef feeds both GetTableDefinition and the Columns descriptors, and InitializeColumns
 * binds the three backing fields to those descriptors. Both id columns together form the primary
 * key. No key is generated here, so callers supply both values.
 */
using Meldanix.Data;

namespace FenteLor {
    
    [System.Serializable()]
    public sealed class obaugxcomponent : DataObject {
        
        public static class Columns
        {
            public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
            public static readonly IntegerColumn OBACOMPNUM = DatabaseColumn.Create<IntegerColumn>("obacompnum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// All lists the descriptors in column order: usergroupnum, obacompnum, flags.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(USERGROUPNUM, OBACOMPNUM, FLAGS);
        }

        public static class ColumnNames
        {
            public const string USERGROUPNUM = "usergroupnum";
            public const string OBACOMPNUM = "obacompnum";
            public const string FLAGS = "flags";
        }

        /// <summary>
        /// Both ids start at 0. Because SetMaxnumKey does nothing, a row whose ids are never set
        /// keeps 0 in both key columns.
        /// </summary>
        private long _usergroupnum;
        private long _obacompnum;
        private long _flags;

        #region Constructors
        public obaugxcomponent () {}
    	#endregion

        #region Accessors

        public long usergroupnum { 
          get { return _usergroupnum; }
          set {
            setFieldIfDifferent(ref _usergroupnum, value, nameof(usergroupnum));
          }
        }

        public long obacompnum { 
          get { return _obacompnum; }
          set {
            setFieldIfDifferent(ref _obacompnum, value, nameof(obacompnum));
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
                    _tableName = typeof(obaugxcomponent).Name;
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
                // The mapping order matches the column order in initTableDef; each call names its
                // descriptor explicitly.
                objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
                objectMapper.MapColumn(ref _obacompnum, Columns.OBACOMPNUM);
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

            columns[0] = new ColumnDefinition("usergroupnum", DataType.Integer);
            columns[0].Property  = "_usergroupnum";
            // usergroupnum and obacompnum are both marked primary, giving a composite key. The
            // pair (usergroupnum 3, obacompnum 8) may appear only once, but usergroupnum 3 can
            // pair with many different obacompnum values.
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;

            columns[1] = new ColumnDefinition("obacompnum", DataType.Integer);
            columns[1].Property  = "_obacompnum";
            columns[1].IsPrimary = true;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;

            columns[2] = new ColumnDefinition("flags", DataType.Integer);
            columns[2].Property  = "_flags";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;


            IndexDefinition[] indexes = new IndexDefinition[1];

            // The unique index lists obacompnum before usergroupnum, the reverse of the column
            // order. It still enforces the same uniqueness of the pair as the composite key.
            indexes[0] = new IndexDefinition("obaugxcomponent1", new ColumnDefinition[] {
                    columns[1],
                    columns[0]
                }, Meldanix.Data.DbSpace.Default);
            indexes[0].IsUnique = true;


			return new TableDefinition(
                TableName,
		        columns, indexes,
				Meldanix.Data.DbSpace.Default,
				typeof(obaugxcomponent), "dranerel");
		}

	};
}
