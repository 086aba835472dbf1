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
    /// Each instance is one row of cvswfuserlayoutdata. No column is a primary key, so rows are
    /// told apart only by their values.
    /// </summary>
    [Serializable]
    public sealed class cvswfuserlayoutdata : Meldanix.Data.DataObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="cvswfuserlayoutdata"/> class.
        /// </summary>
        public cvswfuserlayoutdata()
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
        /// Returns or sets the value of the 'seqnum' column.
        /// </summary>
        public System.Int64 seqnum
        {
            get
            {
                return _seqnum;
            }
            set
            {
                this.setFieldIfDifferent(ref _seqnum, value, @"seqnum");
            }
        }

        /// <summary>
        /// Returns or sets the value of the 'obblobdata' column.
        /// </summary>
        public System.String obblobdata
        {
            get
            {
                return _obblobdata;
            }
            set
            {
                // The stored column is varchar(64000). Longer text is not truncated or checked
                // here.
                this.setFieldIfDifferent(ref _obblobdata, value, @"obblobdata");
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
                    // The table name comes from the class name and must stay equal to the literal
                    // used in initTableDef.
                    _tableName = typeof (cvswfuserlayoutdata).Name;
                }
                return _tableName;
            }
        }

        #endregion

        #region Private Members

        private System.Int64 _obblobnum;
        private System.Int64 _seqnum;
        /// <summary>
        /// A new object starts with the shared default string rather than null.
        /// </summary>
        private System.String _obblobdata = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private static string _tableName;

        [NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Builds the column and index definitions of the database table.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // The Property strings must match the private field names. The index below refers to
            // columns[0], so reordering this array would move the index to a different column.
            Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[]
            {
                new Meldanix.Data.ColumnDefinition("obblobnum", Meldanix.Data.DataType.Integer)
                {
                    // Nothing here is primary or generated, so obblobnum and seqnum must be set by
                    // the caller before storing.
                    Property = "_obblobnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("seqnum", Meldanix.Data.DataType.Integer)
                {
                    Property = "_seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("obblobdata", Meldanix.Data.DataType.Varchar, 64000L)
                {
                    Property = "_obblobdata", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                }
            };

            // This index has no IsUnique flag, so several rows may share one obblobnum.
            Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[]
            {
                new Meldanix.Data.IndexDefinition("cvswfuserlayoutdata1", new Meldanix.Data.ColumnDefinition[] { columns[0] }, Meldanix.Data.DbSpace.Default)
            };

            // Columns depends on _tableDef, so this method must not read Columns.
            return new Meldanix.Data.TableDefinition("cvswfuserlayoutdata", columns, indexes, Meldanix.Data.DbSpace.Default, typeof (cvswfuserlayoutdata), "dranerel");
        }

        /// <summary>
        /// Establish the mapping between database columns and object
        /// properties.
        /// </summary>
        /// <param name="builder"></param>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // Mapping writes straight into the fields and skips setFieldIfDifferent.
            builder.SetMapAction(
                objectMapper =>
                    {
                        // Map columns
                        objectMapper.MapColumn(ref _obblobnum, Columns.OBBLOBNUM);
                        objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                        objectMapper.MapColumn(ref _obblobdata, Columns.OBBLOBDATA);
                    });
        }

        #endregion

        #region Columns

        /// <summary>
        /// The columns of the database table.
        /// </summary>
        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn OBBLOBNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.OBBLOBNUM, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn SEQNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.SEQNUM, _tableDef);
            /// <summary>
            /// The column is created as VarcharColumn to match the Varchar type in the definition.
            /// The two must change together.
            /// </summary>
            public static readonly Meldanix.Data.VarcharColumn OBBLOBDATA = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.VarcharColumn>(ColumnNames.OBBLOBDATA, _tableDef);
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(
                new Meldanix.Data.DatabaseColumn[] { OBBLOBNUM, SEQNUM, OBBLOBDATA }.AsEnumerable());
        }

        /// <summary>
        /// The names of the columns of the database table.
        /// </summary>
        public static class ColumnNames
        {
            public const string OBBLOBNUM = "obblobnum";
            public const string SEQNUM = "seqnum";
            public const string OBBLOBDATA = "obblobdata";
        }

        #endregion
    }

    #endregion
}
