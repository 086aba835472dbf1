/*
 * Maps the rcmbatchpostingstatus table, which pairs a batchnum with an rcmpoststatnum in two long
 * fields, to a serializable data object. The shared static TableDefinition places the table and
 * both of its single-column indexes in the Transaction db space, and GetTableDefinition returns it
 * to the base class. Setters pass changes to setFieldIfDifferent with ColumnNames constants, and
 * InitializeColumns binds the two fields by ref to their Columns handles.
 */
using System;

namespace FenteLor
{
    /// <summary>
    /// An object representation of the 'rcmbatchpostingstatus' table.
    /// </summary>
    [System.Serializable]
    public sealed partial class rcmbatchpostingstatus : Meldanix.Data.DataObject
    {
        #region Constructor

        public rcmbatchpostingstatus()
        {
        }

        #endregion

        #region Protected Methods

        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Not a key in this table. The value links the row to a batch and is indexed by
        /// rcmbatchpostingstatus1.
        /// </summary>
        public long batchnum
        {
            get
            {
                return _batchnum;
            }
            set
            {
                setFieldIfDifferent(ref _batchnum, value, ColumnNames.BATCHNUM);
            }
        }

        /// <summary>
        /// Second half of the pair, indexed by rcmbatchpostingstatus2. Neither index is marked
        /// unique.
        /// </summary>
        public long rcmpoststatnum
        {
            get
            {
                return _rcmpoststatnum;
            }
            set
            {
                setFieldIfDifferent(ref _rcmpoststatnum, value, ColumnNames.RCMPOSTSTATNUM);
            }
        }

        #endregion

        #region Private Variables

        /// <summary>
        /// Both fields start at 0, so a new object pairs batch 0 with status 0 until its values are
        /// set.
        /// </summary>
        private long _batchnum;
        private long _rcmpoststatnum;

        #endregion

        #region Static Fields

        /// <summary>
        /// Lazily filled by TableName. Concurrent first reads write the same value.
        /// </summary>
        [System.NonSerialized]
        private static string _tableName;

        #endregion

        #region Public Properties

        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(rcmbatchpostingstatus).Name;
                }
                return _tableName;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Binds both fields by ref, in the same order as the column array and Columns.All.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
                objectMapper.MapColumn(ref _rcmpoststatnum, Columns.RCMPOSTSTATNUM);
            });
        }

        /// <summary>
        /// Empty on purpose for this table. No column is primary or has a MaxNumKey, so there is no
        /// key to generate.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        #endregion

        #region Public Override Properties

        /// <summary>
        /// Returns false although this table has no key. The empty SetMaxnumKey above is its only
        /// key step.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        #endregion

        #region Static Fields

        /// <summary>
        /// Built once when the class's statics are first initialized. The Columns class below reads
        /// it.
        /// </summary>
        [System.NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        #endregion

        #region Table Schema Definition

        /// <summary>
        /// No primary key and no unique index. The same batchnum and rcmpoststatnum pair can be
        /// stored more than once.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // Columns
            var _batchnum_col = new Meldanix.Data.ColumnDefinition("batchnum", Meldanix.Data.DataType.Integer)
            {
                Property = "_batchnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            var _rcmpoststatnum_col = new Meldanix.Data.ColumnDefinition("rcmpoststatnum", Meldanix.Data.DataType.Integer)
            {
                Property = "_rcmpoststatnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };

            // Indices
            var _batchnum_index = new Meldanix.Data.IndexDefinition("rcmbatchpostingstatus1",
                new Meldanix.Data.ColumnDefinition[] { _batchnum_col }, Meldanix.Data.DbSpace.Transaction);
            var _rcmpoststatnum_index = new Meldanix.Data.IndexDefinition("rcmbatchpostingstatus2",
                new Meldanix.Data.ColumnDefinition[] { _rcmpoststatnum_col }, Meldanix.Data.DbSpace.Transaction);

            // Placed in the Transaction db space, and so are both of its indexes. The other two
            // batch tables here use Standard.
            return new Meldanix.Data.TableDefinition(
                "rcmbatchpostingstatus",
                new Meldanix.Data.ColumnDefinition[] { _batchnum_col, _rcmpoststatnum_col },
                new Meldanix.Data.IndexDefinition[] { _batchnum_index, _rcmpoststatnum_index },
                Meldanix.Data.DbSpace.Transaction,
                typeof(rcmbatchpostingstatus),
                "dranerel");
        }

        #endregion

        #region Columns Definition

        /// <summary>
        /// Bound to _tableDef, so these names must match the column definitions above.
        /// </summary>
        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn BATCHNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("batchnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn RCMPOSTSTATNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rcmpoststatnum", _tableDef);
            /// <summary>
            /// Declared after BATCHNUM and RCMPOSTSTATNUM because static readonly fields initialize
            /// in textual order. Declared earlier, it would capture nulls.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create((System.Collections.Generic.IEnumerable<Meldanix.Data.DatabaseColumn>)new Meldanix.Data.DatabaseColumn[] { BATCHNUM, RCMPOSTSTATNUM });
        }

        /// <summary>
        /// Constants passed by the setters. Each must equal the name given to its ColumnDefinition
        /// and its Columns handle.
        /// </summary>
        public static class ColumnNames
        {
            public const string BATCHNUM = "batchnum";
            public const string RCMPOSTSTATNUM = "rcmpoststatnum";
        }

        #endregion
    };
}
