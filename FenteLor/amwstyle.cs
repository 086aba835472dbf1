/*
 * Maps rows of the amwstyle table: an integer key amstylenum, a name, an integer type and a
 * content string. initTableDef builds one static TableDefinition that both GetTableDefinition and
 * the Columns helpers share. Properties send writes, with the column name, to the base class
 * setFieldIfDifferent, and InitializeColumns binds each private field by reference to its column.
 * amstylenum is the only primary column and has a unique index. While amstylenum is 0,
 * SetMaxnumKey fills it from KeyGenerator.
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
    /// The amwstyle Table.
    /// </summary>
    [Serializable]
    public sealed class amwstyle : Meldanix.Data.DataObject
    {
        #region PrivateMembers

        /// <summary>
        /// The type initializer builds this once. The static fields of Columns read it when they
        /// are created.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName;
        private long _amstylenum = 0L;
        /// <summary>
        /// Both text fields start from ONBASE_DEFAULT_STRING rather than null. The two integer
        /// fields start at 0L, which for amstylenum means a key has not been assigned yet.
        /// </summary>
        private string _amstylename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _amstyletype = 0L;
        private string _amstylecontent = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;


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
            public static readonly IntegerColumn AMSTYLENUM = DatabaseColumn.Create<IntegerColumn>("amstylenum", amwstyle._tableDef);
            /// <summary>
            /// The two text columns are CharColumn and the two numeric ones are IntegerColumn,
            /// matching the DataType given to each in initTableDef.
            /// </summary>
            public static readonly CharColumn AMSTYLENAME = DatabaseColumn.Create<CharColumn>("amstylename", amwstyle._tableDef);
            public static readonly IntegerColumn AMSTYLETYPE = DatabaseColumn.Create<IntegerColumn>("amstyletype", amwstyle._tableDef);
            public static readonly CharColumn AMSTYLECONTENT = DatabaseColumn.Create<CharColumn>("amstylecontent", amwstyle._tableDef);
            /// <summary>
            /// All lists the four columns in the definition's order. Any new column must also be
            /// appended here.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(AMSTYLENUM, AMSTYLENAME, AMSTYLETYPE, AMSTYLECONTENT);
        }

        /// <summary>
        /// The ColumnNames class holds the column names as strings.
        /// </summary>
        public static class ColumnNames
        {
            public const string AMSTYLENUM = "amstylenum";
            public const string AMSTYLENAME = "amstylename";
            public const string AMSTYLETYPE = "amstyletype";
            public const string AMSTYLECONTENT = "amstylecontent";
        }

        #endregion

	    /// <summary>
	    /// The literal passed to setFieldIfDifferent must match the column name used in Columns and
	    /// initTableDef, and the same holds for every property below.
	    /// </summary>
	    public long amstylenum
	    {
		    get { return _amstylenum; }
		    set { this.setFieldIfDifferent(ref _amstylenum, value, "amstylenum"); }
	    }

	    public String amstylename
	    {
		    get { return _amstylename; }
		    set { this.setFieldIfDifferent(ref _amstylename, value, "amstylename"); }
	    }

	    public long amstyletype
	    {
		    get { return _amstyletype; }
		    set { this.setFieldIfDifferent(ref _amstyletype, value, "amstyletype"); }
	    }

	    public String amstylecontent
	    {
		    get { return _amstylecontent; }
		    set { this.setFieldIfDifferent(ref _amstylecontent, value, "amstylecontent"); }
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
                    // Caches the type name, "amwstyle", on the first read and returns the cached
                    // copy after that.
                    _tableName = typeof(amwstyle).Name;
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
            // The action captures this, so it maps the fields of the instance that registered it.
            builder.SetMapAction(objectMapper =>
                                 {
                                     objectMapper.MapColumn(ref this._amstylenum, amwstyle.Columns.AMSTYLENUM);
                                     objectMapper.MapColumn(ref this._amstylename, amwstyle.Columns.AMSTYLENAME);
                                     objectMapper.MapColumn(ref this._amstyletype, amwstyle.Columns.AMSTYLETYPE);
                                     objectMapper.MapColumn(ref this._amstylecontent, amwstyle.Columns.AMSTYLECONTENT);
                                 });
        }


        /// <summary>
        /// Sets the generated key value if it has not been set yet.
        /// </summary>
        /// <param name="dataSourceName">The DataSourceName to query when setting the key.</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only an unset key, 0, triggers generation. An object that already has, say,
            // amstylenum 12 keeps that value and the generator is not called.
            if ((this.amstylenum == 0))
            {
                // Writes through the property, so the generated key goes through
                // setFieldIfDifferent like any other assignment.
                amstylenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AMStyleNum);
            }
        }

        public override bool UseNonStandardKeyGeneration { get { return false; } }

        /// <summary>
        /// Builds the column list, where amstylename is declared as Character with width 50 and
        /// amstylecontent as Character with width 100.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            List<ColumnDefinition>
                columnList =
                    new List<ColumnDefinition>
                    {
                        new ColumnDefinition("amstylenum", Meldanix.Data.DataType.Integer)
                        {
                            // The key column is the only primary entry and the only one with a
                            // nonzero MaxNumKey.
                            Property = "_amstylenum",
                            IsPrimary = true,
                            IsIdentity = false,
                            MaxNumKey = 933
                        }
                        ,
                        new ColumnDefinition("amstylename", Meldanix.Data.DataType.Character, 50)
                        {
                            Property = "_amstylename",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0
                        }
                        ,
                        new ColumnDefinition("amstyletype", Meldanix.Data.DataType.Integer)
                        {
                            Property = "_amstyletype",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0
                        }
                        ,
                        new ColumnDefinition("amstylecontent", Meldanix.Data.DataType.Character, 100)
                        {
                            Property = "_amstylecontent",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0
                        }
                    };
            // The unique index amwstyle1 takes columnList[0], so its column depends on list order.
            // Moving another definition to the front would re-target the index.
            return new TableDefinition("amwstyle", columnList.ToArray(),
                                    new Meldanix.Data.IndexDefinition[]
                                    {new Meldanix.Data.IndexDefinition("amwstyle1", new ColumnDefinition[] {columnList[0]}, Meldanix.Data.DbSpace.Data)
                                    {IsUnique = true}},
                                    Meldanix.Data.DbSpace.Data, typeof(amwstyle), "dranerel");
        }
        #endregion

    }
}
