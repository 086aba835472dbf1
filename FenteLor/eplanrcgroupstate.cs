/*
 * Maps the eplanrcgroupstate table to a serializable data object with seven columns: a long
 * primary key, project and review-cycle numbers, an assigned date, a user number, a group name of
 * up to 255 characters and a log action number. A static initializer builds the table definition
 * once through initTableDef, and GetTableDefinition, the nested Columns class and the field
 * mapping all reuse that single instance. Each property setter routes its change through
 * setFieldIfDifferent with the column name. SetMaxnumKey fills the primary key from KeyGenerator
 * only while the key is still zero.
 */
using System;
using Meldanix.ADCU;
using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;
using FenteLor.Common;
using Microsoft.Extensions.Logging;

using ObjInt = System.Int64;
using Int = System.Int64;
using Dbl = System.Double;
using Money = System.Decimal;

namespace FenteLor
{
    /// <summary>
    /// Representation of database table eplanrcgroupstate
    /// </summary>
    [Serializable]
    public sealed class eplanrcgroupstate : DataObject
    {
        #region Static Methods
        /// <summary>
        /// Initialize the table definition.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // The array length must equal the number of columns filled below, seven for c[0]
            // through c[6]; a slot too few throws IndexOutOfRangeException and a slot too many
            // leaves a null entry in the definition.
            ColumnDefinition[] c = new ColumnDefinition[7];
            c[0] = new ColumnDefinition("eprcgroupstatenum", DataType.INTEGER);
            // Property holds the backing field's name as a plain string that the compiler does not
            // check, so renaming _eprcgroupstatenum means changing this text as well.
            c[0].Property = "_eprcgroupstatenum";
            c[0].IsPrimary = true;
            c[0].IsIdentity = false;
            // Only c[0] is marked primary, and it is the only column given a nonzero MaxNumKey;
            // every other column sets it to 0.
            c[0].MaxNumKey = 1409;
            c[1] = new ColumnDefinition("epprojectnum", DataType.INTEGER);
            c[1].Property = "_epprojectnum";
            c[1].IsPrimary = false;
            c[1].IsIdentity = false;
            c[1].MaxNumKey = 0;
            c[2] = new ColumnDefinition("epreviewcyclenum", DataType.INTEGER);
            c[2].Property = "_epreviewcyclenum";
            c[2].IsPrimary = false;
            c[2].IsIdentity = false;
            c[2].MaxNumKey = 0;
            c[3] = new ColumnDefinition("assigneddate", DataType.DATE);
            c[3].Property = "_assigneddate";
            c[3].IsPrimary = false;
            c[3].IsIdentity = false;
            c[3].MaxNumKey = 0;
            c[4] = new ColumnDefinition("usernum", DataType.INTEGER);
            c[4].Property = "_usernum";
            c[4].IsPrimary = false;
            c[4].IsIdentity = false;
            c[4].MaxNumKey = 0;
            // groupname is the only string column, with a length of 255 passed to its definition.
            c[5] = new ColumnDefinition("groupname", DataType.STRING, 255);
            c[5].Property = "_groupname";
            c[5].IsPrimary = false;
            c[5].IsIdentity = false;
            c[5].MaxNumKey = 0;
            c[6] = new ColumnDefinition("eplogactionnum", DataType.INTEGER);
            c[6].Property = "_eplogactionnum";
            c[6].IsPrimary = false;
            c[6].IsIdentity = false;
            c[6].MaxNumKey = 0;
            IndexDefinition[] i = new IndexDefinition[2];
            // The first index covers the primary key column alone and is marked unique.
            i[0] = new IndexDefinition("eplanrcgroupstate1",
                new ColumnDefinition[] { c[0] }, DbSpace.DATA);
            i[0].IsUnique = true;
            // The second index covers epprojectnum only, and IsUnique is not set for it, unlike
            // the first index.
            i[1] = new IndexDefinition("eplanrcgroupstate2",
                new ColumnDefinition[] { c[1] }, DbSpace.DATA);
            // The column and index arrays go into TableDefinition together with this class's type,
            // which ties the definition back to eplanrcgroupstate.
            return new TableDefinition("eplanrcgroupstate", c, i,
                DbSpace.DATA, typeof(eplanrcgroupstate), "dranerel");
        }

        protected internal override TableDefinition GetTableDefinition()
        {
            // Returns the shared static definition instead of building a new one, so every
            // instance reports the same object.
            return _tableDef;
        }
        #endregion

        #region Properties
        public long eprcgroupstatenum
        {
            get { return _eprcgroupstatenum; }
            // Each setter passes its backing field by reference together with the column name,
            // leaving the comparison and the recording of the change to setFieldIfDifferent in the
            // base class.
            set { setFieldIfDifferent(ref _eprcgroupstatenum, value, "eprcgroupstatenum"); }
        }
        public long epprojectnum
        {
            get { return _epprojectnum; }
            set { setFieldIfDifferent(ref _epprojectnum, value, "epprojectnum"); }
        }
        public long epreviewcyclenum
        {
            get { return _epreviewcyclenum; }
            set { setFieldIfDifferent(ref _epreviewcyclenum, value, "epreviewcyclenum"); }
        }
        public System.DateTime assigneddate
        {
            get { return _assigneddate; }
            set { setFieldIfDifferent(ref _assigneddate, value, "assigneddate"); }
        }
        public long usernum
        {
            get { return _usernum; }
            set { setFieldIfDifferent(ref _usernum, value, "usernum"); }
        }
        /// <summary>
        /// groupname is the only reference-typed property here; whatever is assigned, null
        /// included, is handed to setFieldIfDifferent unchanged.
        /// </summary>
        public System.String groupname
        {
            get { return _groupname; }
            set { setFieldIfDifferent(ref _groupname, value, "groupname"); }
        }
        public long eplogactionnum
        {
            get { return _eplogactionnum; }
            set { setFieldIfDifferent(ref _eplogactionnum, value, "eplogactionnum"); }
        }
        public static string TableName
        {
            get
            {
                // Computed on first access and then cached; typeof(eplanrcgroupstate).Name yields
                // the class name, which is the same text as the table name given to
                // TableDefinition.
                if (_tableName == null)
                    _tableName = typeof(eplanrcgroupstate).Name;
                return _tableName;
            }
        }
        #endregion

        #region Columns Var
        #endregion

        #region Member Variables
        private long _eprcgroupstatenum;
        private long _epprojectnum;
        private long _epreviewcyclenum;
        /// <summary>
        /// The date and string fields start at shared values from Default rather than
        /// DateTime.MinValue or null, so a freshly constructed object already carries those values.
        /// </summary>
        private System.DateTime _assigneddate = Default.ONBASE_DEFAULT_DATETIME;
        private long _usernum;
        private System.String _groupname = Default.ONBASE_DEFAULT_STRING;
        private long _eplogactionnum;

        /// <summary>
        /// Static field initializers run when the type is first used, which builds _tableDef before
        /// any instance exists; the nested Columns class reads _tableDef, and that access runs this
        /// initializer first if it has not yet run.
        /// </summary>
        [NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
        private static string _tableName;
        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor for the eplanrcgroupstate object.
        /// </summary>
        public eplanrcgroupstate()
        {
        }
        #endregion

        #region ColumnBuilder
        /// <summary>
        /// Set the mapping of class member variables to database columns using the DatabaseColumnBuilder object.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The mapping is registered as a delegate for the mapper to run later; each call pairs
            // a field by reference with its typed column, long with IntegerColumn, DateTime with
            // DateTimeColumn and string with CharColumn.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _eprcgroupstatenum, eplanrcgroupstate.Columns.EPRCGROUPSTATENUM);
                objectMapper.MapColumn(ref _epprojectnum, eplanrcgroupstate.Columns.EPPROJECTNUM);
                objectMapper.MapColumn(ref _epreviewcyclenum, eplanrcgroupstate.Columns.EPREVIEWCYCLENUM);
                objectMapper.MapColumn(ref _assigneddate, eplanrcgroupstate.Columns.ASSIGNEDDATE);
                objectMapper.MapColumn(ref _usernum, eplanrcgroupstate.Columns.USERNUM);
                objectMapper.MapColumn(ref _groupname, eplanrcgroupstate.Columns.GROUPNAME);
                objectMapper.MapColumn(ref _eplogactionnum, eplanrcgroupstate.Columns.EPLOGACTIONNUM);
            });
        }
        #endregion

        #region DataObject members
        /// <summary>
        /// Assign a key to this entity using the KeyGenerator
        /// </summary>
         public override void SetMaxnumKey(string dataSourceName)
        {
            // A zero key means none has been assigned yet; a key already set, such as 42, is kept,
            // and after one generation a second call does nothing, so the key is never replaced.
            if (eprcgroupstatenum == 0)
            {
                // The generated key is assigned through the property setter, so it is recorded
                // like any other field change.
                eprcgroupstatenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.EpRCGroupStateNum);
            }
        }

        /// <summary>
        /// This entity should let the data layer use the standard key generation method.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
        #endregion

        #region define columns
        /// <summary>
        /// Data source column definitions.  Use these to reference the columns in query objects.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Column for db column eprcgroupstatenum
            /// </summary>
            public static readonly IntegerColumn EPRCGROUPSTATENUM = DatabaseColumn.Create<IntegerColumn>("eprcgroupstatenum", _tableDef);
            /// <summary>
            /// Column for db column epprojectnum
            /// </summary>
            public static readonly IntegerColumn EPPROJECTNUM = DatabaseColumn.Create<IntegerColumn>("epprojectnum", _tableDef);
            /// <summary>
            /// Column for db column epreviewcyclenum
            /// </summary>
            public static readonly IntegerColumn EPREVIEWCYCLENUM = DatabaseColumn.Create<IntegerColumn>("epreviewcyclenum", _tableDef);
            /// <summary>
            /// Column for db column assigneddate
            /// </summary>
            public static readonly DateTimeColumn ASSIGNEDDATE = DatabaseColumn.Create<DateTimeColumn>("assigneddate", _tableDef);
            /// <summary>
            /// Column for db column usernum
            /// </summary>
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            /// <summary>
            /// Column for db column groupname
            /// </summary>
            public static readonly CharColumn GROUPNAME = DatabaseColumn.Create<CharColumn>("groupname", _tableDef);
            /// <summary>
            /// Column for db column eplogactionnum
            /// </summary>
            public static readonly IntegerColumn EPLOGACTIONNUM = DatabaseColumn.Create<IntegerColumn>("eplogactionnum", _tableDef);

			/// <summary>
			/// All lists the seven columns in the same order as the definition array; a column
			/// added to the table must also be added here to be part of All.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(EPRCGROUPSTATENUM, EPPROJECTNUM, EPREVIEWCYCLENUM, ASSIGNEDDATE, USERNUM, GROUPNAME, EPLOGACTIONNUM);
        }

        /// <summary>
        /// Column names for eplanrcgroupstate.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Name for db column eprcgroupstatenum
            /// </summary>
            public const string EPRCGROUPSTATENUM = "eprcgroupstatenum";
            /// <summary>
            /// Name for db column epprojectnum
            /// </summary>
            public const string EPPROJECTNUM = "epprojectnum";
            /// <summary>
            /// Name for db column epreviewcyclenum
            /// </summary>
            public const string EPREVIEWCYCLENUM = "epreviewcyclenum";
            /// <summary>
            /// Name for db column assigneddate
            /// </summary>
            public const string ASSIGNEDDATE = "assigneddate";
            /// <summary>
            /// Name for db column usernum
            /// </summary>
            public const string USERNUM = "usernum";
            /// <summary>
            /// Name for db column groupname
            /// </summary>
            public const string GROUPNAME = "groupname";
            /// <summary>
            /// Name for db column eplogactionnum
            /// </summary>
            public const string EPLOGACTIONNUM = "eplogactionnum";
        }
        #endregion

    }

}
