/*
 * Maps one row of the rgexam table onto a DataObject with one private field per column: an exam
 * number, a name of up to 60 characters, a template item number, a creator number and flags. As
 * with rgdocxuserhist, initTableDef builds the static definition once, Columns derives typed
 * handles from it, and InitializeColumns binds each field by ref to its handle. Unlike that table,
 * rgexamnum is the primary key, and SetMaxnumKey fills it from KeyGenerator at insert when the
 * caller left it at zero.
 */
namespace FenteLor
{
    using System;

    using Meldanix.Data;
    
    /// <summary>
    /// Object representing table rgexam.
    /// </summary>
    [Serializable]
    public sealed class rgexam : DataObject
    {
        /// <summary>
        /// Built during static initialization; Columns reads it, so initTableDef must not touch
        /// Columns.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        public static class Columns
        {
            public static readonly IntegerColumn RGEXAMNUM = DatabaseColumn.Create<IntegerColumn>("rgexamnum", _tableDef);
            public static readonly CharColumn RGEXAMNAME = DatabaseColumn.Create<CharColumn>("rgexamname", _tableDef);
            public static readonly IntegerColumn TEMPLATEITEMNUM = DatabaseColumn.Create<IntegerColumn>("templateitemnum", _tableDef);
            public static readonly IntegerColumn CREATEDBY = DatabaseColumn.Create<IntegerColumn>("createdby", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// All keeps the same column order as initTableDef and InitializeColumns.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(RGEXAMNUM, RGEXAMNAME, TEMPLATEITEMNUM, CREATEDBY, FLAGS);
        }

        public static class ColumnNames
        {
            public const string RGEXAMNUM = "rgexamnum";
            public const string RGEXAMNAME = "rgexamname";
            public const string TEMPLATEITEMNUM = "templateitemnum";
            public const string CREATEDBY = "createdby";
            public const string FLAGS = "flags";
        }

        private long _rgexamnum;
        /// <summary>
        /// The name starts at the shared default string from Common.Default rather than null.
        /// </summary>
        private string _rgexamname = Common.Default.ONBASE_DEFAULT_STRING;
        private long _templateitemnum;
        private long _createdby;
        private long _flags;
        
        
        public rgexam()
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
        /// A property that gets or sets the value for the rgexamnum column.
        /// </summary>
        public long rgexamnum
        {
            get { return _rgexamnum; }
            // Setting a nonzero value here before insert stops SetMaxnumKey from replacing it.
            set { setFieldIfDifferent(ref _rgexamnum, value, "rgexamnum"); }
        }
        
        /// <summary>
        /// A property that gets or sets the value for the rgexamname column.
        /// </summary>
        public string rgexamname
        {
            get { return _rgexamname; }
            // The value is passed on as given; nothing here checks it against the column's
            // 60-character length.
            set { setFieldIfDifferent(ref _rgexamname, value, "rgexamname"); }
        }
        
        /// <summary>
        /// A property that gets or sets the value for the templateitemnum column.
        /// </summary>
        public long templateitemnum
        {
            get { return _templateitemnum; }
            set { setFieldIfDifferent(ref _templateitemnum, value, "templateitemnum"); }
        }
        
        /// <summary>
        /// A property that gets or sets the value for the createdby column.
        /// </summary>
        public long createdby
        {
            get { return _createdby; }
            set { setFieldIfDifferent(ref _createdby, value, "createdby"); }
        }
        
        /// <summary>
        /// A property that gets or sets the value for the flags column.
        /// </summary>
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        private static string _tableName;

        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // Caches the class name, which is the same as the table name given in
                    // initTableDef.
                    _tableName = typeof(rgexam).Name;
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
                    // Same field order as Columns.All and the column array in initTableDef.
                    objectMapper.MapColumn(ref _rgexamnum, Columns.RGEXAMNUM);
                    objectMapper.MapColumn(ref _rgexamname, Columns.RGEXAMNAME);
                    objectMapper.MapColumn(ref _templateitemnum, Columns.TEMPLATEITEMNUM);
                    objectMapper.MapColumn(ref _createdby, Columns.CREATEDBY);
                    objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                });
        }

        /// <summary>
        ///  Sets Maxnum key on object insert.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero means no key yet. A new rgexam with rgexamnum 0 gets a key from
            // GenerateLegacyKey for dataSourceName using LegacyKeys.FunctionNum, while one the
            // caller set to 42 keeps 42. The assignment goes through the property setter like any
            // other change.
            if (rgexamnum == 0)
            {
                rgexamnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.FunctionNum);
            }
        }

        /// <summary>
        /// Indicates whether the key is generated as part of the stored procedure and returned to the ADC
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                // False here leaves SetMaxnumKey as the path that supplies rgexamnum.
                return false;
            }
        }

        // Initialize table definition for rgexam
        internal static TableDefinition initTableDef()
        {
            // This is the table's only primary-key column and the only one with a nonzero
            // MaxNumKey; the other four keep 0.
            var rgexamnum = new ColumnDefinition("rgexamnum", DataType.Integer)
            {
                Property = "_rgexamnum",
                IsPrimary = true,
                IsIdentity = false,
                MaxNumKey = 276
            };

            var rgexamname = new ColumnDefinition("rgexamname", DataType.Char, 60)
            {
                Property = "_rgexamname",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };

            var templateitemnum = new ColumnDefinition("templateitemnum", DataType.Integer)
            {
                Property = "_templateitemnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };

            var createdby = new ColumnDefinition("createdby", DataType.Integer)
            {
                Property = "_createdby",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };

            var flags = new ColumnDefinition("flags", DataType.Integer)
            {
                Property = "_flags",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };

            // Both indexes and the table itself go in DbSpace.HistIndex, unlike rgdocxuserhist,
            // which uses DbSpace.Index. rgexam1 covers the key and rgexam2 covers createdby for
            // lookups by creator.
            var rgexam1Index = new IndexDefinition(
                "rgexam1",
                new ColumnDefinition[] { rgexamnum },
                DbSpace.HistIndex);


            var rgexam2Index = new IndexDefinition(
                "rgexam2",
                new ColumnDefinition[] { createdby },
                DbSpace.HistIndex);


            // The column array order matches Columns.All and the mapping order in
            // InitializeColumns.
            return new TableDefinition(
                "rgexam",
                new ColumnDefinition[] { rgexamnum, rgexamname, templateitemnum, createdby, flags },
                new IndexDefinition[] { rgexam1Index, rgexam2Index },
                DbSpace.HistIndex,
                typeof(rgexam),
                "dranerel");
        }
        
    }
}
