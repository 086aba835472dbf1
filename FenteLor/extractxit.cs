/*
 * Maps a row of the extractxit table, an itemtypenum paired with an extractnum, onto a DataObject
 * with two long properties. initTableDef builds the schema once into the static _tableDef. The
 * nested Columns class turns that schema into typed column objects, and InitializeColumns gives
 * the base class a delegate that binds each backing field to its column. Setters hand their field
 * by ref, together with the column name, to setFieldIfDifferent. Both columns are marked primary,
 * so the key has two parts.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    public sealed class extractxit : DataObject
    {
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #region Schema

        private long _itemtypenum;
        private long _extractnum;

        public long itemtypenum
        {
            get
            {
                return _itemtypenum;
            }
            set
            {
                // Passing the field by ref lets the base helper write it directly. The name string
                // repeats ColumnNames.ITEMTYPENUM by hand.
                setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum");
            }
        }

        public long extractnum
        {
            get
            {
                return _extractnum;
            }
            set
            {
                setFieldIfDifferent(ref _extractnum, value, "extractnum");
            }
        }

        #endregion

        #region TableName

        private static string _tableName;

        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // Derived from the class name, so renaming the class changes this value but
                    // leaves the literal table name in initTableDef as it is.
                    _tableName = typeof(extractxit).Name;
                }
                return _tableName;
            }
        }

        #endregion

        #region InitializeColumns

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref _extractnum, Columns.EXTRACTNUM);
            });
        }

        #endregion

        #region TableDef

        internal static TableDefinition initTableDef()
        {
            // Both columns are primary; Property carries the backing field's name as text, which a
            // field rename does not update.
            ColumnDefinition[] columns = { 
                new ColumnDefinition("itemtypenum", DataType.Integer)
{ Property="_itemtypenum",
IsPrimary = true,
IsIdentity = false,
MaxNumKey = 0
}
,
                new ColumnDefinition("extractnum", DataType.Integer)
{ Property="_extractnum",
IsPrimary = true,
IsIdentity = false,
MaxNumKey = 0
}};

            // Indexes pick their column by array position: extractxit1 covers itemtypenum and
            // extractxit2 covers extractnum, so reordering the columns array swaps what they
            // cover.
            IndexDefinition[] indexes = {
                new IndexDefinition("extractxit1", new[] { columns[0] }, DbSpace.Data),
				new IndexDefinition("extractxit2", new[] { columns[1] }, DbSpace.Data)
};

            return new TableDefinition("extractxit",
                columns,
                indexes,
                DbSpace.Data,
                typeof(extractxit),
                "dranerel");
        }

        #endregion

        #region SetMaxnumKey

        /// <remarks/>
		/// This method is only used for custom Oracle key generation. Since
        /// key generation for DataObjects is handled internally when
        /// Save() is called, this method need not be called by client code.<seealso cref="DataObject"/>
        public override void SetMaxnumKey(String dataSourceName)
        {
        }

        /// <summary>
        /// This table does not use custom Oracle key generation
        /// </summary>
        /// <returns> false</returns>
        public override Boolean UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        #endregion

        #region Columns Nested Type

        public static class Columns
        {
		    /// <summary>
            /// itemtypenum
            /// </summary>
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ITEMTYPENUM, _tableDef);

            /// <summary>
            /// extractnum
            /// </summary>
            public static readonly IntegerColumn EXTRACTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EXTRACTNUM, _tableDef);
            /// <summary>
            /// All lists the columns in definition order. Each column appears in six places (field,
            /// property, map call, definition, Columns and ColumnNames), matched only by name and
            /// order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ITEMTYPENUM, EXTRACTNUM });
        }

        #endregion

        #region ColumnNames Nested Type

        public static class ColumnNames
        {
		    public const string ITEMTYPENUM = "itemtypenum";
			public const string EXTRACTNUM = "extractnum";
        }

        #endregion


    }

}
