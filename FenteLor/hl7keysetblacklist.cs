using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor {

    #region hl7keysetblacklist m-table definition

    /***********************************************************************

      The _tableDef is a structure containing meta information about the table

    */

    #endregion

    [Serializable]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1716", Justification = "Table names should be lower-cased")]
    public sealed class hl7keysetblacklist : DataObject {

        #region Public Fields

        /// <summary integration="false">
        /// Gets or sets the value of keysettablenum.
        /// </summary>
        public long keysettablenum {
            get {
                return this._keysettablenum;
            }
            set {
                // The name string must match ColumnNames.KEYSETTABLENUM for the change to be
                // tracked against the right column.
                this.setFieldIfDifferent(ref this._keysettablenum, value, "keysettablenum");
            }
        }

        /// <summary integration="false">
        /// Gets or sets the value of flags.
        /// </summary>
        public long flags {
            get {
                return this._flags;
            }
            set {
                this.setFieldIfDifferent(ref this._flags, value, "flags");
            }
        }
        #endregion // Public Fields

        #region Public Static Fields
        private static string _tableName;

        /// <summary>
        /// Gets the table's name.
        /// </summary>
        public static string TableName {
            get {
                if (null == _tableName) {
                    _tableName = typeof(hl7keysetblacklist).Name;
                }
                return _tableName;
            }
        }

        #region Definition of hl7keysetblacklist.Columns

        /// <summary>
        /// This class provides the columns in hl7keysetblacklist.  It is
        /// encapsulated in a class to improve filtering in IntelliSense
        /// </summary>
        public static class Columns {
            /// <summary>
            /// These reference _tableDef, which is already built because reading it triggers the
            /// outer class's static initialization. The list in All follows the column array order.
            /// </summary>
            public static readonly IntegerColumn KEYSETTABLENUM = DatabaseColumn.Create<IntegerColumn>("keysettablenum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly AllColumns All =
                DatabaseColumn.Create(
                    KEYSETTABLENUM,
                    FLAGS);
        }
        #endregion // Definition of hl7keysetblacklist.Columns

        /// <summary>
        /// This class provides the column names in hl7keysetblacklist.  It is
        /// encapsulated in a class to improve filtering in IntelliSense
        /// </summary>
        public static class ColumnNames {
            public const string KEYSETTABLENUM = "keysettablenum";
            public const string FLAGS = "flags";

        }
        #endregion // Public Static Fields

        #region Protected Methods
        /// <summary>
        /// Subclasses must implement this method and return a TableDefinition.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        #endregion // Protected Methods

        #region Private/Internal Fields
        /// <summary>
        /// Both fields start at zero. A row saved without setting keysettablenum is stored under
        /// zero, and the unique index then admits only one such row.
        /// </summary>
        private long _keysettablenum;
        private long _flags;
        #endregion // Private/Internal Fields

        #region Private/Internal Methods
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // A field missing from this map is neither loaded nor saved.
            builder.SetMapAction(objectMapper => {
                    objectMapper.MapColumn(ref this._keysettablenum, Columns.KEYSETTABLENUM);
                    objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
                }
            );
        }
        #endregion // Private/Internal Methods

        #region Public Methods
        /// <summary>
        /// Sets the max num key from the KeyValue table. If the given resource exists in the 
        /// KeyValue table, the corresponding attribute will be set to one more than the found value.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }

        /// <summary>
        /// Gets a value indicating whether the table uses a non-standard maxnum key.
        /// </summary>
        public override bool UseNonStandardKeyGeneration {
            get { return false; }
        }
        #endregion // Public Methods


        #region Table Definition
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Intialize the m-table that represents this data object.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline", Justification = "Auto generated code")]
        internal static new TableDefinition initTableDef() {
            // Neither column is marked primary, so this table has no generated key. The caller
            // supplies keysettablenum itself.
            var columns = new ColumnDefinition[2];
            columns[0] =
                    new ColumnDefinition("keysettablenum", DataType.Integer) {
                        Property = "_keysettablenum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    };
            columns[1] =
                    new ColumnDefinition("flags", DataType.Integer) {
                        Property = "_flags",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    };
            // The index covers only keysettablenum.
            var indexes = new IndexDefinition[1];
            indexes[0] =
                new IndexDefinition(
                    "hl7keysetblacklist1",
                    new ColumnDefinition[] {
                    columns[0]
                    },
                    DbSpace.Lookup
                    );
            // Making the index unique allows at most one row per keysettablenum. Inserting a
            // second row for the same key set violates it, and the flags for that set are changed
            // by updating that one row.
            indexes[0].IsUnique = true;
            // The literal name must stay equal to the class name that TableName returns.
            return new TableDefinition(
                "hl7keysetblacklist",
                columns,
                indexes,
                DbSpace.Lookup,
                typeof(hl7keysetblacklist),
                "dranerel"
                );
        }

        #endregion
    }
}
