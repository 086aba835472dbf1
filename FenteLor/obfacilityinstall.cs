/*
 * Maps rows of the obfacilityinstall table onto a serializable DataObject that holds an
 * obfacilityid string, an appserverurl string and flags. initTableDef builds the definitions once
 * into the static _tableDef, which GetTableDefinition and the Columns descriptors reuse, and
 * InitializeColumns binds the fields to the descriptors. No column is marked primary. Uniqueness
 * rests only on the unique index over obfacilityid, and SetMaxnumKey generates nothing.
 */
using Meldanix.Data;

namespace FenteLor {
    
    [System.Serializable()]
    public sealed class obfacilityinstall : DataObject {
        
        public static class Columns
        {
            /// <summary>
            /// Both text descriptors are CharColumn, matching the fixed-width Char definitions in
            /// initTableDef.
            /// </summary>
            public static readonly CharColumn OBFACILITYID = DatabaseColumn.Create<CharColumn>("obfacilityid", _tableDef);
            public static readonly CharColumn APPSERVERURL = DatabaseColumn.Create<CharColumn>("appserverurl", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(OBFACILITYID, APPSERVERURL, FLAGS);
        }

        public static class ColumnNames
        {
            public const string OBFACILITYID = "obfacilityid";
            public const string APPSERVERURL = "appserverurl";
            public const string FLAGS = "flags";
        }

        /// <summary>
        /// Both strings begin at the shared default string, so an instance that was never assigned
        /// carries that value instead of null.
        /// </summary>
        private string _obfacilityid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _appserverurl = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _flags;

        #region Constructors
        public obfacilityinstall () {}
    	#endregion

        #region Accessors

        public string obfacilityid { 
          get { return _obfacilityid; }
          set {
            // Setters hand the new value and the property name to setFieldIfDifferent instead of
            // writing the field directly.
            setFieldIfDifferent(ref _obfacilityid, value, nameof(obfacilityid));
          }
        }

        public string appserverurl { 
          get { return _appserverurl; }
          set {
            setFieldIfDifferent(ref _appserverurl, value, nameof(appserverurl));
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
                    _tableName = typeof(obfacilityinstall).Name;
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
                // Fields are bound by reference, so values the mapper writes this way bypass the
                // property setters.
                objectMapper.MapColumn(ref _obfacilityid, Columns.OBFACILITYID);
                objectMapper.MapColumn(ref _appserverurl, Columns.APPSERVERURL);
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

            // A Char column of 80. It is not primary, yet the unique index below identifies rows
            // by this value.
            columns[0] = new ColumnDefinition("obfacilityid", DataType.Char, 80);
            columns[0].Property  = "_obfacilityid";
            columns[0].IsPrimary = false;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;

            // appserverurl is a Char column of 255.
            columns[1] = new ColumnDefinition("appserverurl", DataType.Char, 255);
            columns[1].Property  = "_appserverurl";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;

            columns[2] = new ColumnDefinition("flags", DataType.Integer);
            columns[2].Property  = "_flags";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;


            IndexDefinition[] indexes = new IndexDefinition[1];

            // This is the only index. It is unique on obfacilityid, so two rows with the same id
            // conflict even though the table has no primary column.
            indexes[0] = new IndexDefinition("obfacilityinstall1", new ColumnDefinition[] {
                    columns[0]
                }, Meldanix.Data.DbSpace.Default);
            indexes[0].IsUnique = true;


			return new TableDefinition(
                TableName,
		        columns, indexes,
				Meldanix.Data.DbSpace.Default,
				typeof(obfacilityinstall), "dranerel");
		}

	};
}
