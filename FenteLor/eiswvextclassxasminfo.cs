/*
 * Maps one row of the eiswvextclassxasminfo table, with three long fields, onto an object. The
 * properties write through setFieldIfDifferent, and InitializeColumns binds the fields by
 * reference to the Columns handles. Unlike the other classes, the table has no column marked
 * primary, and SetMaxnumKey does nothing, so every value, including filtertypenum, must be set by
 * the caller or the mapper.
 */
namespace FenteLor
{
    using System;
    using Meldanix.Data;
    
    
    /// <summary>
    /// DEFINITION OF THE WINVIEWER ASSEMBLY TO EXTENSION CLASS ASSOCIATIONS
    /// </summary>
    [System.Serializable()]
    public sealed class eiswvextclassxasminfo : DataObject
    {
        #region Properties

        /// <summary>
        /// All three fields start at zero. No method here replaces that zero with a generated
        /// value.
        /// </summary>
        private long _filtertypenum;
        private long _eisassemblynum;
        private long _flags;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
		}
		
        public long filtertypenum
        {
            get
            {
                return _filtertypenum;
            }
            set
            {
                // Setters go through setFieldIfDifferent, while the mapper's by-ref writes do not.
                setFieldIfDifferent( ref _filtertypenum, value, "filtertypenum" );
            }
        }
        public long eisassemblynum
        {
            get
            {
                return _eisassemblynum;
            }
            set
            {
                setFieldIfDifferent( ref _eisassemblynum, value, "eisassemblynum" );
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
                    _tableName = typeof( eiswvextclassxasminfo ).Name;
                }

                return _tableName;
            }
        }
        #endregion


        protected override void InitializeColumns( DatabaseColumnBuilder builder )
        {
            builder.SetMapAction( delegate( IDataObjectMapper objectMapper )
            {
                objectMapper.MapColumn( ref _filtertypenum, Columns.FILTERTYPENUM );
                objectMapper.MapColumn( ref _eisassemblynum, Columns.EISASSEMBLYNUM );
                objectMapper.MapColumn( ref _flags, Columns.FLAGS );
            } );
        }

        /// <summary>
        /// The body is empty: since no column is marked primary, there is no key to fill, and an
        /// instance keeps whatever values it was given.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName )
        {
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
            // Every column uses DataType.PrimaryKey as its type, yet IsPrimary is false for all
            // three and each MaxNumKey is 0.
            ColumnDefinition c1 = new ColumnDefinition( "filtertypenum", DataType.PrimaryKey );
            c1.Property = "_filtertypenum";
            c1.IsPrimary = false;
            c1.IsIdentity = false;
            c1.MaxNumKey = 0;
            ColumnDefinition c2 = new ColumnDefinition( "eisassemblynum", DataType.PrimaryKey );
            c2.Property = "_eisassemblynum";
            c2.IsPrimary = false;
            c2.IsIdentity = false;
            c2.MaxNumKey = 0;
            ColumnDefinition c3 = new ColumnDefinition( "flags", DataType.PrimaryKey );
            c3.Property = "_flags";
            c3.IsPrimary = false;
            c3.IsIdentity = false;
            c3.MaxNumKey = 0;

            // This index on filtertypenum is never marked unique, so several rows may share a
            // filtertypenum. It lives in DbSpace.sysproc with the table.
            IndexDefinition index0 = new IndexDefinition( "eiswvextclassxasminfo1", new ColumnDefinition[] { c1 }, DbSpace.sysproc );

            return new TableDefinition( "eiswvextclassxasminfo", new ColumnDefinition[] { c1, c2, c3 }, new IndexDefinition[] { index0 }, DbSpace.sysproc, typeof( eiswvextclassxasminfo ), "dranerel" );
        }

        /// <summary>
        /// Built before Columns is used, because its handles read this field during their own
        /// initialization.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        public static class Columns
        {
            public static readonly IntegerColumn FILTERTYPENUM = DatabaseColumn.Create<IntegerColumn>( "filtertypenum", _tableDef );
            public static readonly IntegerColumn EISASSEMBLYNUM = DatabaseColumn.Create<IntegerColumn>( "eisassemblynum", _tableDef );
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>( "flags", _tableDef );

            /// <summary>
            /// All lists the three handles in table order, matching initTableDef and
            /// InitializeColumns.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create( FILTERTYPENUM, EISASSEMBLYNUM, FLAGS );
        }

        public static class ColumnNames
        {
            public const string FILTERTYPENUM = "filtertypenum";
            public const string EISASSEMBLYNUM = "eisassemblynum";
            public const string FLAGS = "flags";
        }
    }   
}
