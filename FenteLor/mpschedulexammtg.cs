/*
 * Maps rows of the mpschedulexammtg table, two integer columns ammeetingnum and mpschedulenum.
 * initTableDef builds one static TableDefinition that GetTableDefinition and the Columns helpers
 * share. Properties send writes to the base class setFieldIfDifferent, and InitializeColumns binds
 * both fields to their columns. Neither column is primary and SetMaxnumKey is empty, so callers
 * supply both values. One index spans both columns.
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
    /// The mpschedulexammtg Table.
    /// </summary>
    [Serializable]
    public sealed class mpschedulexammtg : Meldanix.Data.DataObject
    {
        #region PrivateMembers

        /// <summary>
        /// The type initializer builds this once, and the static fields of Columns read it.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName;
        /// <summary>
        /// Both fields start at 0L and are only changed by a mapped row or a setter.
        /// </summary>
        private long _ammeetingnum = 0L;
        private long _mpschedulenum = 0L;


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
            /// Each column object is looked up by name, so the string must match its
            /// ColumnDefinition.
            /// </summary>
            public static readonly IntegerColumn AMMEETINGNUM = DatabaseColumn.Create<IntegerColumn>("ammeetingnum", mpschedulexammtg._tableDef);
            public static readonly IntegerColumn MPSCHEDULENUM = DatabaseColumn.Create<IntegerColumn>("mpschedulenum", mpschedulexammtg._tableDef);
            /// <summary>
            /// All holds both columns in definition order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(AMMEETINGNUM, MPSCHEDULENUM);
        }

        /// <summary>
        /// The ColumnNames class holds the column names as strings.
        /// </summary>
        public static class ColumnNames
        {
            public const string AMMEETINGNUM = "ammeetingnum";
            public const string MPSCHEDULENUM = "mpschedulenum";
        }

        #endregion

	    /// <summary>
	    /// The setter's name literal must match the column name in Columns and initTableDef.
	    /// </summary>
	    public long ammeetingnum
	    {
		    get { return _ammeetingnum; }
		    set { this.setFieldIfDifferent(ref _ammeetingnum, value, "ammeetingnum"); }
	    }

	    public long mpschedulenum
	    {
		    get { return _mpschedulenum; }
		    set { this.setFieldIfDifferent(ref _mpschedulenum, value, "mpschedulenum"); }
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
                    // Caches the type name, "mpschedulexammtg", on the first read.
                    _tableName = typeof(mpschedulexammtg).Name;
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
            // Binds both fields of the captured instance to their columns.
            builder.SetMapAction(objectMapper =>
                                 {
                                     objectMapper.MapColumn(ref this._ammeetingnum, mpschedulexammtg.Columns.AMMEETINGNUM);
                                     objectMapper.MapColumn(ref this._mpschedulenum, mpschedulexammtg.Columns.MPSCHEDULENUM);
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
        /// Returns a constant false for every instance, and no code here assigns either value.
        /// </summary>
        public override bool UseNonStandardKeyGeneration { get { return false; } }

        /// <summary>
        /// Builds the column list, where both columns are Integer, non-primary, non-identity and
        /// have MaxNumKey 0.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            List<ColumnDefinition>
                columnList =
                    new List<ColumnDefinition>
                    {
                        new ColumnDefinition("ammeetingnum", Meldanix.Data.DataType.Integer)
                        {
                            Property = "_ammeetingnum",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0
                        }
                        ,
                        new ColumnDefinition("mpschedulenum", Meldanix.Data.DataType.Integer)
                        {
                            Property = "_mpschedulenum",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0
                        }
                    };
            // mpschedulexammtg1 is one index over columnList[0] then columnList[1], so the column
            // order inside it follows the list. IsUnique is not set here, unlike the indexes in
            // amwpagemap and amwstyle. The table and index go to DbSpace.Index.
            return new TableDefinition("mpschedulexammtg", columnList.ToArray(),
                                    new Meldanix.Data.IndexDefinition[]
                                    {new Meldanix.Data.IndexDefinition("mpschedulexammtg1", new ColumnDefinition[] {columnList[0], columnList[1]}, Meldanix.Data.DbSpace.Index)
                                    },
                                    Meldanix.Data.DbSpace.Index, typeof(mpschedulexammtg), "dranerel");
        }
        #endregion

    }
}
