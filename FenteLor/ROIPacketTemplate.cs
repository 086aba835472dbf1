/*
 * Defines the roipackettemplate data object, a four-column table stored in the MASTER space. It
 * follows the same layout as the other row classes: one static table definition built at type
 * initialization, typed Columns handles created from it, and a map action binding each handle to
 * its backing field by reference. Its one text column, templatename, is a CHAR of length 255, and
 * its default comes from a field initializer near the end of the class. SetMaxnumKey generates
 * roipackettmpltnum only while it is zero, so a number assigned earlier is kept.
 */
namespace FenteLor
{
    /// <summary>
    /// Data object that maps to the roipackettemplate table.
    /// </summary>
    [System.Serializable]
    public sealed class roipackettemplate : Meldanix.Data.DataObject
    {

        #region Database Schema

        #region Properties

        /// <summary>
        /// Backing fields named in the Property strings of initTableDef, so a rename must change
        /// both places. The field for templatename is declared below the schema region, together
        /// with its default.
        /// </summary>
        private long _roipackettmpltnum;
        private long _printformatnum;
        private long _flags;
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
                // The name string passed with each write must match the ColumnNames constant for
                // that column.
                setFieldIfDifferent(ref _roipackettmpltnum, value, "roipackettmpltnum");
            }
        }

        public string templatename
        {
            get
            {
                return _templatename;
            }
            set
            {
                // The string column goes through the same setter helper as the numeric ones.
                setFieldIfDifferent(ref _templatename, value, "templatename");
            }
        }

        public long printformatnum
        {
            get
            {
                return _printformatnum;
            }
            set
            {
                setFieldIfDifferent(ref _printformatnum, value, "printformatnum");
            }
        }

        public long flags
        {
            get
            {
                return _flags;
            }
            set
            {
                setFieldIfDifferent(ref _flags, value, "flags");
            }
        }

        public static string TableName
        {
            get
            {
                // nameof yields roipackettemplate, which matches the table name given to the
                // TableDefinition.
                if(_tableName == null)
                {
                    _tableName = nameof(roipackettemplate);
                }
                return _tableName;
            }
        }

        #endregion

        #region Table and Columns

        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn ROIPACKETTMPLTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("roipackettmpltnum", _tableDef);
            /// <summary>
            /// TEMPLATENAME is a CharColumn, matching its CHAR definition in initTableDef. The
            /// other handles are IntegerColumn.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn TEMPLATENAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("templatename", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn PRINTFORMATNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("printformatnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(ROIPACKETTMPLTNUM, TEMPLATENAME, PRINTFORMATNUM, FLAGS);
        }

        public static class ColumnNames
        {
            public const string ROIPACKETTMPLTNUM = "roipackettmpltnum";
            public const string TEMPLATENAME = "templatename";
            public const string PRINTFORMATNUM = "printformatnum";
            public const string FLAGS = "flags";
        }

        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // Maps the fields by reference, in the same order as the definition array.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _roipackettmpltnum, Columns.ROIPACKETTMPLTNUM);
                objectMapper.MapColumn(ref _templatename, Columns.TEMPLATENAME);
                objectMapper.MapColumn(ref _printformatnum, Columns.PRINTFORMATNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        #endregion

        #region Keys

        public override void SetMaxnumKey(string dataSourceName)
        {
            // A template with a nonzero roipackettmpltnum keeps it. Only a zero value triggers the
            // legacy generator with RoiPacketTemplateNum.
            if(roipackettmpltnum == 0)
            {
                roipackettmpltnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RoiPacketTemplateNum);
            }
        }

        public override bool UseNonStandardKeyGeneration => false;

        #endregion

        #region Schema Init

        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            var columns = new Meldanix.Data.ColumnDefinition[4];
            columns[0] = new Meldanix.Data.ColumnDefinition("roipackettmpltnum", Meldanix.Data.DataType.INTEGER);
            columns[0].Property = "_roipackettmpltnum";
            // The primary key is the only column with a nonzero MaxNumKey.
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 878L;

            // 255 is the declared CHAR length for template names.
            columns[1] = new Meldanix.Data.ColumnDefinition("templatename", Meldanix.Data.DataType.CHAR, 255L);
            columns[1].Property = "_templatename";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0L;

            columns[2] = new Meldanix.Data.ColumnDefinition("printformatnum", Meldanix.Data.DataType.INTEGER);
            columns[2].Property = "_printformatnum";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0L;

            columns[3] = new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.INTEGER);
            columns[3].Property = "_flags";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0L;

            // A single unique index on the primary key. No other column is indexed.
            var indexes = new Meldanix.Data.IndexDefinition[1];
            indexes[0] = new Meldanix.Data.IndexDefinition("roipackettemplate1", new[] { columns[0] }, Meldanix.Data.DbSpace.MASTER);
            indexes[0].IsUnique = true;

            return new Meldanix.Data.TableDefinition("roipackettemplate", columns, indexes, Meldanix.Data.DbSpace.MASTER, typeof(roipackettemplate), "dranerel");
        }

        /// <summary>
        /// Created during type initialization, so Columns, which reads it, sees a built definition.
        /// </summary>
        [System.NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        #endregion

        #endregion

        /// <summary>
        /// Default for templatename, applied to each instance before the constructor body runs.
        /// </summary>
        private string _templatename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Creates a new instance of <see cref="roipackettemplate"/> using default property values.
        /// </summary>
        public roipackettemplate()
        {
        }

    }
}
