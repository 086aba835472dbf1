/*
 * Defines a serializable row type for the rcmhpi table. A static TableDefinition, built once by
 * initTableDef, gives the column types, widths and indexes, and the nested Columns class builds
 * typed column handles against it. Each row value sits in a private field behind a property whose
 * setter routes through the base class's setFieldIfDifferent with the property's name.
 * InitializeColumns gives the builder a delegate that maps those same fields to the columns by
 * reference. SetMaxnumKey fills the primary key from the legacy key generator only while that key
 * is still zero.
 */
using System;
using Meldanix.Data;
using Meldanix.ADCU;
using FenteLor.Common;

namespace FenteLor {
    [Serializable()]
    public sealed  class rcmhpi : DataObject {
        
        /// <summary>
        /// Built once during type initialization. Columns reads this field, so initTableDef must
        /// never touch Columns: that would start Columns' initializers while this field is still
        /// null, and every handle would be created against null.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();  
        
        /// <summary>
        /// Typed column handles, each created from a name string against _tableDef. Each name must
        /// match a ColumnDefinition name in initTableDef, or the handle will not line up with the
        /// definition.
        /// </summary>
        public static class Columns
        {
            
            public static readonly IntegerColumn RCMHPINUM = DatabaseColumn.Create<IntegerColumn>("rcmhpinum", _tableDef);
            public static readonly IntegerColumn RCMWLCOMMONNUM = DatabaseColumn.Create<IntegerColumn>("rcmwlcommonnum", _tableDef);
            public static readonly IntegerColumn RCMACTHISTORYNUM = DatabaseColumn.Create<IntegerColumn>("rcmacthistorynum", _tableDef);
            public static readonly IntegerColumn RCMWORKLISTNUM = DatabaseColumn.Create<IntegerColumn>("rcmworklistnum", _tableDef);
            public static readonly IntegerColumn RCMACTIVITYNUM = DatabaseColumn.Create<IntegerColumn>("rcmactivitynum", _tableDef);
            public static readonly IntegerColumn RCMHOSTSYSTEMNUM = DatabaseColumn.Create<IntegerColumn>("rcmhostsystemnum", _tableDef);
            public static readonly IntegerColumn RCMHOSTPOSTPOLNUM = DatabaseColumn.Create<IntegerColumn>("rcmhostpostpolnum", _tableDef);
            public static readonly CharColumn RCMHOSTCLAIMID = DatabaseColumn.Create<CharColumn>("rcmhostclaimid", _tableDef);
            public static readonly VarcharColumn RCMNOTE = DatabaseColumn.Create<VarcharColumn>("rcmnote", _tableDef);
            public static readonly IntegerColumn RCMPOSTEDFLAGS = DatabaseColumn.Create<IntegerColumn>("rcmpostedflags", _tableDef);
            public static readonly DateTimeColumn RCMPOSTEDDATE = DatabaseColumn.Create<DateTimeColumn>("rcmposteddate", _tableDef);
            public static readonly CharColumn RCMPOSTINGRETURNSTATUS = DatabaseColumn.Create<CharColumn>("rcmpostingreturnstatus", _tableDef);
            public static readonly CharColumn UNITNUMBER = DatabaseColumn.Create<CharColumn>("unitnumber", _tableDef);
            public static readonly CharColumn GROUPNUMBER = DatabaseColumn.Create<CharColumn>("groupnumber", _tableDef);
            public static readonly CharColumn RCMTRANSACTIONCODE = DatabaseColumn.Create<CharColumn>("rcmtransactioncode", _tableDef);
            public static readonly CharColumn RCMTRANSACTIONCOMMENT = DatabaseColumn.Create<CharColumn>("rcmtransactioncomment", _tableDef);
            public static readonly IntegerColumn RCMCLAIMNUM = DatabaseColumn.Create<IntegerColumn>("rcmclaimnum", _tableDef);

            /// <summary>
            /// Lists the 17 handles in the same order as columns[0] to columns[16] in initTableDef
            /// and the MapColumn calls in InitializeColumns. When a column is added, keep all three
            /// in step.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(RCMHPINUM, RCMWLCOMMONNUM, RCMACTHISTORYNUM, RCMWORKLISTNUM, RCMACTIVITYNUM, RCMHOSTSYSTEMNUM, RCMHOSTPOSTPOLNUM, RCMHOSTCLAIMID, RCMNOTE, RCMPOSTEDFLAGS, RCMPOSTEDDATE, RCMPOSTINGRETURNSTATUS, UNITNUMBER, GROUPNUMBER, RCMTRANSACTIONCODE, RCMTRANSACTIONCOMMENT, RCMCLAIMNUM);
        }

        /// <summary>
        /// The same names as compile-time constants, which can be used where C# requires a constant
        /// expression, such as attribute arguments or switch case labels. They must stay equal to
        /// the literals in Columns and initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string RCMHPINUM = "rcmhpinum";
            public const string RCMWLCOMMONNUM = "rcmwlcommonnum";
            public const string RCMACTHISTORYNUM = "rcmacthistorynum";
            public const string RCMWORKLISTNUM = "rcmworklistnum";
            public const string RCMACTIVITYNUM = "rcmactivitynum";
            public const string RCMHOSTSYSTEMNUM = "rcmhostsystemnum";
            public const string RCMHOSTPOSTPOLNUM = "rcmhostpostpolnum";
            public const string RCMHOSTCLAIMID = "rcmhostclaimid";
            public const string RCMNOTE = "rcmnote";
            public const string RCMPOSTEDFLAGS = "rcmpostedflags";
            public const string RCMPOSTEDDATE = "rcmposteddate";
            public const string RCMPOSTINGRETURNSTATUS = "rcmpostingreturnstatus";
            public const string UNITNUMBER = "unitnumber";
            public const string GROUPNUMBER = "groupnumber";
            public const string RCMTRANSACTIONCODE = "rcmtransactioncode";
            public const string RCMTRANSACTIONCOMMENT = "rcmtransactioncomment";
            public const string RCMCLAIMNUM = "rcmclaimnum";
        }

        /// <summary>
        /// The string and date fields start from the library's default values instead of null, so a
        /// new row that is never assigned still carries them. The long fields declared further down
        /// start at 0 by language default.
        /// </summary>
        private string _rcmhostclaimid = Default.ONBASE_DEFAULT_STRING;
        private string _rcmnote = Default.ONBASE_DEFAULT_STRING;
        private System.DateTime _rcmposteddate = Default.ONBASE_DEFAULT_DATETIME;
        private string _rcmpostingreturnstatus = Default.ONBASE_DEFAULT_STRING;
        private string _unitnumber = Default.ONBASE_DEFAULT_STRING;
        private string _groupnumber = Default.ONBASE_DEFAULT_STRING;
        private string _rcmtransactioncode = Default.ONBASE_DEFAULT_STRING;
        private string _rcmtransactioncomment = Default.ONBASE_DEFAULT_STRING;
        
        /// <summary>
        /// Leaves every field at its initializer value, so rcmhpinum stays 0 until it is assigned
        /// or filled by SetMaxnumKey.
        /// </summary>
        public rcmhpi ()
        {
        }


        /// <summary>
        /// Returns the one shared static definition, so every instance reports the same object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }


        /// <summary>
        /// Primary key field. SetMaxnumKey reads a value of 0 as meaning that no key has been given
        /// yet.
        /// </summary>
        private long _rcmhpinum;

        public long rcmhpinum
        {
            get{return this._rcmhpinum;}
            // The field goes by reference, and nameof keeps the name string in step if the
            // property is renamed. Every property below repeats this pattern.
            set { setFieldIfDifferent(ref _rcmhpinum, value, nameof(rcmhpinum)); }
        }


        #region rcmwlcommonnum
        private long _rcmwlcommonnum;

        public long rcmwlcommonnum
        {
            get{return this._rcmwlcommonnum;}
            set { setFieldIfDifferent(ref _rcmwlcommonnum, value, nameof(rcmwlcommonnum)); }
        }

        #endregion



        #region rcmacthistorynum
        private long _rcmacthistorynum;

        public long rcmacthistorynum
        {
            get{return this._rcmacthistorynum;}
            set { setFieldIfDifferent(ref _rcmacthistorynum, value, nameof(rcmacthistorynum)); }
        }

        #endregion



        #region rcmworklistnum
        private long _rcmworklistnum;

        public long rcmworklistnum
        {
            get{return this._rcmworklistnum;}
            set { setFieldIfDifferent(ref _rcmworklistnum, value, nameof(rcmworklistnum)); }
        }

        #endregion



        #region rcmactivitynum
        private long _rcmactivitynum;

        public long rcmactivitynum
        {
            get{return this._rcmactivitynum;}
            set { setFieldIfDifferent(ref _rcmactivitynum, value, nameof(rcmactivitynum)); }
        }

        #endregion



        #region rcmhostsystemnum
        private long _rcmhostsystemnum;

        public long rcmhostsystemnum
        {
            get{return this._rcmhostsystemnum;}
            set { setFieldIfDifferent(ref _rcmhostsystemnum, value, nameof(rcmhostsystemnum)); }
        }

        #endregion



        #region rcmhostpostpolnum
        private long _rcmhostpostpolnum;

        public long rcmhostpostpolnum
        {
            get{return this._rcmhostpostpolnum;}
            set { setFieldIfDifferent(ref _rcmhostpostpolnum, value, nameof(rcmhostpostpolnum)); }
        }

        #endregion



        #region rcmhostclaimid
        /// <summary>
        /// Backed by a field that is declared and defaulted near the top of the class, as all the
        /// string properties are. initTableDef gives it a Char column of width 40.
        /// </summary>
        public string rcmhostclaimid
        {
            get{return this._rcmhostclaimid;}
            set { setFieldIfDifferent(ref _rcmhostclaimid, value, nameof(rcmhostclaimid)); }
        }

        #endregion



        #region rcmnote
        /// <summary>
        /// Maps to the only Varchar column in the table, sized 64000. Every other text column is
        /// fixed-width Char.
        /// </summary>
        public string rcmnote
        {
            get{return this._rcmnote;}
            set { setFieldIfDifferent(ref _rcmnote, value, nameof(rcmnote)); }
        }

        #endregion



        #region rcmpostedflags
        private long _rcmpostedflags;

        public long rcmpostedflags
        {
            get{return this._rcmpostedflags;}
            set { setFieldIfDifferent(ref _rcmpostedflags, value, nameof(rcmpostedflags)); }
        }

        #endregion



        #region rcmposteddate
        /// <summary>
        /// Starts at the library's default date, not at DateTime's zero value, because of the
        /// initializer on _rcmposteddate.
        /// </summary>
        public System.DateTime rcmposteddate
        {
            get{return this._rcmposteddate;}
            set { setFieldIfDifferent(ref _rcmposteddate, value, nameof(rcmposteddate)); }
        }

        #endregion



        #region rcmpostingreturnstatus
        public string rcmpostingreturnstatus
        {
            get{return this._rcmpostingreturnstatus;}
            set { setFieldIfDifferent(ref _rcmpostingreturnstatus, value, nameof(rcmpostingreturnstatus)); }
        }

        #endregion



        #region unitnumber
        /// <summary>
        /// Char column of width 10, the same width as groupnumber.
        /// </summary>
        public string unitnumber
        {
            get{return this._unitnumber;}
            set { setFieldIfDifferent(ref _unitnumber, value, nameof(unitnumber)); }
        }

        #endregion



        #region groupnumber
        public string groupnumber
        {
            get{return this._groupnumber;}
            set { setFieldIfDifferent(ref _groupnumber, value, nameof(groupnumber)); }
        }

        #endregion



        #region rcmtransactioncode
        /// <summary>
        /// Char column of width 16 in initTableDef.
        /// </summary>
        public string rcmtransactioncode
        {
            get{return this._rcmtransactioncode;}
            set { setFieldIfDifferent(ref _rcmtransactioncode, value, nameof(rcmtransactioncode)); }
        }

        #endregion



        #region rcmtransactioncomment
        /// <summary>
        /// Char column of width 80 in initTableDef.
        /// </summary>
        public string rcmtransactioncomment
        {
            get{return this._rcmtransactioncomment;}
            set { setFieldIfDifferent(ref _rcmtransactioncomment, value, nameof(rcmtransactioncomment)); }
        }

        #endregion



        #region rcmclaimnum
        private long _rcmclaimnum;

        public long rcmclaimnum
        {
            get{return this._rcmclaimnum;}
            set { setFieldIfDifferent(ref _rcmclaimnum, value, nameof(rcmclaimnum)); }
        }

        #endregion


        /// <summary>
        /// Stays null until TableName is first read, then holds the cached name.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Hides the base TableName for static access through this type. It yields "rcmhpi" from
        /// the class name, which matches the literal passed to TableDefinition; renaming the class
        /// would change this value but not the definition.
        /// </summary>
        public static new string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(rcmhpi).Name;
                }
                return _tableName;
            }
        }



        
        /// <summary>
        /// Registers a delegate rather than mapping at once, so the mapping runs whenever the
        /// builder invokes it, not here. Because fields go by ref, reads and writes made through
        /// the mapper touch the backing fields directly and bypass the property setters and
        /// setFieldIfDifferent.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(
                delegate(IDataObjectMapper objectMapper)
                {
                    objectMapper.MapColumn(ref _rcmhpinum, Columns.RCMHPINUM);
                    objectMapper.MapColumn(ref _rcmwlcommonnum, Columns.RCMWLCOMMONNUM);
                    objectMapper.MapColumn(ref _rcmacthistorynum, Columns.RCMACTHISTORYNUM);
                    objectMapper.MapColumn(ref _rcmworklistnum, Columns.RCMWORKLISTNUM);
                    objectMapper.MapColumn(ref _rcmactivitynum, Columns.RCMACTIVITYNUM);
                    objectMapper.MapColumn(ref _rcmhostsystemnum, Columns.RCMHOSTSYSTEMNUM);
                    objectMapper.MapColumn(ref _rcmhostpostpolnum, Columns.RCMHOSTPOSTPOLNUM);
                    objectMapper.MapColumn(ref _rcmhostclaimid, Columns.RCMHOSTCLAIMID);
                    objectMapper.MapColumn(ref _rcmnote, Columns.RCMNOTE);
                    objectMapper.MapColumn(ref _rcmpostedflags, Columns.RCMPOSTEDFLAGS);
                    objectMapper.MapColumn(ref _rcmposteddate, Columns.RCMPOSTEDDATE);
                    objectMapper.MapColumn(ref _rcmpostingreturnstatus, Columns.RCMPOSTINGRETURNSTATUS);
                    objectMapper.MapColumn(ref _unitnumber, Columns.UNITNUMBER);
                    objectMapper.MapColumn(ref _groupnumber, Columns.GROUPNUMBER);
                    objectMapper.MapColumn(ref _rcmtransactioncode, Columns.RCMTRANSACTIONCODE);
                    objectMapper.MapColumn(ref _rcmtransactioncomment, Columns.RCMTRANSACTIONCOMMENT);
                    objectMapper.MapColumn(ref _rcmclaimnum, Columns.RCMCLAIMNUM);
                }
            );
        }



        /// <summary>
        /// Generates a key from the named data source only while rcmhpinum is 0. A new row gets a
        /// generated value, a row whose key is already 57 keeps 57, and a second call after
        /// generation does nothing. Unlike the mapper, the assignment goes through the property
        /// setter.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (this.rcmhpinum == 0)
            {
                this.rcmhpinum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementTreasuryWorkstationHpiNum);
            }
        }
        
        

        /// <summary>
        /// Fixed to false for this type, independent of any instance state. The primary column is
        /// also declared non-identity, so the database does not assign rcmhpinum; SetMaxnumKey
        /// does.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
        

        /// <summary>
        /// Builds the schema description: 17 column definitions, each naming its backing field by
        /// string in Property, followed by 7 indexes built over those same definition objects. The
        /// Property strings are plain literals, not nameof, so renaming a field means editing them
        /// here as well.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[17];
            // Only this column is marked primary and carries a nonzero MaxNumKey. Every other
            // column has IsPrimary false and MaxNumKey 0.
            columns[0] = new ColumnDefinition("rcmhpinum", DataType.Int) { Property = "_rcmhpinum", IsPrimary = true, IsIdentity = false, MaxNumKey = 1206};
            columns[1] = new ColumnDefinition("rcmwlcommonnum", DataType.Int) { Property = "_rcmwlcommonnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            columns[2] = new ColumnDefinition("rcmacthistorynum", DataType.Int) { Property = "_rcmacthistorynum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            columns[3] = new ColumnDefinition("rcmworklistnum", DataType.Int) { Property = "_rcmworklistnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            columns[4] = new ColumnDefinition("rcmactivitynum", DataType.Int) { Property = "_rcmactivitynum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            columns[5] = new ColumnDefinition("rcmhostsystemnum", DataType.Int) { Property = "_rcmhostsystemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            columns[6] = new ColumnDefinition("rcmhostpostpolnum", DataType.Int) { Property = "_rcmhostpostpolnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            // Fixed text widths set in this method: 40 for the host claim id, 255 for the posting
            // return status, 10 for unit and group number, 16 for the transaction code and 80 for
            // the transaction comment.
            columns[7] = new ColumnDefinition("rcmhostclaimid", DataType.Char, 40) { Property = "_rcmhostclaimid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            columns[8] = new ColumnDefinition("rcmnote", DataType.Varchar, 64000) { Property = "_rcmnote", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            columns[9] = new ColumnDefinition("rcmpostedflags", DataType.Int) { Property = "_rcmpostedflags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            columns[10] = new ColumnDefinition("rcmposteddate", DataType.DateTime) { Property = "_rcmposteddate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            columns[11] = new ColumnDefinition("rcmpostingreturnstatus", DataType.Char, 255) { Property = "_rcmpostingreturnstatus", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            columns[12] = new ColumnDefinition("unitnumber", DataType.Char, 10) { Property = "_unitnumber", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            columns[13] = new ColumnDefinition("groupnumber", DataType.Char, 10) { Property = "_groupnumber", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            columns[14] = new ColumnDefinition("rcmtransactioncode", DataType.Char, 16) { Property = "_rcmtransactioncode", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            columns[15] = new ColumnDefinition("rcmtransactioncomment", DataType.Char, 80) { Property = "_rcmtransactioncomment", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            columns[16] = new ColumnDefinition("rcmclaimnum", DataType.Int) { Property = "_rcmclaimnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            // Indexes refer to array slots. rcmhpi1 is the unique index on the primary key,
            // rcmhpi2 through rcmhpi6 cover columns 1 to 5 non-uniquely, and rcmhpi7 covers column
            // 7, rcmhostclaimid. Column 6 and columns 8 onward have no index.
            IndexDefinition[] indexes = new IndexDefinition[7];
            indexes[0] = new IndexDefinition("rcmhpi1", new ColumnDefinition[] { columns[0] }, DbSpace.DATA) { IsUnique = true };
            indexes[1] = new IndexDefinition("rcmhpi2", new ColumnDefinition[] { columns[1] }, DbSpace.DATA) { IsUnique = false };
            indexes[2] = new IndexDefinition("rcmhpi3", new ColumnDefinition[] { columns[2] }, DbSpace.DATA) { IsUnique = false };
            indexes[3] = new IndexDefinition("rcmhpi4", new ColumnDefinition[] { columns[3] }, DbSpace.DATA) { IsUnique = false };
            indexes[4] = new IndexDefinition("rcmhpi5", new ColumnDefinition[] { columns[4] }, DbSpace.DATA) { IsUnique = false };
            indexes[5] = new IndexDefinition("rcmhpi6", new ColumnDefinition[] { columns[5] }, DbSpace.DATA) { IsUnique = false };
            indexes[6] = new IndexDefinition("rcmhpi7", new ColumnDefinition[] { columns[7] }, DbSpace.DATA) { IsUnique = false };
            // Ties the definition to the "rcmhpi" table name, the DATA space and this class type,
            // so the whole table and all seven indexes share one space.
            return new TableDefinition("rcmhpi", columns, indexes, DbSpace.DATA, typeof(rcmhpi), "dranerel");
        }

    }
}
