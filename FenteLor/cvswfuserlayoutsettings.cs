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
    /// Each instance is one row of cvswfuserlayoutsettings. No column is a primary key, and no key
    /// is generated.
    /// </summary>
    [Serializable]
    public sealed class cvswfuserlayoutsettings : Meldanix.Data.DataObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="cvswfuserlayoutsettings"/> class.
        /// </summary>
        public cvswfuserlayoutsettings()
        {
        }

        /// <summary>
        /// Returns the definition of the database table this class represents.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            // The definition is shared by all instances.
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
            get { return false; }
        }

        #region Properties

        /// <summary>
        /// Returns or sets the value of the 'usernum' column.
        /// </summary>
        public System.Int64 usernum
        {
            get
            {
                return _usernum;
            }
            set
            {
                this.setFieldIfDifferent(ref _usernum, value, @"usernum");
            }
        }

        /// <summary>
        /// Returns or sets the value of the 'usergroupnum' column.
        /// </summary>
        public System.Int64 usergroupnum
        {
            get
            {
                return _usergroupnum;
            }
            set
            {
                this.setFieldIfDifferent(ref _usergroupnum, value, @"usergroupnum");
            }
        }

        /// <summary>
        /// Returns or sets the value of the 'priority' column.
        /// </summary>
        public System.Int64 priority
        {
            get
            {
                return _priority;
            }
            set
            {
                this.setFieldIfDifferent(ref _priority, value, @"priority");
            }
        }

        /// <summary>
        /// Returns or sets the value of the 'lastupdated' column.
        /// </summary>
        public System.DateTime lastupdated
        {
            get
            {
                return _lastupdated;
            }
            set
            {
                // DateTime is a value type, so lastupdated is never null. An unset row holds the
                // shared default date rather than DateTime.MinValue, unless that default equals
                // it.
                this.setFieldIfDifferent(ref _lastupdated, value, @"lastupdated");
            }
        }

        /// <summary>
        /// Returns or sets the value of the 'obblobnum' column.
        /// </summary>
        public System.Int64 obblobnum
        {
            get
            {
                return _obblobnum;
            }
            set
            {
                this.setFieldIfDifferent(ref _obblobnum, value, @"obblobnum");
            }
        }

        /// <summary>
        /// Returns or sets the value of the 'flags' column.
        /// </summary>
        public System.Int64 flags
        {
            get
            {
                return _flags;
            }
            set
            {
                this.setFieldIfDifferent(ref _flags, value, @"flags");
            }
        }

        /// <summary>
        /// The name of the associated database table.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // The table name comes from the class name and must stay equal to the
                    // "cvswfuserlayoutsettings" literal.
                    _tableName = typeof (cvswfuserlayoutsettings).Name;
                }
                return _tableName;
            }
        }

        #endregion

        #region Private Members

        private System.Int64 _usernum;
        private System.Int64 _usergroupnum;
        private System.Int64 _priority;
        /// <summary>
        /// This field starts at the shared default date, and the other columns start at zero.
        /// </summary>
        private System.DateTime _lastupdated = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private System.Int64 _obblobnum;
        private System.Int64 _flags;
        private static string _tableName;

        [NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Builds the column and index definitions of the database table.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // The Property strings must match the field names. The two indexes refer to positions
            // 0 and 1, so usernum and usergroupnum must keep those places.
            Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[]
            {
                new Meldanix.Data.ColumnDefinition("usernum", Meldanix.Data.DataType.Integer)
                {
                    // No column is primary or generated, so the caller supplies every value, and
                    // SetMaxnumKey does nothing.
                    Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("usergroupnum", Meldanix.Data.DataType.Integer)
                {
                    Property = "_usergroupnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("priority", Meldanix.Data.DataType.Integer)
                {
                    Property = "_priority", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("lastupdated", Meldanix.Data.DataType.DateTime)
                {
                    Property = "_lastupdated", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("obblobnum", Meldanix.Data.DataType.Integer)
                {
                    Property = "_obblobnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Integer)
                {
                    Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                }
            };

            // There are separate non-unique indexes on usernum and usergroupnum, so several rows
            // may share a user or a group.
            Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[]
            {
                new Meldanix.Data.IndexDefinition("cvswfuserlayoutsettings1", new Meldanix.Data.ColumnDefinition[] { columns[0] }, Meldanix.Data.DbSpace.Default),
                new Meldanix.Data.IndexDefinition("cvswfuserlayoutsettings2", new Meldanix.Data.ColumnDefinition[] { columns[1] }, Meldanix.Data.DbSpace.Default)
            };

            // Columns depends on _tableDef, so this method must not read Columns.
            return new Meldanix.Data.TableDefinition("cvswfuserlayoutsettings", columns, indexes, Meldanix.Data.DbSpace.Default, typeof (cvswfuserlayoutsettings), "dranerel");
        }

        /// <summary>
        /// Establish the mapping between database columns and object
        /// properties.
        /// </summary>
        /// <param name="builder"></param>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // Values are mapped into the fields directly, skipping setFieldIfDifferent.
            builder.SetMapAction(
                objectMapper =>
                    {
                        // Map columns
                        objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                        objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
                        objectMapper.MapColumn(ref _priority, Columns.PRIORITY);
                        objectMapper.MapColumn(ref _lastupdated, Columns.LASTUPDATED);
                        objectMapper.MapColumn(ref _obblobnum, Columns.OBBLOBNUM);
                        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                    });
        }

        #endregion

        #region Columns

        /// <summary>
        /// The columns of the database table.
        /// </summary>
        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn USERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.USERNUM, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn USERGROUPNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.USERGROUPNUM, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn PRIORITY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.PRIORITY, _tableDef);
            /// <summary>
            /// The column is created as DateTimeColumn to match the DateTime type in the
            /// definition.
            /// </summary>
            public static readonly Meldanix.Data.DateTimeColumn LASTUPDATED = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>(ColumnNames.LASTUPDATED, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn OBBLOBNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.OBBLOBNUM, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.FLAGS, _tableDef);
            /// <summary>
            /// All lists every column in the same order as the definition.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(
                new Meldanix.Data.DatabaseColumn[] { USERNUM, USERGROUPNUM, PRIORITY, LASTUPDATED, OBBLOBNUM, FLAGS }.AsEnumerable());
        }

        /// <summary>
        /// The names of the columns of the database table.
        /// </summary>
        public static class ColumnNames
        {
            public const string USERNUM = "usernum";
            public const string USERGROUPNUM = "usergroupnum";
            public const string PRIORITY = "priority";
            public const string LASTUPDATED = "lastupdated";
            public const string OBBLOBNUM = "obblobnum";
            public const string FLAGS = "flags";
        }

        #endregion
    }

    #endregion
}
