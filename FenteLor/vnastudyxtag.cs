using System;
using Meldanix.Data;
using Meldanix.Core.Data;
using Meldanix.Types;

namespace FenteLor
{
    /// <summary>
    /// Each row holds one header tag value stored for a study, matched by group and element. The
    /// layout is the same as vnastudypatxtag, but the rows go to a separate table.
    /// </summary>
    [Serializable()]
    /// <summary>
    /// Strongly-typed class for the Staging (dranerel) vnastudyxtag table.
    /// </summary>
    public sealed class vnastudyxtag: DataObject
    {

        // Property variables
        private long _vnastudynum;
        /// <summary>
        /// Group and element are separate integers, so a lookup has to match on both of them.
        /// </summary>
        private long _dicomtaggroup;
        private long _dicomtagelement;
        /// <summary>
        /// The value is stored as text in a 250-character column, whatever the tag's own type.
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
                    // The name comes from the CLR type name, so renaming the class changes this
                    // value. The definition name does not change with it.
                    _tableName = typeof(vnastudyxtag).Name;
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
                                        objectMapper.MapColumn(ref this._vnastudynum, vnastudyxtag.Columns.VNASTUDYNUM);
                                        objectMapper.MapColumn(ref this._dicomtaggroup, vnastudyxtag.Columns.DICOMTAGGROUP);
                                        objectMapper.MapColumn(ref this._dicomtagelement, vnastudyxtag.Columns.DICOMTAGELEMENT);
                                        objectMapper.MapColumn(ref this._dicomtagvalue, vnastudyxtag.Columns.DICOMTAGVALUE);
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
        /// No column here is marked primary or identity, so no key is declared. Rows with the same
        /// study, group and element can exist more than once as far as this definition goes.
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
            // The tag index leads with group and then element. vnastudyxtag2 covers lookups by
            // study number.
            IndexDefinition index0 = new IndexDefinition("vnastudyxtag1", new ColumnDefinition[] { col1, col2 }, DbSpace.Table);
            IndexDefinition index1 = new IndexDefinition("vnastudyxtag2", new ColumnDefinition[] { col0 }, DbSpace.Table);
            return new TableDefinition("vnastudyxtag", new ColumnDefinition[] { col0, col1, col2, col3 }, new IndexDefinition[] { index0, index1 }, DbSpace.Table, typeof(vnastudyxtag), "dranerel");
        }

        public vnastudyxtag()
        {
        }
        /// <summary>
        /// Strongly-typed class for columns in the Staging (dranerel) vnastudyxtag table.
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
