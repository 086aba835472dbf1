using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor {

    #region hl7keytypeblacklist m-table definition

    /***********************************************************************

      The _tableDef is a structure containing meta information about the table

    */

    #endregion

    [Serializable]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1716", Justification = "Table names should be lower-cased")]
    public sealed class hl7keytypeblacklist : DataObject {

        #region Public Fields

        /// <summary integration="false">
        /// Gets or sets the value of keysettablenum.
        /// </summary>
        public long keysettablenum {
            get {
                return this._keysettablenum;
            }
            set {
                // The name string must match ColumnNames.KEYSETTABLENUM for change tracking.
                this.setFieldIfDifferent(ref this._keysettablenum, value, "keysettablenum");
            }
        }

        /// <summary integration="false">
        /// Gets or sets the value of keytypenum.
        /// </summary>
        public long keytypenum {
            get {
                return this._keytypenum;
            }
            set {
                // The name string must match ColumnNames.KEYTYPENUM for change tracking.
                this.setFieldIfDifferent(ref this._keytypenum, value, "keytypenum");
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
                    _tableName = typeof(hl7keytypeblacklist).Name;
                }
                return _tableName;
            }
        }

        #region Definition of hl7keytypeblacklist.Columns

        /// <summary>
        /// This class provides the columns in hl7keytypeblacklist.  It is
        /// encapsulated in a class to improve filtering in IntelliSense
        /// </summary>
        public static class Columns {
            /// <summary>
            /// This relies on the outer static _tableDef, which is initialized before these fields
            /// are read. All lists the columns in array order.
            /// </summary>
            public static readonly IntegerColumn KEYSETTABLENUM = DatabaseColumn.Create<IntegerColumn>("keysettablenum", _tableDef);
            public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly AllColumns All =
                DatabaseColumn.Create(
                    KEYSETTABLENUM,
                    KEYTYPENUM,
                    FLAGS);
        }
        #endregion // Definition of hl7keytypeblacklist.Columns

        /// <summary>
        /// This class provides the column names in hl7keytypeblacklist.  It is
        /// encapsulated in a class to improve filtering in IntelliSense
        /// </summary>
        public static class ColumnNames {
            public const string KEYSETTABLENUM = "keysettablenum";
            public const string KEYTYPENUM = "keytypenum";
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
        /// All fields start at zero, and zero is stored as is if a field is left unset before
        /// saving.
        /// </summary>
        private long _keysettablenum;
        private long _keytypenum;
        private long _flags;
        #endregion // Private/Internal Fields

        #region Private/Internal Methods
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // The three mapped fields must match the three columns declared in initTableDef. An
            // extra column without a mapping would never be filled from a row.
            builder.SetMapAction(objectMapper => {
                    objectMapper.MapColumn(ref this._keysettablenum, Columns.KEYSETTABLENUM);
                    objectMapper.MapColumn(ref this._keytypenum, Columns.KEYTYPENUM);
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
            // No column is primary and none has a MaxNumKey, so rows get no generated key. The
            // caller fills in both numbers.
            var columns = new ColumnDefinition[3];
            columns[0] =
                    new ColumnDefinition("keysettablenum", DataType.Integer) {
                        Property = "_keysettablenum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    };
            columns[1] =
                    new ColumnDefinition("keytypenum", DataType.Integer) {
                        Property = "_keytypenum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    };
            columns[2] =
                    new ColumnDefinition("flags", DataType.Integer) {
                        Property = "_flags",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    };
            // The index covers keysettablenum only and, unlike hl7keysetblacklist1, is not marked
            // unique. One key set may list many key types, and nothing in this definition stops
            // the same keysettablenum and keytypenum pair from being stored twice.
            var indexes = new IndexDefinition[1];
            // The index takes columns[0] by position, so reordering the column array changes which
            // column it covers.
            indexes[0] =
                new IndexDefinition(
                    "hl7keytypeblacklist1",
                    new ColumnDefinition[] {
                    columns[0]
                    },
                    DbSpace.Lookup
                    );
            // The literal name must stay equal to the class name that TableName returns.
            return new TableDefinition(
                "hl7keytypeblacklist",
                columns,
                indexes,
                DbSpace.Lookup,
                typeof(hl7keytypeblacklist),
                "dranerel"
                );
        }

        #endregion
    }
}
