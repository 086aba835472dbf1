/*
 * Maps one row of the delinqltrsettings table onto a serializable data object with six columns: a
 * Char name of up to 100 characters, four integer columns and one DateTime column. The static
 * definition built by initTableDef feeds the nested Columns handles, and InitializeColumns binds
 * each private field to its handle by reference. Unlike delinqletter, this table declares no
 * primary key, no index and no generated key. SetMaxnumKey therefore does nothing, and every
 * column is set by whoever fills the object.
 */
namespace FenteLor
{
    using System;
    using Meldanix.Data;
    /// <summary>
    /// Serializable for .NET runtime serialization; only the instance fields are carried, not the
    /// static definition or the cached name.
    /// </summary>
    [Serializable()]
    public sealed class delinqltrsettings : Meldanix.Data.DataObject
    {
        /// <summary>
        /// A new object holds 0 in the four integer fields and the shared default values in the
        /// name and time fields.
        /// </summary>
        public delinqltrsettings()
        {
        }
        /// <summary>
        /// Starts at the shared default string rather than null.
        /// </summary>
        private string _medlocationname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _pqueuenum;
        private long _printformatnum;
        private long _dayofweek;
        /// <summary>
        /// A DateTime cannot be null, so the time column starts at the shared default DateTime
        /// rather than the struct default.
        /// </summary>
        private System.DateTime _timeofday = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _flags;
        /// <summary>
        /// Built on first use of the type and shared by every instance; Columns reads this field,
        /// so initTableDef must not refer to Columns.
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
        /// Typed handles created from the shared definition; All keeps the order used by the column
        /// definitions in initTableDef.
        /// </summary>
        public static class Columns
        {
            public static readonly Meldanix.Data.CharColumn MEDLOCATIONNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("medlocationname", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn PQUEUENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("pqueuenum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn PRINTFORMATNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("printformatnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn DAYOFWEEK = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("dayofweek", _tableDef);
            public static readonly Meldanix.Data.DateTimeColumn TIMEOFDAY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("timeofday", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
                        MEDLOCATIONNAME,
                        PQUEUENUM,
                        PRINTFORMATNUM,
                        DAYOFWEEK,
                        TIMEOFDAY,
                        FLAGS});
        }
        /// <summary>
        /// The same names as compile-time constants, for places that need a constant string rather
        /// than a handle.
        /// </summary>
        public static class ColumnNames
        {
            public const string MEDLOCATIONNAME = "medlocationname";
            public const string PQUEUENUM = "pqueuenum";
            public const string PRINTFORMATNUM = "printformatnum";
            public const string DAYOFWEEK = "dayofweek";
            public const string TIMEOFDAY = "timeofday";
            public const string FLAGS = "flags";
        }
        /// <summary>
        /// Reads return the field directly; writes pass the field by reference and the matching
        /// column name to setFieldIfDifferent.
        /// </summary>
        public string medlocationname
        {
            get
            {
                return this._medlocationname;
            }
            set
            {
                this.setFieldIfDifferent(ref this._medlocationname, value, "medlocationname");
            }
        }
        public long pqueuenum
        {
            get
            {
                return this._pqueuenum;
            }
            set
            {
                this.setFieldIfDifferent(ref this._pqueuenum, value, "pqueuenum");
            }
        }
        public long printformatnum
        {
            get
            {
                return this._printformatnum;
            }
            set
            {
                this.setFieldIfDifferent(ref this._printformatnum, value, "printformatnum");
            }
        }
        public long dayofweek
        {
            get
            {
                return this._dayofweek;
            }
            set
            {
                this.setFieldIfDifferent(ref this._dayofweek, value, "dayofweek");
            }
        }
        /// <summary>
        /// Written the same way as the numeric fields; the column is typed DateTime both in Columns
        /// and in initTableDef, so the two must change together.
        /// </summary>
        public System.DateTime timeofday
        {
            get
            {
                return this._timeofday;
            }
            set
            {
                this.setFieldIfDifferent(ref this._timeofday, value, "timeofday");
            }
        }
        public long flags
        {
            get
            {
                return this._flags;
            }
            set
            {
                this.setFieldIfDifferent(ref this._flags, value, "flags");
            }
        }
        /// <summary>
        /// Lazily caches the type name "delinqltrsettings", which matches the table name given in
        /// initTableDef.
        /// </summary>
        public static string TableName
        {
            get
            {
                if ((_tableName == null))
                {
                    _tableName = typeof(delinqltrsettings).Name;
                }
                return _tableName;
            }
        }
        /// <summary>
        /// The map action captures this instance and binds each private field by reference to its
        /// handle, in the same order as Columns.All.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref this._medlocationname, Columns.MEDLOCATIONNAME);
                objectMapper.MapColumn(ref this._pqueuenum, Columns.PQUEUENUM);
                objectMapper.MapColumn(ref this._printformatnum, Columns.PRINTFORMATNUM);
                objectMapper.MapColumn(ref this._dayofweek, Columns.DAYOFWEEK);
                objectMapper.MapColumn(ref this._timeofday, Columns.TIMEOFDAY);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
            });
        }
        /// <summary>
        /// Empty because no column is marked primary or carries a MaxNumKey, so this type has no
        /// key to generate.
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
        /// The schema has no primary column, every MaxNumKey is 0, and the index array is empty.
        /// Nothing in this definition keeps two rows with identical values apart.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] cols = new ColumnDefinition[]
            {
                new ColumnDefinition("medlocationname", DataType.Char, 100L)
                {
                Property = "_medlocationname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                },
                new ColumnDefinition("pqueuenum", DataType.Integer)
                {
                Property = "_pqueuenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                },
                new ColumnDefinition("printformatnum", DataType.Integer)
                {
                Property = "_printformatnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                },
                new ColumnDefinition("dayofweek", DataType.Integer)
                {
                Property = "_dayofweek", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                },
                new ColumnDefinition("timeofday", DataType.DateTime)
                {
                Property = "_timeofday", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                },
                new ColumnDefinition("flags", DataType.Integer)
                {
                Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                }
            };
            IndexDefinition[] indexes = new IndexDefinition[]
            {};
            return new TableDefinition("delinqltrsettings", cols, indexes, Meldanix.Data.DbSpace.Data, typeof(delinqltrsettings), "dranerel");
        }
    }
}
