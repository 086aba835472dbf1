/*
 * Maps one row of the eplanreviewstatus table onto a serializable DataObject: a document number, a
 * review cycle number, a user number and a status. initTableDef builds one shared table definition
 * with four long columns and one index on document and user. GetTableDefinition returns that
 * definition, the nested Columns class creates typed handles from it, and InitializeColumns binds
 * each field to its handle. No column is primary and SetMaxnumKey does nothing, so all four values
 * must be set by the caller or loaded from a row.
 */
using Meldanix.Data;
using System;

namespace FenteLor
{
    #region DataObject
    [Serializable()]
    public sealed class eplanreviewstatus : DataObject
    {
        #region Table Definition Methods
        #region TableDefinition Initialization
        /// <summary>
        /// Created once during type initialization and shared by all instances. Reading it from the
        /// Columns handles runs this initializer first, so they find it built.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #endregion

        #region Column Definitions
        /// <summary>
        /// All four fields are longs that start at 0. Unlike the other tables, this one has no
        /// string or date column, so no field needs a non-default initial value.
        /// </summary>
        private long _eplandocnum;
        private long _epreviewcyclenum;
        private long _usernum;
        private long _status;
        #endregion
        #endregion

        #region Public Properties
        #region Column Properties
        #region Primitive-Typed Column Properties
        public long eplandocnum
        {
            get { return _eplandocnum; }
            // Sends the field by reference, the new value and the column name to the base class.
            // The name must match the column name in initTableDef.
            set { setFieldIfDifferent(ref _eplandocnum, value, "eplandocnum"); }
        }

        public long epreviewcyclenum
        {
            get { return _epreviewcyclenum; }
            set { setFieldIfDifferent(ref _epreviewcyclenum, value, "epreviewcyclenum"); }
        }

        public long usernum
        {
            get { return _usernum; }
            set { setFieldIfDifferent(ref _usernum, value, "usernum"); }
        }

        public long status
        {
            get { return _status; }
            // Stored as a plain long. This class neither checks its value nor ties it to the
            // cycle's own status.
            set { setFieldIfDifferent(ref _status, value, "status"); }
        }
        #endregion
        #endregion

        #region Helpers
        private static string _tableName;
        /// <summary>
        /// Taken lazily from the class name, which matches the table name in initTableDef while
        /// both keep the same spelling.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(eplanreviewstatus).Name;
                }
                return _tableName;
            }
        }
        #endregion
        #endregion

        #region Method Implementations
        #region InitializeColumns
        /// <remarks>
        /// This method should contain the logic of mapping column values to fields.
        /// This logic will be evaluated in both setting and getting the field values.
        /// 
        /// This method should not be called explicitly.
        /// </remarks>
        /// <param name="builder">The <see cref="DatabaseColumnBuilder" /> to use to initialize the columns.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The mapping order follows the column array. Each field is passed by reference, so
            // the mapper's writes do not go through setFieldIfDifferent.
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _eplandocnum, eplanreviewstatus.Columns.EPLANDOCNUM);
                objectMapper.MapColumn(ref _epreviewcyclenum, eplanreviewstatus.Columns.EPREVIEWCYCLENUM);
                objectMapper.MapColumn(ref _usernum, eplanreviewstatus.Columns.USERNUM);
                objectMapper.MapColumn(ref _status, eplanreviewstatus.Columns.STATUS);
            });
        }
        #endregion

        #region SetMaxnumKey
        /// <summary>
        /// Empty because no column is primary and every MaxNumKey is 0, so there is no key to
        /// generate.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <returns>If non-standard key set, this returns true, otherwise false.</returns>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        #endregion
        #endregion

        #region Static Methods


        #region initTableDef
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[4];
            columns[0] = new ColumnDefinition("eplandocnum", DataType.Long);
            columns[0].Property = "_eplandocnum";
            columns[0].IsPrimary = false;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1] = new ColumnDefinition("epreviewcyclenum", DataType.Long);
            columns[1].Property = "_epreviewcyclenum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition("usernum", DataType.Long);
            columns[2].Property = "_usernum";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new ColumnDefinition("status", DataType.Long);
            columns[3].Property = "_status";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;

            IndexDefinition[] indexes = new IndexDefinition[1];
            // Indexes eplandocnum and usernum, picked as positions 0 and 2, and leaves out
            // epreviewcyclenum. It is never marked unique, so several rows may share a document
            // and user.
            indexes[0] = new IndexDefinition("eplanreviewstatus1", new ColumnDefinition[] {columns[0],columns[2]}, DbSpace.DATA);


            // The table name here must match TableName, the Columns handles and the ColumnNames
            // constants.
            return new TableDefinition("eplanreviewstatus", columns, indexes, DbSpace.DATA, typeof(eplanreviewstatus), "dranerel");
        }
        #endregion
        #endregion

        #region Constructors
        public eplanreviewstatus()
            : base() { }
        #endregion

        #region Columns and ColumnNames Implementation
        /// <summary>
        /// Each handle is created from _tableDef by column name, and All lists the four handles in
        /// table order.
        /// </summary>
        public static class Columns
        {
            public readonly static Meldanix.Data.IntegerColumn EPLANDOCNUM =
                DatabaseColumn.Create<IntegerColumn>("eplandocnum", _tableDef);
            public readonly static Meldanix.Data.IntegerColumn EPREVIEWCYCLENUM =
                DatabaseColumn.Create<IntegerColumn>("epreviewcyclenum", _tableDef);
            public readonly static Meldanix.Data.IntegerColumn USERNUM =
                DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            public readonly static Meldanix.Data.IntegerColumn STATUS =
                DatabaseColumn.Create<IntegerColumn>("status", _tableDef);

            public readonly static Meldanix.Data.AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
            {
                EPLANDOCNUM,
                EPREVIEWCYCLENUM,
                USERNUM,
                STATUS,
            });
        }

        /// <summary>
        /// The same column spellings as constants, for code that needs a name rather than a handle.
        /// </summary>
        public static class ColumnNames
        {
            public const string EPLANDOCNUM = "eplandocnum";
            public const string EPREVIEWCYCLENUM = "epreviewcyclenum";
            public const string USERNUM = "usernum";
            public const string STATUS = "status";
        }

        #endregion
    }
    #endregion
}
