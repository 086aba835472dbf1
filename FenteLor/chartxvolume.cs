/*
 * Maps rows of the chartxvolume table: the integers chtnum and itemnum, plus a flags integer.
 * initTableDef builds one static TableDefinition that GetTableDefinition and the Columns helpers
 * share. Properties pass writes to the base class setFieldIfDifferent, and InitializeColumns binds
 * each field to its column. Both chtnum and itemnum are marked primary with MaxNumKey 0, and
 * SetMaxnumKey is empty, so the caller must set both values. The table and its two single-column
 * indexes are placed in DbSpace.Index.
 */
namespace FenteLor
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Meldanix.Data;

    #endregion

    /// <summary>
    /// The chartxvolume Table.
    /// </summary>
    [Serializable]
    public sealed class chartxvolume : Meldanix.Data.DataObject
    {
        #region PrivateMembers

        /// <summary>
        /// The type initializer builds this once, and Columns reads it to create its column
        /// objects.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName;
        /// <summary>
        /// All three fields start at 0L. No code in this class generates a value, so chtnum and
        /// itemnum stay 0 unless they are set.
        /// </summary>
        private long _chtnum = 0L;
        private long _itemnum = 0L;
        private long _flags = 0L;


        #endregion


        #region TableDefinition

        /// <summary>
        /// Gets the table definition.
        /// </summary>
        /// <returns>A <see cref="Meldanix.Data.TableDefinition"/>.</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #endregion


        #region Column Names

        /// <summary>
        /// The Columns class holds the column names as DatabaseColumn objects.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Each column object is looked up by a name string that must match its
            /// ColumnDefinition name exactly.
            /// </summary>
            public static readonly IntegerColumn CHTNUM = DatabaseColumn.Create<IntegerColumn>("chtnum", chartxvolume._tableDef);
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", chartxvolume._tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", chartxvolume._tableDef);
            /// <summary>
            /// All holds the three columns in definition order and has to be extended alongside any
            /// new column.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(CHTNUM, ITEMNUM, FLAGS);
        }

        /// <summary>
        /// The ColumnNames class holds the column names as strings.
        /// </summary>
        public static class ColumnNames
        {
            public const string CHTNUM = "chtnum";
            public const string ITEMNUM = "itemnum";
            public const string FLAGS = "flags";
        }

        #endregion

	    /// <summary>
	    /// Each setter passes a column name literal to setFieldIfDifferent, and that literal must
	    /// match Columns and initTableDef.
	    /// </summary>
	    public long chtnum
	    {
		    get { return _chtnum; }
		    set { this.setFieldIfDifferent(ref _chtnum, value, "chtnum"); }
	    }

	    public long itemnum
	    {
		    get { return _itemnum; }
		    set { this.setFieldIfDifferent(ref _itemnum, value, "itemnum"); }
	    }

	    public long flags
	    {
		    get { return _flags; }
		    set { this.setFieldIfDifferent(ref _flags, value, "flags"); }
	    }

        #region Table Class Methods

        /// <summary>
        /// Gets the table name.
        /// </summary>
        /// <returns>The tablename as a <see cref="System.String"/>.</returns>
        public static string TableName
        {
            get
            {
                if ((_tableName == null))
                {
                    // Caches the type name, "chartxvolume", on the first read.
                    _tableName = typeof(chartxvolume).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Initialize this table's columns.
        /// </summary>
        /// <param name="builder">The columns collection of this table object to build.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Binds each field by reference for the captured instance, with one MapColumn call per
            // column.
            builder.SetMapAction(objectMapper =>
                                 {
                                     objectMapper.MapColumn(ref this._chtnum, chartxvolume.Columns.CHTNUM);
                                     objectMapper.MapColumn(ref this._itemnum, chartxvolume.Columns.ITEMNUM);
                                     objectMapper.MapColumn(ref this._flags, chartxvolume.Columns.FLAGS);
                                 });
        }


        /// <summary>
        /// Sets the generated key value; this table has none.
        /// </summary>
        /// <param name="dataSourceName">The DataSourceName to query when setting the key.</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Returns a constant false for every instance, and the empty SetMaxnumKey above it assigns
        /// nothing.
        /// </summary>
        public override bool UseNonStandardKeyGeneration { get { return false; } }

        /// <summary>
        /// Builds the column list, where the first two entries are both primary, so the primary
        /// flag spans two columns.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            List<ColumnDefinition>
                columnList =
                    new List<ColumnDefinition>
                    {
                        new ColumnDefinition("chtnum", Meldanix.Data.DataType.Integer)
                        {
                            // MaxNumKey is 0 on both primary columns, unlike the generated keys in
                            // amwpagemap and amwstyle.
                            Property = "_chtnum",
                            IsPrimary = true,
                            IsIdentity = false,
                            MaxNumKey = 0
                        }
                        ,
                        new ColumnDefinition("itemnum", Meldanix.Data.DataType.Integer)
                        {
                            Property = "_itemnum",
                            IsPrimary = true,
                            IsIdentity = false,
                            MaxNumKey = 0
                        }
                        ,
                        new ColumnDefinition("flags", Meldanix.Data.DataType.Integer)
                        {
                            Property = "_flags",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0
                        }
                    };
            // Declares chartxvolume1 on columnList[0] and chartxvolume2 on columnList[1] as
            // separate indexes without setting IsUnique. Both depend on the list order, so
            // reordering the entries would swap the indexed columns.
            return new TableDefinition("chartxvolume", columnList.ToArray(),
                                    new Meldanix.Data.IndexDefinition[]
                                    {new Meldanix.Data.IndexDefinition("chartxvolume1", new ColumnDefinition[] {columnList[0]}, Meldanix.Data.DbSpace.Index),
new Meldanix.Data.IndexDefinition("chartxvolume2", new ColumnDefinition[] {columnList[1]}, Meldanix.Data.DbSpace.Index)
                                    },
                                    Meldanix.Data.DbSpace.Index, typeof(chartxvolume), "dranerel");
        }
        #endregion

    }
}
