/*
 * Maps the four-column table "rcmtwgltype" onto a data object. Static column descriptors in
 * Columns and name constants in ColumnNames share one table definition, which is built once by
 * initTableDef. Each property setter passes its column name to setFieldIfDifferent, and
 * InitializeColumns binds the backing fields to the same descriptors. SetMaxnumKey fills the
 * integer primary key from a legacy key generator only while the key is still zero.
 */
using Meldanix.ADCU;
using Meldanix.Data;
using System;

namespace FenteLor
{
    #region class rcmtwgltype

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    [Serializable()]
    public sealed class rcmtwgltype : DataObject
    {
        #region Columns

        /// <summary>
        /// Each descriptor reads _tableDef when Columns is first touched, which forces the outer
        /// type's static fields to initialize first.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn RCMGLTYPENUM = DatabaseColumn.Create<IntegerColumn>("rcmgltypenum", _tableDef);
            public static readonly CharColumn RCMGLTYPEDESC = DatabaseColumn.Create<CharColumn>("rcmgltypedesc", _tableDef);
            public static readonly IntegerColumn ACTIVE = DatabaseColumn.Create<IntegerColumn>("active", _tableDef);
            public static readonly IntegerColumn ORDERNUM = DatabaseColumn.Create<IntegerColumn>("ordernum", _tableDef);
            /// <summary>
            /// All lists the columns in the same order as the definition array in initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(RCMGLTYPENUM,
                                                                          RCMGLTYPEDESC,
                                                                          ACTIVE,
                                                                          ORDERNUM);
        }

        public static class ColumnNames
        {
            public const string RCMGLTYPENUM = @"rcmgltypenum";
            public const string RCMGLTYPEDESC = @"rcmgltypedesc";
            public const string ACTIVE = @"active";
            public const string ORDERNUM = @"ordernum";

        }
        #endregion
        #region Private Declarations

        /// <summary>
        /// initTableDef uses only ColumnNames constants. If it touched Columns, those descriptors
        /// would be created while _tableDef is still null.
        /// </summary>
        [NonSerialized] private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        private long _rcmgltypenum;

        public long rcmgltypenum
        {
            get => _rcmgltypenum;
            set => setFieldIfDifferent(ref _rcmgltypenum, value, ColumnNames.RCMGLTYPENUM);
        }

        /// <summary>
        /// A new object starts with the shared default string rather than null, until a value is
        /// assigned or mapped.
        /// </summary>
        private string _rcmgltypedesc = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        public string rcmgltypedesc
        {
            get => _rcmgltypedesc;
            set => setFieldIfDifferent(ref _rcmgltypedesc, value, ColumnNames.RCMGLTYPEDESC);
        }

        private long _active;

        public long active
        {
            get => _active;
            set => setFieldIfDifferent(ref _active, value, ColumnNames.ACTIVE);
        }

        private long _ordernum;

        public long ordernum
        {
            get => _ordernum;
            set => setFieldIfDifferent(ref _ordernum, value, ColumnNames.ORDERNUM);
        }

        private static string _tableName;
        /// <summary>
        /// Computed from the class name on first read, giving "rcmtwgltype", the same text as the
        /// table name in initTableDef, and cached afterward.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                    _tableName = typeof(rcmtwgltype).Name;
                return _tableName;
            }
        }
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Fields are passed by ref, not through the properties, so the mapper can write them
            // without going through setFieldIfDifferent.
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _rcmgltypenum, Columns.RCMGLTYPENUM);
                objectMapper.MapColumn(ref _rcmgltypedesc, Columns.RCMGLTYPEDESC);
                objectMapper.MapColumn(ref _active, Columns.ACTIVE);
                objectMapper.MapColumn(ref _ordernum, Columns.ORDERNUM);
            });
        }

        /// <summary>
        /// A zero key counts as unassigned. A key already set is kept, so a second call does not
        /// draw another number.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (rcmgltypenum == 0)
            {
                // Assigning through the property rather than the field routes the new key through
                // setFieldIfDifferent, like any other change.
                rcmgltypenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementTreasuryWorkstationGLTypeNum);
            }
            
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        #endregion

        #region Constructors
        internal static TableDefinition initTableDef()
        {
            // The commented numbers are array positions. The index below refers to position 0, the
            // key column.
            ColumnDefinition[] columns =
            {
				/* 0*/ new ColumnDefinition(ColumnNames.RCMGLTYPENUM, DataType.Integer){Property = @"_rcmgltypenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 1198},
				/* 1*/ new ColumnDefinition(ColumnNames.RCMGLTYPEDESC, DataType.Char, 255){Property = @"_rcmgltypedesc", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				/* 2*/ new ColumnDefinition(ColumnNames.ACTIVE, DataType.Integer){Property = @"_active", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				/* 3*/ new ColumnDefinition(ColumnNames.ORDERNUM, DataType.Integer){Property = @"_ordernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}
            };

            // Enforces unique values for the primary key column.
            IndexDefinition[] indexes =
            {
                new IndexDefinition("rcmtwgltype1", new[] { columns[0] })
                            {
                                IsUnique = true,
                            }
            };

            return new TableDefinition(@"rcmtwgltype", columns, indexes,
#pragma warning disable 612, 618
                DbSpace.None,
#pragma warning restore 612, 618
                typeof (rcmtwgltype), @"dranerel");
        }
        #endregion
    }

    #endregion

}
