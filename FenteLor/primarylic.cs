/*
 * Holds one row of the primarylic table as an object with five fields: a certificate string, a
 * license type, a validity string, an expiration string and a flags value. The schema is built
 * once into the static _tableDef by initTableDef. The Columns entries are created against that
 * definition, and InitializeColumns ties each private field to its column. Reads and writes of
 * field values go through the public properties, whose setters call setFieldIfDifferent.
 */
using Meldanix.Data;
using System;

namespace FenteLor
{
	[Serializable]
	public sealed class primarylic :
		DataObject
	{
		#region Member variables

        /// <summary>
        /// String fields start at the shared default string rather than null, while the two long
        /// fields start at 0.
        /// </summary>
        private string _liccertificate = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _licensetype;
        private string _dbvalid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _expirationdate = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _flags;

        #endregion Member variables

        /// <summary>
        /// Returns the single shared definition, so every instance reports the same schema.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		#region Column definition nested class

		public static class Columns
		{
            /// <summary>
            /// These fields read primarylic._tableDef, and reading a static field of primarylic
            /// runs its static initializers first, so the definition exists by the time the columns
            /// are created.
            /// </summary>
            public static readonly VarcharColumn LICCERTIFICATE = DatabaseColumn.Create<VarcharColumn>("liccertificate", primarylic._tableDef);
            public static readonly IntegerColumn LICENSETYPE = DatabaseColumn.Create<IntegerColumn>("licensetype", primarylic._tableDef);
            public static readonly CharColumn DBVALID = DatabaseColumn.Create<CharColumn>("dbvalid", primarylic._tableDef);
            public static readonly CharColumn EXPIRATIONDATE = DatabaseColumn.Create<CharColumn>("expirationdate", primarylic._tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", primarylic._tableDef);

            /// <summary>
            /// Lists the five columns in the same order as the table definition.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                LICCERTIFICATE,
                LICENSETYPE,
                DBVALID,
                EXPIRATIONDATE,
                FLAGS});
		}

		/// <summary>
		/// Plain string constants matching the column names used in Columns and initTableDef,
		/// usable where a compile-time constant is needed.
		/// </summary>
		public static class ColumnNames
		{
            public const string LICCERTIFICATE = "liccertificate";
            public const string LICENSETYPE = "licensetype";
            public const string DBVALID = "dbvalid";
            public const string EXPIRATIONDATE = "expirationdate";
            public const string FLAGS = "flags";
		}

		#endregion Column definition nested class

		#region Public accessors

        public string liccertificate
        {
            get { return _liccertificate;}
            // Passes the column name with the field, matching the name used in the column
            // definition.
            set { setFieldIfDifferent(ref _liccertificate, value, "liccertificate"); }
        }

        public long licensetype
        {
            get { return _licensetype;}
            set { setFieldIfDifferent(ref _licensetype, value, "licensetype"); }
        }

        public string dbvalid
        {
            get { return _dbvalid;}
            set { setFieldIfDifferent(ref _dbvalid, value, "dbvalid"); }
        }

        public string expirationdate
        {
            get { return _expirationdate;}
            set { setFieldIfDifferent(ref _expirationdate, value, "expirationdate"); }
        }

        public long flags
        {
            get { return _flags;}
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        private static string _tableName;
        public static string TableName
        {
            get
            {
                // On the first read the name is taken from the type name, which is the same text,
                // "primarylic", passed to the TableDefinition. Later reads return the cached
                // string.
                if (_tableName == null)
                {
                    _tableName = typeof (primarylic).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each backing field is passed by ref, so the mapper works on the fields themselves
            // rather than through the property setters.
            builder.SetMapAction(objectMapper =>
                {
                    objectMapper.MapColumn(ref _liccertificate, primarylic.Columns.LICCERTIFICATE);
                    objectMapper.MapColumn(ref _licensetype, primarylic.Columns.LICENSETYPE);
                    objectMapper.MapColumn(ref _dbvalid, primarylic.Columns.DBVALID);
                    objectMapper.MapColumn(ref _expirationdate, primarylic.Columns.EXPIRATIONDATE);
                    objectMapper.MapColumn(ref _flags, primarylic.Columns.FLAGS);
                });
        }

		/// <summary>
		/// Left empty. No column in the definition is primary or identity, and every MaxNumKey is
		/// 0.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

		#endregion Public accessors

		#region Schema defintion

		/// <summary>
		/// The lengths 64000, 50 and 25 set the maximum sizes of the varchar and char columns, and
		/// the integer columns take no length. The index list is empty.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
            TableDefinition tableDef = 
                new TableDefinition
                (
                "primarylic", 
                new ColumnDefinition[]
                {
                new ColumnDefinition("liccertificate", DataType.Varchar, 64000)
                    {
                    // Each Property string names the private field that backs the column, spelled
                    // exactly as that field is declared.
                    Property="_liccertificate",
                    IsPrimary=false,
                    IsIdentity=false,
                    MaxNumKey=0,
                    },

                new ColumnDefinition("licensetype", DataType.Integer)
                    {
                    Property="_licensetype",
                    IsPrimary=false,
                    IsIdentity=false,
                    MaxNumKey=0,
                    },

                new ColumnDefinition("dbvalid", DataType.Char, 50)
                    {
                    Property="_dbvalid",
                    IsPrimary=false,
                    IsIdentity=false,
                    MaxNumKey=0,
                    },

                new ColumnDefinition("expirationdate", DataType.Char, 25)
                    {
                    Property="_expirationdate",
                    IsPrimary=false,
                    IsIdentity=false,
                    MaxNumKey=0,
                    },

                new ColumnDefinition("flags", DataType.Integer)
                    {
                    Property="_flags",
                    IsPrimary=false,
                    IsIdentity=false,
                    MaxNumKey=0,
                    },
                },
                new IndexDefinition[]
                {
                },
                DbSpace.DataObjects,
                typeof(FenteLor.primarylic),
                "dranerel"
                );

            // Called once, from the static field initializer of _tableDef.
            return tableDef;
		}

		#endregion Schema defintion

	}
}
