/*
 * Maps a row of the tsugxqcategory table that pairs a usernum with a tsqcategorynum and stores a
 * categorypriv value for the pair. initTableDef builds the static definition once, and both
 * GetTableDefinition and Columns use it, while InitializeColumns gives the mapper refs to the
 * three fields. No column is marked primary and both indexes are non-unique, so SetMaxnumKey has
 * no key to fill and does nothing.
 */
using Meldanix.Data;
using System;

// Warning 1591: Ignore missing XML comments
#pragma warning disable 1591

namespace FenteLor
{
    /// <summary>
    /// Sealed and serializable; the table definition is static and shared by all instances.
    /// </summary>
    [Serializable()]
    public sealed class tsugxqcategory : DataObject
    {
        #region "Column Name Constants"
        
        /// <summary>
        /// Names the setters pass to the base class; each must equal its column's name in
        /// initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string USERNUM = "usernum";
            public const string TSQCATEGORYNUM = "tsqcategorynum";
            public const string CATEGORYPRIV = "categorypriv";
        }

        #endregion
        
        #region "Columns (Deprecated)"
        
        /// <summary>
        /// These descriptors read _tableDef, so first use of this nested class runs the outer
        /// static initializer and initTableDef.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn USERNUM =
                DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            public static readonly IntegerColumn TSQCATEGORYNUM =
                DatabaseColumn.Create<IntegerColumn>("tsqcategorynum", _tableDef);
            public static readonly IntegerColumn CATEGORYPRIV =
                DatabaseColumn.Create<IntegerColumn>("categorypriv", _tableDef);
            public static readonly AllColumns All =
                DatabaseColumn.Create(USERNUM, TSQCATEGORYNUM, CATEGORYPRIV);
        }
        
        #endregion
        #region Fields

        /// <summary>
        /// All three fields start at zero and no code here assigns them, so a new object holds 0 in
        /// each until set.
        /// </summary>
        private long _usernum;
        private long _tsqcategorynum;
        private long _categorypriv;

        #endregion

        #region Table Definition

        /// <summary>
        /// Set by the static initializer, so the definition exists before Columns or
        /// GetTableDefinition can read it.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #endregion

        #region Schema Table Definition Entries

        /// <summary>
        /// Gets/sets the value of the usernum database field.
        /// </summary>
        public long usernum
        {
            get
            {
                return this._usernum;
            }
            set
            {
                // Writes pass a ref to the field and the column-name constant to the base class
                // instead of assigning directly.
                base.setFieldIfDifferent(ref this._usernum, value, ColumnNames.USERNUM);
            }
        }

        /// <summary>
        /// Gets/sets the value of the tsqcategorynum database field.
        /// </summary>
        public long tsqcategorynum
        {
            get
            {
                return this._tsqcategorynum;
            }
            set
            {
                base.setFieldIfDifferent(ref this._tsqcategorynum, value, ColumnNames.TSQCATEGORYNUM);
            }
        }

        /// <summary>
        /// Gets/sets the value of the categorypriv database field.
        /// </summary>
        public long categorypriv
        {
            get
            {
                return this._categorypriv;
            }
            set
            {
                base.setFieldIfDifferent(ref this._categorypriv, value, ColumnNames.CATEGORYPRIV);
            }
        }

        #endregion
        #region TableName

        /// <summary>
        /// Null until the first TableName read, then cached.
        /// </summary>
        private static string _tableName = null;

        /// <summary>
        /// Gets the name of the database table with which this DataObject is associated.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // Gives "tsugxqcategory", the same as the literal in initTableDef while the
                    // class keeps its name; simultaneous first reads store the same string.
                    _tableName = typeof(tsugxqcategory).Name;
                }
                return _tableName;
            }
        }

        #endregion

        #region Mapping to the Database


        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The mapper works on the private fields by ref, so values it moves do not go through
            // the property setters.
            builder.SetMapAction(objectMapper =>
                                 {
                                     objectMapper.MapColumn(ref _usernum, tsugxqcategory.Columns.USERNUM);
                                     objectMapper.MapColumn(ref _tsqcategorynum, tsugxqcategory.Columns.TSQCATEGORYNUM);
                                     objectMapper.MapColumn(ref _categorypriv, tsugxqcategory.Columns.CATEGORYPRIV);
                                 });
        }

        #endregion

        /// <summary>
        /// Left empty because no column is primary and every MaxNumKey is 0, so there is no
        /// generated key to assign.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {

        }

        /// <summary>
        /// Constant false for every instance.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }


        /// <summary>
        /// Initializes the table definition for this class.  This will be called only once.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Each Property string must match a private field name exactly; nothing at compile
            // time checks it.
            ColumnDefinition[] colAry = new ColumnDefinition[3];
            colAry[0] = new ColumnDefinition("usernum", DataType.Integer);
            colAry[0].Property = "_usernum";
            // None of the three columns is marked primary.
            colAry[0].IsPrimary = false;
            colAry[0].IsIdentity = false;
            colAry[0].MaxNumKey = 0;
            colAry[1] = new ColumnDefinition("tsqcategorynum", DataType.Integer);
            colAry[1].Property = "_tsqcategorynum";
            colAry[1].IsPrimary = false;
            colAry[1].IsIdentity = false;
            colAry[1].MaxNumKey = 0;
            colAry[2] = new ColumnDefinition("categorypriv", DataType.Integer);
            colAry[2].Property = "_categorypriv";
            colAry[2].IsPrimary = false;
            colAry[2].IsIdentity = false;
            colAry[2].MaxNumKey = 0;

            IndexDefinition[] indexAry = new IndexDefinition[2];
            // Neither index sets IsUnique, so the same usernum, or the same tsqcategorynum, may
            // appear in many rows.
            indexAry[0] = new IndexDefinition("tsugxqcategory1", new ColumnDefinition[]{colAry[0]}, DbSpace.Index);
            indexAry[1] = new IndexDefinition("tsugxqcategory2", new ColumnDefinition[]{colAry[1]}, DbSpace.Index);

            // The table name is a literal, separate from TableName; the type argument ties the
            // definition to this class.
            return new TableDefinition("tsugxqcategory", colAry, indexAry, DbSpace.Table, typeof(tsugxqcategory), "dranerel");
        }
    }
}
