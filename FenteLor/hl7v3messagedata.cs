/*
 * Maps one row of the hl7v3messagedata table onto a serializable DataObject: a numeric key, a
 * sequence number, an object id, an object type of up to 64 characters and a data string of up to
 * 64000 characters. One static definition from initTableDef feeds GetTableDefinition, the Columns
 * objects and the field mapper set up in InitializeColumns. Names, types and Property strings
 * therefore have to stay consistent across them. SetMaxnumKey assigns the key from the key
 * generator only while it is zero, and the table and both its indexes sit in DbSpace.MessageData.
 */
namespace FenteLor {
    using Meldanix.Data;
    
    [System.SerializableAttribute()]
    public sealed class hl7v3messagedata : DataObject {
        /// <summary>
        /// Primary key field; 0 means not yet assigned, which is the value SetMaxnumKey checks.
        /// </summary>
        private long _hl7v3msgdatanum;
        
        /// <summary>
        /// seqnum, hl7v3objectid and hl7v3objecttype are the three columns of the second,
        /// non-unique index in initTableDef.
        /// </summary>
        private long _seqnum;
        
        private long _hl7v3objectid;
        
        private string _hl7v3objecttype = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        /// <summary>
        /// Unlike the Char columns, this one is defined as DataType.String with length 64000 and
        /// exposed as a VarcharColumn.
        /// </summary>
        private string _hl7v3data = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        private static string _tableName;
        
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        
        public long hl7v3msgdatanum {
            get {
                return this._hl7v3msgdatanum;
            }
            set {
                // Setters hand the field by reference and its column name to setFieldIfDifferent
                // rather than assigning, so changes go through the base class.
                this.setFieldIfDifferent(ref this._hl7v3msgdatanum, value, "hl7v3msgdatanum");
            }
        }
        
        public long seqnum {
            get {
                return this._seqnum;
            }
            set {
                this.setFieldIfDifferent(ref this._seqnum, value, "seqnum");
            }
        }
        
        public long hl7v3objectid {
            get {
                return this._hl7v3objectid;
            }
            set {
                this.setFieldIfDifferent(ref this._hl7v3objectid, value, "hl7v3objectid");
            }
        }
        
        public string hl7v3objecttype {
            get {
                return this._hl7v3objecttype;
            }
            set {
                this.setFieldIfDifferent(ref this._hl7v3objecttype, value, "hl7v3objecttype");
            }
        }
        
        public string hl7v3data {
            get {
                return this._hl7v3data;
            }
            set {
                this.setFieldIfDifferent(ref this._hl7v3data, value, "hl7v3data");
            }
        }
        
        public static string TableName {
            get {
                // Filled on first read from the type name, giving "hl7v3messagedata", the same
                // table name initTableDef uses.
                if ((_tableName == null)) {
                    _tableName = typeof(hl7v3messagedata).Name;
                }
                return _tableName;
            }
        }
        
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // Backing fields are passed by reference with their Columns entries, so the mapper can
            // set them without running the property setters.
            builder.SetMapAction((System.Action<IDataObjectMapper>)((IDataObjectMapper objectMapper) => {
                objectMapper.MapColumn(ref this._hl7v3msgdatanum, Columns.HL7V3MSGDATANUM);
                objectMapper.MapColumn(ref this._seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref this._hl7v3objectid, Columns.HL7V3OBJECTID);
                objectMapper.MapColumn(ref this._hl7v3objecttype, Columns.HL7V3OBJECTTYPE);
                objectMapper.MapColumn(ref this._hl7v3data, Columns.HL7V3DATA);
            }));
        }
        
        public override void SetMaxnumKey(string dataSourceName) {
            // Only a zero key is replaced. A fresh object with key 0 draws one from
            // GenerateLegacyKey using LegacyKeys.HL7v3MsgDataNum, while one already holding 7
            // keeps 7.
            if ((this.hl7v3msgdatanum == 0)) {
                this.hl7v3msgdatanum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.HL7v3MsgDataNum);
            }
        }
        
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }
        
        internal static TableDefinition initTableDef() {
            // The index definitions below refer to columns[0] to columns[3] by position, so
            // reordering this array changes which columns each index covers.
            ColumnDefinition[] columns = new ColumnDefinition[] {
                        new ColumnDefinition("hl7v3msgdatanum", DataType.Integer) { Property = "_hl7v3msgdatanum", IsPrimary = true, IsIdentity = false, MaxNumKey = 628 },
                        new ColumnDefinition("seqnum", DataType.Integer) { Property = "_seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                        new ColumnDefinition("hl7v3objectid", DataType.Integer) { Property = "_hl7v3objectid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                        new ColumnDefinition("hl7v3objecttype", DataType.Char, 64) { Property = "_hl7v3objecttype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                        new ColumnDefinition("hl7v3data", DataType.String, 64000) { Property = "_hl7v3data", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }};
            // hl7v3messagedata1 is unique on the key. hl7v3messagedata2 is not marked unique and
            // keys on columns[2], columns[3] and columns[1], that is object id, object type, then
            // seqnum, which differs from the declaration order.
            return new TableDefinition("hl7v3messagedata", columns, new IndexDefinition[] {
                        new IndexDefinition("hl7v3messagedata1", new ColumnDefinition[] {
                                    columns[0]}, DbSpace.MessageData) { IsUnique = true },
                        new IndexDefinition("hl7v3messagedata2", new ColumnDefinition[] {
                                    columns[2],
                                    columns[3],
                                    columns[1]}, DbSpace.MessageData)}, DbSpace.MessageData, typeof(hl7v3messagedata), "dranerel");
        }
        
        /// <summary>
        /// Columns reads this field, and first access to Columns triggers this type's static
        /// initialization, so _tableDef exists before the columns are created.
        /// </summary>
        [System.NonSerializedAttribute()]
        private static TableDefinition _tableDef = initTableDef();
        
        /// <summary>
        /// A collection of <see cref="DatabaseColumn"/>'s for the table this object represents.
        /// </summary>
        public static class Columns {
            
            /// <summary>
            /// Columns are looked up by name in _tableDef, so these strings repeat the
            /// ColumnDefinition names, and each column class follows its DataType.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn HL7V3MSGDATANUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("hl7v3msgdatanum", _tableDef);
            
            public static readonly Meldanix.Data.IntegerColumn SEQNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("seqnum", _tableDef);
            
            public static readonly Meldanix.Data.IntegerColumn HL7V3OBJECTID = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("hl7v3objectid", _tableDef);
            
            public static readonly Meldanix.Data.CharColumn HL7V3OBJECTTYPE = DatabaseColumn.Create<Meldanix.Data.CharColumn>("hl7v3objecttype", _tableDef);
            
            /// <summary>
            /// DataType.String in the definition corresponds to VarcharColumn here, while the Char
            /// column above uses CharColumn.
            /// </summary>
            public static readonly Meldanix.Data.VarcharColumn HL7V3DATA = DatabaseColumn.Create<Meldanix.Data.VarcharColumn>("hl7v3data", _tableDef);
            
            /// <summary>
            /// All of the columns of this table concatenated together.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = DatabaseColumn.Create((System.Collections.Generic.IEnumerable<DatabaseColumn>)new DatabaseColumn[] { HL7V3MSGDATANUM, SEQNUM, HL7V3OBJECTID, HL7V3OBJECTTYPE, HL7V3DATA });
        }
        
        /// <summary>
        /// A collection of names of the columns for the table this object represents.
        /// </summary>
        public static class ColumnNames {
            
            /// <summary>
            /// These const names are copied into calling code at compile time, so changing them
            /// means rebuilding callers.
            /// </summary>
            public const string HL7V3MSGDATANUM = "hl7v3msgdatanum";
            
            public const string SEQNUM = "seqnum";
            
            public const string HL7V3OBJECTID = "hl7v3objectid";
            
            public const string HL7V3OBJECTTYPE = "hl7v3objecttype";
            
            public const string HL7V3DATA = "hl7v3data";
        }
    }
}
