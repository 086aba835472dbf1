/*
 * Maps one row of the doctyperedaction table, three integer values, onto a serializable
 * DataObject. itemtypenum is both the only primary-key column and the only column of a unique
 * index. The static initializer builds the table definition once, and GetTableDefinition shares
 * it. The nested Columns class wraps the same definition as typed columns, and InitializeColumns
 * binds each backing field to its column by reference, following the same layout as
 * doctypeoverlay.
 */
using System;
using Meldanix.Data;

// ReSharper disable CheckNamespace
namespace FenteLor
// ReSharper restore CheckNamespace
{
    [Serializable]
    public sealed class doctyperedaction : DataObject
    {
        #region Metadata
        /// <summary>
        /// Set by the static initializer. initTableDef uses only const names and nameof, so reading
        /// this from Columns causes no circular static initialization.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #endregion Metadata
        
        #region Field Properties
        private long _itemtypenum;
        private long _reditemtypenum;
        private long _flags;

        /// <summary>
        /// Setters pass the property name to setFieldIfDifferent. The three values are plain longs
        /// with no range check in this class.
        /// </summary>
        public long itemtypenum
        {
            get => _itemtypenum;
            set => setFieldIfDifferent(ref _itemtypenum, value, nameof(itemtypenum));
        }
        
        public long reditemtypenum
        {
            get => _reditemtypenum;
            set => setFieldIfDifferent(ref _reditemtypenum, value, nameof(reditemtypenum));
        }
        
        public long flags
        {
            get => _flags;
            set => setFieldIfDifferent(ref _flags, value, nameof(flags));
        }
        #endregion Field Properties
        
        #region DataObject Overrides

        private static string _tableName;
        
        /// <summary>
        /// Caches "doctyperedaction", the same string as the literal table name in initTableDef.
        /// </summary>
        public static string TableName => _tableName ?? (_tableName = typeof(doctyperedaction).Name);

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The captured delegate hands the mapper refs to this instance's fields, so mapped
            // values go straight into the fields, bypassing the property setters.
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref _reditemtypenum, Columns.REDITEMTYPENUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }
        
        /// <summary>
        /// The body is empty, so calling it has no effect for this type. Its columns all have
        /// IsIdentity false and MaxNumKey 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            
        }
        
        public override bool UseNonStandardKeyGeneration => false;
        #endregion DataObject Overrides
        
        #region Columns
        public static class Columns
        {
                        public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ITEMTYPENUM, _tableDef);
                        public static readonly IntegerColumn REDITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.REDITEMTYPENUM, _tableDef);
                        public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
                                    /// <summary>
                                    /// Same order as the columns array in initTableDef.
                                    /// </summary>
                                    public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ITEMTYPENUM,REDITEMTYPENUM,FLAGS });

        }
        #endregion Columns
        
        #region ColumnNames
        public static class ColumnNames
        {
                          public const string ITEMTYPENUM = "itemtypenum";
                          public const string REDITEMTYPENUM = "reditemtypenum";
                          public const string FLAGS = "flags";
        }
        #endregion ColumnNames
        
        #region Metadata
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition column(string name, string property, bool isPrimary)
            {
                return new ColumnDefinition(name, DataType.Integer)
                {
                    Property = property,
                    IsPrimary = isPrimary,
                    IsIdentity = false,
                    MaxNumKey = 0
                };
            }

        	// Only the first entry, itemtypenum, is primary, and the index below selects it by
        	// position 0.
        	ColumnDefinition[] columns = new ColumnDefinition[]
        	{
        		column(ColumnNames.ITEMTYPENUM, nameof(_itemtypenum), true)
        		,column(ColumnNames.REDITEMTYPENUM, nameof(_reditemtypenum), false)
        		,column(ColumnNames.FLAGS, nameof(_flags), false)
        	};
        	// Unique on columns[0] alone, so each itemtypenum value can appear in at most one row
        	// of this table.
        	IndexDefinition[] indexes = new IndexDefinition[]
        	{
        	   new IndexDefinition("doctyperedaction1", new ColumnDefinition[]{columns[0]}, DbSpace.Config) { IsUnique = true }
        	};
            string dataObjectSchemaName = "dranerel";
            return new TableDefinition("doctyperedaction", columns, indexes, DbSpace.Config, typeof(doctyperedaction), dataObjectSchemaName);
        }
        #endregion Metadata
    }
}
