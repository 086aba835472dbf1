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
    /// Each instance is one row of cvswfnamedlayout. The table definition is built once per type
    /// and shared by all instances.
    /// </summary>
    [Serializable]
    public sealed class cvswfnamedlayout : Meldanix.Data.DataObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="cvswfnamedlayout"/> class.
        /// </summary>
        public cvswfnamedlayout()
        {
        }

        /// <summary>
        /// Returns the definition of the database table this class represents.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Sets the value of the this object's cvswflayoutnum property based on the 
        /// incremental key contained in the _dranerelInc table.
        /// </summary>
        /// <param name="dataSourceName">Name of the database the object will be stored in</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero means no key has been assigned yet, so a key is generated only for a new row. A
            // row loaded or given a nonzero number keeps it, so calling this again never changes
            // an existing key.
            if (cvswflayoutnum == 0)
            {
                // maxnum generation ArgumentName=cvswflayoutnum
                // The key comes from the legacy key generator for this data source, not from a
                // database identity. That is why the column below has IsIdentity = false and a
                // MaxNumKey of 707.
                cvswflayoutnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.CVSWFLayoutNum);
            }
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
        /// Returns or sets the value of the 'cvswflayoutnum' column.
        /// </summary>
        public System.Int64 cvswflayoutnum
        {
            get
            {
                return _cvswflayoutnum;
            }
            set
            {
                this.setFieldIfDifferent(ref _cvswflayoutnum, value, @"cvswflayoutnum");
            }
        }

        /// <summary>
        /// Returns or sets the value of the 'layoutname' column.
        /// </summary>
        public System.String layoutname
        {
            get
            {
                return _layoutname;
            }
            set
            {
                this.setFieldIfDifferent(ref _layoutname, value, @"layoutname");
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
        /// The name of the associated database table.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // The table name is taken from the class name, so renaming the class changes
                    // TableName. It would then no longer match the "cvswfnamedlayout" literal
                    // passed to TableDefinition.
                    _tableName = typeof (cvswfnamedlayout).Name;
                }
                return _tableName;
            }
        }

        #endregion

        #region Private Members

        private System.Int64 _cvswflayoutnum;
        /// <summary>
        /// A new object starts with the shared default string rather than null.
        /// </summary>
        private System.String _layoutname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private System.Int64 _obblobnum;
        private static string _tableName;

        /// <summary>
        /// Static fields are never part of instance serialization anyway. The definition is rebuilt
        /// by the type initializer in each process.
        /// </summary>
        [NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Builds the column and index definitions of the database table.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // The Property strings must match the private field names exactly. The column order
            // also matters, because the index below refers to a column by its array position.
            Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[]
            {
                new Meldanix.Data.ColumnDefinition("cvswflayoutnum", Meldanix.Data.DataType.Integer)
                {
                    // This is the only column here that SetMaxnumKey fills. 707 pairs this column
                    // with its legacy key counter.
                    Property = "_cvswflayoutnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 707
                },
                new Meldanix.Data.ColumnDefinition("layoutname", Meldanix.Data.DataType.Char, 50L)
                {
                    Property = "_layoutname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("obblobnum", Meldanix.Data.DataType.Integer)
                {
                    Property = "_obblobnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                }
            };

            // A unique index on the key column means a duplicate cvswflayoutnum is rejected by the
            // database.
            Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[]
            {
                new Meldanix.Data.IndexDefinition("cvswfnamedlayout1", new Meldanix.Data.ColumnDefinition[] { columns[0] }, Meldanix.Data.DbSpace.Default)
                {
                    IsUnique = true
                }
            };

            // Columns reads _tableDef, so this method must not touch Columns or ColumnNames. Doing
            // so while _tableDef is still null would build the columns against a missing
            // definition.
            return new Meldanix.Data.TableDefinition("cvswfnamedlayout", columns, indexes, Meldanix.Data.DbSpace.Default, typeof (cvswfnamedlayout), "dranerel");
        }

        /// <summary>
        /// Establish the mapping between database columns and object
        /// properties.
        /// </summary>
        /// <param name="builder"></param>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // Columns are mapped by reference into the private fields, so a load bypasses the
            // property setters and their change tracking.
            builder.SetMapAction(
                objectMapper =>
                    {
                        // Map columns
                        objectMapper.MapColumn(ref _cvswflayoutnum, Columns.CVSWFLAYOUTNUM);
                        objectMapper.MapColumn(ref _layoutname, Columns.LAYOUTNAME);
                        objectMapper.MapColumn(ref _obblobnum, Columns.OBBLOBNUM);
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
            /// Each column object is created from the table definition built above. A name here
            /// that is missing from that definition would break at type initialization.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn CVSWFLAYOUTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.CVSWFLAYOUTNUM, _tableDef);
            public static readonly Meldanix.Data.CharColumn LAYOUTNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.LAYOUTNAME, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn OBBLOBNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.OBBLOBNUM, _tableDef);
            /// <summary>
            /// All lists every column in the same order as the definition.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(
                new Meldanix.Data.DatabaseColumn[] { CVSWFLAYOUTNUM, LAYOUTNAME, OBBLOBNUM }.AsEnumerable());
        }

        /// <summary>
        /// The names of the columns of the database table.
        /// </summary>
        public static class ColumnNames
        {
            public const string CVSWFLAYOUTNUM = "cvswflayoutnum";
            public const string LAYOUTNAME = "layoutname";
            public const string OBBLOBNUM = "obblobnum";
        }

        #endregion
    }

    #endregion
}
