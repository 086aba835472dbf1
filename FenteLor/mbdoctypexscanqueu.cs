/*
 * Maps rows of the mbdoctypexscanqueu table, each holding an itemtypenum, a docscanqueuenum and a
 * flags value, onto a serializable DataObject. initTableDef builds one static schema that the
 * Columns handles, GetTableDefinition and the map action in InitializeColumns share. The
 * definition has no primary key column and no index, and SetMaxnumKey does nothing, so every value
 * comes from the caller or from a loaded row. The table is placed in DbSpace.WORK.
 */
using System;

using Meldanix.ADCU;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor {
    [Serializable]
    public sealed class mbdoctypexscanqueu : DataObject {
        /// <summary>
        /// The three handles are created against the outer _tableDef. Reading one first runs the
        /// outer static initializers, so the definition already exists.
        /// </summary>
        public static class Columns {
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>( "itemtypenum", _tableDef );
            public static readonly IntegerColumn DOCSCANQUEUENUM = DatabaseColumn.Create<IntegerColumn>( "docscanqueuenum", _tableDef );
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>( "flags", _tableDef );
            public static readonly AllColumns All = DatabaseColumn.Create( ITEMTYPENUM, DOCSCANQUEUENUM, FLAGS );
        }

        /// <summary>
        /// Separate constant literals for use where a constant expression is required. They must be
        /// kept equal to the names in Columns and initTableDef by hand.
        /// </summary>
        public static class ColumnNames {
            public const string ITEMTYPENUM = "itemtypenum";
            public const string DOCSCANQUEUENUM = "docscanqueuenum";
            public const string FLAGS = "flags";
        }

        #region Private Members
        /// <summary>
        /// Built once by initTableDef and shared by all instances; GetTableDefinition hands out
        /// this same object.
        /// </summary>
        [NonSerialized]
	    private static TableDefinition _tableDef = initTableDef();

        private long _itemtypenum;
        private long _docscanqueuenum;
        private long _flags;
        #endregion // Member variables

        #region Public Properties
		/// <summary>
		/// Gets/Sets the Column itemtypenum 
		/// </summary>
		public long itemtypenum {
			get { return _itemtypenum; }
			set { 
			 setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum");
			}
		}
		/// <summary>
		/// Gets/Sets the Column docscanqueuenum 
		/// </summary>
		public long docscanqueuenum {
			get { return _docscanqueuenum; }
			set { 
			 // The column name passed as text must match the one in Columns and initTableDef, as
			 // in the other two setters.
			 setFieldIfDifferent(ref _docscanqueuenum, value, "docscanqueuenum");
			}
		}
		/// <summary>
		/// Gets/Sets the Column flags 
		/// </summary>
		public long flags {
			get { return _flags; }
			set { 
			 setFieldIfDifferent(ref _flags, value, "flags");
			}
		}

        // Static/Abstract interface

        private static string _tableName;
        /// <summary>
        /// The name of the table this class represents.
        /// </summary>
        public static string TableName {
            // Caches typeof(mbdoctypexscanqueu).Name, so the table name is spelled exactly as the
            // class, mbdoctypexscanqueu, and follows any rename of it.
            get {
                if ( null == _tableName ) {
                    _tableName = typeof( mbdoctypexscanqueu ).Name;
                }
                return _tableName;
            }
        }

        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        #endregion
        #region DataObject Interface

        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
                // Fields are passed by ref, so values written by the mapper bypass
                // setFieldIfDifferent.
                objectMapper.MapColumn(ref _itemtypenum, mbdoctypexscanqueu.Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref _docscanqueuenum, mbdoctypexscanqueu.Columns.DOCSCANQUEUENUM);
                objectMapper.MapColumn(ref _flags, mbdoctypexscanqueu.Columns.FLAGS);
            });
        }

        /// <summary>
        /// Empty: with no primary key and no MaxNumKey above 0, there is no key to generate. A new
        /// object keeps all three fields at 0 until they are set.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }

        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }
        #endregion

        #region table definition
        /// <summary>
        /// Initializes the static TableDefinition.
        /// </summary>
        /// <returns></returns>
        internal static TableDefinition initTableDef() {
            ColumnDefinition itemtypenumCol = new ColumnDefinition("itemtypenum", DataType.Integer)
                                                   {
                                                        Property = "_itemtypenum",
                                                        IsPrimary = false,
                                                        IsIdentity = false,
                                                        MaxNumKey = 0
                                                    };
            ColumnDefinition docscanqueuenumCol = new ColumnDefinition("docscanqueuenum", DataType.Integer)
                                                   {
                                                        Property = "_docscanqueuenum",
                                                        IsPrimary = false,
                                                        IsIdentity = false,
                                                        MaxNumKey = 0
                                                    };
            ColumnDefinition flagsCol = new ColumnDefinition("flags", DataType.Integer)
                                                   {
                                                        Property = "_flags",
                                                        IsPrimary = false,
                                                        IsIdentity = false,
                                                        MaxNumKey = 0
                                                    };
            
            // An empty array, so the definition attaches no index and marks nothing unique. The
            // same itemtypenum and docscanqueuenum pair is not restricted to one row by this
            // definition.
            IndexDefinition[] indexes = { };
            // Order matches the fields, Columns.All and the map action; keep them in step when a
            // column changes.
            var colsDef = new [] { itemtypenumCol, docscanqueuenumCol, flagsCol };

            return new TableDefinition(
                TableName, colsDef, indexes, DbSpace.WORK, typeof(mbdoctypexscanqueu), "dranerel");
        }
        #endregion

    } // class mbdoctypexscanqueu

} // namespace FenteLor
