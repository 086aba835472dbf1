/*
 * Maps the two-column racausereason table: a numeric primary key and a text column of up to 100
 * fixed-length characters. It follows the same pattern as racasefieldhistory. A static table
 * definition is built once, and column singletons and name constants refer to it. Setters route
 * through setFieldIfDifferent, a map action binds the backing fields to their columns, and
 * SetMaxnumKey asks KeyGenerator for a key only while the key is zero.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// DataObject definition for the racausereason table
    /// </summary>
    [Serializable]
    public sealed class racausereason : DataObject
    {
        #region static members
        /// <summary>
        /// Static collection of database column singletons
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Both singletons are created against _tableDef. Reading that field forces the outer
            /// type's static initializer, so initTableDef runs before either singleton is created.
            /// </summary>
            public static readonly IntegerColumn RACAUSEREASONNUM = DatabaseColumn.Create<IntegerColumn>("racausereasonnum", _tableDef); 
            public static readonly CharColumn CAUSEREASON = DatabaseColumn.Create<CharColumn>("causereason", _tableDef); 
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {RACAUSEREASONNUM, CAUSEREASON});
        }

        /// <summary>
        /// String constants of column names
        /// </summary>
        public static class ColumnNames
        {
            public const string RACAUSEREASONNUM = "racausereasonnum";
            public const string CAUSEREASON = "causereason";
        }

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        
        private static string _tableName;
        internal static TableDefinition initTableDef()
        {
            // The Property strings must match the backing field names below. Only racausereasonnum
            // is primary, and only it carries a nonzero MaxNumKey.
            ColumnDefinition[] columns = new ColumnDefinition[] {
                new ColumnDefinition("racausereasonnum", DataType.Int) { Property = "_racausereasonnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 585 }, 
                new ColumnDefinition("causereason", DataType.StringFixedLength, 100) { Property = "_causereason", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
            };
            // A single unique index on columns[0], the key column. It depends on the key staying
            // first in the array.
            IndexDefinition[] indices = new IndexDefinition[] {
                new IndexDefinition("racausereason1", new[] {columns[0]}, DbSpace.Dat001) { IsUnique = true }
            };
            return new TableDefinition("racausereason", columns, indices, DbSpace.Dat001, typeof(racausereason), "dranerel");
        }

        #region Table Name

        /// <summary>
        /// The Table this DataObject represents. Use this to avoid string literals.
        /// </summary>
        public static string TableName
        {
            get
            {
                // Cached on first read. It returns the class name, racausereason, which matches
                // the table name literal.
                if (null == _tableName)
                {
                    _tableName = typeof(racausereason).Name;
                }
                return _tableName;
            }
        }

        public override bool UseNonStandardKeyGeneration => false;
        #endregion

        #endregion
        #region constructors
        
        public racausereason() : base() { }

        protected internal override TableDefinition GetTableDefinition() => _tableDef;

        #endregion

        #region members

        /// <summary>
        /// Held as long although the column is declared DataType.Int. It defaults to 0, which
        /// SetMaxnumKey treats as no key assigned.
        /// </summary>
        private long _racausereasonnum;

        public long racausereasonnum
        {
            get { return _racausereasonnum; }
            set { setFieldIfDifferent(ref _racausereasonnum, value, "racausereasonnum"); }
        }

        private string _causereason = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        public string causereason
        {
            get { return _causereason; }
            set { setFieldIfDifferent(ref _causereason, value, "causereason"); }
        }

        #endregion
        #region overrides

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Binds both backing fields by reference, in definition order. The mapper then reads
            // and writes them directly, bypassing the setters.
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _racausereasonnum, Columns.RACAUSEREASONNUM);
                objectMapper.MapColumn(ref _causereason, Columns.CAUSEREASON);
            });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // A nonzero key is kept, so repeated calls do not generate a second key. The new value
            // is assigned through the property setter.
            if (racausereasonnum == 0)
            {
                racausereasonnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RACauseReasonNum);
            }
        }

        #endregion
    }
}
