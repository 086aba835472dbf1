#pragma warning disable 219, 162

namespace FenteLor{
	using Meldanix.Data;
	using System;
    
    /// <summary>
    /// Object for table: CLASSIFYDOCTYPES
    /// </summary>
    [Serializable()]
    public sealed class classifydoctypes : Meldanix.Data.DataObject {
        // initialize the table definition
        [NonSerialized()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        
        /// <summary>
        /// Column definitions
        /// </summary>
        public static class Columns {
            /// <summary>
            /// Column: For a document type defined in the classifier, the key to the document type the classifier is set to recognize.  Used to assign a document type onbase docket type.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn CLSDOCTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("clsdoctypenum", _tableDef);
            /// <summary>
            /// Column: The name of the document to which a classifier file folder will be mapped.  Should have one document type name for every Item Type.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn CLSDOCTYPENAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("clsdoctypename", _tableDef);
            /// <summary>
            /// Item type number that this classifier document type is mapped to.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn ITEMTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemtypenum", _tableDef);
            /// <summary>
            /// Column: Guid for the classify document type
            /// </summary>
            public static readonly Meldanix.Data.CharColumn CLSDOCTYPEGUID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("clsdoctypeguid", _tableDef);
            /// <summary>
            /// Returns all the columns
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
                        CLSDOCTYPENUM, 
                        CLSDOCTYPENAME, 
                        ITEMTYPENUM, 
                        CLSDOCTYPEGUID});
        }
        
        /// <summary>
        /// Column names
        /// </summary>
        public static class ColumnNames {
            /// <summary>
            /// Column: For a document type defined in the classifier, the key to the document type the classifier is set to recognize.  Used to assign a document type onbase docket type.
            /// </summary>
            public const string CLSDOCTYPENUM = "clsdoctypenum";
            /// <summary>
            /// Column: The name of the document to which a classifier file folder will be mapped.  Should have one document type name for every Item Type.
            /// </summary>
            public const string CLSDOCTYPENAME = "clsdoctypename";
            /// <summary>
            /// Name constant for the item type column.
            /// </summary>
            public const string ITEMTYPENUM = "itemtypenum";
            /// <summary>
            /// Column: Guid for the classify document type
            /// </summary>
            public const string CLSDOCTYPEGUID = "clsdoctypeguid";
        }
        
        private long _clsdoctypenum;
        
        /// <summary>
        /// Name field starting from the shared default string. The table definition caps it at 60
        /// characters.
        /// </summary>
        private string _clsdoctypename = Common.Default.ONBASE_DEFAULT_STRING;
        
        private long _itemtypenum;
        
        /// <summary>
        /// GUID text field. Its width of 36 fits a hyphenated GUID string.
        /// </summary>
        private string _clsdoctypeguid = Common.Default.ONBASE_DEFAULT_STRING;
        
        private static string _tableName;

        /// <summary>
        /// Get the sql table definition
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        /// <summary>
        /// Column: For a document type defined in the classifier, the key to the document type the classifier is set to recognize.  Used to assign a document type onbase docket type.
        /// </summary>
        public long clsdoctypenum {
            get {
                return this._clsdoctypenum;
            }
            set {
                this.setFieldIfDifferent<long>(ref this._clsdoctypenum, value, "clsdoctypenum");
            }
        }

        /// <summary>
        /// Column: The name of the document to which a classifier file folder will be mapped.  Should have one document type name for every Item Type.
        /// </summary>
        public string clsdoctypename {
            get {
                return this._clsdoctypename;
            }
            set {
                this.setFieldIfDifferent<string>(ref this._clsdoctypename, value, "clsdoctypename");
            }
        }

        /// <summary>
        /// Item type number for this document type.
        /// </summary>
        public long itemtypenum {
            get {
                return this._itemtypenum;
            }
            set {
                this.setFieldIfDifferent<long>(ref this._itemtypenum, value, "itemtypenum");
            }
        }

        /// <summary>
        /// Column: Guid for the classify document type
        /// </summary>
        public string clsdoctypeguid {
            get {
                return this._clsdoctypeguid;
            }
            set {
                this.setFieldIfDifferent<string>(ref this._clsdoctypeguid, value, "clsdoctypeguid");
            }
        }
        
        /// <summary>
        /// Gets the name of this DPO type on the database
        /// </summary>
        public static string TableName {
            get {
                if ((_tableName == null)) {
                    // Returns "classifydoctypes", taken from the class name.
                    _tableName = typeof(classifydoctypes).Name;
                }
                return _tableName;
            }
        }
        
        /// <summary>
        /// Initializes the expected columns
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // Every column in Columns.All must be mapped here, or it is never read or written.
            builder.SetMapAction((objectMapper) => {
                objectMapper.MapColumn(ref this._clsdoctypenum, Columns.CLSDOCTYPENUM);
                objectMapper.MapColumn(ref this._clsdoctypename, Columns.CLSDOCTYPENAME);
                objectMapper.MapColumn(ref this._itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref this._clsdoctypeguid, Columns.CLSDOCTYPEGUID);});
        }

        /// <summary>
        /// This method will be called when inserting a new row. Set the max number key for primary key columns with the max number key prefix.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
            // A key is generated only when clsdoctypenum is 0. A nonzero value set by the caller
            // is kept as the key.
            if ((clsdoctypenum == 0)) {
                // Uses the ClassifyDocTypeNum counter, which matches MaxNumKey 1094 on the primary
                // column.
                this.clsdoctypenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ClassifyDocTypeNum);
            }
        }

        /// <summary>
        /// True if non-standard key generation, i.e. non-standard num key generation or custom guid key generation.
        /// </summary>        
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }

        /// <summary>
        /// Create an instance of TableDefinition for the classifydoctypes
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef() {
            Meldanix.Data.ColumnDefinition[] cs = new Meldanix.Data.ColumnDefinition[4];
            cs[0] = new Meldanix.Data.ColumnDefinition("clsdoctypenum", Meldanix.Data.DataType.Integer);
            cs[0].Property = "_clsdoctypenum";
            cs[0].IsPrimary = true;
            cs[0].IsIdentity = false;
            cs[0].MaxNumKey = 1094;
            // The name column holds at most 60 characters.
            cs[1] = new Meldanix.Data.ColumnDefinition("clsdoctypename", Meldanix.Data.DataType.Char, 60L);
            cs[1].Property = "_clsdoctypename";
            cs[1].IsPrimary = false;
            cs[1].IsIdentity = false;
            cs[1].MaxNumKey = 0;
            cs[2] = new Meldanix.Data.ColumnDefinition("itemtypenum", Meldanix.Data.DataType.Integer);
            cs[2].Property = "_itemtypenum";
            cs[2].IsPrimary = false;
            cs[2].IsIdentity = false;
            cs[2].MaxNumKey = 0;
            // Width of 36, the length of a GUID in hyphenated text form.
            cs[3] = new Meldanix.Data.ColumnDefinition("clsdoctypeguid", Meldanix.Data.DataType.Char, 36L);
            cs[3].Property = "_clsdoctypeguid";
            cs[3].IsPrimary = false;
            cs[3].IsIdentity = false;
            cs[3].MaxNumKey = 0;
            Meldanix.Data.IndexDefinition[] isDefs = new Meldanix.Data.IndexDefinition[1];
            // The index lives in the ConfigCore space, the same space as the table, unlike the two
            // other tables, which use the default space.
            isDefs[0] = new Meldanix.Data.IndexDefinition("classifydoctypes1", new Meldanix.Data.ColumnDefinition[] { cs[0] }, Meldanix.Data.DbSpace.ConfigCore);
            isDefs[0].IsUnique = true;
            // This table is created in ConfigCore rather than the default space used by the other
            // two tables.
            return new Meldanix.Data.TableDefinition("classifydoctypes", cs, isDefs, Meldanix.Data.DbSpace.ConfigCore, typeof(classifydoctypes), "dranerel");
        }
    }
}
