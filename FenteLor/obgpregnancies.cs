/*
 * Maps one row of the obgpregnancies table to an object: private fields hold the column values,
 * public properties expose them, and every write goes through the base class's
 * setFieldIfDifferent. The static table definition built by initTableDef is shared by all
 * instances. It also feeds the Columns handles, which InitializeColumns binds back to the fields
 * by reference so the data layer can read and fill them. Before a new row is inserted,
 * SetMaxnumKey replaces a zero pregnancynum with a generated key. The constructor sets the five
 * date fields to a shared default date instead of leaving them at default(DateTime).
 */
namespace FenteLor
{
    using System;
    using Meldanix.Data;
    
    
    [System.Serializable()]
    public sealed class obgpregnancies : Meldanix.Data.DataObject
    {
        #region Private Fields

        /// <summary>
        /// The integer columns are held as long, and all of them start at 0, because the
        /// constructor assigns only the dates.
        /// </summary>
        private long _pregnancynum;
        private long _mpinum;
        private System.DateTime _firstexamdate;
        private System.DateTime _lastexamdate;
        private System.DateTime _pregnancystartdate;
        private System.DateTime _pregnancyenddate;
        private System.DateTime _estdeliverydate;
        private long _estgestage;
        private long _flags;

        #endregion
        #region Table Definition and Override GetTableDefinition

        /// <summary>
        /// Built once, when the type is first used, and handed to the base class for every
        /// instance. The Columns class below also reads this object when it creates its handles, so
        /// all column metadata comes from this single definition.
        /// </summary>
        [NonSerialized()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Returns the one shared definition; no per-instance copy is made.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #endregion
        #region Public Properties

        /// <summary>
        /// Every property follows one pattern: the getter returns the field, and the setter passes
        /// the field by reference, together with the column name, to setFieldIfDifferent. That name
        /// string is the same one used in initTableDef and ColumnNames, so a renamed column has to
        /// be changed in all three places.
        /// </summary>
        public long pregnancynum
        {
            get
            {
                return this._pregnancynum;
            }
            set
            {
                base.setFieldIfDifferent(ref this._pregnancynum, value, "pregnancynum");
            }
        }
        
        public long mpinum
        {
            get
            {
                return this._mpinum;
            }
            set
            {
                base.setFieldIfDifferent(ref this._mpinum, value, "mpinum");
            }
        }
        
        public System.DateTime firstexamdate
        {
            get
            {
                return this._firstexamdate;
            }
            set
            {
                base.setFieldIfDifferent(ref this._firstexamdate, value, "firstexamdate");
            }
        }
        
        public System.DateTime lastexamdate
        {
            get
            {
                return this._lastexamdate;
            }
            set
            {
                base.setFieldIfDifferent(ref this._lastexamdate, value, "lastexamdate");
            }
        }
        
        public System.DateTime pregnancystartdate
        {
            get
            {
                return this._pregnancystartdate;
            }
            set
            {
                base.setFieldIfDifferent(ref this._pregnancystartdate, value, "pregnancystartdate");
            }
        }
        
        public System.DateTime pregnancyenddate
        {
            get
            {
                return this._pregnancyenddate;
            }
            set
            {
                base.setFieldIfDifferent(ref this._pregnancyenddate, value, "pregnancyenddate");
            }
        }
        
        public System.DateTime estdeliverydate
        {
            get
            {
                return this._estdeliverydate;
            }
            set
            {
                base.setFieldIfDifferent(ref this._estdeliverydate, value, "estdeliverydate");
            }
        }
        
        public long estgestage
        {
            get
            {
                return this._estgestage;
            }
            set
            {
                base.setFieldIfDifferent(ref this._estgestage, value, "estgestage");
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
                base.setFieldIfDifferent(ref this._flags, value, "flags");
            }
        }

        #endregion
        #region TableName

        private static string _tableName;

        /// <summary>
        /// Computed on first read from the class name, which gives "obgpregnancies", the same text
        /// passed as the table name in initTableDef. Concurrent first reads just compute and store
        /// the same string.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(obgpregnancies).Name;
                }
                return _tableName;
            }
        }

        #endregion

        #region InitializeColumns and internal initTableDef

        /// <summary>
        /// Registers a map action instead of mapping now. When the data layer runs it, each
        /// MapColumn call receives a backing field by reference plus its typed column, so whatever
        /// it does with the value bypasses the property setters. The lambda captures this instance,
        /// so it works on this object's fields.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction( (IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _pregnancynum, obgpregnancies.Columns.PREGNANCYNUM);
                objectMapper.MapColumn(ref _mpinum, obgpregnancies.Columns.MPINUM);
                objectMapper.MapColumn(ref _firstexamdate, obgpregnancies.Columns.FIRSTEXAMDATE);
                objectMapper.MapColumn(ref _lastexamdate, obgpregnancies.Columns.LASTEXAMDATE);
                objectMapper.MapColumn(ref _pregnancystartdate, obgpregnancies.Columns.PREGNANCYSTARTDATE);
                objectMapper.MapColumn(ref _pregnancyenddate, obgpregnancies.Columns.PREGNANCYENDDATE);
                objectMapper.MapColumn(ref _estdeliverydate, obgpregnancies.Columns.ESTDELIVERYDATE);
                objectMapper.MapColumn(ref _estgestage, obgpregnancies.Columns.ESTGESTAGE);
                objectMapper.MapColumn(ref _flags, obgpregnancies.Columns.FLAGS);
            });
        }

        /// <summary>
        /// Example: a new record with pregnancynum 0 gets the next counter value. A record whose
        /// pregnancynum is already non-zero keeps it, whether the value came from a caller or from
        /// an earlier call, so repeated calls draw at most one key. A negative value also counts as
        /// set.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if ((pregnancynum == 0))
            {
                // Takes the next value from the PregnancyNum legacy counter for this data source.
                // Each call can use up a number, so call this only for rows about to be inserted.
                // Goes through the property, not the field, so the new key is recorded as a
                // changed value and gets written.
                this.pregnancynum = KeyGenerator.GenerateLegacyKey(dataSourceName, FenteLor.LegacyKeys.PregnancyNum);
            }
        }

        /// <summary>
        /// Fixed at false; the value does not depend on any field of the row.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Builds the schema once. Each ColumnDefinition gives the column name, the data type and,
        /// through Property, the backing field it belongs to. Only pregnancynum is marked primary
        /// and has a non-zero MaxNumKey. The column array keeps the same order as the fields and as
        /// Columns.All.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            ColumnDefinition pregnancynum_column = new ColumnDefinition("pregnancynum", (Meldanix.Data.DataType.INTEGER))
            {
                Property = "_pregnancynum",
                IsPrimary = true,
                IsIdentity = false,
                MaxNumKey = 1117,
            };

            ColumnDefinition mpinum_column = new ColumnDefinition("mpinum", (Meldanix.Data.DataType.INTEGER))
            {
                Property = "_mpinum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };

            ColumnDefinition firstexamdate_column = new ColumnDefinition("firstexamdate", (Meldanix.Data.DataType.DATETIME))
            {
                Property = "_firstexamdate",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };

            ColumnDefinition lastexamdate_column = new ColumnDefinition("lastexamdate", (Meldanix.Data.DataType.DATETIME))
            {
                Property = "_lastexamdate",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };

            ColumnDefinition pregnancystartdate_column = new ColumnDefinition("pregnancystartdate", (Meldanix.Data.DataType.DATETIME))
            {
                Property = "_pregnancystartdate",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };

            ColumnDefinition pregnancyenddate_column = new ColumnDefinition("pregnancyenddate", (Meldanix.Data.DataType.DATETIME))
            {
                Property = "_pregnancyenddate",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };

            ColumnDefinition estdeliverydate_column = new ColumnDefinition("estdeliverydate", (Meldanix.Data.DataType.DATETIME))
            {
                Property = "_estdeliverydate",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };

            ColumnDefinition estgestage_column = new ColumnDefinition("estgestage", (Meldanix.Data.DataType.INTEGER))
            {
                Property = "_estgestage",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };

            ColumnDefinition flags_column = new ColumnDefinition("flags", (Meldanix.Data.DataType.INTEGER))
            {
                Property = "_flags",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };

            #region IndexDefinition

            // Declared unique on the primary key, so each pregnancynum may appear only once. The
            // second index, on mpinum, is not marked unique, so several pregnancy rows can share
            // one mpinum.
            IndexDefinition obgpregnancies1_idx = new IndexDefinition("obgpregnancies1", new ColumnDefinition[] {
                 pregnancynum_column}, ((Meldanix.Data.DbSpace.TYPE_NORM)))
            {
                IsUnique = true
            };
            IndexDefinition obgpregnancies2_idx = new IndexDefinition("obgpregnancies2", new ColumnDefinition[] {
                 mpinum_column}, ((Meldanix.Data.DbSpace.TYPE_NORM)));
            #endregion
            // All nine columns and both indexes must be listed here to be part of the definition.
            // The type argument ties the definition back to this class.
            return new TableDefinition("obgpregnancies", new ColumnDefinition[] {
                    pregnancynum_column,
                    mpinum_column,
                    firstexamdate_column,
                    lastexamdate_column,
                    pregnancystartdate_column,
                    pregnancyenddate_column,
                    estdeliverydate_column,
                    estgestage_column,
                    flags_column}, new IndexDefinition[] {
                    obgpregnancies1_idx,
                    obgpregnancies2_idx}, ((Meldanix.Data.DbSpace.TYPE_NORM)), typeof(obgpregnancies), "dranerel");
        }

        #endregion
        #region Constructors

        public obgpregnancies()
        {

            // New objects start with the shared default date in every date column, so a date
            // nobody has set reads as that default and not as default(DateTime). estgestage, flags
            // and both numbers stay at 0, and that 0 key is what SetMaxnumKey checks.
            _firstexamdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
            _lastexamdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
            _pregnancystartdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
            _pregnancyenddate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
            _estdeliverydate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        }

        #endregion

        #region Columns and ColumnNames

        /// <summary>
        /// Typed column handles, each looked up by name in _tableDef and used by InitializeColumns.
        /// Each name must be one of the names defined in initTableDef.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn PREGNANCYNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("pregnancynum", _tableDef);
            public static readonly IntegerColumn MPINUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("mpinum", _tableDef);
            public static readonly DateTimeColumn FIRSTEXAMDATE = Meldanix.Data.DatabaseColumn.Create<DateTimeColumn>("firstexamdate", _tableDef);
            public static readonly DateTimeColumn LASTEXAMDATE = Meldanix.Data.DatabaseColumn.Create<DateTimeColumn>("lastexamdate", _tableDef);
            public static readonly DateTimeColumn PREGNANCYSTARTDATE = Meldanix.Data.DatabaseColumn.Create<DateTimeColumn>("pregnancystartdate", _tableDef);
            public static readonly DateTimeColumn PREGNANCYENDDATE = Meldanix.Data.DatabaseColumn.Create<DateTimeColumn>("pregnancyenddate", _tableDef);
            public static readonly DateTimeColumn ESTDELIVERYDATE = Meldanix.Data.DatabaseColumn.Create<DateTimeColumn>("estdeliverydate", _tableDef);
            public static readonly IntegerColumn ESTGESTAGE = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("estgestage", _tableDef);
            public static readonly IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// Lists the nine handles in table order. It must come after them, because static
            /// readonly fields initialize in declaration order and any handle declared later would
            /// still be null here.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
                    Columns.PREGNANCYNUM,
                    Columns.MPINUM,
                    Columns.FIRSTEXAMDATE,
                    Columns.LASTEXAMDATE,
                    Columns.PREGNANCYSTARTDATE,
                    Columns.PREGNANCYENDDATE,
                    Columns.ESTDELIVERYDATE,
                    Columns.ESTGESTAGE,
                    Columns.FLAGS});
        }

        /// <summary>
        /// The same names as compile-time constants, for code that needs a string rather than a
        /// typed column. They repeat the literals in initTableDef and in the setters, so a rename
        /// has to touch all of them.
        /// </summary>
        public static class ColumnNames
        {
            public const string PREGNANCYNUM = "pregnancynum";
            public const string MPINUM = "mpinum";
            public const string FIRSTEXAMDATE = "firstexamdate";
            public const string LASTEXAMDATE = "lastexamdate";
            public const string PREGNANCYSTARTDATE = "pregnancystartdate";
            public const string PREGNANCYENDDATE = "pregnancyenddate";
            public const string ESTDELIVERYDATE = "estdeliverydate";
            public const string ESTGESTAGE = "estgestage";
            public const string FLAGS = "flags";
        }
        #endregion
    }
}
