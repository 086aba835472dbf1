/*
 * Maps rows of the obimportconfig table, which holds four settings fields and no key, onto a
 * serializable DataObject. initTableDef defines the columns once into the static _tableDef, which
 * GetTableDefinition and the Columns descriptors share, and InitializeColumns binds each backing
 * field to its descriptor. The table has no primary column and no index, so nothing in these
 * definitions distinguishes one row from another. SetMaxnumKey generates nothing.
 */
using Meldanix.Data;

namespace FenteLor {
    
    [System.Serializable()]
    public sealed class obimportconfig : DataObject {
        
        public static class Columns
        {
            public static readonly IntegerColumn PSWDPOLICYNUM = DatabaseColumn.Create<IntegerColumn>("pswdpolicynum", _tableDef);
            public static readonly IntegerColumn MAXPACKAGESIZE = DatabaseColumn.Create<IntegerColumn>("maxpackagesize", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly CharColumn EXTERNALFILEDIR = DatabaseColumn.Create<CharColumn>("externalfiledir", _tableDef);
            /// <summary>
            /// All follows the table's column order, in which flags comes before externalfiledir.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(PSWDPOLICYNUM, MAXPACKAGESIZE, FLAGS, EXTERNALFILEDIR);
        }

        public static class ColumnNames
        {
            public const string PSWDPOLICYNUM = "pswdpolicynum";
            public const string MAXPACKAGESIZE = "maxpackagesize";
            public const string FLAGS = "flags";
            public const string EXTERNALFILEDIR = "externalfiledir";
        }

        /// <summary>
        /// The three long fields start at zero, and externalfiledir starts at the shared default
        /// string.
        /// </summary>
        private long _pswdpolicynum;
        private long _maxpackagesize;
        /// <summary>
        /// Field order differs from column order: _externalfiledir is declared before _flags, but
        /// the column definitions, the properties and the mapping all put flags third.
        /// </summary>
        private string _externalfiledir = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _flags;

        #region Constructors
        public obimportconfig () {}
    	#endregion

        #region Accessors

        public long pswdpolicynum { 
          get { return _pswdpolicynum; }
          set {
            setFieldIfDifferent(ref _pswdpolicynum, value, nameof(pswdpolicynum));
          }
        }

        public long maxpackagesize { 
          get { return _maxpackagesize; }
          set {
            setFieldIfDifferent(ref _maxpackagesize, value, nameof(maxpackagesize));
          }
        }

        public long flags { 
          get { return _flags; }
          set {
            setFieldIfDifferent(ref _flags, value, nameof(flags));
          }
        }

        public string externalfiledir { 
          get { return _externalfiledir; }
          set {
            setFieldIfDifferent(ref _externalfiledir, value, nameof(externalfiledir));
          }
        }

        [System.NonSerialized()]
        private static string _tableName = null;
        public static string TableName {
            get {
                if (_tableName == null) {
                    _tableName = typeof(obimportconfig).Name;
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
                objectMapper.MapColumn(ref _pswdpolicynum, Columns.PSWDPOLICYNUM);
                objectMapper.MapColumn(ref _maxpackagesize, Columns.MAXPACKAGESIZE);
                // Mapping follows column order. Each call names its descriptor, so fields are
                // paired with columns by descriptor, not by declaration position.
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _externalfiledir, Columns.EXTERNALFILEDIR);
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
            // Four columns, none marked primary and all with MaxNumKey 0, which is consistent with
            // the empty SetMaxnumKey.
            ColumnDefinition[] columns = new ColumnDefinition[4];

            columns[0] = new ColumnDefinition("pswdpolicynum", DataType.Integer);
            columns[0].Property  = "_pswdpolicynum";
            columns[0].IsPrimary = false;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;

            columns[1] = new ColumnDefinition("maxpackagesize", DataType.Integer);
            columns[1].Property  = "_maxpackagesize";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;

            columns[2] = new ColumnDefinition("flags", DataType.Integer);
            columns[2].Property  = "_flags";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;

            // externalfiledir is a Char column of 255.
            columns[3] = new ColumnDefinition("externalfiledir", DataType.Char, 255);
            columns[3].Property  = "_externalfiledir";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;


			// Array.Empty supplies a shared zero-length array, so the table is defined with no
			// indexes at all, not even a unique one.
			return new TableDefinition(
                TableName,
		        columns, System.Array.Empty<IndexDefinition>(),
				Meldanix.Data.DbSpace.Default,
				typeof(obimportconfig), "dranerel");
		}

	};
}
