/*
 * Maps the prevconfigxml table onto a sealed DataObject subclass. The table holds a VARCHAR text
 * column, configxml, with a declared length of 64000, alongside three integer columns:
 * xferpackagenum, fileidversion and supportedversion. No column is marked primary, and the only
 * index, prevconfigxml1, covers xferpackagenum and then fileidversion. As in the other table
 * classes, initTableDef builds one static TableDefinition that every instance and the Columns
 * class share. InitializeColumns binds the columns to the private fields by reference, and the
 * setters pass each change to the base class.
 */
using System;

namespace FenteLor
{
    #region prevconfigxml
    [Serializable()]
    public sealed class prevconfigxml : Meldanix.Data.DataObject
    {
        #region Definitions

        [NonSerialized]
        static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // configxml is VARCHAR with a declared length of 64000, and the other three columns
            // are INTEGER. The index is built from columns[0] and columns[1], so inserting a
            // column ahead of them would change the indexed pair.
            Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[]{new Meldanix.Data.ColumnDefinition("xferpackagenum", Meldanix.Data.DataType.INTEGER){ Property = "_xferpackagenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, new Meldanix.Data.ColumnDefinition("fileidversion", Meldanix.Data.DataType.INTEGER){ Property = "_fileidversion", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, new Meldanix.Data.ColumnDefinition("supportedversion", Meldanix.Data.DataType.INTEGER){ Property = "_supportedversion", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, new Meldanix.Data.ColumnDefinition("configxml", Meldanix.Data.DataType.VARCHAR, 64000){ Property = "_configxml", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}};
            Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[]{new Meldanix.Data.IndexDefinition("prevconfigxml1", new Meldanix.Data.ColumnDefinition[]{columns[0], columns[1]}, Meldanix.Data.DbSpace.MELDANIX_SYSDATA)};
            return new Meldanix.Data.TableDefinition("prevconfigxml", columns, indexes, Meldanix.Data.DbSpace.MELDANIX_SYSDATA, typeof(prevconfigxml), "dranerel");
        }

        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// The constants repeat the names in initTableDef, and Columns pairs them with _tableDef,
        /// so the two lists must stay in step.
        /// </summary>
        public static class ColumnNames
        {
            public const string XFERPACKAGENUM = "xferpackagenum";
            public const string FILEIDVERSION = "fileidversion";
            public const string SUPPORTEDVERSION = "supportedversion";
            public const string CONFIGXML = "configxml";
        }

        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn XFERPACKAGENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.XFERPACKAGENUM, prevconfigxml._tableDef);
            public static readonly Meldanix.Data.IntegerColumn FILEIDVERSION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.FILEIDVERSION, prevconfigxml._tableDef);
            public static readonly Meldanix.Data.IntegerColumn SUPPORTEDVERSION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.SUPPORTEDVERSION, prevconfigxml._tableDef);
            /// <summary>
            /// CONFIGXML is the only VarcharColumn, matching its VARCHAR definition; the other
            /// three are IntegerColumn, matching their INTEGER definitions.
            /// </summary>
            public static readonly Meldanix.Data.VarcharColumn CONFIGXML = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.VarcharColumn>(ColumnNames.CONFIGXML, prevconfigxml._tableDef);

            /// <summary>
            /// All is listed after the four fields because static initializers run in declaration
            /// order; moved above them, it would hold null entries.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
                prevconfigxml.Columns.XFERPACKAGENUM,
                prevconfigxml.Columns.FILEIDVERSION,
                prevconfigxml.Columns.SUPPORTEDVERSION,
                prevconfigxml.Columns.CONFIGXML});
        }
        #endregion


        #region Instance Properties and Variables

        private long _xferpackagenum;
        public long xferpackagenum
        {
            get { return _xferpackagenum; }
            set
            {
                base.setFieldIfDifferent(ref _xferpackagenum, value, "xferpackagenum");
            }
        }

        private long _fileidversion;
        public long fileidversion
        {
            get { return _fileidversion; }
            set
            {
                base.setFieldIfDifferent(ref _fileidversion, value, "fileidversion");
            }
        }

        private long _supportedversion;
        public long supportedversion
        {
            get { return _supportedversion; }
            set
            {
                base.setFieldIfDifferent(ref _supportedversion, value, "supportedversion");
            }
        }

        /// <summary>
        /// The field begins at the shared string default from FenteLor.Common.Default, not the C#
        /// field default, like the other text fields in these table classes.
        /// </summary>
        private string _configxml = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string configxml
        {
            get { return _configxml; }
            set
            {
                base.setFieldIfDifferent(ref _configxml, value, "configxml");
            }
        }
        #endregion

        #region Properties
        private static string _tableName;
        /// <summary>
        /// The value is cached after the first read. It comes from typeof(prevconfigxml).Name, so
        /// it matches the table literal prevconfigxml only while the class name stays the same.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (null == _tableName)
                {
                    _tableName = typeof(prevconfigxml).Name;
                }
                return _tableName;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Each MapColumn call pairs a private field, passed by ref, with its typed column. A new
        /// table column therefore needs its own field, a Columns entry, an All entry and a line
        /// here.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _xferpackagenum, prevconfigxml.Columns.XFERPACKAGENUM);
                objectMapper.MapColumn(ref _fileidversion, prevconfigxml.Columns.FILEIDVERSION);
                objectMapper.MapColumn(ref _supportedversion, prevconfigxml.Columns.SUPPORTEDVERSION);
                objectMapper.MapColumn(ref _configxml, prevconfigxml.Columns.CONFIGXML);
            });
        }

        /// <summary>
        /// The body is empty; no column has a MaxNumKey other than 0, and
        /// UseNonStandardKeyGeneration returns false.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        #endregion
        #region Properties

        public override bool UseNonStandardKeyGeneration => false;
        #endregion
    }
    #endregion
}
