/*
 * Maps rows of the amwpagemap table, which has a 64-bit integer key ampagemapnum and three
 * character columns for a description, a source and a destination. initTableDef builds one static
 * TableDefinition that GetTableDefinition and the Columns helpers share. Properties route writes
 * through the base class setFieldIfDifferent, and InitializeColumns binds each private field to
 * its column. ampagemapnum is the only primary column and also carries a unique index. When its
 * value is still 0, SetMaxnumKey obtains a number from KeyGenerator.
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
    /// The amwpagemap Table.
    /// </summary>
    [Serializable]
    public sealed class amwpagemap : Meldanix.Data.DataObject
    {
        #region PrivateMembers

        /// <summary>
        /// The type initializer builds this once. The Columns class reads it, so the definition
        /// exists before any column object is created.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName;
        private long _ampagemapnum = 0L;
        /// <summary>
        /// The string columns start from the shared ONBASE_DEFAULT_STRING rather than null, so a
        /// new object carries that value in each text field until one is assigned.
        /// </summary>
        private string _pagemapdesc = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _pagemapsrc = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _pagemapdest = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;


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
            public static readonly IntegerColumn AMPAGEMAPNUM = DatabaseColumn.Create<IntegerColumn>("ampagemapnum", amwpagemap._tableDef);
            /// <summary>
            /// The text columns use CharColumn, matching the Character type given in initTableDef,
            /// while the key column stays IntegerColumn.
            /// </summary>
            public static readonly CharColumn PAGEMAPDESC = DatabaseColumn.Create<CharColumn>("pagemapdesc", amwpagemap._tableDef);
            public static readonly CharColumn PAGEMAPSRC = DatabaseColumn.Create<CharColumn>("pagemapsrc", amwpagemap._tableDef);
            public static readonly CharColumn PAGEMAPDEST = DatabaseColumn.Create<CharColumn>("pagemapdest", amwpagemap._tableDef);
            /// <summary>
            /// All lists the four columns in the same order as the definition. A new column has to
            /// be appended here too.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(AMPAGEMAPNUM, PAGEMAPDESC, PAGEMAPSRC, PAGEMAPDEST);
        }

        /// <summary>
        /// The ColumnNames class holds the column names as strings.
        /// </summary>
        public static class ColumnNames
        {
            public const string AMPAGEMAPNUM = "ampagemapnum";
            public const string PAGEMAPDESC = "pagemapdesc";
            public const string PAGEMAPSRC = "pagemapsrc";
            public const string PAGEMAPDEST = "pagemapdest";
        }

        #endregion

	    /// <summary>
	    /// The setter passes the literal column name to setFieldIfDifferent, so that literal must
	    /// stay equal to the name used in Columns and initTableDef.
	    /// </summary>
	    public long ampagemapnum
	    {
		    get { return _ampagemapnum; }
		    set { this.setFieldIfDifferent(ref _ampagemapnum, value, "ampagemapnum"); }
	    }

	    public String pagemapdesc
	    {
		    get { return _pagemapdesc; }
		    set { this.setFieldIfDifferent(ref _pagemapdesc, value, "pagemapdesc"); }
	    }

	    public String pagemapsrc
	    {
		    get { return _pagemapsrc; }
		    set { this.setFieldIfDifferent(ref _pagemapsrc, value, "pagemapsrc"); }
	    }

	    public String pagemapdest
	    {
		    get { return _pagemapdest; }
		    set { this.setFieldIfDifferent(ref _pagemapdest, value, "pagemapdest"); }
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
                    // Caches the CLR type name, "amwpagemap", on the first read.
                    _tableName = typeof(amwpagemap).Name;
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
            // The captured this makes the registered action bind the fields of this particular
            // instance, with one MapColumn call per column.
            builder.SetMapAction(objectMapper =>
                                 {
                                     objectMapper.MapColumn(ref this._ampagemapnum, amwpagemap.Columns.AMPAGEMAPNUM);
                                     objectMapper.MapColumn(ref this._pagemapdesc, amwpagemap.Columns.PAGEMAPDESC);
                                     objectMapper.MapColumn(ref this._pagemapsrc, amwpagemap.Columns.PAGEMAPSRC);
                                     objectMapper.MapColumn(ref this._pagemapdest, amwpagemap.Columns.PAGEMAPDEST);
                                 });
        }


        /// <summary>
        /// Sets the generated key value if it has not been set yet.
        /// </summary>
        /// <param name="dataSourceName">The DataSourceName to query when setting the key.</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero stands for "no key yet" because the field starts at 0L. A new object holding 0
            // gets a generated number, while an object already holding, say, 57 keeps it and the
            // generator is not called.
            if ((this.ampagemapnum == 0))
            {
                // Assigns through the property rather than the field, so the generated key passes
                // through setFieldIfDifferent like any other write.
                ampagemapnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AMPageMapNum);
            }
        }

        public override bool UseNonStandardKeyGeneration { get { return false; } }

        /// <summary>
        /// Builds the column list, where the Character columns are declared with widths 50, 250 and
        /// 250 for the description, source and destination.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            List<ColumnDefinition>
                columnList =
                    new List<ColumnDefinition>
                    {
                        new ColumnDefinition("ampagemapnum", Meldanix.Data.DataType.Integer)
                        {
                            // The key column is the only primary column and the only one with a
                            // nonzero MaxNumKey.
                            Property = "_ampagemapnum",
                            IsPrimary = true,
                            IsIdentity = false,
                            MaxNumKey = 932
                        }
                        ,
                        new ColumnDefinition("pagemapdesc", Meldanix.Data.DataType.Character, 50)
                        {
                            Property = "_pagemapdesc",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0
                        }
                        ,
                        new ColumnDefinition("pagemapsrc", Meldanix.Data.DataType.Character, 250)
                        {
                            Property = "_pagemapsrc",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0
                        }
                        ,
                        new ColumnDefinition("pagemapdest", Meldanix.Data.DataType.Character, 250)
                        {
                            Property = "_pagemapdest",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0
                        }
                    };
            // The single unique index amwpagemap1 is built from columnList[0], so it follows
            // whatever entry sits first in the list. Reordering the definitions would move the
            // index off ampagemapnum.
            return new TableDefinition("amwpagemap", columnList.ToArray(),
                                    new Meldanix.Data.IndexDefinition[]
                                    {new Meldanix.Data.IndexDefinition("amwpagemap1", new ColumnDefinition[] {columnList[0]}, Meldanix.Data.DbSpace.Data)
                                    {IsUnique = true}},
                                    Meldanix.Data.DbSpace.Data, typeof(amwpagemap), "dranerel");
        }
        #endregion

    }
}
