/*
 * Maps rows of the lbexceptinfo table onto a serializable DataObject that holds ten long fields,
 * one DateTime and two strings. initTableDef builds the schema once into the static _tableDef, and
 * the nested Columns entries are created against that same definition. InitializeColumns registers
 * an action that binds each backing field by reference to its Columns entry, while each property
 * setter reports writes under the matching ColumnNames string. SetMaxnumKey fills the primary key
 * exceptinfonum from the key generator only while it is still 0. Each column name appears as
 * separate text in initTableDef, Columns and ColumnNames, so a column change has to be made in all
 * three places.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>The lbexceptinfo object type.</summary>
    [Serializable]
    public sealed class lbexceptinfo : DataObject
    {
        #region Private Fields
        /// <summary>
        /// Primary key. The long default of 0 is what SetMaxnumKey reads as "no key assigned yet".
        /// </summary>
        private long _exceptinfonum;
        /// <summary>
        /// batchnum, transactionnum, itemnum and exceptfieldnum each get a single-column index in
        /// initTableDef. The flag, status, state and key fields below have none.
        /// </summary>
        private long _batchnum;
        private long _transactionnum;
        private long _itemnum;
        private long _exceptionflag;
        /// <summary>
        /// Starts at the shared default date rather than the DateTime default, so an unset date on
        /// a new object holds that constant.
        /// </summary>
        private DateTime _isprocessingdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _exceptionstatus;
        private long _decisionstate;
        private long _dirtykey;
        /// <summary>
        /// String fields start at the shared default string instead of null. isfilename is declared
        /// in initTableDef as a bounded string of at most 255 characters.
        /// </summary>
        private string _isfilename = Common.Default.ONBASE_DEFAULT_STRING;
        private long _seqnum;
        private long _exceptfieldnum;
        /// <summary>
        /// Declared in initTableDef as a bounded string of at most 30 characters.
        /// </summary>
        private string _externaluserid = Common.Default.ONBASE_DEFAULT_STRING;

        #endregion

        #region TableDefinition

        /// <summary>
        /// Static, so every instance shares one TableDefinition built when the type is first
        /// initialized. The nested Columns class reads this field, and that read forces the outer
        /// initializer to run first, so each column object gets a non-null definition.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>Get the TableDefinition for this DataObject.</summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #endregion

        #region Properties

        /// <summary>Gets or sets the exceptinfonum (Primary Key).</summary>
        public long exceptinfonum
        {
            get { return _exceptinfonum; }
            // Each setter passes the backing field by reference, the new value and the ColumnNames
            // constant for its column. Code in this class that assigns a field such as
            // _exceptinfonum directly skips that call.
            set { setFieldIfDifferent(ref _exceptinfonum, value, ColumnNames.EXCEPTINFONUM); }
        }

        /// <summary>Gets or sets the batchnum.</summary>
        public long batchnum
        {
            get { return _batchnum; }
            set { setFieldIfDifferent(ref _batchnum, value, ColumnNames.BATCHNUM); }
        }

        /// <summary>Gets or sets the transactionnum.</summary>
        public long transactionnum
        {
            get { return _transactionnum; }
            set { setFieldIfDifferent(ref _transactionnum, value, ColumnNames.TRANSACTIONNUM); }
        }

        /// <summary>Gets or sets the itemnum.</summary>
        public long itemnum
        {
            get { return _itemnum; }
            set { setFieldIfDifferent(ref _itemnum, value, ColumnNames.ITEMNUM); }
        }

        /// <summary>Gets or sets the exceptionflag.</summary>
        public long exceptionflag
        {
            get { return _exceptionflag; }
            set { setFieldIfDifferent(ref _exceptionflag, value, ColumnNames.EXCEPTIONFLAG); }
        }

        /// <summary>Gets or sets the isprocessingdate.</summary>
        public DateTime isprocessingdate
        {
            get { return _isprocessingdate; }
            set { setFieldIfDifferent(ref _isprocessingdate, value, ColumnNames.ISPROCESSINGDATE); }
        }

        /// <summary>Gets or sets the exceptionstatus.</summary>
        public long exceptionstatus
        {
            get { return _exceptionstatus; }
            set { setFieldIfDifferent(ref _exceptionstatus, value, ColumnNames.EXCEPTIONSTATUS); }
        }

        /// <summary>Gets or sets the decisionstate.</summary>
        public long decisionstate
        {
            get { return _decisionstate; }
            set { setFieldIfDifferent(ref _decisionstate, value, ColumnNames.DECISIONSTATE); }
        }

        /// <summary>Gets or sets the dirtykey.</summary>
        public long dirtykey
        {
            get { return _dirtykey; }
            set { setFieldIfDifferent(ref _dirtykey, value, ColumnNames.DIRTYKEY); }
        }

        /// <summary>Gets or sets the isfilename.</summary>
        public string isfilename
        {
            get { return _isfilename; }
            set { setFieldIfDifferent(ref _isfilename, value, ColumnNames.ISFILENAME); }
        }

        /// <summary>Gets or sets the seqnum.</summary>
        public long seqnum
        {
            get { return _seqnum; }
            set { setFieldIfDifferent(ref _seqnum, value, ColumnNames.SEQNUM); }
        }

        /// <summary>Gets or sets the exceptfieldnum.</summary>
        public long exceptfieldnum
        {
            get { return _exceptfieldnum; }
            set { setFieldIfDifferent(ref _exceptfieldnum, value, ColumnNames.EXCEPTFIELDNUM); }
        }

        /// <summary>Gets or sets the externaluserid.</summary>
        public string externaluserid
        {
            get { return _externaluserid; }
            set { setFieldIfDifferent(ref _externaluserid, value, ColumnNames.EXTERNALUSERID); }
        }

        #endregion

        #region TableName

        /// <summary>
        /// Cached on first read. typeof(lbexceptinfo).Name gives "lbexceptinfo", the same text
        /// passed as the table name in initTableDef, so a repeated first-time computation yields
        /// the same string.
        /// </summary>
        private static string _tableName;

        /// <summary>The name of the database table for this object type.</summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = (typeof(lbexceptinfo)).Name;
                }
                return _tableName;
            }
        }

        #endregion

        #region Constructor(s)

        /// <summary>Create a new lbexceptinfo.</summary>
        public lbexceptinfo ()
            : base ()
        {
            // constructor
        }

        #endregion

        #region Object Mapping

        /// <summary>Define the columns to map to object properties.</summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The lambda is handed to the builder rather than run here. Each MapColumn call ties
            // one backing field, by reference, to its column object, and all thirteen columns are
            // covered in colDefList order.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _exceptinfonum, Columns.EXCEPTINFONUM);
                objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
                objectMapper.MapColumn(ref _transactionnum, Columns.TRANSACTIONNUM);
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref _exceptionflag, Columns.EXCEPTIONFLAG);
                objectMapper.MapColumn(ref _isprocessingdate, Columns.ISPROCESSINGDATE);
                objectMapper.MapColumn(ref _exceptionstatus, Columns.EXCEPTIONSTATUS);
                objectMapper.MapColumn(ref _decisionstate, Columns.DECISIONSTATE);
                objectMapper.MapColumn(ref _dirtykey, Columns.DIRTYKEY);
                objectMapper.MapColumn(ref _isfilename, Columns.ISFILENAME);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref _exceptfieldnum, Columns.EXCEPTFIELDNUM);
                objectMapper.MapColumn(ref _externaluserid, Columns.EXTERNALUSERID);
            });
        }

        #endregion

        /// <inheritdoc/>
        public override void SetMaxnumKey(string dataSourceName)
        {
		    #region PK
		    // Only a zero key is replaced. A new object with exceptinfonum 0 receives a generated
		    // value, while one already set to 42 keeps 42. The assignment goes through the
		    // property setter, so the new key is reported like any other write.
		    if (exceptinfonum == 0)
            {
            // The generator is called with the data source name and LegacyKeys.LBExceptInfo.
            exceptinfonum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.LBExceptInfo);
            }
            #endregion
        }

        /// <summary>
        /// This type returns false for non-standard key generation.
        /// </summary>
        public override bool UseNonStandardKeyGeneration => false;

        #region DataTypes

        /// <summary>Contains all columns available to this table.</summary>
        public static class Columns
        {
            /// <summary>
            /// Each column object is created against _tableDef. The column class follows the
            /// DataType given for the same name in initTableDef: Integer gives IntegerColumn,
            /// DateTime gives DateTimeColumn and BoundedString gives CharColumn.
            /// </summary>
            public static readonly IntegerColumn EXCEPTINFONUM = DatabaseColumn.Create<IntegerColumn>("exceptinfonum", _tableDef);
            public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);
            public static readonly IntegerColumn TRANSACTIONNUM = DatabaseColumn.Create<IntegerColumn>("transactionnum", _tableDef);
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
            public static readonly IntegerColumn EXCEPTIONFLAG = DatabaseColumn.Create<IntegerColumn>("exceptionflag", _tableDef);
            public static readonly DateTimeColumn ISPROCESSINGDATE = DatabaseColumn.Create<DateTimeColumn>("isprocessingdate", _tableDef);
            public static readonly IntegerColumn EXCEPTIONSTATUS = DatabaseColumn.Create<IntegerColumn>("exceptionstatus", _tableDef);
            public static readonly IntegerColumn DECISIONSTATE = DatabaseColumn.Create<IntegerColumn>("decisionstate", _tableDef);
            public static readonly IntegerColumn DIRTYKEY = DatabaseColumn.Create<IntegerColumn>("dirtykey", _tableDef);
            public static readonly CharColumn ISFILENAME = DatabaseColumn.Create<CharColumn>("isfilename", _tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            public static readonly IntegerColumn EXCEPTFIELDNUM = DatabaseColumn.Create<IntegerColumn>("exceptfieldnum", _tableDef);
            public static readonly CharColumn EXTERNALUSERID = DatabaseColumn.Create<CharColumn>("externaluserid", _tableDef);
            /// <summary>
            /// All lists the thirteen columns in the same order as colDefList in initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                EXCEPTINFONUM,
                BATCHNUM,
                TRANSACTIONNUM,
                ITEMNUM,
                EXCEPTIONFLAG,
                ISPROCESSINGDATE,
                EXCEPTIONSTATUS,
                DECISIONSTATE,
                DIRTYKEY,
                ISFILENAME,
                SEQNUM,
                EXCEPTFIELDNUM,
                EXTERNALUSERID
                );
        }
        /// <summary>
        /// Plain string constants that the property setters pass on. Their text is identical to the
        /// names used in Columns and initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string EXCEPTINFONUM = "exceptinfonum";
            public const string BATCHNUM = "batchnum";
            public const string TRANSACTIONNUM = "transactionnum";
            public const string ITEMNUM = "itemnum";
            public const string EXCEPTIONFLAG = "exceptionflag";
            public const string ISPROCESSINGDATE = "isprocessingdate";
            public const string EXCEPTIONSTATUS = "exceptionstatus";
            public const string DECISIONSTATE = "decisionstate";
            public const string DIRTYKEY = "dirtykey";
            public const string ISFILENAME = "isfilename";
            public const string SEQNUM = "seqnum";
            public const string EXCEPTFIELDNUM = "exceptfieldnum";
            public const string EXTERNALUSERID = "externaluserid";
        }
        #endregion

        #region initTableDef

        /// <summary>
        /// Called by the static initializer of _tableDef. Each call builds a new TableDefinition
        /// from scratch.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // The array length must equal the thirteen columns filled below. The index list at the
            // end picks columns by their position in this array.
            ColumnDefinition[] colDefList = new ColumnDefinition[13];
            colDefList[0] = new ColumnDefinition("exceptinfonum", DataType.Integer);
            // Property holds the backing field's identifier as plain text, so renaming the field
            // does not update this string.
            colDefList[0].Property = "_exceptinfonum";
            // exceptinfonum is the only column marked primary. None of the thirteen columns is an
            // identity column, and the key value is supplied through SetMaxnumKey.
            colDefList[0].IsPrimary = true;
            colDefList[0].IsIdentity = false;
                // Only the primary key column gets a nonzero MaxNumKey. Every other column below
                // is set to 0.
                colDefList[0].MaxNumKey = 125;
            colDefList[1] = new ColumnDefinition("batchnum", DataType.Integer);
            colDefList[1].Property = "_batchnum";
            colDefList[1].IsPrimary = false;
            colDefList[1].IsIdentity = false;
                colDefList[1].MaxNumKey = 0;
            colDefList[2] = new ColumnDefinition("transactionnum", DataType.Integer);
            colDefList[2].Property = "_transactionnum";
            colDefList[2].IsPrimary = false;
            colDefList[2].IsIdentity = false;
                colDefList[2].MaxNumKey = 0;
            colDefList[3] = new ColumnDefinition("itemnum", DataType.Integer);
            colDefList[3].Property = "_itemnum";
            colDefList[3].IsPrimary = false;
            colDefList[3].IsIdentity = false;
                colDefList[3].MaxNumKey = 0;
            colDefList[4] = new ColumnDefinition("exceptionflag", DataType.Integer);
            colDefList[4].Property = "_exceptionflag";
            colDefList[4].IsPrimary = false;
            colDefList[4].IsIdentity = false;
                colDefList[4].MaxNumKey = 0;
            // This is the only DateTime column in the table.
            colDefList[5] = new ColumnDefinition("isprocessingdate", DataType.DateTime);
            colDefList[5].Property = "_isprocessingdate";
            colDefList[5].IsPrimary = false;
            colDefList[5].IsIdentity = false;
                colDefList[5].MaxNumKey = 0;
            colDefList[6] = new ColumnDefinition("exceptionstatus", DataType.Integer);
            colDefList[6].Property = "_exceptionstatus";
            colDefList[6].IsPrimary = false;
            colDefList[6].IsIdentity = false;
                colDefList[6].MaxNumKey = 0;
            colDefList[7] = new ColumnDefinition("decisionstate", DataType.Integer);
            colDefList[7].Property = "_decisionstate";
            colDefList[7].IsPrimary = false;
            colDefList[7].IsIdentity = false;
                colDefList[7].MaxNumKey = 0;
            colDefList[8] = new ColumnDefinition("dirtykey", DataType.Integer);
            colDefList[8].Property = "_dirtykey";
            colDefList[8].IsPrimary = false;
            colDefList[8].IsIdentity = false;
                colDefList[8].MaxNumKey = 0;
            // A bounded string of at most 255 characters. externaluserid at position 12 is limited
            // to 30.
            colDefList[9] = new ColumnDefinition("isfilename", DataType.BoundedString, 255);
            colDefList[9].Property = "_isfilename";
            colDefList[9].IsPrimary = false;
            colDefList[9].IsIdentity = false;
                colDefList[9].MaxNumKey = 0;
            colDefList[10] = new ColumnDefinition("seqnum", DataType.Integer);
            colDefList[10].Property = "_seqnum";
            colDefList[10].IsPrimary = false;
            colDefList[10].IsIdentity = false;
                colDefList[10].MaxNumKey = 0;
            colDefList[11] = new ColumnDefinition("exceptfieldnum", DataType.Integer);
            colDefList[11].Property = "_exceptfieldnum";
            colDefList[11].IsPrimary = false;
            colDefList[11].IsIdentity = false;
                colDefList[11].MaxNumKey = 0;
            colDefList[12] = new ColumnDefinition("externaluserid", DataType.BoundedString, 30);
            colDefList[12].Property = "_externaluserid";
            colDefList[12].IsPrimary = false;
            colDefList[12].IsIdentity = false;
                colDefList[12].MaxNumKey = 0;
            
            // Five single-column indexes, each selecting its column by array position rather than
            // in column order. lbexceptinfo2 covers colDefList[2] (transactionnum) and
            // lbexceptinfo3 covers colDefList[1] (batchnum), so reordering colDefList would change
            // which column each index covers without any error.
            IndexDefinition[] idxDefList  = new IndexDefinition[5];
            idxDefList[0] = new IndexDefinition("lbexceptinfo1", new[]{ colDefList[0] }, DbSpace.Data16);
            idxDefList[1] = new IndexDefinition("lbexceptinfo2", new[]{ colDefList[2] }, DbSpace.Data16);
            idxDefList[2] = new IndexDefinition("lbexceptinfo3", new[]{ colDefList[1] }, DbSpace.Data16);
            idxDefList[3] = new IndexDefinition("lbexceptinfo4", new[]{ colDefList[3] }, DbSpace.Data16);
            // colDefList[11] is exceptfieldnum, the last indexed column.
            idxDefList[4] = new IndexDefinition("lbexceptinfo5", new[]{ colDefList[11] }, DbSpace.Data16);
            
            // The table and all five indexes use DbSpace.Data16. The table name string matches the
            // value that TableName returns.
            return new TableDefinition("lbexceptinfo", colDefList, idxDefList, DbSpace.Data16, typeof(lbexceptinfo), "dranerel");
        }

        #endregion
    }
}
