/*
 * Maps rows of the "cycle" table, held in the Config database space, to a serializable data object
 * with twelve columns. initTableDef builds one static TableDefinition per type.
 * GetTableDefinition, the nested Columns descriptors and, through them, the mapping lambda
 * registered in InitializeColumns all share it. Each public property returns its private field and
 * writes through setFieldIfDifferent with the column's name. The primary key is the pair
 * institution plus cyclenum. SetMaxnumKey does nothing, so callers must assign both key values
 * before the object is stored.
 */
using System;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using Meldanix.Types;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    #region DataObject

    /// <summary>
    /// Instance fields carry one row's values, while the table definition lives in static state
    /// shared by every instance of this sealed type.
    /// </summary>
    [Serializable]
    public sealed class cycle : Meldanix.Data.DataObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="cycle"/> class.
        /// </summary>
        public cycle()
        {
        }

        /// <summary>
        /// Returns the definition of the database table this class represents.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            // Returns the single static definition built by initTableDef during type
            // initialization, so every instance reports the same object; column changes belong in
            // initTableDef, not here.
            return _tableDef;
        }

        /// <summary>
        /// This table has no incremental key, so nothing is set.
        /// </summary>
        /// <param name="dataSourceName">Name of the database the object will be stored in</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Indicates whether this data object requires the use of non-standard key generation logic
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            // Returns false here, and SetMaxnumKey above is empty, so neither path supplies
            // institution or cyclenum; a new object keeps both at 0 until the caller sets them.
            get { return false; }
        }

        #region Properties

        /// <summary>
        /// Returns or sets the value of the 'institution' column.
        /// </summary>
        public System.Int64 institution
        {
            get
            {
                return _institution;
            }
            set
            {
                // The third argument is the same text as ColumnNames.INSTITUTION;
                // setFieldIfDifferent receives the field by reference, the new value and that
                // name, so keep the literal in step with the column name if either is renamed.
                this.setFieldIfDifferent(ref _institution, value, @"institution");
            }
        }

        /// <summary>
        /// Returns or sets the value of the 'cyclenum' column.
        /// </summary>
        public System.Int64 cyclenum
        {
            get
            {
                return _cyclenum;
            }
            set
            {
                // cyclenum is the second half of the composite primary key, together with
                // institution; both must be set for a distinct row.
                this.setFieldIfDifferent(ref _cyclenum, value, @"cyclenum");
            }
        }

        /// <summary>
        /// Returns or sets the value of the 'cyclename' column.
        /// </summary>
        public System.String cyclename
        {
            get
            {
                return _cyclename;
            }
            set
            {
                // The column is declared as Char with length 80 in initTableDef; this setter does
                // not trim the value or check its length.
                this.setFieldIfDifferent(ref _cyclename, value, @"cyclename");
            }
        }

        /// <summary>
        /// Returns or sets the value of the 'cycleday' column.
        /// </summary>
        public System.Int64 cycleday
        {
            get
            {
                return _cycleday;
            }
            set
            {
                this.setFieldIfDifferent(ref _cycleday, value, @"cycleday");
            }
        }

        /// <summary>
        /// Returns or sets the value of the 'cycleflag' column.
        /// </summary>
        public System.Int64 cycleflag
        {
            get
            {
                return _cycleflag;
            }
            set
            {
                this.setFieldIfDifferent(ref _cycleflag, value, @"cycleflag");
            }
        }

        /// <summary>
        /// Returns or sets the value of the 'diskgroupnum' column.
        /// </summary>
        public System.Int64 diskgroupnum
        {
            get
            {
                return _diskgroupnum;
            }
            set
            {
                this.setFieldIfDifferent(ref _diskgroupnum, value, @"diskgroupnum");
            }
        }

        /// <summary>
        /// Returns or sets the value of the 'logicalplatternum' column.
        /// </summary>
        public System.Int64 logicalplatternum
        {
            get
            {
                return _logicalplatternum;
            }
            set
            {
                this.setFieldIfDifferent(ref _logicalplatternum, value, @"logicalplatternum");
            }
        }

        /// <summary>
        /// Returns or sets the value of the 'diskthreshold' column.
        /// </summary>
        public System.Int64 diskthreshold
        {
            get
            {
                return _diskthreshold;
            }
            set
            {
                this.setFieldIfDifferent(ref _diskthreshold, value, @"diskthreshold");
            }
        }

        /// <summary>
        /// Returns or sets the value of the 'begrange' column.
        /// </summary>
        public System.String begrange
        {
            get
            {
                return _begrange;
            }
            set
            {
                // begrange and endrange are both Char columns of length 30; nothing in this class
                // compares the two values or checks their lengths.
                this.setFieldIfDifferent(ref _begrange, value, @"begrange");
            }
        }

        /// <summary>
        /// Returns or sets the value of the 'endrange' column.
        /// </summary>
        public System.String endrange
        {
            get
            {
                return _endrange;
            }
            set
            {
                this.setFieldIfDifferent(ref _endrange, value, @"endrange");
            }
        }

        /// <summary>
        /// Returns or sets the value of the 'keytypenum' column.
        /// </summary>
        public System.Int64 keytypenum
        {
            get
            {
                return _keytypenum;
            }
            set
            {
                this.setFieldIfDifferent(ref _keytypenum, value, @"keytypenum");
            }
        }

        /// <summary>
        /// Returns or sets the value of the 'tmpdiskgroupnum' column.
        /// </summary>
        public System.Int64 tmpdiskgroupnum
        {
            get
            {
                return _tmpdiskgroupnum;
            }
            set
            {
                this.setFieldIfDifferent(ref _tmpdiskgroupnum, value, @"tmpdiskgroupnum");
            }
        }

        /// <summary>
        /// The name of the associated database table.
        /// </summary>
        public static string TableName
        {
            get
            {
                // Caches the type's simple name, "cycle", which is the same text initTableDef
                // passes as the table name. Concurrent first calls may each assign it, but they
                // always store the same string.
                if (_tableName == null)
                {
                    _tableName = typeof (cycle).Name;
                }
                return _tableName;
            }
        }

        #endregion

        #region Private Members

        /// <summary>
        /// Both key fields start at 0, the Int64 default, since nothing in this class assigns them.
        /// </summary>
        private System.Int64 _institution;
        private System.Int64 _cyclenum;
        /// <summary>
        /// String fields start at the shared default string rather than null, so reading cyclename,
        /// begrange or endrange on a fresh object yields that default.
        /// </summary>
        private System.String _cyclename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private System.Int64 _cycleday;
        private System.Int64 _cycleflag;
        private System.Int64 _diskgroupnum;
        private System.Int64 _logicalplatternum;
        private System.Int64 _diskthreshold;
        private System.String _begrange = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private System.String _endrange = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private System.Int64 _keytypenum;
        private System.Int64 _tmpdiskgroupnum;
        private static string _tableName;

        /// <summary>
        /// Assigned once when the type initializes, by calling initTableDef. The nested Columns
        /// class reads this field to build its descriptors. Reading a static field of cycle runs
        /// cycle's type initializer first, so the definition is in place before any descriptor is
        /// created.
        /// </summary>
        [NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Builds the column and index definitions of the database table.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // Array order matters because the index below refers to columns by position:
            // columns[0] is institution and columns[1] is cyclenum. Inserting a column ahead of
            // them would change which columns the index covers.
            Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[]
            {
                new Meldanix.Data.ColumnDefinition("institution", Meldanix.Data.DataType.Integer)
                {
                    // IsPrimary is true on both institution and cyclenum, making the key
                    // composite. MaxNumKey stays 0 on every column here, consistent with
                    // SetMaxnumKey doing nothing.
                    Property = "_institution", IsPrimary = true, IsIdentity = false, MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("cyclenum", Meldanix.Data.DataType.Integer)
                {
                    Property = "_cyclenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("cyclename", Meldanix.Data.DataType.Char, 80L)
                {
                    Property = "_cyclename", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("cycleday", Meldanix.Data.DataType.Integer)
                {
                    Property = "_cycleday", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("cycleflag", Meldanix.Data.DataType.Integer)
                {
                    Property = "_cycleflag", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("diskgroupnum", Meldanix.Data.DataType.Integer)
                {
                    Property = "_diskgroupnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("logicalplatternum", Meldanix.Data.DataType.Integer)
                {
                    Property = "_logicalplatternum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("diskthreshold", Meldanix.Data.DataType.Integer)
                {
                    Property = "_diskthreshold", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("begrange", Meldanix.Data.DataType.Char, 30L)
                {
                    Property = "_begrange", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("endrange", Meldanix.Data.DataType.Char, 30L)
                {
                    Property = "_endrange", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("keytypenum", Meldanix.Data.DataType.Integer)
                {
                    Property = "_keytypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("tmpdiskgroupnum", Meldanix.Data.DataType.Integer)
                {
                    Property = "_tmpdiskgroupnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                }
            };

            // The single index, cycle2, lists cyclenum before institution, the reverse of their
            // column order. It sets no IsUnique, so the index itself declares no uniqueness.
            Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[]
            {
                new Meldanix.Data.IndexDefinition("cycle2", new Meldanix.Data.ColumnDefinition[] { columns[1], columns[0] }, Meldanix.Data.DbSpace.Config)
            };

            // The table and its index are both placed in DbSpace.Config, and the type argument
            // ties the definition back to this class.
            return new Meldanix.Data.TableDefinition("cycle", columns, indexes, Meldanix.Data.DbSpace.Config, typeof (cycle), "dranerel");
        }

        /// <summary>
        /// Establish the mapping between database columns and object
        /// properties.
        /// </summary>
        /// <param name="builder"></param>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // Registers a lambda instead of mapping at once. The lambda captures this instance, so
            // when the action runs it binds this object's twelve fields by reference to their
            // descriptors in Columns.
            builder.SetMapAction(
                objectMapper =>
                    {
                        // Map columns
                        objectMapper.MapColumn(ref _institution, Columns.INSTITUTION);
                        // Mapping order follows the column array in initTableDef; each field pairs
                        // with the Columns entry of the same name and matching column type.
                        objectMapper.MapColumn(ref _cyclenum, Columns.CYCLENUM);
                        objectMapper.MapColumn(ref _cyclename, Columns.CYCLENAME);
                        objectMapper.MapColumn(ref _cycleday, Columns.CYCLEDAY);
                        objectMapper.MapColumn(ref _cycleflag, Columns.CYCLEFLAG);
                        objectMapper.MapColumn(ref _diskgroupnum, Columns.DISKGROUPNUM);
                        objectMapper.MapColumn(ref _logicalplatternum, Columns.LOGICALPLATTERNUM);
                        objectMapper.MapColumn(ref _diskthreshold, Columns.DISKTHRESHOLD);
                        objectMapper.MapColumn(ref _begrange, Columns.BEGRANGE);
                        objectMapper.MapColumn(ref _endrange, Columns.ENDRANGE);
                        objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
                        objectMapper.MapColumn(ref _tmpdiskgroupnum, Columns.TMPDISKGROUPNUM);
                    });
        }

        #endregion

        #region Columns

        /// <summary>
        /// The columns of the database table.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Each descriptor is created from its column name and the shared _tableDef. The
            /// generic argument matches the DataType given in initTableDef: IntegerColumn for
            /// Integer, CharColumn for Char.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn INSTITUTION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.INSTITUTION, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn CYCLENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.CYCLENUM, _tableDef);
            /// <summary>
            /// CharColumn matches the Char column of length 80 declared for cyclename.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn CYCLENAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.CYCLENAME, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn CYCLEDAY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.CYCLEDAY, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn CYCLEFLAG = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.CYCLEFLAG, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn DISKGROUPNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.DISKGROUPNUM, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn LOGICALPLATTERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.LOGICALPLATTERNUM, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn DISKTHRESHOLD = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.DISKTHRESHOLD, _tableDef);
            /// <summary>
            /// begrange and endrange use CharColumn to match their Char columns of length 30.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn BEGRANGE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.BEGRANGE, _tableDef);
            public static readonly Meldanix.Data.CharColumn ENDRANGE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.ENDRANGE, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn KEYTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.KEYTYPENUM, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn TMPDISKGROUPNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.TMPDISKGROUPNUM, _tableDef);
            /// <summary>
            /// All gathers the twelve descriptors in the same order as the column array. Static
            /// initializers run top to bottom, so every descriptor above is already set when All is
            /// built. A column added to the table must also be listed here to appear in All.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(
                new Meldanix.Data.DatabaseColumn[]
                {
                    INSTITUTION, CYCLENUM, CYCLENAME, CYCLEDAY, CYCLEFLAG, DISKGROUPNUM,
                    LOGICALPLATTERNUM, DISKTHRESHOLD, BEGRANGE, ENDRANGE, KEYTYPENUM, TMPDISKGROUPNUM
                }.AsEnumerable());
        }

        /// <summary>
        /// The names of the columns of the database table.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Plain name constants. Each equals the first argument of its ColumnDefinition in
            /// initTableDef and the literal passed by the matching property setter.
            /// </summary>
            public const string INSTITUTION = "institution";
            public const string CYCLENUM = "cyclenum";
            public const string CYCLENAME = "cyclename";
            public const string CYCLEDAY = "cycleday";
            public const string CYCLEFLAG = "cycleflag";
            public const string DISKGROUPNUM = "diskgroupnum";
            public const string LOGICALPLATTERNUM = "logicalplatternum";
            public const string DISKTHRESHOLD = "diskthreshold";
            public const string BEGRANGE = "begrange";
            public const string ENDRANGE = "endrange";
            public const string KEYTYPENUM = "keytypenum";
            public const string TMPDISKGROUPNUM = "tmpdiskgroupnum";
        }

        #endregion
    }

    #endregion
}
