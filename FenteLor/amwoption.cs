/*
 * Maps one row of the amwoption table, eleven 64-bit integer columns, onto a
 * Meldanix.Data.DataObject. initTableDef builds a single static TableDefinition, and both
 * GetTableDefinition and the nested Columns class hand out that one shared instance. Each public
 * property returns its private field and sends writes, together with the column name, to the base
 * class helper setFieldIfDifferent. InitializeColumns registers a map action that binds each field
 * by reference to its column. No column is marked primary, so SetMaxnumKey does nothing and the
 * definition declares no indexes. Adding a column means editing the field, both column classes,
 * the property, the map action and the definition list together.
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
    /// The amwoption Table.
    /// </summary>
    [Serializable]
    public sealed class amwoption : Meldanix.Data.DataObject
    {
        #region PrivateMembers

        /// <summary>
        /// The type initializer builds this once, when amwoption is first used. Columns below reads
        /// this field, and that read runs amwoption's static initialization first, so the
        /// definition already exists when the column objects are created.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Cache for TableName. It stays null until the getter first runs and is never reset
        /// afterwards.
        /// </summary>
        private static string _tableName;
        /// <summary>
        /// Every column's backing field starts at 0 until a mapped row or a setter replaces it.
        /// InitializeColumns binds these private fields, not the properties, and the Property
        /// entries in initTableDef name them as strings.
        /// </summary>
        private long _doclinkflags = 0L;
        private long _searchflags = 0L;
        private long _legislativeflags = 0L;
        private long _resultflags = 0L;
        private long _viewmeetingflags = 0L;
        private long _searchlimit = 0L;
        private long _itemsperpage = 0L;
        private long _searchbefore = 0L;
        private long _searchafter = 0L;
        private long _searchtype = 0L;
        private long _flags = 0L;


        #endregion


        #region TableDefinition

        /// <summary>
        /// Gets the table definition.
        /// </summary>
        /// <returns>A <see cref="Meldanix.Data.TableDefinition"/>.</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            // Returns the shared static definition instead of building a new one, so every
            // instance reports the same object.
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
            /// Each column object is created against the shared _tableDef from a name string. That
            /// string must exactly match a ColumnDefinition name in initTableDef, and the same
            /// literal appears again in ColumnNames and in the property setter.
            /// </summary>
            public static readonly IntegerColumn DOCLINKFLAGS = DatabaseColumn.Create<IntegerColumn>("doclinkflags", amwoption._tableDef);
            public static readonly IntegerColumn SEARCHFLAGS = DatabaseColumn.Create<IntegerColumn>("searchflags", amwoption._tableDef);
            public static readonly IntegerColumn LEGISLATIVEFLAGS = DatabaseColumn.Create<IntegerColumn>("legislativeflags", amwoption._tableDef);
            public static readonly IntegerColumn RESULTFLAGS = DatabaseColumn.Create<IntegerColumn>("resultflags", amwoption._tableDef);
            public static readonly IntegerColumn VIEWMEETINGFLAGS = DatabaseColumn.Create<IntegerColumn>("viewmeetingflags", amwoption._tableDef);
            public static readonly IntegerColumn SEARCHLIMIT = DatabaseColumn.Create<IntegerColumn>("searchlimit", amwoption._tableDef);
            public static readonly IntegerColumn ITEMSPERPAGE = DatabaseColumn.Create<IntegerColumn>("itemsperpage", amwoption._tableDef);
            public static readonly IntegerColumn SEARCHBEFORE = DatabaseColumn.Create<IntegerColumn>("searchbefore", amwoption._tableDef);
            public static readonly IntegerColumn SEARCHAFTER = DatabaseColumn.Create<IntegerColumn>("searchafter", amwoption._tableDef);
            public static readonly IntegerColumn SEARCHTYPE = DatabaseColumn.Create<IntegerColumn>("searchtype", amwoption._tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", amwoption._tableDef);
            /// <summary>
            /// All bundles the eleven columns in declaration order. A column added above is missing
            /// from All unless it is appended here as well.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(DOCLINKFLAGS, SEARCHFLAGS, LEGISLATIVEFLAGS, RESULTFLAGS, VIEWMEETINGFLAGS, SEARCHLIMIT, ITEMSPERPAGE, SEARCHBEFORE, SEARCHAFTER, SEARCHTYPE, FLAGS);
        }

        /// <summary>
        /// The ColumnNames class holds the column names as strings.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// These are plain string constants for code that needs a name rather than a column
            /// object. They repeat the literals used in Columns and initTableDef instead of
            /// deriving from them, so a rename has to be made in every place.
            /// </summary>
            public const string DOCLINKFLAGS = "doclinkflags";
            public const string SEARCHFLAGS = "searchflags";
            public const string LEGISLATIVEFLAGS = "legislativeflags";
            public const string RESULTFLAGS = "resultflags";
            public const string VIEWMEETINGFLAGS = "viewmeetingflags";
            public const string SEARCHLIMIT = "searchlimit";
            public const string ITEMSPERPAGE = "itemsperpage";
            public const string SEARCHBEFORE = "searchbefore";
            public const string SEARCHAFTER = "searchafter";
            public const string SEARCHTYPE = "searchtype";
            public const string FLAGS = "flags";
        }

        #endregion

	    /// <summary>
	    /// The getter returns the field directly. The setter hands the field by reference, the new
	    /// value and a literal column name to setFieldIfDifferent, and that literal has to stay
	    /// equal to the column name.
	    /// </summary>
	    public long doclinkflags
	    {
		    get { return _doclinkflags; }
		    set { this.setFieldIfDifferent(ref _doclinkflags, value, "doclinkflags"); }
	    }

	    public long searchflags
	    {
		    get { return _searchflags; }
		    set { this.setFieldIfDifferent(ref _searchflags, value, "searchflags"); }
	    }

	    public long legislativeflags
	    {
		    get { return _legislativeflags; }
		    set { this.setFieldIfDifferent(ref _legislativeflags, value, "legislativeflags"); }
	    }

	    public long resultflags
	    {
		    get { return _resultflags; }
		    set { this.setFieldIfDifferent(ref _resultflags, value, "resultflags"); }
	    }

	    public long viewmeetingflags
	    {
		    get { return _viewmeetingflags; }
		    set { this.setFieldIfDifferent(ref _viewmeetingflags, value, "viewmeetingflags"); }
	    }

	    public long searchlimit
	    {
		    get { return _searchlimit; }
		    set { this.setFieldIfDifferent(ref _searchlimit, value, "searchlimit"); }
	    }

	    public long itemsperpage
	    {
		    get { return _itemsperpage; }
		    set { this.setFieldIfDifferent(ref _itemsperpage, value, "itemsperpage"); }
	    }

	    public long searchbefore
	    {
		    get { return _searchbefore; }
		    set { this.setFieldIfDifferent(ref _searchbefore, value, "searchbefore"); }
	    }

	    public long searchafter
	    {
		    get { return _searchafter; }
		    set { this.setFieldIfDifferent(ref _searchafter, value, "searchafter"); }
	    }

	    public long searchtype
	    {
		    get { return _searchtype; }
		    set { this.setFieldIfDifferent(ref _searchtype, value, "searchtype"); }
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
            // Computes the name lazily from the CLR type name on the first read, then returns the
            // cached string. It yields "amwoption", which agrees with the name given to
            // TableDefinition only while the class and the table keep the same name.
            get
            {
                if ((_tableName == null))
                {
                    _tableName = typeof(amwoption).Name;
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
            // The lambda captures this, so the registered action works on the fields of the
            // instance that called InitializeColumns. Each MapColumn call pairs one field
            // reference with its column object from Columns.
            builder.SetMapAction(objectMapper =>
                                 {
                                     objectMapper.MapColumn(ref this._doclinkflags, amwoption.Columns.DOCLINKFLAGS);
                                     objectMapper.MapColumn(ref this._searchflags, amwoption.Columns.SEARCHFLAGS);
                                     objectMapper.MapColumn(ref this._legislativeflags, amwoption.Columns.LEGISLATIVEFLAGS);
                                     objectMapper.MapColumn(ref this._resultflags, amwoption.Columns.RESULTFLAGS);
                                     objectMapper.MapColumn(ref this._viewmeetingflags, amwoption.Columns.VIEWMEETINGFLAGS);
                                     objectMapper.MapColumn(ref this._searchlimit, amwoption.Columns.SEARCHLIMIT);
                                     objectMapper.MapColumn(ref this._itemsperpage, amwoption.Columns.ITEMSPERPAGE);
                                     objectMapper.MapColumn(ref this._searchbefore, amwoption.Columns.SEARCHBEFORE);
                                     objectMapper.MapColumn(ref this._searchafter, amwoption.Columns.SEARCHAFTER);
                                     objectMapper.MapColumn(ref this._searchtype, amwoption.Columns.SEARCHTYPE);
                                     objectMapper.MapColumn(ref this._flags, amwoption.Columns.FLAGS);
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
        /// Returns a constant false for every instance. Together with the empty SetMaxnumKey above,
        /// this means nothing here assigns a key value.
        /// </summary>
        public override bool UseNonStandardKeyGeneration { get { return false; } }

        /// <summary>
        /// Builds the column list that becomes the shared definition. Every entry pairs a database
        /// column name with the private field name in Property, and every entry is typed Integer,
        /// is neither primary nor identity, and has MaxNumKey 0.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            List<ColumnDefinition>
                columnList =
                    new List<ColumnDefinition>
                    {
                        new ColumnDefinition("doclinkflags", Meldanix.Data.DataType.Integer)
                        {
                            // Property holds the backing field's name as a plain string, not a
                            // compiler-checked reference. Renaming the field without editing this
                            // string breaks the link between column and field.
                            Property = "_doclinkflags",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0
                        }
                        ,
                        new ColumnDefinition("searchflags", Meldanix.Data.DataType.Integer)
                        {
                            Property = "_searchflags",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0
                        }
                        ,
                        new ColumnDefinition("legislativeflags", Meldanix.Data.DataType.Integer)
                        {
                            Property = "_legislativeflags",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0
                        }
                        ,
                        new ColumnDefinition("resultflags", Meldanix.Data.DataType.Integer)
                        {
                            Property = "_resultflags",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0
                        }
                        ,
                        new ColumnDefinition("viewmeetingflags", Meldanix.Data.DataType.Integer)
                        {
                            Property = "_viewmeetingflags",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0
                        }
                        ,
                        new ColumnDefinition("searchlimit", Meldanix.Data.DataType.Integer)
                        {
                            Property = "_searchlimit",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0
                        }
                        ,
                        new ColumnDefinition("itemsperpage", Meldanix.Data.DataType.Integer)
                        {
                            Property = "_itemsperpage",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0
                        }
                        ,
                        new ColumnDefinition("searchbefore", Meldanix.Data.DataType.Integer)
                        {
                            Property = "_searchbefore",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0
                        }
                        ,
                        new ColumnDefinition("searchafter", Meldanix.Data.DataType.Integer)
                        {
                            Property = "_searchafter",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0
                        }
                        ,
                        new ColumnDefinition("searchtype", Meldanix.Data.DataType.Integer)
                        {
                            Property = "_searchtype",
                            IsPrimary = false,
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
            // Passes an empty IndexDefinition array, so this table declares no index, and places
            // the table in DbSpace.Data. typeof(amwoption) ties the definition back to this class.
            return new TableDefinition("amwoption", columnList.ToArray(), new Meldanix.Data.IndexDefinition[0],
                                    Meldanix.Data.DbSpace.Data, typeof(amwoption), "dranerel");
        }
        #endregion

    }
}
