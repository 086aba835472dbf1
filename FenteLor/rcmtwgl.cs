/*
 * Maps one row of the rcmtwgl table to an object with nineteen backing fields, each exposed
 * through a property whose setter passes the field and the column name to setFieldIfDifferent.
 * initTableDef builds the table definition once, during type initialization, and every instance
 * shares it. The nested Columns class reads that definition to build typed column handles, and
 * InitializeColumns pairs each backing field by reference with its handle for the data layer.
 * ColumnNames repeats the same names as constants. SetMaxnumKey fills the primary key from a
 * legacy key generator, but only while the key is still zero.
 */
namespace FenteLor
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using Meldanix.Data;
    using Meldanix.ADCU;
    using FenteLor.Common;

    /// <summary>
    /// Marked serializable so instance state can go through .NET serialization; the static table
    /// definition is not part of any instance's serialized state.
    /// </summary>
    [Serializable()]
    public sealed class rcmtwgl : DataObject
    {
        #region Private Fields

        /// <summary>
        /// Primary key. A value of 0 means no key has been assigned yet, and SetMaxnumKey generates
        /// a key only in that case. It is declared as long, which is the same type as the Int64
        /// used for the other integer fields.
        /// </summary>
        private long _rcmtwglnum;
        private Int64 _rcmgltypenum;
        private Int64 _batchnum;
        private Int64 _rcmtwhostnum;
        private Int64 _rcmtwbanknum;
        private Decimal _batchamount;
        /// <summary>
        /// The date fields and both comment strings start at the shared Default values rather than
        /// DateTime.MinValue or null; the numeric fields start at 0 until a value is set or a row
        /// is mapped in.
        /// </summary>
        private DateTime _processeddate = Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _lockboxdate = Default.ONBASE_DEFAULT_DATETIME;
        private string _twglcomment = Default.ONBASE_DEFAULT_STRING;
        private Int64 _deactivatedcodenum;
        private string _deactivatedcomment = Default.ONBASE_DEFAULT_STRING;
        private Int64 _deactivatedflag;
        private Int64 _deactivatedusernum;
        private Int64 _createdusernum;
        private Int64 _rcmfacilitynum;
        private DateTime _exportdate = Default.ONBASE_DEFAULT_DATETIME;
        private Int64 _exportflag;
        private DateTime _posteddate = Default.ONBASE_DEFAULT_DATETIME;
        private Int64 _postedflag;
        
        /// <summary>
        /// initTableDef builds this during type initialization, and every instance returns it.
        /// Columns reads this field in its own initializers, so initTableDef must never refer to
        /// Columns: this field is still null while rcmtwgl's type initializer runs, and any handles
        /// built then would get null.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns the one shared definition; no per-instance copy exists, so every rcmtwgl hands
        /// back the same object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Key property. Assigning it directly skips the generator, and SetMaxnumKey then keeps any
        /// nonzero value.
        /// </summary>
        public long rcmtwglnum
        {
            get
            {
                return _rcmtwglnum;
            }
            set
            {
                // Each setter passes its field by reference along with nameof the property, and
                // that name equals the column name. Renaming a property therefore also changes the
                // name handed to setFieldIfDifferent.
                setFieldIfDifferent(ref _rcmtwglnum, value, nameof(rcmtwglnum));
            }
        }

        public Int64 rcmgltypenum
        {
            get
            {
                return _rcmgltypenum;
            }
            set
            {
                setFieldIfDifferent(ref _rcmgltypenum, value, nameof(rcmgltypenum));
            }
        }

        public Int64 batchnum
        {
            get
            {
                return _batchnum;
            }
            set
            {
                setFieldIfDifferent(ref _batchnum, value, nameof(batchnum));
            }
        }

        public Int64 rcmtwhostnum
        {
            get
            {
                return _rcmtwhostnum;
            }
            set
            {
                setFieldIfDifferent(ref _rcmtwhostnum, value, nameof(rcmtwhostnum));
            }
        }

        public Int64 rcmtwbanknum
        {
            get
            {
                return _rcmtwbanknum;
            }
            set
            {
                setFieldIfDifferent(ref _rcmtwbanknum, value, nameof(rcmtwbanknum));
            }
        }

        /// <summary>
        /// The field is held as Decimal, its handle is a CurrencyColumn, and initTableDef declares
        /// the column as DataType.Currency.
        /// </summary>
        public Decimal batchamount
        {
            get
            {
                return _batchamount;
            }
            set
            {
                setFieldIfDifferent(ref _batchamount, value, nameof(batchamount));
            }
        }

        public DateTime processeddate
        {
            get
            {
                return _processeddate;
            }
            set
            {
                setFieldIfDifferent(ref _processeddate, value, nameof(processeddate));
            }
        }

        public DateTime lockboxdate
        {
            get
            {
                return _lockboxdate;
            }
            set
            {
                setFieldIfDifferent(ref _lockboxdate, value, nameof(lockboxdate));
            }
        }

        public string twglcomment
        {
            get
            {
                return _twglcomment;
            }
            set
            {
                setFieldIfDifferent(ref _twglcomment, value, nameof(twglcomment));
            }
        }

        public Int64 deactivatedcodenum
        {
            get
            {
                return _deactivatedcodenum;
            }
            set
            {
                setFieldIfDifferent(ref _deactivatedcodenum, value, nameof(deactivatedcodenum));
            }
        }

        public string deactivatedcomment
        {
            get
            {
                return _deactivatedcomment;
            }
            set
            {
                setFieldIfDifferent(ref _deactivatedcomment, value, nameof(deactivatedcomment));
            }
        }

        public Int64 deactivatedflag
        {
            get
            {
                return _deactivatedflag;
            }
            set
            {
                setFieldIfDifferent(ref _deactivatedflag, value, nameof(deactivatedflag));
            }
        }

        public Int64 deactivatedusernum
        {
            get
            {
                return _deactivatedusernum;
            }
            set
            {
                setFieldIfDifferent(ref _deactivatedusernum, value, nameof(deactivatedusernum));
            }
        }

        public Int64 createdusernum
        {
            get
            {
                return _createdusernum;
            }
            set
            {
                setFieldIfDifferent(ref _createdusernum, value, nameof(createdusernum));
            }
        }

        public Int64 rcmfacilitynum
        {
            get
            {
                return _rcmfacilitynum;
            }
            set
            {
                setFieldIfDifferent(ref _rcmfacilitynum, value, nameof(rcmfacilitynum));
            }
        }

        public DateTime exportdate
        {
            get
            {
                return _exportdate;
            }
            set
            {
                setFieldIfDifferent(ref _exportdate, value, nameof(exportdate));
            }
        }

        public Int64 exportflag
        {
            get
            {
                return _exportflag;
            }
            set
            {
                setFieldIfDifferent(ref _exportflag, value, nameof(exportflag));
            }
        }

        public DateTime posteddate
        {
            get
            {
                return _posteddate;
            }
            set
            {
                setFieldIfDifferent(ref _posteddate, value, nameof(posteddate));
            }
        }

        public Int64 postedflag
        {
            get
            {
                return _postedflag;
            }
            set
            {
                setFieldIfDifferent(ref _postedflag, value, nameof(postedflag));
            }
        }

        #endregion

        #region Columns Class

        /// <summary>
        /// Typed handles, one per column, each looked up by name in _tableDef. The compiler does
        /// not check these name strings, so they must match the names given to ColumnDefinition in
        /// initTableDef. Handle types follow the DataType there: Integer uses IntegerColumn,
        /// Currency uses CurrencyColumn, DateTime uses DateTimeColumn and Char uses CharColumn.
        /// </summary>
        public static class Columns
        {
            public readonly static IntegerColumn RCMTWGLNUM = DatabaseColumn.Create<IntegerColumn>("rcmtwglnum", _tableDef);
            public readonly static IntegerColumn RCMGLTYPENUM = DatabaseColumn.Create<IntegerColumn>("rcmgltypenum", _tableDef);
            public readonly static IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);
            public readonly static IntegerColumn RCMTWHOSTNUM = DatabaseColumn.Create<IntegerColumn>("rcmtwhostnum", _tableDef);
            public readonly static IntegerColumn RCMTWBANKNUM = DatabaseColumn.Create<IntegerColumn>("rcmtwbanknum", _tableDef);
            public readonly static CurrencyColumn BATCHAMOUNT = DatabaseColumn.Create<CurrencyColumn>("batchamount", _tableDef);
            public readonly static DateTimeColumn PROCESSEDDATE = DatabaseColumn.Create<DateTimeColumn>("processeddate", _tableDef);
            public readonly static DateTimeColumn LOCKBOXDATE = DatabaseColumn.Create<DateTimeColumn>("lockboxdate", _tableDef);
            public readonly static CharColumn TWGLCOMMENT = DatabaseColumn.Create<CharColumn>("twglcomment", _tableDef);
            public readonly static IntegerColumn DEACTIVATEDCODENUM = DatabaseColumn.Create<IntegerColumn>("deactivatedcodenum", _tableDef);
            public readonly static CharColumn DEACTIVATEDCOMMENT = DatabaseColumn.Create<CharColumn>("deactivatedcomment", _tableDef);
            public readonly static IntegerColumn DEACTIVATEDFLAG = DatabaseColumn.Create<IntegerColumn>("deactivatedflag", _tableDef);
            public readonly static IntegerColumn DEACTIVATEDUSERNUM = DatabaseColumn.Create<IntegerColumn>("deactivatedusernum", _tableDef);
            public readonly static IntegerColumn CREATEDUSERNUM = DatabaseColumn.Create<IntegerColumn>("createdusernum", _tableDef);
            public readonly static IntegerColumn RCMFACILITYNUM = DatabaseColumn.Create<IntegerColumn>("rcmfacilitynum", _tableDef);
            public readonly static DateTimeColumn EXPORTDATE = DatabaseColumn.Create<DateTimeColumn>("exportdate", _tableDef);
            public readonly static IntegerColumn EXPORTFLAG = DatabaseColumn.Create<IntegerColumn>("exportflag", _tableDef);
            public readonly static DateTimeColumn POSTEDDATE = DatabaseColumn.Create<DateTimeColumn>("posteddate", _tableDef);
            public readonly static IntegerColumn POSTEDFLAG = DatabaseColumn.Create<IntegerColumn>("postedflag", _tableDef);

            /// <summary>
            /// Holds all nineteen handles in the same order as the column list in initTableDef and
            /// the fields in the map action. A new column has to be added to each of these lists,
            /// not just declared above.
            /// </summary>
            public readonly static AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { RCMTWGLNUM,
                                                                            RCMGLTYPENUM,
                                                                            BATCHNUM,
                                                                            RCMTWHOSTNUM,
                                                                            RCMTWBANKNUM,
                                                                            BATCHAMOUNT,
                                                                            PROCESSEDDATE,
                                                                            LOCKBOXDATE,
                                                                            TWGLCOMMENT,
                                                                            DEACTIVATEDCODENUM,
                                                                            DEACTIVATEDCOMMENT,
                                                                            DEACTIVATEDFLAG,
                                                                            DEACTIVATEDUSERNUM,
                                                                            CREATEDUSERNUM,
                                                                            RCMFACILITYNUM,
                                                                            EXPORTDATE,
                                                                            EXPORTFLAG,
                                                                            POSTEDDATE,
                                                                            POSTEDFLAG });
        }

        #endregion

        #region ColumnNames Class

        /// <summary>
        /// The same nineteen names as compile-time constants, for places that need a const string
        /// rather than a column handle. Their values must stay equal to the strings in Columns and
        /// initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string RCMTWGLNUM = "rcmtwglnum";
            public const string RCMGLTYPENUM = "rcmgltypenum";
            public const string BATCHNUM = "batchnum";
            public const string RCMTWHOSTNUM = "rcmtwhostnum";
            public const string RCMTWBANKNUM = "rcmtwbanknum";
            public const string BATCHAMOUNT = "batchamount";
            public const string PROCESSEDDATE = "processeddate";
            public const string LOCKBOXDATE = "lockboxdate";
            public const string TWGLCOMMENT = "twglcomment";
            public const string DEACTIVATEDCODENUM = "deactivatedcodenum";
            public const string DEACTIVATEDCOMMENT = "deactivatedcomment";
            public const string DEACTIVATEDFLAG = "deactivatedflag";
            public const string DEACTIVATEDUSERNUM = "deactivatedusernum";
            public const string CREATEDUSERNUM = "createdusernum";
            public const string RCMFACILITYNUM = "rcmfacilitynum";
            public const string EXPORTDATE = "exportdate";
            public const string EXPORTFLAG = "exportflag";
            public const string POSTEDDATE = "posteddate";
            public const string POSTEDFLAG = "postedflag";
        }

        #endregion

        #region TableName Property

        private static string _tableName;
        /// <summary>
        /// Cached on first read. The value is the class name, which matches the literal "rcmtwgl"
        /// given to TableDefinition only while the class and the table keep the same name.
        /// </summary>
        public static string TableName
        {
            get
            {
                // Accessing by name string needed for Designer.  Allow for possibility of it changing later.
                if ((object)_tableName == null)
                {
                    _tableName = typeof(rcmtwgl).Name;
                }
                return _tableName;
            }
        }

        #endregion

        #region InitializeColumns

        /// <summary>
        /// Registers a map action rather than mapping at once. The action hands over each backing
        /// field by reference, not its property, paired with its Columns handle, so values the
        /// mapper writes never pass through setFieldIfDifferent. Each of the nineteen fields
        /// appears exactly once.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _rcmtwglnum, Columns.RCMTWGLNUM);
                objectMapper.MapColumn(ref _rcmgltypenum, Columns.RCMGLTYPENUM);
                objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
                objectMapper.MapColumn(ref _rcmtwhostnum, Columns.RCMTWHOSTNUM);
                objectMapper.MapColumn(ref _rcmtwbanknum, Columns.RCMTWBANKNUM);
                objectMapper.MapColumn(ref _batchamount, Columns.BATCHAMOUNT);
                objectMapper.MapColumn(ref _processeddate, Columns.PROCESSEDDATE);
                objectMapper.MapColumn(ref _lockboxdate, Columns.LOCKBOXDATE);
                objectMapper.MapColumn(ref _twglcomment, Columns.TWGLCOMMENT);
                objectMapper.MapColumn(ref _deactivatedcodenum, Columns.DEACTIVATEDCODENUM);
                objectMapper.MapColumn(ref _deactivatedcomment, Columns.DEACTIVATEDCOMMENT);
                objectMapper.MapColumn(ref _deactivatedflag, Columns.DEACTIVATEDFLAG);
                objectMapper.MapColumn(ref _deactivatedusernum, Columns.DEACTIVATEDUSERNUM);
                objectMapper.MapColumn(ref _createdusernum, Columns.CREATEDUSERNUM);
                objectMapper.MapColumn(ref _rcmfacilitynum, Columns.RCMFACILITYNUM);
                objectMapper.MapColumn(ref _exportdate, Columns.EXPORTDATE);
                objectMapper.MapColumn(ref _exportflag, Columns.EXPORTFLAG);
                objectMapper.MapColumn(ref _posteddate, Columns.POSTEDDATE);
                objectMapper.MapColumn(ref _postedflag, Columns.POSTEDFLAG);
            });
        }

        #endregion

        #region Generate Key

        /// <summary>
        /// Only a zero key triggers generation. A new object starts at 0 and receives a generated
        /// value, while an object already holding 42 keeps 42, so a second call never replaces the
        /// first key.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (rcmtwglnum == 0)
            {
                // The key comes from the generator registered under this LegacyKeys entry for the
                // given data source. The entry must be unique to this table, or keys could collide
                // with another table's.
                // The value goes through the property setter rather than the field, so the change
                // is recorded like any other edit.
                rcmtwglnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementTreasuryWorkstationGLNum);
            }
        }

        /// <summary>
        /// Always false for this type; the key is assigned in SetMaxnumKey above.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        #endregion

        /// <summary>
        /// Builds the physical table description: nineteen columns, seven single-column indexes,
        /// the Rowdata space and the owning type. Each Property string repeats a backing field name
        /// exactly, such as "_rcmtwglnum". The compiler does not check these strings, so renaming a
        /// field means editing its string here too.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Only the primary key column carries a nonzero MaxNumKey and IsPrimary = true; every
            // other column sets MaxNumKey to 0.
            var pcol_rcmtwglnum = new ColumnDefinition("rcmtwglnum", DataType.Integer) { Property = "_rcmtwglnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 1199 };
            var pcol_rcmgltypenum = new ColumnDefinition("rcmgltypenum", DataType.Integer) { Property = "_rcmgltypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var pcol_batchnum = new ColumnDefinition("batchnum", DataType.Integer) { Property = "_batchnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var pcol_rcmtwhostnum = new ColumnDefinition("rcmtwhostnum", DataType.Integer) { Property = "_rcmtwhostnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var pcol_rcmtwbanknum = new ColumnDefinition("rcmtwbanknum", DataType.Integer) { Property = "_rcmtwbanknum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var pcol_batchamount = new ColumnDefinition("batchamount", DataType.Currency) { Property = "_batchamount", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var pcol_processeddate = new ColumnDefinition("processeddate", DataType.DateTime) { Property = "_processeddate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var pcol_lockboxdate = new ColumnDefinition("lockboxdate", DataType.DateTime) { Property = "_lockboxdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            // Both comment columns are Char with a length of 255, and nothing in this class checks
            // the length of a string assigned to them.
            var pcol_twglcomment = new ColumnDefinition("twglcomment", DataType.Char, 255) { Property = "_twglcomment", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var pcol_deactivatedcodenum = new ColumnDefinition("deactivatedcodenum", DataType.Integer) { Property = "_deactivatedcodenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var pcol_deactivatedcomment = new ColumnDefinition("deactivatedcomment", DataType.Char, 255) { Property = "_deactivatedcomment", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var pcol_deactivatedflag = new ColumnDefinition("deactivatedflag", DataType.Integer) { Property = "_deactivatedflag", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var pcol_deactivatedusernum = new ColumnDefinition("deactivatedusernum", DataType.Integer) { Property = "_deactivatedusernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var pcol_createdusernum = new ColumnDefinition("createdusernum", DataType.Integer) { Property = "_createdusernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var pcol_rcmfacilitynum = new ColumnDefinition("rcmfacilitynum", DataType.Integer) { Property = "_rcmfacilitynum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var pcol_exportdate = new ColumnDefinition("exportdate", DataType.DateTime) { Property = "_exportdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var pcol_exportflag = new ColumnDefinition("exportflag", DataType.Integer) { Property = "_exportflag", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var pcol_posteddate = new ColumnDefinition("posteddate", DataType.DateTime) { Property = "_posteddate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var pcol_postedflag = new ColumnDefinition("postedflag", DataType.Integer) { Property = "_postedflag", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            // The variable numbers do not follow the index names: aind_rcmtwglind1 holds
            // "rcmtwgl5" and aind_rcmtwglind2 holds "rcmtwgl1". Only the name string goes into the
            // definition, so refer to an index by that string.
            var aind_rcmtwglind1 = new IndexDefinition("rcmtwgl5", new ColumnDefinition[] { pcol_rcmtwbanknum }, DbSpace.Rowdata);
            // This is the only unique index, over the primary key; the other six indexes allow
            // duplicate values.
            var aind_rcmtwglind2 = new IndexDefinition("rcmtwgl1", new ColumnDefinition[] { pcol_rcmtwglnum }, DbSpace.Rowdata) { IsUnique = true };
            var aind_rcmtwglind3 = new IndexDefinition("rcmtwgl2", new ColumnDefinition[] { pcol_processeddate }, DbSpace.Rowdata);
            var aind_rcmtwglind4 = new IndexDefinition("rcmtwgl3", new ColumnDefinition[] { pcol_exportdate }, DbSpace.Rowdata);
            var aind_rcmtwglind5 = new IndexDefinition("rcmtwgl4", new ColumnDefinition[] { pcol_rcmtwhostnum }, DbSpace.Rowdata);
            var aind_rcmtwglind6 = new IndexDefinition("rcmtwgl6", new ColumnDefinition[] { pcol_lockboxdate }, DbSpace.Rowdata);
            var aind_rcmtwglind7 = new IndexDefinition("rcmtwgl7", new ColumnDefinition[] { pcol_rcmfacilitynum }, DbSpace.Rowdata);
            // Columns are listed in the same order as Columns.All and the map action, and the
            // table name literal matches what TableName returns.
            return new TableDefinition("rcmtwgl", new ColumnDefinition[] { pcol_rcmtwglnum, pcol_rcmgltypenum, pcol_batchnum, pcol_rcmtwhostnum, pcol_rcmtwbanknum, pcol_batchamount, pcol_processeddate, pcol_lockboxdate, pcol_twglcomment, pcol_deactivatedcodenum, pcol_deactivatedcomment, pcol_deactivatedflag, pcol_deactivatedusernum, pcol_createdusernum, pcol_rcmfacilitynum, pcol_exportdate, pcol_exportflag, pcol_posteddate, pcol_postedflag}, new IndexDefinition[] { aind_rcmtwglind1, aind_rcmtwglind2, aind_rcmtwglind3, aind_rcmtwglind4, aind_rcmtwglind5, aind_rcmtwglind6, aind_rcmtwglind7 }, DbSpace.Rowdata, typeof(rcmtwgl), "dranerel");
        }
        /// <summary>
        /// Chains to the base constructor; all fields keep the defaults from their declarations.
        /// </summary>
        public rcmtwgl()
            : base()
        {
        }
    }
}
