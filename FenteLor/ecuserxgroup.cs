/*
 * Maps the ecuserxgroup table, which links an ecusernum to an ecgroupnum, onto a sealed DataObject
 * subclass. Neither column is marked primary, yet the ecuserxgroup1 index covers both of them in
 * that order. GetTableDefinition returns the one static TableDefinition built by initTableDef, and
 * the Columns class shares that same definition. InitializeColumns binds those columns to the
 * private fields, and the public setters pass every change to the base class.
 */
using System;

namespace FenteLor
{
    #region ecuserxgroup
    [Serializable()]
    public sealed class ecuserxgroup : Meldanix.Data.DataObject
    {
        #region Definitions

        [NonSerialized]
        static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // The Property strings _ecusernum and _ecgroupnum name the private fields declared
            // below; if a field is renamed, its string here must change with it.
            Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[]{new Meldanix.Data.ColumnDefinition("ecusernum", Meldanix.Data.DataType.INTEGER){ Property = "_ecusernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, new Meldanix.Data.ColumnDefinition("ecgroupnum", Meldanix.Data.DataType.INTEGER){ Property = "_ecgroupnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}};
            // The index and the table both sit in the MELDANIX_LOTS space, not in the system data
            // space the account link table uses.
            Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[]{new Meldanix.Data.IndexDefinition("ecuserxgroup1", new Meldanix.Data.ColumnDefinition[]{columns[0], columns[1]}, Meldanix.Data.DbSpace.MELDANIX_LOTS)};
            return new Meldanix.Data.TableDefinition("ecuserxgroup", columns, indexes, Meldanix.Data.DbSpace.MELDANIX_LOTS, typeof(ecuserxgroup), "dranerel");
        }

        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public static class ColumnNames
        {
            public const string ECUSERNUM = "ecusernum";
            public const string ECGROUPNUM = "ecgroupnum";
        }

        public static class Columns
        {
            /// <summary>
            /// Accessing ecuserxgroup._tableDef runs the outer type's static initializer before
            /// this field is created, so the column is built against a finished definition.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn ECUSERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.ECUSERNUM, ecuserxgroup._tableDef);
            public static readonly Meldanix.Data.IntegerColumn ECGROUPNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.ECGROUPNUM, ecuserxgroup._tableDef);

            /// <summary>
            /// All lists the columns in table order and must follow the two fields above it, since
            /// static fields initialize in declaration order.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
                ecuserxgroup.Columns.ECUSERNUM,
                ecuserxgroup.Columns.ECGROUPNUM});
        }
        #endregion


        #region Instance Properties and Variables

        private long _ecusernum;
        public long ecusernum
        {
            get { return _ecusernum; }
            set
            {
                // The setter does not assign the field itself; it passes the field by reference,
                // with the value and the column name, to the base class, so any handling of the
                // change lives there.
                base.setFieldIfDifferent(ref _ecusernum, value, "ecusernum");
            }
        }

        private long _ecgroupnum;
        public long ecgroupnum
        {
            get { return _ecgroupnum; }
            set
            {
                base.setFieldIfDifferent(ref _ecgroupnum, value, "ecgroupnum");
            }
        }
        #endregion

        #region Properties
        private static string _tableName;
        public static string TableName
        {
            get
            {
                if (null == _tableName)
                {
                    _tableName = typeof(ecuserxgroup).Name;
                }
                return _tableName;
            }
        }
        #endregion

        #region Methods

        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _ecusernum, ecuserxgroup.Columns.ECUSERNUM);
                objectMapper.MapColumn(ref _ecgroupnum, ecuserxgroup.Columns.ECGROUPNUM);
            });
        }

        /// <summary>
        /// The body is left empty; every column has MaxNumKey = 0, and UseNonStandardKeyGeneration
        /// returns false.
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
