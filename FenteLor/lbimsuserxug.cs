/*
 * Maps rows of the lbimsuserxug table, each a pair of usergroupnum and externalusernum held as
 * longs. initTableDef builds the two-column schema once into _tableDef, the Columns handles bind
 * to it, and InitializeColumns hands both backing fields to the data layer. No column is marked
 * primary and SetMaxnumKey does nothing, so no key is generated for these rows and callers set
 * both numbers themselves.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;
using System.Linq;

namespace FenteLor
{
    [Serializable]
    public sealed class lbimsuserxug : DataObject
    {
        private long _usergroupnum;
        /// <summary>
        /// Shares its column name with the primary key column of lbimsusers; with no initializer it
        /// starts at 0.
        /// </summary>
        private long _externalusernum;
        private static string _tableName;

        /// <summary>
        /// Constant declarations for columns
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn USERGROUPNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
            public static readonly IntegerColumn EXTERNALUSERNUM = DatabaseColumn.Create<IntegerColumn>("externalusernum", _tableDef);
            /// <summary>
            /// Same order as the columns array in initTableDef and the map action in
            /// InitializeColumns.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
            {
                USERGROUPNUM,
                EXTERNALUSERNUM
            });

        }

        public static class ColumnNames
        {
            public const string USERGROUPNUM = "usergroupnum";
            public const string EXTERNALUSERNUM = "externalusernum";
        }

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Protected method to return the TableDefinition object 
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #region Static Field Declarations

		public long usergroupnum
		{
			get
			{
				return this._usergroupnum;
			}
			set
			{
				// Passes the field by reference and the property name to the base class instead of
				// assigning directly.
				this.setFieldIfDifferent(ref _usergroupnum, value, nameof(usergroupnum));
			}
		}

		public long externalusernum
		{
			get
			{
				return this._externalusernum;
			}
			set
			{
				this.setFieldIfDifferent(ref _externalusernum, value, nameof(externalusernum));
			}
		}

        #endregion

        public static string TableName
        {
            get
            {
                // Lazily caches the type name "lbimsuserxug", which matches the table name given
                // to TableDefinition.
                if (_tableName == null)
                {
                    _tableName = typeof(lbimsuserxug).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Tells the data layer what columns we want to fetch from the database when 
        /// selecting into the object.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref this._usergroupnum, Columns.USERGROUPNUM);
                objectMapper.MapColumn(ref this._externalusernum, Columns.EXTERNALUSERNUM);
            });

        }

        /// <summary>
        /// Empty, because no column here has a nonzero MaxNumKey; inserts keep whatever values were
        /// set.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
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
            // Both columns have IsPrimary false and MaxNumKey 0, so this table definition has no
            // primary key column.
            ColumnDefinition columndefinitionUSERGROUPNUM = new ColumnDefinition("usergroupnum", DataType.Integer) { Property = "_usergroupnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };

            ColumnDefinition columndefinitionEXTERNALUSERNUM = new ColumnDefinition("externalusernum", DataType.Integer) { Property = "_externalusernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };

            // One single-column index per field, so rows can be looked up by either the group
            // number or the external user number.
            IndexDefinition indexLBIMSUSERXUG2 = new IndexDefinition("lbimsuserxug2", new ColumnDefinition[] { columndefinitionUSERGROUPNUM }, DbSpace.Data);

            IndexDefinition indexLBIMSUSERXUG3 = new IndexDefinition("lbimsuserxug3", new ColumnDefinition[] { columndefinitionEXTERNALUSERNUM }, DbSpace.Data);


            ColumnDefinition[] columns = { columndefinitionUSERGROUPNUM, columndefinitionEXTERNALUSERNUM };

            IndexDefinition[] indexes = { indexLBIMSUSERXUG2, indexLBIMSUSERXUG3 };

            // The table and its indexes are placed in DbSpace.Data. "dranerel" is passed as given.
            return new TableDefinition("lbimsuserxug", columns, indexes, DbSpace.Data, typeof(lbimsuserxug), "dranerel");
        }

        #region Constructors

        /// <summary>
        /// Both numbers start at 0 until set.
        /// </summary>
        public lbimsuserxug()
        {
        }
        #endregion

    }
}
