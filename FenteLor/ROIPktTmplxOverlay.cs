/*
 * Defines roipkttmplxoverlay, a two-column MASTER table in which each row pairs a
 * roipackettmpltnum with a roitextoverlaynum. It has no primary column and no key generation, so
 * both values come from the caller. The only index is a non-unique one on roipackettmpltnum, so
 * one template number can appear in many rows. The static definition, column handles and field map
 * follow the same pattern as the other row classes.
 */
namespace FenteLor
{
    /// <summary>
    /// Data object that maps to the roipkttmplxoverlay table.
    /// </summary>
    [System.Serializable]
    public sealed class roipkttmplxoverlay : Meldanix.Data.DataObject
    {

        #region Database Schema

        #region Properties

        /// <summary>
        /// The two backing fields. InitializeColumns binds them by reference, and the Property
        /// strings in initTableDef name them.
        /// </summary>
        private long _roipackettmpltnum;
        private long _roitextoverlaynum;
        private static string _tableName;

        #endregion

        #region Database Methods
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #endregion

        #region Fields

        public long roipackettmpltnum
        {
            get
            {
                return _roipackettmpltnum;
            }
            set
            {
                // The column name passed here must match ColumnNames.ROIPACKETTMPLTNUM.
                setFieldIfDifferent(ref _roipackettmpltnum, value, "roipackettmpltnum");
            }
        }

        public long roitextoverlaynum
        {
            get
            {
                return _roitextoverlaynum;
            }
            set
            {
                setFieldIfDifferent(ref _roitextoverlaynum, value, "roitextoverlaynum");
            }
        }

        public static string TableName
        {
            get
            {
                if(_tableName == null)
                {
                    // nameof yields roipkttmplxoverlay, the same table name used in initTableDef.
                    _tableName = nameof(roipkttmplxoverlay);
                }
                return _tableName;
            }
        }

        #endregion

        #region Table and Columns

        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn ROIPACKETTMPLTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("roipackettmpltnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn ROITEXTOVERLAYNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("roitextoverlaynum", _tableDef);
            /// <summary>
            /// All holds both handles in definition order.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(ROIPACKETTMPLTNUM, ROITEXTOVERLAYNUM);
        }

        public static class ColumnNames
        {
            public const string ROIPACKETTMPLTNUM = "roipackettmpltnum";
            public const string ROITEXTOVERLAYNUM = "roitextoverlaynum";
        }

        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // Maps both fields by reference, template number first.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _roipackettmpltnum, Columns.ROIPACKETTMPLTNUM);
                objectMapper.MapColumn(ref _roitextoverlaynum, Columns.ROITEXTOVERLAYNUM);
            });
        }

        #endregion

        #region Keys

        /// <summary>
        /// Nothing is generated here, since neither column is marked primary. Both columns keep
        /// whatever the caller set, which is 0 by default.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration => false;

        #endregion

        #region Schema Init

        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            var columns = new Meldanix.Data.ColumnDefinition[2];
            columns[0] = new Meldanix.Data.ColumnDefinition("roipackettmpltnum", Meldanix.Data.DataType.INTEGER);
            columns[0].Property = "_roipackettmpltnum";
            // Neither column sets IsPrimary, so this definition gives the table no primary key.
            columns[0].IsPrimary = false;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0L;

            columns[1] = new Meldanix.Data.ColumnDefinition("roitextoverlaynum", Meldanix.Data.DataType.INTEGER);
            // roitextoverlaynum has no index of its own.
            columns[1].Property = "_roitextoverlaynum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0L;

            // The single index covers only the template column and is not marked unique. This
            // definition therefore allows both duplicate template numbers and duplicate pairs.
            var indexes = new Meldanix.Data.IndexDefinition[1];
            indexes[0] = new Meldanix.Data.IndexDefinition("roipkttmplxoverlay1", new[] { columns[0] }, Meldanix.Data.DbSpace.MASTER);

            return new Meldanix.Data.TableDefinition("roipkttmplxoverlay", columns, indexes, Meldanix.Data.DbSpace.MASTER, typeof(roipkttmplxoverlay), "dranerel");
        }

        /// <summary>
        /// Created at type initialization, before Columns reads it.
        /// </summary>
        [System.NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        #endregion

        #endregion

        /// <summary>
        /// Creates a new instance of <see cref="roipkttmplxoverlay"/> using default property values.
        /// </summary>
        public roipkttmplxoverlay()
        {
        }

    }
}
