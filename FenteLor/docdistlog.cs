/*
 * Maps one row of the docdistlog table, a log of distribution events held in sixteen numeric, date
 * and text fields, and holds the table schema. initTableDef builds the TableDefinition once during
 * type initialization. GetTableDefinition hands that definition to the data layer, and the nested
 * Columns are resolved against it. Setters pass each edit with its column name to
 * setFieldIfDifferent, while InitializeColumns binds the backing fields by reference for the
 * mapper. SetMaxnumKey fills a zero docdistlognum from a legacy key sequence. A new entry keeps
 * key 0 unless the caller assigns a key or calls SetMaxnumKey.
 */
using System;
using System.Data.SqlTypes;

using Meldanix.Data;
using Meldanix.ADCU;
using FenteLor;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>Records notable events for distribution objects, with Action/SubAction and log type indicators for filtering Distribution Log queries.</summary> 
    [Serializable]
    public sealed class docdistlog : DataObject
    {        
        /// <summary>
        /// The primary key. A value of 0 counts as unassigned, and SetMaxnumKey tests for exactly
        /// that before it draws a key.
        /// </summary>
        private long _docdistlognum;
        private long _usernum;
        private long _registernum;
        /// <summary>
        /// Starts at the Default date-time constant. It is the one column indexed by docdistlog1,
        /// so queries that filter or sort by date can use that index.
        /// </summary>
        private DateTime _logdate = Default.ONBASE_DEFAULT_DATETIME;
        /// <summary>
        /// Starts at the Default string constant rather than null. initTableDef declares it as Char
        /// with width 200, the widest and only text column in this table.
        /// </summary>
        private string _messagetext = Default.ONBASE_DEFAULT_STRING;
        private long _actionnum;
        private long _subactionnum;
        /// <summary>
        /// A plain long here; this class itself applies no bounds to severityflag or tracelvl.
        /// </summary>
        private long _severityflag;
        private long _tracelvl;
        private long _recipientnum;
        /// <summary>
        /// Used with institution below; both are ordinary integer columns with no index defined in
        /// initTableDef.
        /// </summary>
        private long _itemnum;
        private long _jobtype;
        private long _processclassnum;
        private long _distprocessnum;
        private long _institution;
        /// <summary>
        /// A single numeric slot whose meaning depends on the code that writes the entry; the
        /// column definition gives it no constraint beyond being an integer.
        /// </summary>
        private long _extrainfo1;
        private static string _tableName = null;
        
    
        // PROPERTIES
        
        protected internal override TableDefinition GetTableDefinition() {
            // Returns the shared static definition, so every instance reports the same schema
            // object.
            return _tableDef;
        }

        /// <summary>Distribution Log number from distlognumseq</summary>
        public long docdistlognum
        {
            get { return _docdistlognum; } 
            // Assigning here goes through setFieldIfDifferent just like the other columns.
            // SetMaxnumKey uses this property rather than the field for that reason.
            set { setFieldIfDifferent(ref _docdistlognum, value, "docdistlognum"); }
        }

        /// <summary>User number of the user or app working this step</summary>
        public long usernum
        {
            get { return _usernum; } 
            set { setFieldIfDifferent(ref _usernum, value, "usernum"); }
        }

        /// <summary>Register number of the object that generated this log entry</summary>
        public long registernum
        {
            get { return _registernum; } 
            set { setFieldIfDifferent(ref _registernum, value, "registernum"); }
        }

        /// <summary>Date this job step was processed/logged</summary>
        public DateTime logdate
        {
            get { return _logdate; } 
            set { setFieldIfDifferent(ref _logdate, value, "logdate"); }
        }

        /// <summary>Log message text</summary>
        public string messagetext
        {
            get { return _messagetext; } 
            set { setFieldIfDifferent(ref _messagetext, value, "messagetext"); }
        }

        /// <summary>Action number of the step linked to this job step</summary>
        public long actionnum
        {
            get { return _actionnum; } 
            set { setFieldIfDifferent(ref _actionnum, value, "actionnum"); }
        }

        /// <summary>SubAction type of the step linked to this job step</summary>
        public long subactionnum
        {
            get { return _subactionnum; } 
            set { setFieldIfDifferent(ref _subactionnum, value, "subactionnum"); }
        }

        /// <summary>Severity level: 0 - 7</summary>
        public long severityflag
        {
            get { return _severityflag; } 
            // The string passed with each value must match ColumnNames and the name in
            // initTableDef, or the edit is reported under a different column.
            set { setFieldIfDifferent(ref _severityflag, value, "severityflag"); }
        }

        /// <summary>Trace level: 0 - 9, where 0 is the lowest priority (supplemental details)</summary>
        public long tracelvl
        {
            get { return _tracelvl; } 
            set { setFieldIfDifferent(ref _tracelvl, value, "tracelvl"); }
        }

        /// <summary>Distribution recipient number - Privilege Group Num associated with this distribution</summary>
        public long recipientnum
        {
            get { return _recipientnum; } 
            set { setFieldIfDifferent(ref _recipientnum, value, "recipientnum"); }
        }

        /// <summary>Item number of the document being worked, for ILink</summary>
        public long itemnum
        {
            get { return _itemnum; } 
            set { setFieldIfDifferent(ref _itemnum, value, "itemnum"); }
        }

        /// <summary>Job type associated with this job step</summary>
        public long jobtype
        {
            get { return _jobtype; } 
            set { setFieldIfDifferent(ref _jobtype, value, "jobtype"); }
        }

        /// <summary>Process class number associated with the step linked to this job step</summary>
        public long processclassnum
        {
            get { return _processclassnum; } 
            set { setFieldIfDifferent(ref _processclassnum, value, "processclassnum"); }
        }

        /// <summary>Process number associated with the step linked to this job step</summary>
        public long distprocessnum
        {
            get { return _distprocessnum; } 
            set { setFieldIfDifferent(ref _distprocessnum, value, "distprocessnum"); }
        }

        /// <summary> Institution of the document being worked, for ILink</summary>
        public long institution
        {
            get { return _institution; } 
            set { setFieldIfDifferent(ref _institution, value, "institution"); }
        }

        /// <summary>Extra Information - use is specific to the Distribution Log which would typically gather this information from the job step's extra information /// For example, the distribution log uses this number to save the docrev number when the Deliver activity gained access to a document to deliver; this allows ILink to better guage whether or not a recipient would have access to the document</summary>
        public long extrainfo1
        {
            get { return _extrainfo1; } 
            set { setFieldIfDifferent(ref _extrainfo1, value, "extrainfo1"); }
        }




        #region Database Table Information

        /// <summary>Database table name.</summary>
        public static string TableName
        {
            get
            {
                // On the first read this caches the class name, "docdistlog", which matches the
                // table name in initTableDef. Later reads return the cached value.
                if (_tableName == null)
                    _tableName = typeof(docdistlog).Name;

                return _tableName;
            }
        }




        /// <summary>Database column information.</summary>
        public static class Columns
        {            
            /// <summary>
            /// Reading any column here forces docdistlog's static initializer to run, so _tableDef
            /// exists before each lookup by name.
            /// </summary>
            public static readonly IntegerColumn DOCDISTLOGNUM = DatabaseColumn.Create<IntegerColumn>("docdistlognum", _tableDef);
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            public static readonly IntegerColumn REGISTERNUM = DatabaseColumn.Create<IntegerColumn>("registernum", _tableDef);
            public static readonly DateTimeColumn LOGDATE = DatabaseColumn.Create<DateTimeColumn>("logdate", _tableDef);
            public static readonly CharColumn MESSAGETEXT = DatabaseColumn.Create<CharColumn>("messagetext", _tableDef);
            public static readonly IntegerColumn ACTIONNUM = DatabaseColumn.Create<IntegerColumn>("actionnum", _tableDef);
            public static readonly IntegerColumn SUBACTIONNUM = DatabaseColumn.Create<IntegerColumn>("subactionnum", _tableDef);
            public static readonly IntegerColumn SEVERITYFLAG = DatabaseColumn.Create<IntegerColumn>("severityflag", _tableDef);
            public static readonly IntegerColumn TRACELVL = DatabaseColumn.Create<IntegerColumn>("tracelvl", _tableDef);
            public static readonly IntegerColumn RECIPIENTNUM = DatabaseColumn.Create<IntegerColumn>("recipientnum", _tableDef);
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
            public static readonly IntegerColumn JOBTYPE = DatabaseColumn.Create<IntegerColumn>("jobtype", _tableDef);
            public static readonly IntegerColumn PROCESSCLASSNUM = DatabaseColumn.Create<IntegerColumn>("processclassnum", _tableDef);
            public static readonly IntegerColumn DISTPROCESSNUM = DatabaseColumn.Create<IntegerColumn>("distprocessnum", _tableDef);
            public static readonly IntegerColumn INSTITUTION = DatabaseColumn.Create<IntegerColumn>("institution", _tableDef);
            public static readonly IntegerColumn EXTRAINFO1 = DatabaseColumn.Create<IntegerColumn>("extrainfo1", _tableDef);
        
            /// <summary>
            /// Lists all sixteen columns in the same order as the ColumnDefinition array in
            /// initTableDef. Adding a column means extending this list too.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { DOCDISTLOGNUM, USERNUM, REGISTERNUM, LOGDATE, MESSAGETEXT, ACTIONNUM, SUBACTIONNUM, SEVERITYFLAG, TRACELVL, RECIPIENTNUM, ITEMNUM, JOBTYPE, PROCESSCLASSNUM, DISTPROCESSNUM, INSTITUTION, EXTRAINFO1 });
        }

        /// <summary>
        /// Constant copies of the sixteen column names, usable in switch cases or attribute
        /// arguments. Each must stay equal to the name in initTableDef.
        /// </summary>
        public static class ColumnNames
        {            
            public const string DOCDISTLOGNUM = "docdistlognum";
            public const string USERNUM = "usernum";
            public const string REGISTERNUM = "registernum";
            public const string LOGDATE = "logdate";
            public const string MESSAGETEXT = "messagetext";
            public const string ACTIONNUM = "actionnum";
            public const string SUBACTIONNUM = "subactionnum";
            public const string SEVERITYFLAG = "severityflag";
            public const string TRACELVL = "tracelvl";
            public const string RECIPIENTNUM = "recipientnum";
            public const string ITEMNUM = "itemnum";
            public const string JOBTYPE = "jobtype";
            public const string PROCESSCLASSNUM = "processclassnum";
            public const string DISTPROCESSNUM = "distprocessnum";
            public const string INSTITUTION = "institution";
            public const string EXTRAINFO1 = "extrainfo1";
        }


        
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The lambda captures this instance and binds each backing field by ref. Values the
            // mapper loads therefore skip setFieldIfDifferent, while edits made through properties
            // do not.
            builder.SetMapAction(objectMapper =>
            {            
                objectMapper.MapColumn(ref _docdistlognum, docdistlog.Columns.DOCDISTLOGNUM);
                objectMapper.MapColumn(ref _usernum, docdistlog.Columns.USERNUM);
                objectMapper.MapColumn(ref _registernum, docdistlog.Columns.REGISTERNUM);
                objectMapper.MapColumn(ref _logdate, docdistlog.Columns.LOGDATE);
                objectMapper.MapColumn(ref _messagetext, docdistlog.Columns.MESSAGETEXT);
                objectMapper.MapColumn(ref _actionnum, docdistlog.Columns.ACTIONNUM);
                objectMapper.MapColumn(ref _subactionnum, docdistlog.Columns.SUBACTIONNUM);
                objectMapper.MapColumn(ref _severityflag, docdistlog.Columns.SEVERITYFLAG);
                objectMapper.MapColumn(ref _tracelvl, docdistlog.Columns.TRACELVL);
                objectMapper.MapColumn(ref _recipientnum, docdistlog.Columns.RECIPIENTNUM);
                objectMapper.MapColumn(ref _itemnum, docdistlog.Columns.ITEMNUM);
                objectMapper.MapColumn(ref _jobtype, docdistlog.Columns.JOBTYPE);
                objectMapper.MapColumn(ref _processclassnum, docdistlog.Columns.PROCESSCLASSNUM);
                objectMapper.MapColumn(ref _distprocessnum, docdistlog.Columns.DISTPROCESSNUM);
                objectMapper.MapColumn(ref _institution, docdistlog.Columns.INSTITUTION);
                objectMapper.MapColumn(ref _extrainfo1, docdistlog.Columns.EXTRAINFO1);
            });
        }

        #endregion
        
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only a zero key is replaced. A fresh entry with docdistlognum 0 receives the next
            // legacy key, while an entry that already holds a key, say 42, keeps 42. Calling this
            // again after a key is set does not overwrite it.
            if (docdistlognum == 0L)
            {
                // Draws from the legacy key sequence named by LegacyKeys.DocDistLogNum for the
                // given data source. Each call that passes the check takes one key from it.
                // Assigned through the property, so the change goes through setFieldIfDifferent
                // like any other field edit.
                docdistlognum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.DocDistLogNum);
            }
        }
        
        public override bool UseNonStandardKeyGeneration
        {
            // Returns false, the same value the other tables in this namespace return.
            get { return false; }
        }
        
        





		/// <summary>Table Structure Initialization</summary> 
		[NonSerialized] 
		static private TableDefinition _tableDef = initTableDef();
        internal static TableDefinition initTableDef() 
		{ 
			 // docdistlognum is the only primary key column, the only one marked as identity, and
			 // the only one with a nonzero MaxNumKey. messagetext is the only Char column and
			 // logdate the only DateTime column.
			 ColumnDefinition[] c = new ColumnDefinition[] {             
             new ColumnDefinition("docdistlognum", DataType.Integer){Property = "_docdistlognum", IsPrimary = true, IsIdentity = true, MaxNumKey = 235},
             new ColumnDefinition("usernum", DataType.Integer){Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
             new ColumnDefinition("registernum", DataType.Integer){Property = "_registernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
             new ColumnDefinition("logdate", DataType.DateTime){Property = "_logdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
             new ColumnDefinition("messagetext", DataType.Char, 200L){Property = "_messagetext", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
             new ColumnDefinition("actionnum", DataType.Integer){Property = "_actionnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
             new ColumnDefinition("subactionnum", DataType.Integer){Property = "_subactionnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
             new ColumnDefinition("severityflag", DataType.Integer){Property = "_severityflag", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
             new ColumnDefinition("tracelvl", DataType.Integer){Property = "_tracelvl", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
             new ColumnDefinition("recipientnum", DataType.Integer){Property = "_recipientnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
             new ColumnDefinition("itemnum", DataType.Integer){Property = "_itemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
             new ColumnDefinition("jobtype", DataType.Integer){Property = "_jobtype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
             new ColumnDefinition("processclassnum", DataType.Integer){Property = "_processclassnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
             new ColumnDefinition("distprocessnum", DataType.Integer){Property = "_distprocessnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
             new ColumnDefinition("institution", DataType.Integer){Property = "_institution", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
             new ColumnDefinition("extrainfo1", DataType.Integer){Property = "_extrainfo1", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}			 
			 };
			     		 
			 // docdistlog1 is a non-unique index on logdate (c[3]) alone, so several entries may
			 // share a timestamp. No index covers itemnum, usernum or recipientnum.
			 IndexDefinition[] i = new IndexDefinition[] {             
             new IndexDefinition("docdistlog1", new ColumnDefinition[] {c[3]}, DbSpace.Jobs)			 
			 };
			 
			 // The table and its index both live in DbSpace.Jobs.
			 return new TableDefinition("docdistlog", c, i, DbSpace.Jobs, typeof(docdistlog), "dranerel");
		} 
       #region Constructor

    


        /// <summary>
        /// Leaves every field at its initializer value: numbers at 0, logdate and messagetext at
        /// the Default constants. SetMaxnumKey will therefore treat the key as unset.
        /// </summary>
        public docdistlog()
        {            
        }
        #endregion       
    }
}
