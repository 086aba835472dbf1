using System;

using Meldanix.Data;
using Meldanix.ADCU;


using FenteLor;
using Microsoft.Extensions.Logging;

namespace FenteLor
{
    /// <summary>
    /// Represents the DocTracNotification 7.0 DataObject metadata.
    /// </summary>
    [Serializable()]
    public sealed class doctracknotification : DataObject
    {
        /// <summary>
        /// As in the log table, this field must be initialized before the nested Columns class
        /// reads _tableDef. The lazy initialization of the nested class guarantees that order.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// The column definition of the DocTracNotification 7.0 DataObject.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Each name here must match a ColumnDefinition in initTableDef. The spelling
            /// "notilistum" is used identically everywhere and must stay consistent.
            /// </summary>
            public static readonly IntegerColumn FOLDERTYPENUM = DatabaseColumn.Create<IntegerColumn>("foldertypenum", _tableDef);
            public static readonly IntegerColumn NOTILISTUM = DatabaseColumn.Create<IntegerColumn>("notilistum", _tableDef);
            public static readonly IntegerColumn MESSAGETYPE = DatabaseColumn.Create<IntegerColumn>("messagetype", _tableDef);
            public static readonly IntegerColumn REPEATFREQUENCY = DatabaseColumn.Create<IntegerColumn>("repeatfrequency", _tableDef);
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            public static readonly IntegerColumn SENDTOASSIGNEDUSER = DatabaseColumn.Create<IntegerColumn>("sendtoassigneduser", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly IntegerColumn INSTITUTION = DatabaseColumn.Create<IntegerColumn>("institution", _tableDef);

            /// <summary>
            /// All lists the eight columns in table-definition order. Keep it in step with
            /// initTableDef, ColumnNames and the map action.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                new DatabaseColumn[] { FOLDERTYPENUM, NOTILISTUM, MESSAGETYPE, REPEATFREQUENCY, ITEMTYPENUM, SENDTOASSIGNEDUSER, FLAGS, INSTITUTION });
        }

        /// <summary>
        /// The column name definition of the DocTracNotification 7.0 DataObject
        /// </summary>
        public static class ColumnNames
        {
            public const string FOLDERTYPENUM = "foldertypenum";
            public const string NOTILISTUM = "notilistum";
            public const string MESSAGETYPE = "messagetype";
            public const string REPEATFREQUENCY = "repeatfrequency";
            public const string ITEMTYPENUM = "itemtypenum";
            public const string SENDTOASSIGNEDUSER = "sendtoassigneduser";
            public const string FLAGS = "flags";
            public const string INSTITUTION = "institution";
        }

        private long _foldertypenum;
        private long _notilistum;
        private long _messagetype;
        private long _repeatfrequency;
        private long _itemtypenum;
        private long _sendtoassigneduser;
        private long _flags;
        private long _institution;

        #region DataObject Implementation

        /// <summary>
        /// Returns the column definition of the DocTracNotification 7.0 DataObject
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

        /// <summary>
        /// Gets or sets a FOLDERTYPENUM value.
        /// </summary>
        /// <exception cref="Meldanix.Data.DataObjectException">
        /// The field property is not mapped properly.
        /// </exception>
        public long foldertypenum
        {
            get
            {
                return _foldertypenum;
            }
            set
            {
                // Goes through setFieldIfDifferent, as every setter in this class does, so an
                // unchanged value leaves state as it was.
                setFieldIfDifferent<long>(ref _foldertypenum, value, "foldertypenum");
            }
        }
        /// <summary>
        /// Represents the database store name of DocTracNotification
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Gets or sets a NOTILISTUM value.
        /// </summary>
        /// <exception cref="Meldanix.Data.DataObjectException">
        /// The field property is not mapped properly.
        /// </exception>
        public long notilistum
        {
            get
            {
                return _notilistum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _notilistum, value, "notilistum");
            }
        }
        /// <summary>
        /// Gets or sets a MESSAGETYPE value.
        /// </summary>
        /// <exception cref="Meldanix.Data.DataObjectException">
        /// The field property is not mapped properly.
        /// </exception>
        public long messagetype
        {
            get
            {
                return _messagetype;
            }
            set
            {
                setFieldIfDifferent<long>(ref _messagetype, value, "messagetype");
            }
        }
        /// <summary>
        /// Gets or sets a REPEATFREQUENCY value.
        /// </summary>
        /// <exception cref="Meldanix.Data.DataObjectException">
        /// The field property is not mapped properly.
        /// </exception>
        public long repeatfrequency
        {
            get
            {
                return _repeatfrequency;
            }
            set
            {
                setFieldIfDifferent<long>(ref _repeatfrequency, value, "repeatfrequency");
            }
        }
        /// <summary>
        /// Gets or sets a ITEMTYPENUM value.
        /// </summary>
        /// <exception cref="Meldanix.Data.DataObjectException">
        /// The field property is not mapped properly.
        /// </exception>
        public long itemtypenum
        {
            get
            {
                return _itemtypenum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _itemtypenum, value, "itemtypenum");
            }
        }
        /// <summary>
        /// Gets or sets a SENDTOASSIGNEDUSER value.
        /// </summary>
        /// <exception cref="Meldanix.Data.DataObjectException">
        /// The field property is not mapped properly.
        /// </exception>
        public long sendtoassigneduser
        {
            get
            {
                return _sendtoassigneduser;
            }
            set
            {
                setFieldIfDifferent<long>(ref _sendtoassigneduser, value, "sendtoassigneduser");
            }
        }
        /// <summary>
        /// Gets or sets a FLAGS value.
        /// </summary>
        /// <exception cref="Meldanix.Data.DataObjectException">
        /// The field property is not mapped properly.
        /// </exception>
        public long flags
        {
            get
            {
                return _flags;
            }
            set
            {
                setFieldIfDifferent<long>(ref _flags, value, "flags");
            }
        }
        /// <summary>
        /// Gets or sets a INSTITUTION value.
        /// </summary>
        /// <exception cref="Meldanix.Data.DataObjectException">
        /// The field property is not mapped properly.
        /// </exception>
        public long institution
        {
            get
            {
                return _institution;
            }
            set
            {
                setFieldIfDifferent<long>(ref _institution, value, "institution");
            }
        }


        /// <summary>
        /// Gets the database store name of DocTracNotification
        /// </summary>
        public static string TableName
        {
            get
            {
                // Lazy fill without a lock. It is harmless under a race because every writer
                // assigns the same class name, which equals the table name.
                if (_tableName == null)
                    _tableName = typeof(doctracknotification).Name;
                return _tableName;
            }
        }


        /// <summary>
        /// Each of the eight fields named by col.Property in initTableDef needs a MapColumn call
        /// here.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate (Meldanix.Data.IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref this._foldertypenum, Columns.FOLDERTYPENUM);
                objectMapper.MapColumn(ref this._notilistum, Columns.NOTILISTUM);
                objectMapper.MapColumn(ref this._messagetype, Columns.MESSAGETYPE);
                objectMapper.MapColumn(ref this._repeatfrequency, Columns.REPEATFREQUENCY);
                objectMapper.MapColumn(ref this._itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref this._sendtoassigneduser, Columns.SENDTOASSIGNEDUSER);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
                objectMapper.MapColumn(ref this._institution, Columns.INSTITUTION);
            });
        }
        #endregion

        /// <summary>
        /// The DocTracNotification table has no generated key, so nothing is assigned.
        /// </summary>
        /// <param name="dataSourceName">
        /// Provide the name of the data source that contains the key.
        /// </param>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Returns false. No key is assigned through any path, since SetMaxnumKey is empty.
        /// </summary>
        public override bool UseNonStandardKeyGeneration { get { return false; } }

        #region Legacy Table Definition Generator

        /// <summary>
        /// Create the internal column definition of DocTracNotification table.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // The array size, 8, must match the columns filled below. The index below refers to
            // slots by position.
            ColumnDefinition[] sliceArray = new ColumnDefinition[8];
            ColumnDefinition col;
            col = new ColumnDefinition("foldertypenum", DataType.INTEGER);
            col.Property = "_foldertypenum";
            // No column in this table is marked primary, identity or MaxNumKey. Rows therefore
            // have no generated key, which is consistent with the empty SetMaxnumKey.
            col.IsPrimary = false;
            col.IsIdentity = false;
            col.MaxNumKey = 0;
            sliceArray[0] = col;
            col = new ColumnDefinition("notilistum", DataType.INTEGER);
            col.Property = "_notilistum";
            col.IsPrimary = false;
            col.IsIdentity = false;
            col.MaxNumKey = 0;
            sliceArray[1] = col;
            col = new ColumnDefinition("messagetype", DataType.INTEGER);
            col.Property = "_messagetype";
            col.IsPrimary = false;
            col.IsIdentity = false;
            col.MaxNumKey = 0;
            sliceArray[2] = col;
            col = new ColumnDefinition("repeatfrequency", DataType.INTEGER);
            col.Property = "_repeatfrequency";
            col.IsPrimary = false;
            col.IsIdentity = false;
            col.MaxNumKey = 0;
            sliceArray[3] = col;
            col = new ColumnDefinition("itemtypenum", DataType.INTEGER);
            col.Property = "_itemtypenum";
            col.IsPrimary = false;
            col.IsIdentity = false;
            col.MaxNumKey = 0;
            sliceArray[4] = col;
            col = new ColumnDefinition("sendtoassigneduser", DataType.INTEGER);
            col.Property = "_sendtoassigneduser";
            col.IsPrimary = false;
            col.IsIdentity = false;
            col.MaxNumKey = 0;
            sliceArray[5] = col;
            col = new ColumnDefinition("flags", DataType.INTEGER);
            col.Property = "_flags";
            col.IsPrimary = false;
            col.IsIdentity = false;
            col.MaxNumKey = 0;
            sliceArray[6] = col;
            col = new ColumnDefinition("institution", DataType.INTEGER);
            col.Property = "_institution";
            col.IsPrimary = false;
            col.IsIdentity = false;
            col.MaxNumKey = 0;
            sliceArray[7] = col;

            IndexDefinition[] sliceArray2 = new IndexDefinition[1];
            IndexDefinition idx;
            // This index on foldertypenum, slot 0, and institution, slot 7, is not marked unique.
            // Duplicate pairs are therefore not rejected by this definition. Reordering the array
            // changes its columns.
            idx = new IndexDefinition("doctracknotification2", new ColumnDefinition[] { sliceArray[0], sliceArray[7], }, DbSpace.GBDynamic);
            sliceArray2[0] = idx;

            // The table and its index live in DbSpace.GBDynamic, unlike the log table, which uses
            // GBData.
            return new TableDefinition("doctracknotification", sliceArray, sliceArray2, DbSpace.GBDynamic, typeof(doctracknotification),"dranerel");
        }

        public doctracknotification() { }

        #endregion
    }
}
