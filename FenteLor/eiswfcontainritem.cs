/*
 * Maps one row of the eiswfcontainritem table onto an object with eight fields. Each row carries
 * its own key, wfcontainritemnum, plus a wfcontainernum column that shares its name with
 * eiswfcontainer's key and has its own index. Properties write through setFieldIfDifferent, and
 * InitializeColumns binds the fields by reference to the Columns handles. The static definition
 * from initTableDef is built during type initialization and shared. SetMaxnumKey generates the key
 * only when it is zero.
 */
namespace FenteLor
{
    using System;
    using Meldanix.Data;
    
    
    /// <summary>
    /// CONTAINER ITEMS TO BE USED WHEN A CONTAINER IS CREATED
    /// </summary>
    [System.Serializable()]
    public sealed class eiswfcontainritem : DataObject
    {
        #region Properties

        /// <summary>
        /// A key of zero means none has been assigned yet, and SetMaxnumKey uses this to decide
        /// whether to generate one.
        /// </summary>
        private long _wfcontainritemnum;
        /// <summary>
        /// This is the column covered by the second index, eiswfcontainritem2.
        /// </summary>
        private long _wfcontainernum;
        private long _wfcontenttype;
        private long _contentclassnum;
        private long _contentnum;
        /// <summary>
        /// contitemname starts from the shared default string; the long fields start at zero.
        /// </summary>
        private string _contitemname = Common.Default.ONBASE_DEFAULT_STRING;
        private long _wfcontaineritemsource;
        private long _flags;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
		}
		
        public long wfcontainritemnum
        {
            get
            {
                return _wfcontainritemnum;
            }
            set
            {
                // The setter hands the field, value and column name to setFieldIfDifferent. Direct
                // ref writes by the mapper skip this path.
                setFieldIfDifferent( ref _wfcontainritemnum, value, "wfcontainritemnum" );
            }
        }
        public long wfcontainernum
        {
            get
            {
                return _wfcontainernum;
            }
            set
            {
                setFieldIfDifferent( ref _wfcontainernum, value, "wfcontainernum" );
            }
        }
        public long wfcontenttype
        {
            get
            {
                return _wfcontenttype;
            }
            set
            {
                setFieldIfDifferent( ref _wfcontenttype, value, "wfcontenttype" );
            }
        }
        public long contentclassnum
        {
            get
            {
                return _contentclassnum;
            }
            set
            {
                setFieldIfDifferent( ref _contentclassnum, value, "contentclassnum" );
            }
        }
        public long contentnum
        {
            get
            {
                return _contentnum;
            }
            set
            {
                setFieldIfDifferent( ref _contentnum, value, "contentnum" );
            }
        }
        public string contitemname
        {
            get
            {
                return _contitemname;
            }
            set
            {
                setFieldIfDifferent( ref _contitemname, value, "contitemname" );
            }
        }
        public long wfcontaineritemsource
        {
            get
            {
                return _wfcontaineritemsource;
            }
            set
            {
                setFieldIfDifferent( ref _wfcontaineritemsource, value, "wfcontaineritemsource" );
            }
        }
        public long flags
        {
            get
            {
                return _flags;
            }
            set
            {
                setFieldIfDifferent( ref _flags, value, "flags" );
            }
        }

        static string _tableName;
        public static string TableName
        {
            get
            {
                if ( _tableName == null )
                {
                    _tableName = typeof( eiswfcontainritem ).Name;
                }

                return _tableName;
            }
        }
        #endregion


        protected override void InitializeColumns( DatabaseColumnBuilder builder )
        {
            // The delegate binds the eight fields in the same order as initTableDef and
            // Columns.All. Keeping the three lists aligned is manual.
            builder.SetMapAction( delegate( IDataObjectMapper objectMapper )
            {
                // Binding is by ref, so values loaded by the mapper land in the fields without
                // passing through the property setters.
                objectMapper.MapColumn( ref _wfcontainritemnum, Columns.WFCONTAINRITEMNUM );
                objectMapper.MapColumn( ref _wfcontainernum, Columns.WFCONTAINERNUM );
                objectMapper.MapColumn( ref _wfcontenttype, Columns.WFCONTENTTYPE );
                objectMapper.MapColumn( ref _contentclassnum, Columns.CONTENTCLASSNUM );
                objectMapper.MapColumn( ref _contentnum, Columns.CONTENTNUM );
                objectMapper.MapColumn( ref _contitemname, Columns.CONTITEMNAME );
                objectMapper.MapColumn( ref _wfcontaineritemsource, Columns.WFCONTAINERITEMSOURCE );
                objectMapper.MapColumn( ref _flags, Columns.FLAGS );
            } );
        }

        /// <summary>
        /// For example, wfcontainritemnum 0 is replaced by the value GenerateLegacyKey returns for
        /// LegacyKeys.EISWorkflowContainerItemNum, while a nonzero key such as 15 is left
        /// unchanged. 1268 matches c1.MaxNumKey.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName )
        {
            // Next value = 1268
            if ( wfcontainritemnum == 0 )
            {
                wfcontainritemnum = KeyGenerator.GenerateLegacyKey(
                        dataSourceName,
                        LegacyKeys.EISWorkflowContainerItemNum );
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
    
        internal static TableDefinition initTableDef()
        {
            // Seven of the eight columns use DataType.PrimaryKey as their type, but only c1 is
            // marked IsPrimary.
            ColumnDefinition c1 = new ColumnDefinition( "wfcontainritemnum", DataType.PrimaryKey );
            // Property is the backing field's name written as text, so renaming a field requires
            // changing the matching string here.
            c1.Property = "_wfcontainritemnum";
            c1.IsPrimary = true;
            c1.IsIdentity = false;
            c1.MaxNumKey = 1268;
            ColumnDefinition c2 = new ColumnDefinition( "wfcontainernum", DataType.PrimaryKey );
            c2.Property = "_wfcontainernum";
            c2.IsPrimary = false;
            c2.IsIdentity = false;
            c2.MaxNumKey = 0;
            ColumnDefinition c3 = new ColumnDefinition( "wfcontenttype", DataType.PrimaryKey );
            c3.Property = "_wfcontenttype";
            c3.IsPrimary = false;
            c3.IsIdentity = false;
            c3.MaxNumKey = 0;
            ColumnDefinition c4 = new ColumnDefinition( "contentclassnum", DataType.PrimaryKey );
            c4.Property = "_contentclassnum";
            c4.IsPrimary = false;
            c4.IsIdentity = false;
            c4.MaxNumKey = 0;
            ColumnDefinition c5 = new ColumnDefinition( "contentnum", DataType.PrimaryKey );
            c5.Property = "_contentnum";
            c5.IsPrimary = false;
            c5.IsIdentity = false;
            c5.MaxNumKey = 0;
            // The only text column, capped at 100 characters, while the container's name column
            // allows 255.
            ColumnDefinition c6 = new ColumnDefinition( "contitemname", DataType.Char, 100 );
            c6.Property = "_contitemname";
            c6.IsPrimary = false;
            c6.IsIdentity = false;
            c6.MaxNumKey = 0;
            ColumnDefinition c7 = new ColumnDefinition( "wfcontaineritemsource", DataType.PrimaryKey );
            c7.Property = "_wfcontaineritemsource";
            c7.IsPrimary = false;
            c7.IsIdentity = false;
            c7.MaxNumKey = 0;
            ColumnDefinition c8 = new ColumnDefinition( "flags", DataType.PrimaryKey );
            c8.Property = "_flags";
            c8.IsPrimary = false;
            c8.IsIdentity = false;
            c8.MaxNumKey = 0;

            // This unique index on the key is what keeps wfcontainritemnum values distinct at the
            // database level.
            IndexDefinition index0 = new IndexDefinition( "eiswfcontainritem1", new ColumnDefinition[] { c1 }, DbSpace.data );
            index0.IsUnique = true;
            // IsUnique is never set on this index, so many item rows can share one wfcontainernum.
            IndexDefinition index1 = new IndexDefinition( "eiswfcontainritem2", new ColumnDefinition[] { c2 }, DbSpace.data );

            // Both indexes and the table are placed in DbSpace.data.
            return new TableDefinition( "eiswfcontainritem", new ColumnDefinition[] { c1, c2, c3, c4, c5, c6, c7, c8 }, new IndexDefinition[] { index0, index1 }, DbSpace.data, typeof( eiswfcontainritem ), "dranerel" );
        }

        /// <summary>
        /// Initialized in textual order during type initialization. Columns reads it, so
        /// initTableDef must not reference Columns or the handles would see null.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        public static class Columns
        {
            /// <summary>
            /// Each handle is created from the shared _tableDef. Long fields map to IntegerColumn
            /// and contitemname to CharColumn.
            /// </summary>
            public static readonly IntegerColumn WFCONTAINRITEMNUM = DatabaseColumn.Create<IntegerColumn>( "wfcontainritemnum", _tableDef );
            public static readonly IntegerColumn WFCONTAINERNUM = DatabaseColumn.Create<IntegerColumn>( "wfcontainernum", _tableDef );
            public static readonly IntegerColumn WFCONTENTTYPE = DatabaseColumn.Create<IntegerColumn>( "wfcontenttype", _tableDef );
            public static readonly IntegerColumn CONTENTCLASSNUM = DatabaseColumn.Create<IntegerColumn>( "contentclassnum", _tableDef );
            public static readonly IntegerColumn CONTENTNUM = DatabaseColumn.Create<IntegerColumn>( "contentnum", _tableDef );
            public static readonly CharColumn CONTITEMNAME = DatabaseColumn.Create<CharColumn>( "contitemname", _tableDef );
            public static readonly IntegerColumn WFCONTAINERITEMSOURCE = DatabaseColumn.Create<IntegerColumn>( "wfcontaineritemsource", _tableDef );
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>( "flags", _tableDef );

            /// <summary>
            /// All lists the eight handles in table order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create( WFCONTAINRITEMNUM, WFCONTAINERNUM, WFCONTENTTYPE, CONTENTCLASSNUM, CONTENTNUM, CONTITEMNAME, WFCONTAINERITEMSOURCE, FLAGS );
        }

        public static class ColumnNames
        {
            /// <summary>
            /// These constants equal the column names in initTableDef and are compiled into callers
            /// as literals.
            /// </summary>
            public const string WFCONTAINRITEMNUM = "wfcontainritemnum";
            public const string WFCONTAINERNUM = "wfcontainernum";
            public const string WFCONTENTTYPE = "wfcontenttype";
            public const string CONTENTCLASSNUM = "contentclassnum";
            public const string CONTENTNUM = "contentnum";
            public const string CONTITEMNAME = "contitemname";
            public const string WFCONTAINERITEMSOURCE = "wfcontaineritemsource";
            public const string FLAGS = "flags";
        }
    }   
}
