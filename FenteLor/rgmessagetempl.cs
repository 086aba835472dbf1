namespace FenteLor
{
    using System;

    using Meldanix.Data;
    
    /// <summary>
    /// Object representing table rgmessagetempl.
    /// </summary>
    [Serializable]
    public sealed class rgmessagetempl : DataObject
    {
        /// <summary>
        /// Must precede Columns, whose static fields read _tableDef and depend on textual
        /// initialization order.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        public static class Columns
        {
            public static readonly IntegerColumn READINGGROUPNUM = DatabaseColumn.Create<IntegerColumn>("readinggroupnum", _tableDef);
            public static readonly IntegerColumn RGMESSAGETYPE = DatabaseColumn.Create<IntegerColumn>("rgmessagetype", _tableDef);
            public static readonly VarcharColumn RGMESSAGETEMPLATE = DatabaseColumn.Create<VarcharColumn>("rgmessagetemplate", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(READINGGROUPNUM, RGMESSAGETYPE, RGMESSAGETEMPLATE);
        }

        public static class ColumnNames
        {
            public const string READINGGROUPNUM = "readinggroupnum";
            public const string RGMESSAGETYPE = "rgmessagetype";
            public const string RGMESSAGETEMPLATE = "rgmessagetemplate";
        }

        private long _readinggroupnum;
        private long _rgmessagetype;
        /// <summary>
        /// The template starts at the shared default string rather than null.
        /// </summary>
        private string _rgmessagetemplate = Common.Default.ONBASE_DEFAULT_STRING;
        
        
        public rgmessagetempl()
        {
        }

        /// <summary>
        /// Returns the table definition for this data object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        
        /// <summary>
        /// A property that gets or sets the value for the readinggroupnum column.
        /// </summary>
        public long readinggroupnum
        {
            get { return _readinggroupnum; }
            set { setFieldIfDifferent(ref _readinggroupnum, value, "readinggroupnum"); }
        }
        
        /// <summary>
        /// A property that gets or sets the value for the rgmessagetype column.
        /// </summary>
        public long rgmessagetype
        {
            get { return _rgmessagetype; }
            set { setFieldIfDifferent(ref _rgmessagetype, value, "rgmessagetype"); }
        }
        
        /// <summary>
        /// A property that gets or sets the value for the rgmessagetemplate column.
        /// </summary>
        public string rgmessagetemplate
        {
            get { return _rgmessagetemplate; }
            set { setFieldIfDifferent(ref _rgmessagetemplate, value, "rgmessagetemplate"); }
        }

        private static string _tableName;

        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(rgmessagetempl).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Map the columns in the table to their properties.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(
                objectMapper =>
                {
                    // Fields are filled by ref, so a loaded template does not go through the
                    // change tracking in the setter.
                    objectMapper.MapColumn(ref _readinggroupnum, Columns.READINGGROUPNUM);
                    objectMapper.MapColumn(ref _rgmessagetype, Columns.RGMESSAGETYPE);
                    objectMapper.MapColumn(ref _rgmessagetemplate, Columns.RGMESSAGETEMPLATE);
                });
        }

        /// <summary>
        ///  Sets Maxnum key on object insert.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Indicates whether the key is generated as part of the stored procedure and returned to the ADC
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        // Initialize table definition for rgmessagetempl
        internal static TableDefinition initTableDef()
        {
            var readinggroupnum = new ColumnDefinition("readinggroupnum", DataType.Integer)
            {
                Property = "_readinggroupnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };

            var rgmessagetype = new ColumnDefinition("rgmessagetype", DataType.Integer)
            {
                Property = "_rgmessagetype",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };

            // Varchar of up to 64000 characters, far wider than the other text columns, to hold a
            // full message body.
            var rgmessagetemplate = new ColumnDefinition("rgmessagetemplate", DataType.Varchar, 64000)
            {
                Property = "_rgmessagetemplate",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };

            // Only readinggroupnum is indexed and no column is primary, so nothing shown stops two
            // templates sharing a group and message type.
            var rgmessagetempl1Index = new IndexDefinition(
                "rgmessagetempl1",
                new ColumnDefinition[] { readinggroupnum },
                DbSpace.HistIndex);


            return new TableDefinition(
                "rgmessagetempl",
                new ColumnDefinition[] { readinggroupnum, rgmessagetype, rgmessagetemplate },
                new IndexDefinition[] { rgmessagetempl1Index },
                DbSpace.HistIndex,
                typeof(rgmessagetempl),
                "dranerel");
        }
        
    }
}
