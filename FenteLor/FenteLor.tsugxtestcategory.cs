/*
 * Maps a row of the tsugxtestcategory table that links a usernum to a tstestcategorynum and
 * carries a categorypriv value. initTableDef builds the table definition once as static state, and
 * both GetTableDefinition and the Columns descriptors read it. InitializeColumns hands the mapper
 * refs to the private fields, and the properties send writes through the base class with the
 * matching name. There is no primary key and both indexes are non-unique, so SetMaxnumKey has
 * nothing to generate.
 */
using Meldanix.Data;
using System;

// Warning 1591: Ignore missing XML comments
#pragma warning disable 1591

namespace FenteLor
{
    /// <summary>
    /// Sealed and serializable; all instances share one static table definition.
    /// </summary>
    [Serializable()]
    public sealed class tsugxtestcategory : DataObject
    {
        #region "Column Name Constants"
        
        /// <summary>
        /// Column names the setters report to the base class; they must match the names used in
        /// initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string USERNUM = "usernum";
            public const string TSTESTCATEGORYNUM = "tstestcategorynum";
            public const string CATEGORYPRIV = "categorypriv";
        }

        #endregion
        
        #region "Columns (Deprecated)"
        
        /// <summary>
        /// Every descriptor is built from _tableDef, so touching this class first triggers the
        /// outer static initializer and initTableDef.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn USERNUM =
                DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            public static readonly IntegerColumn TSTESTCATEGORYNUM =
                DatabaseColumn.Create<IntegerColumn>("tstestcategorynum", _tableDef);
            public static readonly IntegerColumn CATEGORYPRIV =
                DatabaseColumn.Create<IntegerColumn>("categorypriv", _tableDef);
            public static readonly AllColumns All =
                DatabaseColumn.Create(USERNUM, TSTESTCATEGORYNUM, CATEGORYPRIV);
        }
        
        #endregion
        #region Fields

        /// <summary>
        /// Each field defaults to 0 and keeps it until a setter or the mapper writes a value.
        /// </summary>
        private long _usernum;
        private long _tstestcategorynum;
        private long _categorypriv;

        #endregion

        #region Table Definition

        /// <summary>
        /// The static initializer assigns this before Columns or GetTableDefinition can use it, and
        /// it is not rebuilt afterwards.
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
                // The base class receives a ref to the field and the column-name constant rather
                // than a direct assignment.
                base.setFieldIfDifferent(ref this._usernum, value, ColumnNames.USERNUM);
            }
        }

        /// <summary>
        /// Gets/sets the value of the tstestcategorynum database field.
        /// </summary>
        public long tstestcategorynum
        {
            get
            {
                return this._tstestcategorynum;
            }
            set
            {
                base.setFieldIfDifferent(ref this._tstestcategorynum, value, ColumnNames.TSTESTCATEGORYNUM);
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
        /// Null until TableName is first read, then cached.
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
                    // Yields "tsugxtestcategory", equal to the literal in initTableDef while the
                    // class name is unchanged; two first reads at once would store the same
                    // string.
                    _tableName = typeof(tsugxtestcategory).Name;
                }
                return _tableName;
            }
        }

        #endregion

        #region Mapping to the Database


        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The lambda passes refs to the backing fields, so mapped values bypass the property
            // setters.
            builder.SetMapAction(objectMapper =>
                                 {
                                     objectMapper.MapColumn(ref _usernum, tsugxtestcategory.Columns.USERNUM);
                                     objectMapper.MapColumn(ref _tstestcategorynum, tsugxtestcategory.Columns.TSTESTCATEGORYNUM);
                                     objectMapper.MapColumn(ref _categorypriv, tsugxtestcategory.Columns.CATEGORYPRIV);
                                 });
        }

        #endregion

        /// <summary>
        /// Empty: no column is primary and every MaxNumKey is 0, so no key needs generating.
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
            // Property strings name the private fields and must stay in step with them by hand.
            ColumnDefinition[] colAry = new ColumnDefinition[3];
            colAry[0] = new ColumnDefinition("usernum", DataType.Integer);
            colAry[0].Property = "_usernum";
            // No column in this table is marked primary.
            colAry[0].IsPrimary = false;
            colAry[0].IsIdentity = false;
            colAry[0].MaxNumKey = 0;
            colAry[1] = new ColumnDefinition("tstestcategorynum", DataType.Integer);
            colAry[1].Property = "_tstestcategorynum";
            colAry[1].IsPrimary = false;
            colAry[1].IsIdentity = false;
            colAry[1].MaxNumKey = 0;
            colAry[2] = new ColumnDefinition("categorypriv", DataType.Integer);
            colAry[2].Property = "_categorypriv";
            colAry[2].IsPrimary = false;
            colAry[2].IsIdentity = false;
            colAry[2].MaxNumKey = 0;

            IndexDefinition[] indexAry = new IndexDefinition[2];
            // Neither index is unique, so repeated usernum or tstestcategorynum values are allowed
            // by this definition.
            indexAry[0] = new IndexDefinition("tsugxtestcategory1", new ColumnDefinition[]{colAry[0]}, DbSpace.Index);
            indexAry[1] = new IndexDefinition("tsugxtestcategory2", new ColumnDefinition[]{colAry[1]}, DbSpace.Index);

            // Passes a literal table name, independent of TableName, together with the class type.
            return new TableDefinition("tsugxtestcategory", colAry, indexAry, DbSpace.Table, typeof(tsugxtestcategory), "dranerel");
        }
    }
}
