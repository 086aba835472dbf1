using System;
using Meldanix.Data;

namespace FenteLor {

    /// <summary>
    /// Helper class for table 'hl7v3messagexitemdata'
    /// </summary>
    [System.Serializable]
    public sealed class hl7v3messagexitemdata : Meldanix.Data.DataObject {

        /// <summary>
        /// The definition is built once per type when the class is first used, so every instance
        /// shares it, and the Columns class reads it when it builds its column objects.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Both fields start at zero, so a new row links nothing until both values are set.
        /// </summary>
        private long _hl7v3messageqnum = 0;
        private long _itemnum = 0;
        private static string _tableName = null;

        /// <summary>
        /// Every instance returns the same shared definition, so changing it at run time affects
        /// every row of this type.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        #region Properties

        /// <summary>
        /// Contains the hl7v3messagexitemdata_hl7v3messageqnum value
        /// </summary>
        public long hl7v3messageqnum {
            get {
                return _hl7v3messageqnum;
            }
            set {
                // The call takes the column name, so a renamed property still has to pass the old
                // column name here.
                setFieldIfDifferent(ref _hl7v3messageqnum, value, "hl7v3messageqnum");
            }
        }

        /// <summary>
        /// Contains the hl7v3messagexitemdata_itemnum value
        /// </summary>
        public long itemnum {
            get {
                return _itemnum;
            }
            set {
                setFieldIfDifferent(ref _itemnum, value, "itemnum");
            }
        }


        /// <summary>
        /// Set/Get the table name
        /// Do not use this class to construct a table name. Use the constants declared in this class
        /// </summary>
        public static string TableName {
            get {
                if (_tableName == null) {
                    // The name comes from the class name by reflection, which equals the table
                    // name only because the class is named in lower case like the table.
                    _tableName = typeof(hl7v3messagexitemdata).Name;
                }

                return _tableName;
            }
        }
        #endregion Properties

        /// <summary>
        /// Second part of initialization, called by the base constructor 
        /// <br />by the appropriate Initialize method (ReadInitialize, New Initialize)
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // Each field is bound to its column object, so a column added to the definition also
            // needs a line here or the field is never read or written.
            builder.SetMapAction(objectMapper => {
                objectMapper.MapColumn(ref _hl7v3messageqnum, Columns.HL7V3MESSAGEQNUM);
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
            });
        }
        /// <summary>
        /// This table has no primary key column, so there is no key to generate and the body stays
        /// empty.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }

        public override bool UseNonStandardKeyGeneration {
            get { return false; }
        }
        #region Schema

        /// <summary>
        /// Table and column definition initialization
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef() {

            // The array size has to match the number of definitions filled in below, or the unused
            // slots stay null.
            ColumnDefinition[] columnDefinitions = new ColumnDefinition[2];
            columnDefinitions[0] = new ColumnDefinition("hl7v3messageqnum", DataType.Integer);
            columnDefinitions[0].Property = "_hl7v3messageqnum";
            columnDefinitions[0].IsPrimary = false;
            columnDefinitions[0].IsIdentity = false;
            // A MaxNumKey of zero on both columns matches the empty key method, since neither
            // column takes a generated key.
            columnDefinitions[0].MaxNumKey = 0;
            columnDefinitions[1] = new ColumnDefinition("itemnum", DataType.Integer);
            columnDefinitions[1].Property = "_itemnum";
            columnDefinitions[1].IsPrimary = false;
            columnDefinitions[1].IsIdentity = false;
            columnDefinitions[1].MaxNumKey = 0;
            // The table has no indexes and no unique column, so nothing here stops the same
            // message and item pair from being stored twice.
            return new Meldanix.Data.TableDefinition("hl7v3messagexitemdata", columnDefinitions, new IndexDefinition[0], DbSpace.Large, typeof(hl7v3messagexitemdata), "dranerel");
        }
        #endregion Schema
        /// <summary>
        /// Constructor
        /// </summary>
        public hl7v3messagexitemdata() {
        }
        
        /// <summary>
        /// Contains static column names for the hl7v3messagexitemdata table.
        /// </summary>
        public static class Columns {
            /// <summary>
            /// DatabaseColumn implementation for the hl7v3messageqnum column name.
            /// </summary> 
            public static readonly IntegerColumn HL7V3MESSAGEQNUM = DatabaseColumn.Create<IntegerColumn>("hl7v3messageqnum", _tableDef);
            
            /// <summary>
            /// DatabaseColumn implementation for the itemnum column name.
            /// </summary> 
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
            
            /// <summary>
            /// DatabaseColumn implementation referring to all known column names in hl7v3messagexitemdata.
            /// </summary> 
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{HL7V3MESSAGEQNUM, ITEMNUM});
        }
        
        /// <summary>
        /// Contains column name strings for the HL7v3MessageXItemData table. DEPRECATED: This class will be removed in
        /// <br />a subsequent release. Use FenteLor.hl7v3messagexitemdata.Columns instead of FenteLor.hl7v3messagexitemdata.ColumnNames.
        /// </summary>
        public static class ColumnNames {
            
            /// <summary>
            /// Constant representing the hl7v3messageqnum column name.
            /// </summary>
            public const string HL7V3MESSAGEQNUM = "hl7v3messageqnum";
            
            /// <summary>
            /// Constant representing the itemnum column name.
            /// </summary>
            public const string ITEMNUM = "itemnum";
        }
    }
}
