/*
 * Maps one row of the tpcfmetadata table to a DataObject subclass: a composite key of item number
 * and item page number, plus a JSON text column. initTableDef builds the static table definition
 * once, and the base class reaches it through GetTableDefinition. The nested Columns fields are
 * created against that same definition, and InitializeColumns binds each backing field by
 * reference to its column. Setters route every change through setFieldIfDifferent with the
 * lowercase column name, and SetMaxnumKey is empty, so nothing here fills in either key value.
 */
using System;
using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.Core;
using Microsoft.Extensions.Logging;
using Meldanix.Types;
using System.Data.Common;
using FenteLor.Common;

namespace FenteLor {
    /// <summary>
    // Data Object class for the database table TPCFMetadata.
    /// </summary>
    [Serializable]
    public sealed class tpcfmetadata : DataObject {
        #region Instance Variables

        private Int64 _itemnum;

        private Int64 _itempagenum;

        /// <summary>
        /// Strings start at Default.ONBASE_DEFAULT_STRING rather than null, while the two Int64 key
        /// fields start at 0.
        /// </summary>
        private String _metadatajson = Default.ONBASE_DEFAULT_STRING;

        #endregion Instance Variables

        #region Properties

        /// <summary>
        /// Gets/sets the database value of ITEMNUM
        /// </summary>
        /// <remarks>Primary Key</remarks>
        public Int64 itemnum {
            get { return this._itemnum; }
            // Passes the field by reference along with the same text as ColumnNames.ITEMNUM; the
            // two strings agree for every property in this class.
            set { setFieldIfDifferent(ref this._itemnum, value, "itemnum"); }
        }

        /// <summary>
        /// Gets/sets the database value of ITEMPAGENUM
        /// </summary>
        /// <remarks>Primary Key</remarks>
        public Int64 itempagenum {
            get { return this._itempagenum; }
            set { setFieldIfDifferent(ref this._itempagenum, value, "itempagenum"); }
        }

        /// <summary>
        /// Gets/sets the database value of METADATAJSON
        /// </summary>
        public String metadatajson {
            get { return this._metadatajson; }
            set { setFieldIfDifferent(ref this._metadatajson, value, "metadatajson"); }
        }

        
        /// <summary>
        /// Gets the name of the table this data object class represents.
        /// </summary>
        public static string TableName {
            get {
                // Filled lazily from the class name, so this returns "tpcfmetadata". Renaming the
                // class therefore renames the table handed to TableDefinition.
                if(null == _tableName) {
                    _tableName = typeof(tpcfmetadata).Name;
                }
                
                return _tableName;
            }
        }
        
        #endregion Properties

        
        #region Table Definitions
        /// <summary>
        /// Defines the columns in the database table
        /// </summary>
        public static class Columns {
            /// <summary>
            /// These initializers read _tableDef, so touching Columns first runs the outer class's
            /// static initializers. initTableDef relies only on the compile-time ColumnNames
            /// constants and never on Columns.
            /// </summary>
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
            public static readonly IntegerColumn ITEMPAGENUM = DatabaseColumn.Create<IntegerColumn>("itempagenum", _tableDef);
            public static readonly VarcharColumn METADATAJSON = DatabaseColumn.Create<VarcharColumn>("metadatajson", _tableDef);
            
            public static readonly AllColumns All = DatabaseColumn.Create(ITEMNUM, ITEMPAGENUM, METADATAJSON);
        }

        /// <summary>
        /// The names of the columns in the table tpcfmetadata
        /// </summary>
        public static class ColumnNames {
            public const string ITEMNUM = "itemnum";
            public const string ITEMPAGENUM = "itempagenum";
            public const string METADATAJSON = "metadatajson";
        }

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Static initializers run in declaration order. initTableDef above has already called
        /// TableName and cached the name, and this line then sets it back to null, so the next
        /// TableName read rebuilds the same string.
        /// </summary>
        private static string _tableName = null;
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper) {
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref _itempagenum, Columns.ITEMPAGENUM);
                objectMapper.MapColumn(ref _metadatajson, Columns.METADATAJSON);
            });
        }

        internal static TableDefinition initTableDef() {
            // itemnum and itempagenum together form the primary key, and metadatajson is a Varchar
            // of up to 64000. The index below refers to entries by array position, so colDefs[0]
            // and colDefs[1] must remain the two key columns.
            ColumnDefinition[] colDefs = {
                new ColumnDefinition(ColumnNames.ITEMNUM, DataType.Integer) { Property="_itemnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition(ColumnNames.ITEMPAGENUM, DataType.Integer) { Property="_itempagenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition(ColumnNames.METADATAJSON, DataType.Varchar,64000) { Property="_metadatajson", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
            };

            
            // Unique index on both key columns in DbSpace.DmsTable, so each item-and-page pair,
            // such as item 10 page 1, can appear only once.
            IndexDefinition[] indexDefs = {
                new IndexDefinition("tpcfmetadata1", new ColumnDefinition[] { colDefs[0], colDefs[1] }, DbSpace.DmsTable) { IsUnique = true }
            };

            return new TableDefinition(TableName, colDefs, indexDefs, DbSpace.DmsTable, typeof(tpcfmetadata), "dranerel");
        }

        #endregion Table Definitions

        /// <summary>
        /// Empty: neither key column is assigned here, and both carry MaxNumKey 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }


    }
}
