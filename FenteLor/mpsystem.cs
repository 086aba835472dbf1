/*
 * Maps one row of the mpsystem table to an object holding an integer primary key and three
 * character columns, stored under schema dranerel in the CONFIG dbspace. initTableDef builds the
 * table definition once, when the class initializes, and the Columns class builds its column
 * objects from it. Setters route each change through setFieldIfDifferent with the column name,
 * while InitializeColumns binds the fields by reference for the mapper. SetMaxnumKey draws a key
 * from the key generator only while mpsystemnum is zero.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;
namespace FenteLor
{
    /// <summary>
    /// Keys:
    /// primary key mpsystem1 on mpsystemnum
    /// index mpsystem2 on mpcustid
    /// </summary>
    [Serializable]
    public sealed partial class mpsystem : DataObject {
        /// <summary>
        /// The class constructor
        /// </summary>
        public mpsystem()
        {
        }

        /// <summary>
        /// The dataobject's table containing all of the dataobject's information about the table and it's columns.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        #region Table Fields

        /// <summary>
        /// Primary key. It is 0 on a new object until SetMaxnumKey replaces it.
        /// </summary>
        private long _mpsystemnum;

        /// <summary>
        /// This field and the two string fields below it start at the shared default string rather
        /// than null.
        /// </summary>
        private string _mpcustname = Default.ONBASE_DEFAULT_STRING;

        private string _mpcustid = Default.ONBASE_DEFAULT_STRING;

        private string _mpappserver = Default.ONBASE_DEFAULT_STRING;

        #endregion

        public static class Columns
        {
            /// <summary>
            /// Each name string here matches the one in initTableDef and ColumnNames, so a rename
            /// has to change all of them.
            /// </summary>
            public static readonly IntegerColumn MPSYSTEMNUM = DatabaseColumn.Create<IntegerColumn>("mpsystemnum", _tableDef);
            public static readonly CharColumn MPCUSTNAME = DatabaseColumn.Create<CharColumn>("mpcustname", _tableDef);
            public static readonly CharColumn MPCUSTID = DatabaseColumn.Create<CharColumn>("mpcustid", _tableDef);
            public static readonly CharColumn MPAPPSERVER = DatabaseColumn.Create<CharColumn>("mpappserver", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(
                MPSYSTEMNUM,
                MPCUSTNAME,
                MPCUSTID,
                MPAPPSERVER
            );
        }

        public static class ColumnNames
        {
            public const string MPSYSTEMNUM = "mpsystemnum";
            public const string MPCUSTNAME = "mpcustname";
            public const string MPCUSTID = "mpcustid";
            public const string MPAPPSERVER = "mpappserver";
        }

        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        public long mpsystemnum {
            get {
                return _mpsystemnum;
            }
            set {
                // Passes the field by reference, the value and the column name to
                // setFieldIfDifferent. The name string must stay in step with ColumnNames.
                setFieldIfDifferent(ref _mpsystemnum, value, "mpsystemnum");
            }
        }

        public string mpcustname
        {
            get
            {
                return _mpcustname;
            }
            set
            {
                setFieldIfDifferent(ref _mpcustname, value, "mpcustname" );
            }
        }

        public string mpcustid
        {
            get
            {
                return _mpcustid;
            }
            set
            {
                setFieldIfDifferent(ref _mpcustid, value, "mpcustid" );
            }
        }

        public string mpappserver
        {
            get
            {
                return _mpappserver;
            }
            set
            {
                setFieldIfDifferent(ref _mpappserver, value, "mpappserver" );
            }
        }

        private static string _tableName = null;

        /// <summary>
        /// Gets the name of the actual table this dataobject implements
        /// </summary>
        /// <value>
        /// The name of the table
        /// </value>
        public static string TableName
        {
            get
            {
                // Cached from the class name on the first read. It matches "mpsystem" in
                // initTableDef only while the class keeps that name.
                if (_tableName == null)
                    _tableName = typeof(mpsystem).Name;
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Fields are bound by reference, so the mapper writes them directly without going
            // through the setters.
            builder.SetMapAction(
                objectMapper =>
                {
                    objectMapper.MapColumn(ref _mpsystemnum, mpsystem.Columns.MPSYSTEMNUM);
                    objectMapper.MapColumn(ref _mpcustname, mpsystem.Columns.MPCUSTNAME);
                    objectMapper.MapColumn(ref _mpcustid, mpsystem.Columns.MPCUSTID);
                    objectMapper.MapColumn(ref _mpappserver, mpsystem.Columns.MPAPPSERVER);
                }
            );
        }

        /// <summary>
        /// Called by the static _tableDef initializer. It must not read Columns, whose initializers
        /// would then see _tableDef still null.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            var columns = new ColumnDefinition[]{
                new ColumnDefinition("mpsystemnum", DataType.INTEGER)
                {
                    // The field is named as a string, which a field rename does not update.
                    Property = "_mpsystemnum",
                    IsPrimary = true,
                    MaxNumKey = 867
                },
                new ColumnDefinition("mpcustname", DataType.CHAR, 50)
                {
                    Property = "_mpcustname"
                },
                new ColumnDefinition("mpcustid", DataType.CHAR, 50)
                {
                    Property = "_mpcustid"
                },
                new ColumnDefinition("mpappserver", DataType.CHAR, 250)
                {
                    Property = "_mpappserver"
                },
            };

            // mpsystem1 is unique on columns[0]. mpsystem2 covers columns[2], which is mpcustid,
            // and sets no IsUnique, unlike mpsystem1. Both pick their column by array position, so
            // reordering columns would change what they index.
            var indexes = new[]{
                new IndexDefinition("mpsystem1", new ColumnDefinition[] { columns[0] }, DbSpace.CONFIG)
                {
                    IsUnique = true
                },
                new IndexDefinition("mpsystem2", new ColumnDefinition[] { columns[2] }, DbSpace.CONFIG)
            };

            return new TableDefinition(
                tableName: "mpsystem",
                columns: columns,
                indexes: indexes,
                dbspace: DbSpace.CONFIG,
                dataObjectType: typeof(mpsystem),
                schemaName: "dranerel"
            );
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only a zero key is replaced, so an explicit key or one from an earlier call survives
            // repeated calls.
            if(mpsystemnum == 0)
                mpsystemnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MPSystemNum);
        }

        public override bool UseNonStandardKeyGeneration => false;

    }
}
