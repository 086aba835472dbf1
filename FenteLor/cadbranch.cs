using System;
using Meldanix.Data;
using Meldanix.ADCU;

namespace FenteLor
{
    /// <summary>
    /// The cadbranch class provides a .NET representation of a cadbranch datatable; containing columns, indexes
    /// and foreign keys, etc.
    /// </summary>
    [global::System.Serializable]
    public sealed class cadbranch : DataObject
    {
        /// <summary>
        /// All three item numbers start at 0, and branchdate starts at the default DateTime.
        /// </summary>
        private long _srcitemnum;

        private long _srcdocrevnum;

        private long _itemnum;

        private global::System.DateTime _branchdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;

        /// <summary>
        /// Shared table definition, built when the type initializes.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        private static string _tableName = null;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Gets or sets the srcitemnum column
        /// </summary>
        public long srcitemnum
        {
            get
            {
                return _srcitemnum;
            }
            set
            {
                // The column name passed must stay equal to ColumnNames.SRCITEMNUM.
                setFieldIfDifferent<long>(ref _srcitemnum, value, "srcitemnum");
            }
        }

        /// <summary>
        /// Gets or sets the srcdocrevnum column
        /// </summary>
        public long srcdocrevnum
        {
            get
            {
                return _srcdocrevnum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _srcdocrevnum, value, "srcdocrevnum");
            }
        }

        /// <summary>
        /// Gets or sets the itemnum column
        /// </summary>
        public long itemnum
        {
            get
            {
                return _itemnum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _itemnum, value, "itemnum");
            }
        }

        /// <summary>
        /// Gets or sets the branchdate column
        /// </summary>
        public global::System.DateTime branchdate
        {
            get
            {
                return _branchdate;
            }
            set
            {
                setFieldIfDifferent<global::System.DateTime>(ref _branchdate, value, "branchdate");
            }
        }

        /// <summary>
        /// The name of the table associated with this class.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // Yields "cadbranch", the same name given to TableDefinition.
                    _tableName = typeof(cadbranch).Name;
                }

                return _tableName;
            }
        }

        /// <summary>
        /// Associates instance variables to Data Columns
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Maps the source pair (srcitemnum, srcdocrevnum), the branch itemnum and the date.
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _srcitemnum, Columns.SRCITEMNUM);
                objectMapper.MapColumn(ref _srcdocrevnum, Columns.SRCDOCREVNUM);
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref _branchdate, Columns.BRANCHDATE);
            });
        }

        /// <summary>
        /// No primary or MaxNumKey column, so nothing is generated. The caller must set itemnum
        /// before saving.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Column order here sets the positions used by the index below. columns[2] is itemnum.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[4];
            columns[0] = new ColumnDefinition("srcitemnum", DataType.Integer);
            columns[0].Property = "_srcitemnum";
            columns[0].IsPrimary = false;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1] = new ColumnDefinition("srcdocrevnum", DataType.Integer);
            columns[1].Property = "_srcdocrevnum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition("itemnum", DataType.Integer);
            columns[2].Property = "_itemnum";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new ColumnDefinition("branchdate", DataType.DateTime);
            columns[3].Property = "_branchdate";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            // Unique index on itemnum only. Each itemnum appears in at most one row, while one
            // source item and revision may feed many rows.
            IndexDefinition[] indexes = new IndexDefinition[1];
            indexes[0] = new IndexDefinition("cadbranch1", new ColumnDefinition[]
            {
                columns[2]
            }, DbSpace.ONBASE);
            indexes[0].IsUnique = true;
            // Stored in the ONBASE space.
            return new TableDefinition("cadbranch", columns, indexes, DbSpace.ONBASE, typeof(cadbranch), "dranerel");
        }

        public cadbranch()
        {
        }

        /// <summary>
        /// Class represents all the columns on the cadbranch table
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// <para>Gets an IntegerColumn representing the srcitemnum column.</para>
            /// </summary>
            public static readonly IntegerColumn SRCITEMNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SRCITEMNUM, _tableDef);
            /// <summary>
            /// <para>Gets an IntegerColumn representing the srcdocrevnum column.</para>
            /// </summary>
            public static readonly IntegerColumn SRCDOCREVNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SRCDOCREVNUM, _tableDef);
            /// <summary>
            /// <para>Gets an IntegerColumn representing the itemnum column.</para>
            /// </summary>
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ITEMNUM, _tableDef);
            /// <summary>
            /// <para>Gets an DateTimeColumn representing the branchdate column.</para>
            /// </summary>
            public static readonly DateTimeColumn BRANCHDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.BRANCHDATE, _tableDef);
            /// <summary>
            /// <para>Gets an AllColumns representing all the columns on the cadbranch table.</para>
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(SRCITEMNUM, SRCDOCREVNUM, ITEMNUM, BRANCHDATE);
        }

        /// <summary>
        /// Class represents all the column names on the cadbranch table
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// <para>The name of the srcitemnum column.</para>
            /// </summary>
            public const string SRCITEMNUM = "srcitemnum";
            /// <summary>
            /// <para>The name of the srcdocrevnum column.</para>
            /// </summary>
            public const string SRCDOCREVNUM = "srcdocrevnum";
            /// <summary>
            /// <para>The name of the itemnum column.</para>
            /// </summary>
            public const string ITEMNUM = "itemnum";
            /// <summary>
            /// <para>The name of the branchdate column.</para>
            /// </summary>
            public const string BRANCHDATE = "branchdate";
        }
    }
}
