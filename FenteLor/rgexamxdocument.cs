namespace FenteLor
{
    using System;

    using Meldanix.Data;
    
    /// <summary>
    /// Object representing table rgexamxdocument.
    /// </summary>
    [Serializable]
    public sealed class rgexamxdocument : DataObject
    {
        /// <summary>
        /// Keep above Columns: the column objects are built from _tableDef during static
        /// initialization, in textual order.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        public static class Columns
        {
            public static readonly IntegerColumn RGEXAMNUM = DatabaseColumn.Create<IntegerColumn>("rgexamnum", _tableDef);
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
            public static readonly IntegerColumn DOCREVNUM = DatabaseColumn.Create<IntegerColumn>("docrevnum", _tableDef);
            public static readonly IntegerColumn READINGGROUPNUM = DatabaseColumn.Create<IntegerColumn>("readinggroupnum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(RGEXAMNUM, ITEMNUM, DOCREVNUM, READINGGROUPNUM, FLAGS);
        }

        public static class ColumnNames
        {
            public const string RGEXAMNUM = "rgexamnum";
            public const string ITEMNUM = "itemnum";
            public const string DOCREVNUM = "docrevnum";
            public const string READINGGROUPNUM = "readinggroupnum";
            public const string FLAGS = "flags";
        }

        /// <summary>
        /// All fields are plain longs starting at 0; there is no generated key, so each value must
        /// be set before insert.
        /// </summary>
        private long _rgexamnum;
        private long _itemnum;
        private long _docrevnum;
        private long _readinggroupnum;
        private long _flags;
        
        
        public rgexamxdocument()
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
            set { setFieldIfDifferent(ref _rgexamnum, value, "rgexamnum"); }
        }
        
        /// <summary>
        /// A property that gets or sets the value for the itemnum column.
        /// </summary>
        public long itemnum
        {
            get { return _itemnum; }
            set { setFieldIfDifferent(ref _itemnum, value, "itemnum"); }
        }
        
        /// <summary>
        /// A property that gets or sets the value for the docrevnum column.
        /// </summary>
        public long docrevnum
        {
            get { return _docrevnum; }
            set { setFieldIfDifferent(ref _docrevnum, value, "docrevnum"); }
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
                    _tableName = typeof(rgexamxdocument).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Map the columns in the table to their properties.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Mapping is by ref into the fields, so loaded values are not reported as changes.
            builder.SetMapAction(
                objectMapper =>
                {
                    objectMapper.MapColumn(ref _rgexamnum, Columns.RGEXAMNUM);
                    objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                    objectMapper.MapColumn(ref _docrevnum, Columns.DOCREVNUM);
                    objectMapper.MapColumn(ref _readinggroupnum, Columns.READINGGROUPNUM);
                    objectMapper.MapColumn(ref _flags, Columns.FLAGS);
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

        // Initialize table definition for rgexamxdocument
        internal static TableDefinition initTableDef()
        {
            // No column is primary, so the same exam and document pair can be stored more than
            // once unless callers prevent it.
            var rgexamnum = new ColumnDefinition("rgexamnum", DataType.Integer)
            {
                Property = "_rgexamnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };

            var itemnum = new ColumnDefinition("itemnum", DataType.Integer)
            {
                Property = "_itemnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };

            var docrevnum = new ColumnDefinition("docrevnum", DataType.Integer)
            {
                Property = "_docrevnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };

            var readinggroupnum = new ColumnDefinition("readinggroupnum", DataType.Integer)
            {
                Property = "_readinggroupnum",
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

            // Index on rgexamnum, to list the documents of one exam.
            var rgexamxdocument1Index = new IndexDefinition(
                "rgexamxdocument1",
                new ColumnDefinition[] { rgexamnum },
                DbSpace.Index);


            // Index keyed by item, revision and group, in that order, to find the exams that hold
            // a document.
            var rgexamxdocument2Index = new IndexDefinition(
                "rgexamxdocument2",
                new ColumnDefinition[] { itemnum, docrevnum, readinggroupnum },
                DbSpace.Index);


            return new TableDefinition(
                "rgexamxdocument",
                new ColumnDefinition[] { rgexamnum, itemnum, docrevnum, readinggroupnum, flags },
                new IndexDefinition[] { rgexamxdocument1Index, rgexamxdocument2Index },
                DbSpace.Index,
                typeof(rgexamxdocument),
                "dranerel");
        }
        
    }
}
