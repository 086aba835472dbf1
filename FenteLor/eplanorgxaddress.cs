/*
 * Maps eplanorgxaddress, a link table that pairs an organization number with an address number. It
 * has no key of its own: SetMaxnumKey does nothing and the caller sets both values. The shared
 * schema from initTableDef backs GetTableDefinition and the Columns handles. Loads fill the two
 * fields through the map action, and setters route through setFieldIfDifferent.
 */
namespace FenteLor
{
    using Meldanix.Data;
    using System;
    using System.IO;
    /// <summary>
    /// Maps one row of eplanorgxaddress, linking an organization number to an address number;
    /// neither column is a primary key.
    /// </summary>
    [Serializable]
    public sealed class eplanorgxaddress : DataObject
    {
        /// <summary>
        /// Both fields start at zero and stay there unless set; nothing in this class stops a link
        /// with zero numbers from being saved.
        /// </summary>
        private long _eporgnum;
        private long _epaddressnum;
        [NonSerialized]
        private static readonly TableDefinition _tableDef = initTableDef();
        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Shares the column name eporgnum with eplanorg, but this definition declares no foreign
        /// key, so the schema here does not check that the number exists.
        /// </summary>
        public long eporgnum
        {
            get
            {
                return _eporgnum;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref _eporgnum, value, "eporgnum");
            }
        }

        public long epaddressnum
        {
            get
            {
                return _epaddressnum;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref _epaddressnum, value, "epaddressnum");
            }
        }

        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(eplanorgxaddress).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Both link values are copied straight into the fields on load, without going through
            // the setters.
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper) {
                objectMapper.MapColumn(ref this._eporgnum, eplanorgxaddress.Columns.EPORGNUM);
                objectMapper.MapColumn(ref this._epaddressnum, eplanorgxaddress.Columns.EPADDRESSNUM);
            });
        }

        public eplanorgxaddress()
        {
        }

        /// <summary>
        /// Empty because the row has no generated key; both numbers must come from the rows they
        /// link.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        internal static TableDefinition initTableDef()
        {
            // Array order sets the composite index order below: eporgnum leads, so a lookup by
            // epaddressnum alone does not match the index's leading column.
            ColumnDefinition[] columns = new ColumnDefinition[] { 
                new ColumnDefinition("eporgnum", DataType.Integer) { 
                    Property = "_eporgnum",
                    IsPrimary = false,
                    IsIdentity = false
                }, new ColumnDefinition("epaddressnum", DataType.Integer) { 
                    Property = "_epaddressnum",
                    IsPrimary = false,
                    IsIdentity = false
                } };
            // One composite non-unique index on eporgnum then epaddressnum serves lookups by
            // organization, or by organization and address; duplicate links are not rejected.
            return new TableDefinition("eplanorgxaddress", columns, new IndexDefinition[] {
                new IndexDefinition("eplanorgxaddress1", new ColumnDefinition[] { columns[0], columns[1] }, DbSpace.Default) }, DbSpace.Default, typeof(eplanorgxaddress), "dranerel");
        }

        public override bool UseNonStandardKeyGeneration =>
            false;

        public static class ColumnNames
        {
            public const string EPORGNUM = "eporgnum";
            public const string EPADDRESSNUM = "epaddressnum";
        }

        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn EPORGNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("eporgnum", eplanorgxaddress._tableDef);
            public static readonly Meldanix.Data.IntegerColumn EPADDRESSNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("epaddressnum", eplanorgxaddress._tableDef);
            /// <summary>
            /// All lists the two link columns in their definition order.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { EPORGNUM, EPADDRESSNUM });
        }
    }
}
