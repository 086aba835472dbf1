using System;
using Meldanix.Data;
using Meldanix.Core.Data;
using Meldanix.Types;

namespace FenteLor
{
    /// <summary>
    /// Each row holds one header tag value for the patient part of a study. The tag is identified
    /// by its group and element numbers, and the row is linked to the study by vnastudynum.
    /// </summary>
    [Serializable()]
    /// <summary>
    /// Strongly-typed class for the Staging (dranerel) vnastudypatxtag table.
    /// </summary>
    public sealed class vnastudypatxtag: DataObject
    {

        // Property variables
        private long _vnastudynum;
        /// <summary>
        /// Group and element are stored as separate integers, not as one combined tag number. A
        /// lookup has to match on both of them.
        /// </summary>
        private long _dicomtaggroup;
        private long _dicomtagelement;
        /// <summary>
        /// The value is kept as text in a 250-character column, whatever the tag's own type.
        /// </summary>
        private string _dicomtagvalue = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// The definition is static and not serialized. It is rebuilt on load and must exist before
        /// the nested Columns class reads it.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Gets the definition of the underlying table.
        /// </summary>
        /// <returns>Table definition</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Gets or sets the value of the vnastudynum column for the underlying record.
        /// </summary>
        /// <value>
        /// vnastudynum (int64)
        /// </value>
        public long vnastudynum
        {
            get { return this._vnastudynum; }
            set { this.setFieldIfDifferent(ref this._vnastudynum, value, "vnastudynum"); }
        }

        /// <summary>
        /// Gets or sets the value of the dicomtaggroup column for the underlying record.
        /// </summary>
        /// <value>
        /// dicomtaggroup (int64)
        /// </value>
        public long dicomtaggroup
        {
            get { return this._dicomtaggroup; }
            set { this.setFieldIfDifferent(ref this._dicomtaggroup, value, "dicomtaggroup"); }
        }

        /// <summary>
        /// Gets or sets the value of the dicomtagelement column for the underlying record.
        /// </summary>
        /// <value>
        /// dicomtagelement (int64)
        /// </value>
        public long dicomtagelement
        {
            get { return this._dicomtagelement; }
            set { this.setFieldIfDifferent(ref this._dicomtagelement, value, "dicomtagelement"); }
        }

        /// <summary>
        /// Gets or sets the value of the dicomtagvalue column for the underlying record.
        /// </summary>
        /// <value>
        /// dicomtagvalue (string)
        /// </value>
        public string dicomtagvalue
        {
            get { return this._dicomtagvalue; }
            set { this.setFieldIfDifferent(ref this._dicomtagvalue, value, "dicomtagvalue"); }
        }

        private static string _tableName;
        /// <summary>
        /// Returns the name of the underlying table in the database. All column names are in lower case.
        /// </summary>
        /// <value>
        /// The table name.
        /// </value>
        public static string TableName
        {
            get
            {
                if(_tableName == null)
                {
                    // The name comes from the CLR type name, so it follows any rename of the
                    // class. The name string in initTableDef does not change with it.
                    _tableName = typeof(vnastudypatxtag).Name;
                }

                return _tableName;
            }
        }

        /// <summary>
        /// Initializes the supported columns for this class and their associated database columns.
        /// </summary>
        /// <param name="builder">Database column builder passed to add column objects to.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Fields are bound by reference, so loaded values bypass setFieldIfDifferent. All four
            // fields must appear here.
            builder.SetMapAction(objectMapper =>
                                     {
                                        objectMapper.MapColumn(ref this._vnastudynum, vnastudypatxtag.Columns.VNASTUDYNUM);
                                        objectMapper.MapColumn(ref this._dicomtaggroup, vnastudypatxtag.Columns.DICOMTAGGROUP);
                                        objectMapper.MapColumn(ref this._dicomtagelement, vnastudypatxtag.Columns.DICOMTAGELEMENT);
                                        objectMapper.MapColumn(ref this._dicomtagvalue, vnastudypatxtag.Columns.DICOMTAGVALUE);
                                     });
        }
        /// <summary>
        /// Has no effect. This is provided for backwards compatible legacy 3-tier support. 
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// With the removal of 3-tier support in OnBase v12, this property will always return false. 
        /// </summary>
        public override bool UseNonStandardKeyGeneration => false;

        /// <summary>
        /// No column here is marked primary or identity. The definition declares no key, so this
        /// definition marks no row as unique, and nothing in this class prevents the same study,
        /// group and element from being stored more than once.
        /// </summary>
        internal static TableDefinition initTableDef()
        { 
            ColumnDefinition col0 = new ColumnDefinition("vnastudynum", DataType.Integer)
            {
                Property = "_vnastudynum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            ColumnDefinition col1 = new ColumnDefinition("dicomtaggroup", DataType.Integer)
            {
                Property = "_dicomtaggroup",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            ColumnDefinition col2 = new ColumnDefinition("dicomtagelement", DataType.Integer)
            {
                Property = "_dicomtagelement",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            // Values longer than 250 characters do not fit this column. This class does not
            // shorten them.
            ColumnDefinition col3 = new ColumnDefinition("dicomtagvalue", DataType.Char, 250)
            {
                Property = "_dicomtagvalue",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            // This index leads with group and then element, which serves lookups by tag across
            // studies. vnastudypatxtag2 serves lookups of all tags for one study.
            IndexDefinition index0 = new IndexDefinition("vnastudypatxtag1", new ColumnDefinition[] { col1, col2 }, DbSpace.Table);
            IndexDefinition index1 = new IndexDefinition("vnastudypatxtag2", new ColumnDefinition[] { col0 }, DbSpace.Table);
            return new TableDefinition("vnastudypatxtag", new ColumnDefinition[] { col0, col1, col2, col3 }, new IndexDefinition[] { index0, index1 }, DbSpace.Table, typeof(vnastudypatxtag), "dranerel");
        }

        public vnastudypatxtag()
        {
        }
        /// <summary>
        /// Strongly-typed class for columns in the Staging (dranerel) vnastudypatxtag table.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// These column objects resolve against _tableDef by name and must match the
            /// definitions above.
            /// </summary>
            public static readonly IntegerColumn VNASTUDYNUM = DatabaseColumn.Create<IntegerColumn>("vnastudynum", _tableDef);
            public static readonly IntegerColumn DICOMTAGGROUP = DatabaseColumn.Create<IntegerColumn>("dicomtaggroup", _tableDef);
            public static readonly IntegerColumn DICOMTAGELEMENT = DatabaseColumn.Create<IntegerColumn>("dicomtagelement", _tableDef);
            public static readonly CharColumn DICOMTAGVALUE = DatabaseColumn.Create<CharColumn>("dicomtagvalue", _tableDef);
            /// <summary>
            /// Consumers can use this property to issue wildcard queries against all the columns in this table.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { VNASTUDYNUM, DICOMTAGGROUP, DICOMTAGELEMENT, DICOMTAGVALUE });
        }
        /// <summary>
        /// String constants for each of the column names in this class.
        /// </summary>
        public static class ColumnNames
        {
            // Public Constants
            public const string VNASTUDYNUM = "vnastudynum";
            /// <summary>
            /// These constants must match the column names in initTableDef.
            /// </summary>
            public const string DICOMTAGGROUP = "dicomtaggroup";
            public const string DICOMTAGELEMENT = "dicomtagelement";
            public const string DICOMTAGVALUE = "dicomtagvalue";
        }
    }
}
