/*
 * Maps the ecuserxaccount table, which pairs an ecusernum with an ecaccountnum, onto a sealed
 * DataObject subclass. Both columns are marked primary, so a row is identified by the pair, and
 * the only index covers the same two columns in that order. The static definition built by
 * initTableDef feeds both GetTableDefinition and the typed columns in Columns. InitializeColumns
 * then binds those columns to the two backing fields by reference.
 */
using System;

namespace FenteLor
{
    #region ecuserxaccount
    [Serializable()]
    public sealed class ecuserxaccount : Meldanix.Data.DataObject
    {
        #region Definitions

        [NonSerialized]
        static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // The index receives the same ColumnDefinition objects as columns[0] and columns[1],
            // so the composite key (ecusernum, ecaccountnum) follows the array order; swapping the
            // entries reorders the index.
            Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[]{new Meldanix.Data.ColumnDefinition("ecusernum", Meldanix.Data.DataType.INTEGER){ Property = "_ecusernum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0}, new Meldanix.Data.ColumnDefinition("ecaccountnum", Meldanix.Data.DataType.INTEGER){ Property = "_ecaccountnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0}};
            Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[]{new Meldanix.Data.IndexDefinition("ecuserxaccount1", new Meldanix.Data.ColumnDefinition[]{columns[0], columns[1]}, Meldanix.Data.DbSpace.MELDANIX_SYSDATA)};
            return new Meldanix.Data.TableDefinition("ecuserxaccount", columns, indexes, Meldanix.Data.DbSpace.MELDANIX_SYSDATA, typeof(ecuserxaccount), "dranerel");
        }

        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Each constant repeats a name given in initTableDef, and the Columns fields below pair
        /// these names with _tableDef, so a rename must be made in both places.
        /// </summary>
        public static class ColumnNames
        {
            public const string ECUSERNUM = "ecusernum";
            public const string ECACCOUNTNUM = "ecaccountnum";
        }

        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn ECUSERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.ECUSERNUM, ecuserxaccount._tableDef);
            public static readonly Meldanix.Data.IntegerColumn ECACCOUNTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.ECACCOUNTNUM, ecuserxaccount._tableDef);

            /// <summary>
            /// All must stay after ECUSERNUM and ECACCOUNTNUM, because static initializers run top
            /// to bottom and an earlier All would capture null entries.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
                ecuserxaccount.Columns.ECUSERNUM,
                ecuserxaccount.Columns.ECACCOUNTNUM});
        }
        #endregion


        #region Instance Properties and Variables

        private long _ecusernum;
        public long ecusernum
        {
            get { return _ecusernum; }
            set
            {
                base.setFieldIfDifferent(ref _ecusernum, value, "ecusernum");
            }
        }

        private long _ecaccountnum;
        public long ecaccountnum
        {
            get { return _ecaccountnum; }
            set
            {
                base.setFieldIfDifferent(ref _ecaccountnum, value, "ecaccountnum");
            }
        }
        #endregion

        #region Properties
        private static string _tableName;
        /// <summary>
        /// The value is computed once from typeof(ecuserxaccount).Name, so renaming the class
        /// changes it, while the table name passed in initTableDef is a separate literal.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (null == _tableName)
                {
                    _tableName = typeof(ecuserxaccount).Name;
                }
                return _tableName;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// MapColumn receives each field by ref rather than the property, so whatever the mapper
        /// does with the value does not pass through the setters.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _ecusernum, ecuserxaccount.Columns.ECUSERNUM);
                objectMapper.MapColumn(ref _ecaccountnum, ecuserxaccount.Columns.ECACCOUNTNUM);
            });
        }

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
