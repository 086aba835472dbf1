using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    ///This table is used by SAP Barcode Recognition in an Enterprise application with VRS Elite and OnDemand.
    ///A Submit Component will create and Insert into this table for each separation in an imported batch.
    ///A Post Statellite Process (closebarcodebatch.cpp) will analyze this table nightly and updated item and document
    ///record with status and error code information (if appropriate) as required by SAP when their Elite barcode recognition is used.
    ///
    /// </summary>
    [Serializable]
    public sealed class sapbarcode : DataObject
    {
        /// <summary>
        /// itemnum is the whole primary key, so there is at most one barcode row per item. It is
        /// never generated and must be set by the caller.
        /// </summary>
        private long _itemnum;
        private string _barcode = Default.ONBASE_DEFAULT_STRING;
        private long _batchnum;
        private long _status;
        private long _errorstatus;
        private string _errordesc = Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// This is stored as an integer rather than a boolean column, so readers must compare it as
        /// a number.
        /// </summary>
        private long _notified;

        /// <summary>
        /// definition of table for initialization
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Default constructor
        /// </summary>
        public sapbarcode() : base()
        {}

        /// <summary>
        /// Access GetTableDefinition
        /// </summary>
        /// <returns>tableDef</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// These names must match the ColumnDefinition names in initTableDef.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
            public static readonly CharColumn BARCODE = DatabaseColumn.Create<CharColumn>("barcode", _tableDef);
            public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);
            public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
            public static readonly IntegerColumn ERRORSTATUS = DatabaseColumn.Create<IntegerColumn>("errorstatus", _tableDef);
            public static readonly CharColumn ERRORDESC = DatabaseColumn.Create<CharColumn>("errordesc", _tableDef);
            public static readonly IntegerColumn NOTIFIED = DatabaseColumn.Create<IntegerColumn>("notified", _tableDef);
            /// <summary>
            /// Keep All in the same order as the definitions and the map action.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {ITEMNUM, 
                BARCODE, 
                BATCHNUM, 
                STATUS, 
                ERRORSTATUS, 
                ERRORDESC, 
                NOTIFIED});
        }

        /// <summary>
        /// These mirror Columns and must be kept in step with them.
        /// </summary>
        public static class ColumnNames
        {
            public const string ITEMNUM= "itemnum";
            public const string BARCODE= "barcode";
            public const string BATCHNUM= "batchnum";
            public const string STATUS= "status";
            public const string ERRORSTATUS= "errorstatus";
            public const string ERRORDESC= "errordesc";
            public const string NOTIFIED= "notified";
        }

        /// <summary>
        /// Joined to the item record that the barcode was found on.
        /// </summary>
        public long itemnum
        {
            get {return this._itemnum;}
            set { setFieldIfDifferent(ref _itemnum, value, "itemnum"); }
        }

        /// <summary>
        /// The barcode value that was found.
        /// </summary>
        public string barcode
        {
            get {return this._barcode;}
            set { setFieldIfDifferent(ref  _barcode, value, "barcode"); }
        }

        /// <summary>
        /// Joined to the batches table on the batch that this item came from.
        /// </summary>
        public long batchnum
        {
            get {return this._batchnum;}
            set { setFieldIfDifferent(ref _batchnum, value, "batchnum"); }
        }

        /// <summary>
        /// 0 = no barcode found, 1 = barcode found.
        /// </summary>
        public long status
        {
            get {return this._status;}
            set { setFieldIfDifferent(ref _status, value, "status"); }
        }

        /// <summary>
        /// 0 = OK, 1 = Error.
        /// </summary>
        public long errorstatus
        {
            get {return this._errorstatus;}
            set { setFieldIfDifferent(ref _errorstatus, value, "errorstatus"); }
        }

        /// <summary>
        /// If the error status is 1, than this will have the error message in it.
        /// </summary>
        public string errordesc
        {
            get {return this._errordesc;}
            set { setFieldIfDifferent(ref  _errordesc, value, "errordesc"); }
        }

        /// <summary>
        /// Set to TRUE after the item has been updated with the results of the SAP Barcode Recognition.
        /// </summary>
        public long notified
        {
            get {return this._notified;}
            set { setFieldIfDifferent(ref _notified, value, "notified"); }
        }

        private static string _tableName;

        /// <summary>
        /// Gets the TableName value for sapbarcode.
        /// </summary>
        public static string TableName
        {
            get
            {
                // A concurrent first call only recomputes the same type name.
                if (_tableName == null)
                {
                    _tableName = typeof(sapbarcode).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Initializes the columns for the <see cref="sapbarcode" /> table. 
        /// </summary>
        /// <param name="builder">The builder for creating the columns.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The fields are bound by reference and bypass the change-tracking setters. Keep this
            // in step with initTableDef.
            builder.SetMapAction((objectMapper) => 
                {
                    objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM); 
                    objectMapper.MapColumn(ref _barcode, Columns.BARCODE); 
                    objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM); 
                    objectMapper.MapColumn(ref _status, Columns.STATUS); 
                    objectMapper.MapColumn(ref _errorstatus, Columns.ERRORSTATUS); 
                    objectMapper.MapColumn(ref _errordesc, Columns.ERRORDESC); 
                    objectMapper.MapColumn(ref _notified, Columns.NOTIFIED); 
                });
        }

        /// <summary>
        /// If key of this table is eligible for auto-generation,
        /// set the key field when saving.
        /// </summary>
        /// <param name="dataSourceName">data source name (config file key)</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Returning false means the key is already present before the insert, so nothing is
        /// retrieved afterwards.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                // STORM managed table - no after-save key retrieval required.
                return false; 
            }            
        }

        internal static TableDefinition initTableDef()
        {
            var columnDefItemnum = new ColumnDefinition("itemnum", DataType.INTEGER) { Property = "_itemnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 };
            // Barcodes longer than 40 characters do not fit this column.
            var columnDefBarcode = new ColumnDefinition("barcode", DataType.CHARACTER, 40) { Property = "_barcode", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var columnDefBatchnum = new ColumnDefinition("batchnum", DataType.INTEGER) { Property = "_batchnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var columnDefStatus = new ColumnDefinition("status", DataType.INTEGER) { Property = "_status", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var columnDefErrorstatus = new ColumnDefinition("errorstatus", DataType.INTEGER) { Property = "_errorstatus", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            // The error text is limited to 255 characters, so longer messages must be shortened
            // before they are stored.
            var columnDefErrordesc = new ColumnDefinition("errordesc", DataType.CHARACTER, 255) { Property = "_errordesc", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var columnDefNotified = new ColumnDefinition("notified", DataType.INTEGER) { Property = "_notified", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };

            // The unique index on itemnum enforces one row per item. The non-unique index on
            // batchnum serves loading every row of a batch. Unlike the portlet tables, these
            // indexes and the table use the DATA space.
            IndexDefinition[] indexDefinitionList = {
                new IndexDefinition("sapbarcode1", new ColumnDefinition[] {columnDefItemnum}, DbSpace.DATA) { IsUnique = true},
                new IndexDefinition("sapbarcode2", new ColumnDefinition[] {columnDefBatchnum}, DbSpace.DATA),
            };

            return new TableDefinition("sapbarcode",
                new[] {
                    columnDefItemnum,
                    columnDefBarcode,
                    columnDefBatchnum,
                    columnDefStatus,
                    columnDefErrorstatus,
                    columnDefErrordesc,
                    columnDefNotified,
},
                indexDefinitionList, DbSpace.DATA, typeof(sapbarcode), "dranerel");
        }
    }
}
