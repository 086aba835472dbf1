/*
 * Maps one row of the functionparam table, five columns with none marked primary, onto a
 * DataObject subclass. Values sit in private fields; properties return them and route writes
 * through the inherited setFieldIfDifferent along with the column name. initTableDef builds a
 * single static TableDefinition when the type initializes, and GetTableDefinition hands it to the
 * base class. The nested Columns objects are bound to that definition, and InitializeColumns
 * registers a callback that pairs each field with one of those objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// Schema-level representation for the database table functionparam.
    /// COLUMNS:
    /// functionnum, parametername, parameterdesc, seqnum, flags
    /// 
    /// </summary>
    [Serializable]
    public sealed class functionparam : DataObject
    {
        /// <summary>
        /// Column values for one row: the two strings start at Default.ONBASE_DEFAULT_STRING and
        /// the longs at zero.
        /// </summary>
        private long _functionnum;
        private string _parametername = Default.ONBASE_DEFAULT_STRING;
        private string _parameterdesc = Default.ONBASE_DEFAULT_STRING;
        private long _seqnum;
        private long _flags;

        private static string _tableName;
        
        /// <summary>
        /// Every instance returns the same static definition object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #region Properties

        public long functionnum
        {
            get { return _functionnum; }
            // The string argument must match the column name in ColumnNames and initTableDef; each
            // setter below follows the same pattern for its own column.
            set { setFieldIfDifferent(ref _functionnum, value, "functionnum"); }
        }
        
        public string parametername
        {
            get { return _parametername; }
            set { setFieldIfDifferent(ref _parametername, value, "parametername"); }
        }
        
        public string parameterdesc
        {
            get { return _parameterdesc; }
            set { setFieldIfDifferent(ref _parameterdesc, value, "parameterdesc"); }
        }
        
		public long seqnum
		{
			get { return _seqnum; }
            set { setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
		}
		
		public long flags
		{
			get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}
		
        #endregion
        #region Constuctors & Initialization

        public functionparam()
        {
        }

        public static string TableName
        {
            get
            {
                // Computed on first read from the type name, which is the same text as the table
                // name given to TableDefinition. Two threads racing here would both store that
                // same string.
                if (_tableName == null)
                    _tableName = typeof( functionparam ).Name;
                return _tableName;
            }
        }

        protected override void InitializeColumns( DatabaseColumnBuilder builder )
        {
            // Registers a callback rather than mapping now. Each field is passed by reference next
            // to its column object, in the same order as the column definitions.
            builder.SetMapAction( ( IDataObjectMapper objectMapper ) =>
            {
                objectMapper.MapColumn( ref _functionnum, Columns.FUNCTIONNUM );
                objectMapper.MapColumn( ref _parametername, Columns.PARAMETERNAME );
                objectMapper.MapColumn( ref _parameterdesc, Columns.PARAMETERDESC );
                objectMapper.MapColumn( ref _seqnum, Columns.SEQNUM );
                objectMapper.MapColumn( ref _flags, Columns.FLAGS );
            } );
        }

        /// <summary>
        /// The body is empty: no column here is primary or carries a MaxNumKey, so this table gets
        /// no generated key.
        /// </summary>
        public override void SetMaxnumKey( string dataSourceName )
        {
            
            
        }

        public override bool UseNonStandardKeyGeneration 
        { 
            get 
            { 
                return false;
		    }
        }

        /// <summary>
        /// Set by the static field initializer when the type initializes. Static fields are not
        /// part of binary serialization, so each process builds its own copy.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        #endregion

        #region Static methods


        
        public static class Columns
        {
            /// <summary>
            /// Reading _tableDef here forces the outer type's static initialization first, so each
            /// column is bound to the finished definition. Names come from ColumnNames, which must
            /// agree with initTableDef.
            /// </summary>
            public static readonly IntegerColumn FUNCTIONNUM = DatabaseColumn.Create<IntegerColumn>( ColumnNames.FUNCTIONNUM, _tableDef );
            public static readonly CharColumn PARAMETERNAME = DatabaseColumn.Create<CharColumn>( ColumnNames.PARAMETERNAME, _tableDef );
            public static readonly CharColumn PARAMETERDESC = DatabaseColumn.Create<CharColumn>( ColumnNames.PARAMETERDESC, _tableDef );
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>( ColumnNames.SEQNUM, _tableDef );
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>( ColumnNames.FLAGS, _tableDef );
            public static readonly AllColumns All = DatabaseColumn.Create( (IEnumerable<DatabaseColumn>)new DatabaseColumn[] { FUNCTIONNUM, PARAMETERNAME, PARAMETERDESC, SEQNUM, FLAGS } );
        }

        public static class ColumnNames
        {
            public const string FUNCTIONNUM = "functionnum";
            public const string PARAMETERNAME = "parametername";
            public const string PARAMETERDESC = "parameterdesc";
            public const string SEQNUM = "seqnum";
            public const string FLAGS = "flags";
        }

        internal static TableDefinition initTableDef()
        {
            // Array position matters because the index below picks columns by position, so
            // allColumnDefs[0] must stay functionnum. Property names the private field, not the
            // public property. The Char widths cap parametername at 64 and parameterdesc at 255.
            ColumnDefinition[] allColumnDefs = {
                                    new ColumnDefinition( "functionnum", DataType.Integer)
									{ 
										Property = "_functionnum",
                                        IsPrimary = false,
                                        IsIdentity = false,
										MaxNumKey = 0
									},
                                    new ColumnDefinition( "parametername", DataType.Char, 64)
									{ 
										Property = "_parametername",
                                        IsPrimary = false,
                                        IsIdentity = false,
										MaxNumKey = 0
									},
                                    new ColumnDefinition( "parameterdesc", DataType.Char, 255)
									{ 
										Property = "_parameterdesc",
                                        IsPrimary = false,
                                        IsIdentity = false,
										MaxNumKey = 0
									},
                                    new ColumnDefinition( "seqnum", DataType.Integer)
									{ 
										Property = "_seqnum",
                                        IsPrimary = false,
                                        IsIdentity = false,
										MaxNumKey = 0
									},
                                    new ColumnDefinition( "flags", DataType.Integer)
									{ 
										Property = "_flags",
                                        IsPrimary = false,
                                        IsIdentity = false,
										MaxNumKey = 0
									},
                                                };
            // There is one index, functionparam1, on functionnum alone, placed in DbSpace.Index
            // with IsUnique left unset.
            IndexDefinition[] allIndexDefs = {
                                    new IndexDefinition("functionparam1", new ColumnDefinition[] {
                                                allColumnDefs[0]}, DbSpace.Index),
                                };
            return new TableDefinition("functionparam", allColumnDefs, allIndexDefs, DbSpace.Index, typeof(functionparam), "dranerel");
        }
        #endregion
    }

}
