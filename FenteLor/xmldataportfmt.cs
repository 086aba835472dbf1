/*
 * Maps rows of the xmldataportfmt configuration table, each pairing a portfmtnum, the same column
 * name that xmldataport uses as its key, with an xmlformatnum. Both columns are marked primary, so
 * the pair together forms the key, and one index covers both in that order. SetMaxnumKey is empty,
 * so neither number is generated and both stay 0 unless the caller assigns them.
 */
using System;
using Meldanix.Data;

namespace FenteLor {
    [Serializable]
    public sealed class xmldataportfmt : DataObject {
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        /// <summary>
        /// One half of the composite key.
        /// </summary>
        private long _portfmtnum;
        public long portfmtnum {
            get { return _portfmtnum; }
            set { setFieldIfDifferent(ref _portfmtnum, value, "portfmtnum"); }
        }
        
        private long _xmlformatnum;
        public long xmlformatnum {
            get { return _xmlformatnum; }
            set { setFieldIfDifferent(ref _xmlformatnum, value, "xmlformatnum"); }
        }
        
        /// <summary>
        /// Both handles resolve against _tableDef, which the outer static initializer sets first.
        /// </summary>
        public static class Columns {
            public static readonly IntegerColumn PORTFMTNUM = DatabaseColumn.Create<IntegerColumn>("portfmtnum", _tableDef);
            public static readonly IntegerColumn XMLFORMATNUM = DatabaseColumn.Create<IntegerColumn>("xmlformatnum", _tableDef);
            public static readonly AllColumns All =
                DatabaseColumn.Create(
                    PORTFMTNUM, XMLFORMATNUM);
        }

        public static class ColumnNames {
            public const string PORTFMTNUM = "portfmtnum";
            public const string XMLFORMATNUM = "xmlformatnum";
        }
            
        private static string _tableName;
        /// <summary>
        /// Cached on first read from the type name, matching the "xmldataportfmt" literal below.
        /// </summary>
        public static string TableName {
            get {
                if (_tableName == null) {
                    _tableName = typeof(xmldataportfmt).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Provides all columns for the object.
        /// </summary>
        /// <param name="builder">Builder to use in creating validation columns.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // The mapper gets field references, so loaded values skip the setters.
            builder.SetMapAction(
                objectMapper => {
                    objectMapper.MapColumn(ref _portfmtnum, Columns.PORTFMTNUM);
                    objectMapper.MapColumn(ref _xmlformatnum, Columns.XMLFORMATNUM);
                });
        }
        
        /// <summary>
        /// Empty, unlike the other tables' versions: no key column is generated here, so a new
        /// object keeps 0 in both fields until they are assigned.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }
        
        public override bool UseNonStandardKeyGeneration { get { return false; } }
        
        [NonSerialized]
        private static TableDefinition _tableDef = xmldataportfmt.initTableDef();

        internal static TableDefinition initTableDef() {
            ColumnDefinition[] columns = new ColumnDefinition[] {
                    new ColumnDefinition("portfmtnum", DataType.Integer )
                    {
                        // Both definitions set IsPrimary with MaxNumKey 0, making the pair the key
                        // with no generated value.
                        Property = "_portfmtnum",
                        IsPrimary = true,
                        IsIdentity = false,
                    MaxNumKey = 0
                    },
                    new ColumnDefinition("xmlformatnum", DataType.Integer )
                    {
                        Property = "_xmlformatnum",
                        IsPrimary = true,
                        IsIdentity = false,
                    MaxNumKey = 0
                    },
            };
    
            // xmldataportfmt1 lists columns[0] then columns[1], so the order of the columns array
            // fixes the index's column order, portfmtnum first.
            IndexDefinition[] indexes = new IndexDefinition[] {
                new IndexDefinition("xmldataportfmt1", new ColumnDefinition[] { columns[0], columns[1] }, DbSpace.Configuration)
            };

            //Set table name with no prefix, since prefix will be applied at run-time.
            return new TableDefinition("xmldataportfmt", columns, indexes, DbSpace.Configuration, typeof(xmldataportfmt), "dranerel");
        }
            
        #region Constructors
        /// <summary>
        /// Both key fields start at 0.
        /// </summary>
        public xmldataportfmt() {
            
        }
        #endregion
    }
}
