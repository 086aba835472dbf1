/*
 * Maps a facility row, an integer key and four fixed-width text columns, to an object.
 * initTableDef marks rafacilitynum as the primary column and defines a unique index on it plus a
 * second index on hicid. Columns builds typed handles against that definition, and
 * InitializeColumns binds the private fields to them. SetMaxnumKey takes a data source name and
 * fills a zero rafacilitynum from that source's legacy key counter; any other value is left as it
 * is.
 */
namespace FenteLor
{
    using Meldanix.Data;
    using FenteLor.Common;
    using System;

    [global::System.Serializable]
    public sealed class rafacility : Meldanix.Data.DataObject
    {
        /// <summary>
        /// Reading _tableDef here triggers the outer type's static initializer first, so
        /// initTableDef has already run when these handles are created.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Primary Key
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn RAFACILITYNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rafacilitynum", _tableDef);
            /// <summary>
            /// Name of the Facility
            /// </summary>
            public static readonly Meldanix.Data.CharColumn RAFACILITYNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("rafacilityname", _tableDef);
            /// <summary>
            /// Facility Health Insurance Carrier ID
            /// </summary>
            public static readonly Meldanix.Data.CharColumn HICID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("hicid", _tableDef);
            /// <summary>
            /// Facility National Provider Identifier
            /// </summary>
            public static readonly Meldanix.Data.CharColumn NPINUMBER = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("npinumber", _tableDef);
            /// <summary>
            /// Facility Tax IDn umber
            /// </summary>
            public static readonly Meldanix.Data.CharColumn FACILITYTAXID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("facilitytaxid", _tableDef);
            /// <summary>
            /// All Columns for rafacility table
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(
                                                                         RAFACILITYNUM, 
                                                                         RAFACILITYNAME, 
                                                                         HICID, 
                                                                         NPINUMBER, 
                                                                         FACILITYTAXID);
        }
        /// <summary>
        /// These constants repeat the column names from initTableDef and Columns as compile-time
        /// strings, and must be kept in step with them by hand.
        /// </summary>
        public static class ColumnNames
        {
            public const string RAFACILITYNUM = "rafacilitynum";
            public const string RAFACILITYNAME = "rafacilityname";
            public const string HICID = "hicid";
            public const string NPINUMBER = "npinumber";
            public const string FACILITYTAXID = "facilitytaxid";
        }

        [NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        internal static Meldanix.Data.TableDefinition initTableDef() {
            // The index definitions below refer to cols[0] and cols[2] by position, so reordering
            // this array changes which columns they cover.
            Meldanix.Data.ColumnDefinition[] cols = new Meldanix.Data.ColumnDefinition[] {
                new Meldanix.Data.ColumnDefinition("rafacilitynum", Meldanix.Data.DataType.Integer)
                {
                    // This is the only primary column in the table. MaxNumKey is 472 here, while
                    // every text column has 0.
                    Property = "_rafacilitynum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 472
                },
                new Meldanix.Data.ColumnDefinition("rafacilityname", Meldanix.Data.DataType.Char, 100L)
                {
                    Property = "_rafacilityname",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("hicid", Meldanix.Data.DataType.Char, 15L)
                {
                    Property = "_hicid",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("npinumber", Meldanix.Data.DataType.Char, 10L)
                {
                    Property = "_npinumber",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("facilitytaxid", Meldanix.Data.DataType.Char, 50L)
                {
                    Property = "_facilitytaxid",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }};
            // rafacility1 allows only one row per rafacilitynum. rafacility2 covers cols[2], which
            // is hicid, and does not set IsUnique.
            Meldanix.Data.IndexDefinition[] idxs = new Meldanix.Data.IndexDefinition[] {
                new Meldanix.Data.IndexDefinition("rafacility1", new Meldanix.Data.ColumnDefinition[] { cols[0] }, Meldanix.Data.DbSpace.DATA)
                {
                    // Uniqueness is declared on the index itself, in addition to the IsPrimary
                    // flag on the column.
                    IsUnique = true
                },
                new Meldanix.Data.IndexDefinition("rafacility2", new Meldanix.Data.ColumnDefinition[] { cols[2] }, Meldanix.Data.DbSpace.DATA)
            };
            // The table name literal matches the text TableName produces from the class name.
            return new Meldanix.Data.TableDefinition("rafacility", cols, idxs, Meldanix.Data.DbSpace.DATA, typeof(rafacility), "dranerel");
        }
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        /// <summary>
        /// Primary Key
        /// </summary>
        public long rafacilitynum {
            get {
                return _rafacilitynum;
            }
            set {
                // If a caller assigns a nonzero key here before SetMaxnumKey runs, the generator
                // will not replace it, because that method acts only on 0.
                setFieldIfDifferent(ref _rafacilitynum, value, "rafacilitynum");
            }
        }

        /// <summary>
        /// Name of the Facility
        /// </summary>
        public string rafacilityname {
            get {
                return _rafacilityname;
            }
            set {
                // This setter and the three after it pass the field by reference with its column
                // name; the declared widths in initTableDef are 100, 15, 10 and 50.
                setFieldIfDifferent(ref _rafacilityname, value, "rafacilityname");
            }
        }

        /// <summary>
        /// Facility Health Insurance Carrier ID
        /// </summary>
        public string hicid {
            get {
                return _hicid;
            }
            set {
                setFieldIfDifferent(ref _hicid, value, "hicid");
            }
        }

        /// <summary>
        /// Facility National Provider Identifier
        /// </summary>
        public string npinumber {
            get {
                return _npinumber;
            }
            set {
                setFieldIfDifferent(ref _npinumber, value, "npinumber");
            }
        }

        /// <summary>
        /// Facility Tax IDn umber
        /// </summary>
        public string facilitytaxid {
            get {
                return _facilitytaxid;
            }
            set {
                setFieldIfDifferent(ref _facilitytaxid, value, "facilitytaxid");
            }
        }
        private long _rafacilitynum;
        /// <summary>
        /// The text fields start from the shared default string in Default rather than null, while
        /// the key starts at 0.
        /// </summary>
        private string _rafacilityname = Default.ONBASE_DEFAULT_STRING;
        private string _hicid = Default.ONBASE_DEFAULT_STRING;
        private string _npinumber = Default.ONBASE_DEFAULT_STRING;
        private string _facilitytaxid = Default.ONBASE_DEFAULT_STRING;

        private static string _tableName;
        public static string TableName { 
            get {
                // Computed lazily from the type name, giving "rafacility". Concurrent first reads
                // only store the same value twice.
                if (_tableName == null)
                    _tableName = typeof(rafacility).Name;
                return _tableName; 
            }
        }
         
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // Binds each of the five fields to its handle in the order of Columns.All; the lambda
            // captures this instance, so the bindings refer to this object's own fields.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _rafacilitynum, Columns.RAFACILITYNUM);
                objectMapper.MapColumn(ref _rafacilityname, Columns.RAFACILITYNAME);
                objectMapper.MapColumn(ref _hicid, Columns.HICID);
                objectMapper.MapColumn(ref _npinumber, Columns.NPINUMBER);
                objectMapper.MapColumn(ref _facilitytaxid, Columns.FACILITYTAXID);
            });
        }

        /// <summary>
        /// Only the primary key is touched here; the four text columns keep whatever the caller
        /// set.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
            // For example, a newly built facility has rafacilitynum 0, so the check passes and a
            // key is generated. A facility loaded with rafacilitynum 25 fails the check and keeps
            // 25. A negative key is also kept, because only exactly 0 triggers generation.
            if ((rafacilitynum == 0)) {
                // The key comes from the data source's legacy counter for RAFacilityNum. For a new
                // facility with rafacilitynum 0, the generated value replaces the 0.
                // Setting the key through the property, not the field, lets setFieldIfDifferent
                // record the change.
                this.rafacilitynum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RAFacilityNum);
            }
        }
        /// <summary>
        /// Fixed false. Key assignment for this type is the zero check in SetMaxnumKey above.
        /// </summary>
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }
    }
}
