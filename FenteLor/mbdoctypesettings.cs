/*
 * Maps rows of the mbdoctypesettings table, each an itemtypenum with a flags value, onto a
 * serializable DataObject. initTableDef builds one static schema that the Columns handles,
 * GetTableDefinition and the map action in InitializeColumns all share. No column is marked
 * primary and SetMaxnumKey does nothing, so both values come only from the caller or from a loaded
 * row. The table and its single index sit in DbSpace.WORK.
 */
using System;

using Meldanix.ADCU;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor {
    [Serializable]
    public sealed class mbdoctypesettings : DataObject {
        /// <summary>
        /// Reading either handle first runs the outer class's static initializers, so _tableDef
        /// already exists when the handles are created against it.
        /// </summary>
        public static class Columns {
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>( "itemtypenum", _tableDef );
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>( "flags", _tableDef );
            public static readonly AllColumns All = DatabaseColumn.Create( ITEMTYPENUM, FLAGS );
        }

        public static class ColumnNames {
            public const string ITEMTYPENUM = "itemtypenum";
            public const string FLAGS = "flags";
        }

        #region Private Members
        [NonSerialized]
	    private static TableDefinition _tableDef = initTableDef();

        private long _itemtypenum;
        private long _flags;
        #endregion // Member variables

        #region Public Properties
		/// <summary>
		/// Gets/Sets the Column itemtypenum 
		/// </summary>
		public long itemtypenum {
			get { return _itemtypenum; }
			set { 
			 // Like the flags setter, it passes the column name as text, which must match Columns,
			 // ColumnNames and initTableDef.
			 setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum");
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
            // Caches typeof(mbdoctypesettings).Name, so the table name is the class name and
            // follows any rename of it.
            get {
                if ( null == _tableName ) {
                    _tableName = typeof( mbdoctypesettings ).Name;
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
            // Both fields go to the mapper by ref, so loaded values bypass the property setters.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
                objectMapper.MapColumn(ref _itemtypenum, mbdoctypesettings.Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref _flags, mbdoctypesettings.Columns.FLAGS);
            });
        }

        /// <summary>
        /// Empty because no column has IsPrimary or a nonzero MaxNumKey. A new object keeps
        /// itemtypenum at 0 unless the caller sets it.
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
            // itemtypenum carries IsPrimary = false, so this definition declares no primary key
            // for the table.
            ColumnDefinition itemtypenumCol = new ColumnDefinition("itemtypenum", DataType.Integer)
                                                   {
                                                        Property = "_itemtypenum",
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
            
            // The one index covers itemtypenum alone, with IsUnique left unset, and is placed in
            // DbSpace.WORK with the table.
            IndexDefinition mbdoctypesettings1IndCol = new IndexDefinition("mbdoctypesettings1", new[] { itemtypenumCol }, DbSpace.WORK);
            
            IndexDefinition[] indexes = { mbdoctypesettings1IndCol };
            var colsDef = new [] { itemtypenumCol, flagsCol };

            return new TableDefinition(
                TableName, colsDef, indexes, DbSpace.WORK, typeof(mbdoctypesettings), "dranerel");
        }
        #endregion

    } // class mbdoctypesettings

} // namespace FenteLor
