/*
 * Maps one row of the delinquencyaging table onto a serializable data object with six integer
 * columns. The key is composite: dfcytype, itemtypenum and delinqlevel are all marked primary,
 * while agingbasis, agingrate and facilitynum hold plain values. As in the other tables, a static
 * definition from initTableDef feeds the nested Columns handles, and InitializeColumns binds the
 * fields by reference. Because the key comes from three values set by the caller, SetMaxnumKey
 * generates nothing.
 */
namespace FenteLor
{
    using System;
    using Meldanix.Data;
    /// <summary>
    /// Serializable for .NET runtime serialization; the static definition and cached name are not
    /// part of it.
    /// </summary>
    [Serializable()]
    public sealed class delinquencyaging : Meldanix.Data.DataObject
    {
        public delinquencyaging()
        {
        }
        /// <summary>
        /// The first three fields form the composite primary key and start at 0, so an object whose
        /// key parts are never assigned carries the key 0, 0, 0.
        /// </summary>
        private long _dfcytype;
        private long _itemtypenum;
        private long _delinqlevel;
        private long _agingbasis;
        private long _agingrate;
        private long _facilitynum;
        /// <summary>
        /// Shared by every instance and built on first use of the type; Columns reads it, so
        /// initTableDef must not refer to Columns.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName;
        /// <summary>
        /// Returns the static <see cref="Meldanix.Data.TableDefinition"/> that describes this table in the database.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        /// <summary>
        /// Typed handles created from the shared definition; All keeps the six columns in
        /// definition order.
        /// </summary>
        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn DFCYTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("dfcytype", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn ITEMTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemtypenum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn DELINQLEVEL = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("delinqlevel", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn AGINGBASIS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("agingbasis", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn AGINGRATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("agingrate", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FACILITYNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("facilitynum", _tableDef);
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
                        DFCYTYPE,
                        ITEMTYPENUM,
                        DELINQLEVEL,
                        AGINGBASIS,
                        AGINGRATE,
                        FACILITYNUM});
        }
        /// <summary>
        /// The same names as compile-time constants for places that need a constant string.
        /// </summary>
        public static class ColumnNames
        {
            public const string DFCYTYPE = "dfcytype";
            public const string ITEMTYPENUM = "itemtypenum";
            public const string DELINQLEVEL = "delinqlevel";
            public const string AGINGBASIS = "agingbasis";
            public const string AGINGRATE = "agingrate";
            public const string FACILITYNUM = "facilitynum";
        }
        /// <summary>
        /// Each setter passes its field by reference with the matching column name to
        /// setFieldIfDifferent; the getters return the field directly.
        /// </summary>
        public long dfcytype
        {
            get
            {
                return this._dfcytype;
            }
            set
            {
                this.setFieldIfDifferent(ref this._dfcytype, value, "dfcytype");
            }
        }
        public long itemtypenum
        {
            get
            {
                return this._itemtypenum;
            }
            set
            {
                this.setFieldIfDifferent(ref this._itemtypenum, value, "itemtypenum");
            }
        }
        public long delinqlevel
        {
            get
            {
                return this._delinqlevel;
            }
            set
            {
                this.setFieldIfDifferent(ref this._delinqlevel, value, "delinqlevel");
            }
        }
        public long agingbasis
        {
            get
            {
                return this._agingbasis;
            }
            set
            {
                this.setFieldIfDifferent(ref this._agingbasis, value, "agingbasis");
            }
        }
        public long agingrate
        {
            get
            {
                return this._agingrate;
            }
            set
            {
                this.setFieldIfDifferent(ref this._agingrate, value, "agingrate");
            }
        }
        public long facilitynum
        {
            get
            {
                return this._facilitynum;
            }
            set
            {
                this.setFieldIfDifferent(ref this._facilitynum, value, "facilitynum");
            }
        }
        /// <summary>
        /// Lazily caches the type name "delinquencyaging", which matches the table name given in
        /// initTableDef.
        /// </summary>
        public static string TableName
        {
            get
            {
                if ((_tableName == null))
                {
                    _tableName = typeof(delinquencyaging).Name;
                }
                return _tableName;
            }
        }
        /// <summary>
        /// The map action captures this instance and binds each field by reference to its handle,
        /// in the same order as Columns.All.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref this._dfcytype, Columns.DFCYTYPE);
                objectMapper.MapColumn(ref this._itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref this._delinqlevel, Columns.DELINQLEVEL);
                objectMapper.MapColumn(ref this._agingbasis, Columns.AGINGBASIS);
                objectMapper.MapColumn(ref this._agingrate, Columns.AGINGRATE);
                objectMapper.MapColumn(ref this._facilitynum, Columns.FACILITYNUM);
            });
        }
        /// <summary>
        /// Empty because every column has MaxNumKey 0 and the key is the combination of three
        /// values set by the caller. Two objects that both hold dfcytype 1, itemtypenum 2 and
        /// delinqlevel 3 describe the same key.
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
        /// <summary>
        /// Builds six Integer column definitions. IsPrimary on the first three makes the key
        /// composite, and the index array is empty, so the primary key is the only uniqueness this
        /// definition declares.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] cols = new ColumnDefinition[]
            {
                new ColumnDefinition("dfcytype", DataType.Integer)
                {
                Property = "_dfcytype", IsPrimary = true, IsIdentity = false, MaxNumKey = 0
                },
                new ColumnDefinition("itemtypenum", DataType.Integer)
                {
                Property = "_itemtypenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0
                },
                new ColumnDefinition("delinqlevel", DataType.Integer)
                {
                Property = "_delinqlevel", IsPrimary = true, IsIdentity = false, MaxNumKey = 0
                },
                new ColumnDefinition("agingbasis", DataType.Integer)
                {
                Property = "_agingbasis", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                },
                new ColumnDefinition("agingrate", DataType.Integer)
                {
                Property = "_agingrate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                },
                new ColumnDefinition("facilitynum", DataType.Integer)
                {
                Property = "_facilitynum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                }
            };
            IndexDefinition[] indexes = new IndexDefinition[]
            {};
            return new TableDefinition("delinquencyaging", cols, indexes, Meldanix.Data.DbSpace.Data, typeof(delinquencyaging), "dranerel");
        }
    }
}
