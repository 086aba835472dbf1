/*
 * Maps one row of the mpthumbnail table to an object of four integer columns, placed in the
 * DOCUMENT dbspace under schema dranerel. initTableDef builds the static table definition when the
 * class initializes, and the Columns class reads that definition to create its column objects.
 * Setters send changes through setFieldIfDifferent with the column name, and InitializeColumns
 * binds the same fields by reference for the mapper. SetMaxnumKey fills mpthumbnailnum from the
 * key generator while it is zero.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;
namespace FenteLor
{
    /// <summary>
    /// Keys:
    /// primary key mpthumbnail1 on mpthumbnailnum
    /// index mpthumbnail2 on mpmedianum
    /// </summary>
    [Serializable]
    public sealed partial class mpthumbnail : DataObject {
        /// <summary>
        /// The class constructor
        /// </summary>
        public mpthumbnail()
        {
        }

        /// <summary>
        /// The dataobject's table containing all of the dataobject's information about the table and it's columns.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        #region Table Fields

        /// <summary>
        /// Primary key. A new object holds 0 here until SetMaxnumKey assigns it.
        /// </summary>
        private long _mpthumbnailnum;

        /// <summary>
        /// Like _itemnum and _seqnum, it defaults to 0. Only the primary key gets special handling
        /// in SetMaxnumKey.
        /// </summary>
        private long _mpmedianum;

        private long _itemnum;

        private long _seqnum;

        #endregion

        public static class Columns
        {
            /// <summary>
            /// Names repeat those in initTableDef and ColumnNames, so a rename has to touch all
            /// three.
            /// </summary>
            public static readonly IntegerColumn MPTHUMBNAILNUM = DatabaseColumn.Create<IntegerColumn>("mpthumbnailnum", _tableDef);
            public static readonly IntegerColumn MPMEDIANUM = DatabaseColumn.Create<IntegerColumn>("mpmedianum", _tableDef);
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(
                MPTHUMBNAILNUM,
                MPMEDIANUM,
                ITEMNUM,
                SEQNUM
            );
        }

        public static class ColumnNames
        {
            public const string MPTHUMBNAILNUM = "mpthumbnailnum";
            public const string MPMEDIANUM = "mpmedianum";
            public const string ITEMNUM = "itemnum";
            public const string SEQNUM = "seqnum";
        }

        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        public long mpthumbnailnum {
            get {
                return _mpthumbnailnum;
            }
            set {
                // Sends the field by reference, the value and the column name to
                // setFieldIfDifferent. The name matches ColumnNames.
                setFieldIfDifferent(ref _mpthumbnailnum, value, "mpthumbnailnum");
            }
        }

        public long mpmedianum {
            get {
                return _mpmedianum;
            }
            set {
                setFieldIfDifferent(ref _mpmedianum, value, "mpmedianum");
            }
        }

        public long itemnum {
            get {
                return _itemnum;
            }
            set {
                setFieldIfDifferent(ref _itemnum, value, "itemnum");
            }
        }

        public long seqnum {
            get {
                return _seqnum;
            }
            set {
                setFieldIfDifferent(ref _seqnum, value, "seqnum");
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
                // Taken from the class name and cached on first use. It equals "mpthumbnail" in
                // initTableDef only while the class keeps that name.
                if (_tableName == null)
                    _tableName = typeof(mpthumbnail).Name;
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The map action writes the fields through their references, skipping the property
            // setters.
            builder.SetMapAction(
                objectMapper =>
                {
                    objectMapper.MapColumn(ref _mpthumbnailnum, mpthumbnail.Columns.MPTHUMBNAILNUM);
                    objectMapper.MapColumn(ref _mpmedianum, mpthumbnail.Columns.MPMEDIANUM);
                    objectMapper.MapColumn(ref _itemnum, mpthumbnail.Columns.ITEMNUM);
                    objectMapper.MapColumn(ref _seqnum, mpthumbnail.Columns.SEQNUM);
                }
            );
        }

        /// <summary>
        /// Runs from the static _tableDef initializer, so it cannot read Columns, which would find
        /// _tableDef still null.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            var columns = new ColumnDefinition[]{
                new ColumnDefinition("mpthumbnailnum", DataType.INTEGER)
                {
                    // Property names the field as a string, which a field rename does not update.
                    // MaxNumKey and IsPrimary appear only on this column.
                    Property = "_mpthumbnailnum",
                    IsPrimary = true,
                    MaxNumKey = 856
                },
                new ColumnDefinition("mpmedianum", DataType.INTEGER)
                {
                    Property = "_mpmedianum",
                },
                new ColumnDefinition("itemnum", DataType.INTEGER)
                {
                    Property = "_itemnum",
                },
                new ColumnDefinition("seqnum", DataType.INTEGER)
                {
                    Property = "_seqnum",
                },
            };

            // Both indexes use the DOCUMENT dbspace, as the table does. mpthumbnail2 covers
            // columns[1], which is mpmedianum, chosen by array position, so reordering columns
            // would change it.
            var indexes = new[]{
                new IndexDefinition("mpthumbnail1", new ColumnDefinition[] { columns[0] }, DbSpace.DOCUMENT)
                {
                    IsUnique = true
                },
                new IndexDefinition("mpthumbnail2", new ColumnDefinition[] { columns[1] }, DbSpace.DOCUMENT)
            };

            return new TableDefinition(
                tableName: "mpthumbnail",
                columns: columns,
                indexes: indexes,
                dbspace: DbSpace.DOCUMENT,
                dataObjectType: typeof(mpthumbnail),
                schemaName: "dranerel"
            );
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // Generates a key only while mpthumbnailnum is 0. A key the caller already set is left
            // unchanged.
            if(mpthumbnailnum == 0)
                mpthumbnailnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MPThumbnailNum);
        }

        public override bool UseNonStandardKeyGeneration => false;

    }
}
