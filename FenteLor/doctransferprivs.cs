/*
 * Maps rows of the doctransferprivs table, which has two integer columns, usergroupnum and
 * userprivilege0, onto instances of a sealed DataObject subclass. initTableDef builds one static
 * TableDefinition. Every instance shares it, and so does the Columns class, whose typed column
 * objects are tied to it by name. InitializeColumns binds each of those columns to its backing
 * field by reference. The public setters route every change through the base class instead of
 * writing the fields directly.
 */
using System;

namespace FenteLor
{
    #region doctransferprivs
    [Serializable()]
    public sealed class doctransferprivs : Meldanix.Data.DataObject
    {
        #region Definitions

        [NonSerialized]
        static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Neither column is primary or identity. The only index, doctransferprivs1, covers just
        /// usergroupnum (columns[0]), so reordering the array changes what the index covers. Each
        /// Property string names the private field that the column belongs to.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[]{new Meldanix.Data.ColumnDefinition("usergroupnum", Meldanix.Data.DataType.INTEGER){ Property = "_usergroupnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, new Meldanix.Data.ColumnDefinition("userprivilege0", Meldanix.Data.DataType.INTEGER){ Property = "_userprivilege0", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}};
            Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[]{new Meldanix.Data.IndexDefinition("doctransferprivs1", new Meldanix.Data.ColumnDefinition[]{columns[0]}, Meldanix.Data.DbSpace.MELDANIX_SYSDATA)};
            return new Meldanix.Data.TableDefinition("doctransferprivs", columns, indexes, Meldanix.Data.DbSpace.MELDANIX_SYSDATA, typeof(doctransferprivs), "dranerel");
        }

        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public static class ColumnNames
        {
            public const string USERGROUPNUM = "usergroupnum";
            public const string USERPRIVILEGE0 = "userprivilege0";
        }

        public static class Columns
        {
            /// <summary>
            /// Reading doctransferprivs._tableDef forces the outer class's static initializer to
            /// run first, so the definition is already built when these columns are created.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn USERGROUPNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.USERGROUPNUM, doctransferprivs._tableDef);
            public static readonly Meldanix.Data.IntegerColumn USERPRIVILEGE0 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.USERPRIVILEGE0, doctransferprivs._tableDef);

            /// <summary>
            /// Static initializers run in textual order, so All must stay below the two fields it
            /// lists; placed above them, it would collect null entries.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
                doctransferprivs.Columns.USERGROUPNUM,
                doctransferprivs.Columns.USERPRIVILEGE0});
        }
        #endregion


        #region Instance Properties and Variables

        private long _usergroupnum;
        public long usergroupnum
        {
            get { return _usergroupnum; }
            set
            {
                // The field goes to the base class by reference, together with the new value and
                // the column name, so storing the value is left to the base class.
                base.setFieldIfDifferent(ref _usergroupnum, value, "usergroupnum");
            }
        }

        private long _userprivilege0;
        public long userprivilege0
        {
            get { return _userprivilege0; }
            set
            {
                base.setFieldIfDifferent(ref _userprivilege0, value, "userprivilege0");
            }
        }
        #endregion

        #region Properties
        private static string _tableName;
        public static string TableName
        {
            get
            {
                // The value is filled on first read from the C# class name, not from the string
                // given to TableDefinition; here both read doctransferprivs, but renaming the
                // class would change only this one.
                if (null == _tableName)
                {
                    _tableName = typeof(doctransferprivs).Name;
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
                objectMapper.MapColumn(ref _usergroupnum, doctransferprivs.Columns.USERGROUPNUM);
                objectMapper.MapColumn(ref _userprivilege0, doctransferprivs.Columns.USERPRIVILEGE0);
            });
        }

        /// <summary>
        /// The body is empty; every column here has MaxNumKey = 0, and UseNonStandardKeyGeneration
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
