/*
 * Maps the rcmbatchvalstatus table to a serializable data object that holds three long values and
 * an error message string tied to a batch. initTableDef builds a single static TableDefinition
 * with four columns and two non-unique single-column indexes in the Standard db space, and
 * GetTableDefinition returns it to the base class. Setters pass each change to setFieldIfDifferent
 * with a ColumnNames constant. InitializeColumns binds the fields by ref to their typed Columns
 * handles.
 */
using System;

namespace FenteLor
{
    /// <summary>
    /// An object representation of the 'rcmbatchvalstatus' table.
    /// </summary>
    [System.Serializable]
    public sealed partial class rcmbatchvalstatus : Meldanix.Data.DataObject
    {
        #region Constructor

        public rcmbatchvalstatus()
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
        /// Indexed by rcmbatchvalstatus1, which is passed as the main index but not marked unique.
        /// A batch can therefore own many of these rows.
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
        /// Indexed by rcmbatchvalstatus2, and duplicates are allowed.
        /// </summary>
        public long rcmvalstatnum
        {
            get
            {
                return _rcmvalstatnum;
            }
            set
            {
                setFieldIfDifferent(ref _rcmvalstatnum, value, ColumnNames.RCMVALSTATNUM);
            }
        }

        /// <summary>
        /// Stored as an Integer column with no index in this definition.
        /// </summary>
        public long rcmgrdcolenum
        {
            get
            {
                return _rcmgrdcolenum;
            }
            set
            {
                setFieldIfDifferent(ref _rcmgrdcolenum, value, ColumnNames.RCMGRDCOLENUM);
            }
        }

        /// <summary>
        /// The setter passes the string on as given. This class neither checks it against the
        /// 128-character column width nor replaces null with the default string, which only the
        /// field initializer supplies.
        /// </summary>
        public string rcmerrormsg
        {
            get
            {
                return _rcmerrormsg;
            }
            set
            {
                setFieldIfDifferent(ref _rcmerrormsg, value, ColumnNames.RCMERRORMSG);
            }
        }

        #endregion

        #region Private Variables

        /// <summary>
        /// The three long fields start at 0. Only the message field has an explicit initial value.
        /// </summary>
        private long _batchnum;
        private long _rcmvalstatnum;
        private long _rcmgrdcolenum;
        /// <summary>
        /// Starts at the shared schema default string, not null.
        /// </summary>
        private string _rcmerrormsg = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        #endregion

        #region Static Fields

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
                    _tableName = typeof(rcmbatchvalstatus).Name;
                }
                return _tableName;
            }
        }

        #endregion

        #region Public Methods

        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // The four fields are mapped by ref. A field missing here is not carried between the
            // object and the table.
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
                objectMapper.MapColumn(ref _rcmvalstatnum, Columns.RCMVALSTATNUM);
                objectMapper.MapColumn(ref _rcmgrdcolenum, Columns.RCMGRDCOLENUM);
                objectMapper.MapColumn(ref _rcmerrormsg, Columns.RCMERRORMSG);
            });
        }

        /// <summary>
        /// Does nothing. This table has no primary or generated key column.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        #endregion

        #region Public Override Properties

        /// <summary>
        /// Returns false. The empty SetMaxnumKey is this table's only key step.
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
        /// Built once by the static initializer and shared by every instance and by the Columns
        /// class.
        /// </summary>
        [System.NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        #endregion

        #region Table Schema Definition

        /// <summary>
        /// Defines no primary key. Rows are found through the non-unique batchnum and rcmvalstatnum
        /// indexes.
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
            var _rcmvalstatnum_col = new Meldanix.Data.ColumnDefinition("rcmvalstatnum", Meldanix.Data.DataType.Integer)
            {
                Property = "_rcmvalstatnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            var _rcmgrdcolenum_col = new Meldanix.Data.ColumnDefinition("rcmgrdcolenum", Meldanix.Data.DataType.Integer)
            {
                Property = "_rcmgrdcolenum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            // Char column of width 128, so the error message column holds at most 128 characters.
            var _rcmerrormsg_col = new Meldanix.Data.ColumnDefinition("rcmerrormsg", Meldanix.Data.DataType.Char, 128)
            {
                Property = "_rcmerrormsg",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };

            // Indices
            var rcmbatchvalstatus_main_index = new Meldanix.Data.IndexDefinition("rcmbatchvalstatus1",
                new Meldanix.Data.ColumnDefinition[] { _batchnum_col }, Meldanix.Data.DbSpace.Standard);
            var _rcmvalstatnum_index = new Meldanix.Data.IndexDefinition("rcmbatchvalstatus2",
                new Meldanix.Data.ColumnDefinition[] { _rcmvalstatnum_col }, Meldanix.Data.DbSpace.Standard);

            // Column order here is the order that the map action and Columns.All follow, so
            // changing one means changing the others with it.
            return new Meldanix.Data.TableDefinition(
                "rcmbatchvalstatus",
                new Meldanix.Data.ColumnDefinition[] { _batchnum_col, _rcmvalstatnum_col, _rcmgrdcolenum_col, _rcmerrormsg_col },
                new Meldanix.Data.IndexDefinition[] { rcmbatchvalstatus_main_index, _rcmvalstatnum_index },
                Meldanix.Data.DbSpace.Standard,
                typeof(rcmbatchvalstatus),
                "dranerel");
        }

        #endregion

        #region Columns Definition

        /// <summary>
        /// Typed column handles created from _tableDef. All lists them in table-definition order.
        /// </summary>
        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn BATCHNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("batchnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn RCMVALSTATNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rcmvalstatnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn RCMGRDCOLENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rcmgrdcolenum", _tableDef);
            /// <summary>
            /// A CharColumn handle, matching the Char type given to rcmerrormsg in its
            /// ColumnDefinition.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn RCMERRORMSG = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("rcmerrormsg", _tableDef);
            /// <summary>
            /// Declared after the four handles, so their static initializers have already run when
            /// this array is built.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create((System.Collections.Generic.IEnumerable<Meldanix.Data.DatabaseColumn>)new Meldanix.Data.DatabaseColumn[] { BATCHNUM, RCMVALSTATNUM, RCMGRDCOLENUM, RCMERRORMSG });
        }

        /// <summary>
        /// Const names used by the setters. They are compiled into callers, so other assemblies
        /// that use them must be rebuilt after any change.
        /// </summary>
        public static class ColumnNames
        {
            public const string BATCHNUM = "batchnum";
            public const string RCMVALSTATNUM = "rcmvalstatnum";
            public const string RCMGRDCOLENUM = "rcmgrdcolenum";
            public const string RCMERRORMSG = "rcmerrormsg";
        }

        #endregion
    };
}
