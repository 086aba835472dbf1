/*
 * Maps rows of the eplancontact table: three integer columns and one 50-character text column,
 * epcontactinfo. The static schema from initTableDef is shared by GetTableDefinition and the
 * Columns descriptors. Property writes go through setFieldIfDifferent, InitializeColumns binds
 * each field by reference, and SetMaxnumKey generates epcontactnum only while it is zero.
 */
using Meldanix.Data;
using System;
using System.ComponentModel;


namespace FenteLor {
    #pragma warning disable 1591
    /// <summary>
    /// Represents the eplancontact table
    /// </summary>
    [Serializable]
    public sealed class eplancontact : DataObject {

        #region Columns

        /// <summary>
        /// Gets all the <see cref="DatabaseColumn"/>s of this class
        /// </summary>
        public static class Columns {
            public static readonly IntegerColumn EPCONTACTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EPCONTACTNUM, _tableDef);
            public static readonly IntegerColumn EPCONTACTTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EPCONTACTTYPE, _tableDef);
            public static readonly IntegerColumn EPCONTACTVALUE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EPCONTACTVALUE, _tableDef);
            /// <summary>
            /// This is the only text column, so it is a CharColumn, matching the DataType.Char
            /// definition with length 50 in initTableDef.
            /// </summary>
            public static readonly CharColumn EPCONTACTINFO = DatabaseColumn.Create<CharColumn>(ColumnNames.EPCONTACTINFO, _tableDef);
            /// <summary>
            /// Gets all the columns in the eplancontact table
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                    EPCONTACTNUM,
                    EPCONTACTTYPE,
                    EPCONTACTVALUE,
                    EPCONTACTINFO
                    );
        }
        /// <summary>
        /// Gets all the <see cref="DatabaseColumn"/> names of this class
        /// </summary>
        public static class ColumnNames {
            public const string EPCONTACTNUM = "epcontactnum";
            public const string EPCONTACTTYPE = "epcontacttype";
            public const string EPCONTACTVALUE = "epcontactvalue";
            public const string EPCONTACTINFO = "epcontactinfo";
        }

        #endregion

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Gets the table definition, does not do a database lookup
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        #region Fields


        /// <summary>
        /// The text field starts at a shared default string from Common.Default rather than null,
        /// so a new object that is never assigned carries that default. The long fields start at 0.
        /// </summary>
        private string _epcontactinfo = Common.Default.ONBASE_DEFAULT_STRING;
        private long _epcontactnum;
        private long _epcontacttype;
        private long _epcontactvalue;

        #endregion

        #region Properties
        /// <summary>
        /// epcontactnum
        /// </summary>
        public long epcontactnum {
            get { return _epcontactnum; }
            set { this.setFieldIfDifferent(ref _epcontactnum, value, ColumnNames.EPCONTACTNUM); }
        }
        /// <summary>
        /// epcontacttype
        /// </summary>
        public long epcontacttype {
            get { return _epcontacttype; }
            set { this.setFieldIfDifferent(ref _epcontacttype, value, ColumnNames.EPCONTACTTYPE); }
        }
        /// <summary>
        /// epcontactvalue
        /// </summary>
        public long epcontactvalue {
            get { return _epcontactvalue; }
            set { this.setFieldIfDifferent(ref _epcontactvalue, value, ColumnNames.EPCONTACTVALUE); }
        }
        /// <summary>
        /// epcontactinfo
        /// </summary>
        public string epcontactinfo {
            get { return _epcontactinfo; }
            set { this.setFieldIfDifferent(ref _epcontactinfo, value, ColumnNames.EPCONTACTINFO); }
        }
        #endregion

        #region index

        #endregion

        #region Indexes

        #endregion

        #region Constructors



        #endregion

        private static string _tableName = null;
        /// <summary> 
        /// Gets the case-sensitive name of this table
        /// </summary>
        public static string TableName
        {
          get
          {
            if (_tableName == null)
            {
              _tableName = typeof(eplancontact).Name;
            }
            return _tableName;
          }
        }

        #region Column Mappings
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction((IDataObjectMapper objectMapper) => {
                 objectMapper.MapColumn(ref _epcontactnum, Columns.EPCONTACTNUM);
                 objectMapper.MapColumn(ref _epcontacttype, Columns.EPCONTACTTYPE);
                 objectMapper.MapColumn(ref _epcontactvalue, Columns.EPCONTACTVALUE);
                 // The string field is mapped by reference like the integers, so a mapped value
                 // replaces the initial default.
                 objectMapper.MapColumn(ref _epcontactinfo, Columns.EPCONTACTINFO);
            });
        }
        #endregion

        #region Key Generation
        /// <summary>
        /// Generates a key only when epcontactnum is 0; any other value already set is kept.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
            if (this.epcontactnum == 0) {
                this.epcontactnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.EPContactNum);
            }
        }
        public override bool UseNonStandardKeyGeneration {
            get { return false; }
        }
        #endregion

        /// <summary>
        /// epcontactnum is the non-identity primary key with a MaxNumKey value. epcontactinfo is
        /// the one column given a length, 50 characters.
        /// </summary>
        internal static TableDefinition initTableDef() {
            var columns = new[] {
                new ColumnDefinition("epcontactnum", DataType.Integer) {
                    Property = "_epcontactnum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 734
                },
                new ColumnDefinition("epcontacttype", DataType.Integer) {
                    Property = "_epcontacttype"
                },
                new ColumnDefinition("epcontactvalue", DataType.Integer) {
                    Property = "_epcontactvalue"
                },
                new ColumnDefinition("epcontactinfo", DataType.Char, 50) {
                    Property = "_epcontactinfo"
                }
            };
            // There is a unique index on the key, columns[0], and a non-unique index on
            // epcontactinfo, columns[3]. Neither sets DbSpace, and both array positions must track
            // the column order above.
            var indexes = new[] {
                new IndexDefinition("eplancontact1", columns[0]) {IsUnique = true },
                new IndexDefinition("eplancontact2", columns[3])
            };
            // This table is stored in DataSpace, while the other two tables here use
            // HandDataSpace.
            return new TableDefinition("eplancontact", columns, indexes, DbSpace.DataSpace, typeof(eplancontact), "dranerel");
        }
    }
    #pragma warning restore 1591
}
