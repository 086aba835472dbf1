/*
 * Maps the eplandcxcomment table, which has just two integer columns, epdefcommentnum and
 * epcommentnum, and no column marked primary. It follows the same static-schema, setter and
 * field-mapping pattern as the other tables here. Its SetMaxnumKey is empty, so both values come
 * only from callers or from mapping.
 */
using Meldanix.Data;
using System;
using System.ComponentModel;


namespace FenteLor {
    #pragma warning disable 1591
    /// <summary>
    /// Represents the eplandcxcomment table
    /// </summary>
    [Serializable]
    public sealed class eplandcxcomment : DataObject {

        #region Columns

        /// <summary>
        /// Gets all the <see cref="DatabaseColumn"/>s of this class
        /// </summary>
        public static class Columns {
            public static readonly IntegerColumn EPDEFCOMMENTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EPDEFCOMMENTNUM, _tableDef);
            public static readonly IntegerColumn EPCOMMENTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EPCOMMENTNUM, _tableDef);
            /// <summary>
            /// Gets all the columns in the eplandcxcomment table
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                    EPDEFCOMMENTNUM,
                    EPCOMMENTNUM
                    );
        }
        /// <summary>
        /// Gets all the <see cref="DatabaseColumn"/> names of this class
        /// </summary>
        public static class ColumnNames {
            public const string EPDEFCOMMENTNUM = "epdefcommentnum";
            public const string EPCOMMENTNUM = "epcommentnum";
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
        /// Both fields default to 0 and are never filled automatically.
        /// </summary>
        private long _epdefcommentnum;
        private long _epcommentnum;

        #endregion

        #region Properties
        /// <summary>
        /// epdefcommentnum
        /// </summary>
        public long epdefcommentnum {
            get { return _epdefcommentnum; }
            set { this.setFieldIfDifferent(ref _epdefcommentnum, value, ColumnNames.EPDEFCOMMENTNUM); }
        }
        /// <summary>
        /// epcommentnum
        /// </summary>
        public long epcommentnum {
            get { return _epcommentnum; }
            set { this.setFieldIfDifferent(ref _epcommentnum, value, ColumnNames.EPCOMMENTNUM); }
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
              _tableName = typeof(eplandcxcomment).Name;
            }
            return _tableName;
          }
        }

        #region Column Mappings
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction((IDataObjectMapper objectMapper) => {
                 objectMapper.MapColumn(ref _epdefcommentnum, Columns.EPDEFCOMMENTNUM);
                 objectMapper.MapColumn(ref _epcommentnum, Columns.EPCOMMENTNUM);
            });
        }
        #endregion

        #region Key Generation
        /// <summary>
        /// Empty because no column is a generated key; both numbers keep whatever was set, 0 by
        /// default.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }
        public override bool UseNonStandardKeyGeneration {
            get { return false; }
        }
        #endregion

        /// <summary>
        /// Neither ColumnDefinition sets IsPrimary or MaxNumKey, unlike the other two tables.
        /// </summary>
        internal static TableDefinition initTableDef() {
            var columns = new[] {
                new ColumnDefinition("epdefcommentnum", DataType.Integer) {
                    Property = "_epdefcommentnum"
                },
                new ColumnDefinition("epcommentnum", DataType.Integer) {
                    Property = "_epcommentnum"
                }
            };
            // One index covers epcommentnum alone; the other covers epdefcommentnum followed by
            // epcommentnum. Neither is unique, so these definitions do not stop a duplicate pair
            // from being stored. Both indexes, like the table, go to HandDataSpace.
            var indexes = new[] {
                new IndexDefinition("eplandcxcomment1", columns[1]) {DbSpace = DbSpace.HandDataSpace},
                new IndexDefinition("eplandcxcomment2", columns[0], columns[1]) {DbSpace = DbSpace.HandDataSpace}
            };
            return new TableDefinition("eplandcxcomment", columns, indexes, DbSpace.HandDataSpace, typeof(eplandcxcomment), "dranerel");
        }
    }
    #pragma warning restore 1591
}
