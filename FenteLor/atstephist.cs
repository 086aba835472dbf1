/*
 * Maps one row of the atstephist table to an object with thirteen fields. Each property passes
 * changes to setFieldIfDifferent, and InitializeColumns binds the fields by reference for loading
 * and saving. A single static TableDefinition built in initTableDef backs both GetTableDefinition
 * and the Columns set. No column is marked primary and SetMaxnumKey does nothing, so every value,
 * atstepexecnum included, stays at whatever the caller assigns, 0 for the numbers by default. Both
 * indexes pair a number column with datecompleted and sit, like the table, in DbSpace.Index.
 */
using System;
using Meldanix.Data; 
using FenteLor.Common; 

namespace FenteLor
{
	/// <summary>atstephist OnBase Table Object</summary>
	[Serializable]
	public sealed class atstephist: DataObject
	{

		/// <summary>Object constructor</summary>
		public atstephist()
		{
		}

		#region Fields
		/// <summary>
		/// Not generated anywhere in this class: SetMaxnumKey is empty and no column definition
		/// carries IsPrimary or MaxNumKey, so callers have to set it themselves when it needs a
		/// value.
		/// </summary>
		private long _atstepexecnum;
		private long _atprogramexecnum;
		private long _atstepnum;
		private long _atprogramnum;
		/// <summary>
		/// First column of the atstephist2 index, which pairs it with datecompleted.
		/// </summary>
		private long _atstepgroupnum;
		/// <summary>
		/// Starts at the shared default date constant rather than DateTime's zero value, so an
		/// object whose completion date was never set holds that constant.
		/// </summary>
		private DateTime _datecompleted = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _status;
		private long _priority;
		private long _seqnum;
		private long _institution;
		private long _steptype;
		/// <summary>
		/// Capped at 200 characters by its column definition; a new object starts with the shared
		/// default string constant rather than null.
		/// </summary>
		private string _messagetext = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _atgroupexecnum;
 		#endregion
 		
 		#region Table Definition
 
		/// <summary>
		/// Built once for the type and read by each of the thirteen column objects in Columns. All
		/// must stay declared after them there, because static initializers run top to bottom and
		/// an earlier All would hold nulls.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
		#endregion

		#region Properties

		/// <summary>atstepexecnum Column Data</summary>
		public long atstepexecnum 
        {
			get {return _atstepexecnum;}
			set
			{
				setFieldIfDifferent(ref _atstepexecnum, value, "atstepexecnum");
			}
		}

		/// <summary>atprogramexecnum Column Data</summary>
		public long atprogramexecnum 
        {
			get {return _atprogramexecnum;}
			set
			{
				setFieldIfDifferent(ref _atprogramexecnum, value, "atprogramexecnum");
			}
		}

		/// <summary>atstepnum Column Data</summary>
		public long atstepnum 
        {
			get {return _atstepnum;}
			set
			{
				setFieldIfDifferent(ref _atstepnum, value, "atstepnum");
			}
		}

		/// <summary>atprogramnum Column Data</summary>
		public long atprogramnum 
        {
			get {return _atprogramnum;}
			set
			{
				setFieldIfDifferent(ref _atprogramnum, value, "atprogramnum");
			}
		}

		/// <summary>atstepgroupnum Column Data</summary>
		public long atstepgroupnum 
        {
			get {return _atstepgroupnum;}
			set
			{
				setFieldIfDifferent(ref _atstepgroupnum, value, "atstepgroupnum");
			}
		}

		/// <summary>datecompleted Column Data</summary>
		public DateTime datecompleted 
        {
			get {return _datecompleted;}
			set
			{
				// datecompleted is the second column of both indexes, so its name string here, in
				// ColumnNames and in initTableDef must stay identical.
				setFieldIfDifferent(ref _datecompleted, value, "datecompleted");
			}
		}

		/// <summary>status Column Data</summary>
		public long status 
        {
			get {return _status;}
			set
			{
				setFieldIfDifferent(ref _status, value, "status");
			}
		}

		/// <summary>priority Column Data</summary>
		public long priority 
        {
			get {return _priority;}
			set
			{
				setFieldIfDifferent(ref _priority, value, "priority");
			}
		}

		/// <summary>seqnum Column Data</summary>
		public long seqnum 
        {
			get {return _seqnum;}
			set
			{
				setFieldIfDifferent(ref _seqnum, value, "seqnum");
			}
		}

		/// <summary>institution Column Data</summary>
		public long institution 
        {
			get {return _institution;}
			set
			{
				setFieldIfDifferent(ref _institution, value, "institution");
			}
		}

		/// <summary>steptype Column Data</summary>
		public long steptype 
        {
			get {return _steptype;}
			set
			{
				setFieldIfDifferent(ref _steptype, value, "steptype");
			}
		}

		/// <summary>messagetext Column Data</summary>
		public string messagetext {
            get { return _messagetext; }
			set
			{
				setFieldIfDifferent(ref _messagetext, value, "messagetext");
			}
		}

		/// <summary>atgroupexecnum Column Data</summary>
		public long atgroupexecnum 
        {
			get {return _atgroupexecnum;}
			set
			{
				setFieldIfDifferent(ref _atgroupexecnum, value, "atgroupexecnum");
			}
		}
		#endregion
		
        #region Static Properties

        /// <summary>
        /// Set on first read to the class name, atstephist, which is also the table name given in
        /// initTableDef. Renaming the class would change this value but not the table definition.
        /// </summary>
        private static string? _tableName;
        public static string TableName
        {
            get
            {
                if (_tableName is null)
                {
                    _tableName = typeof(atstephist).Name;
                }

                return _tableName;
            }
        }
        #endregion

        #region Column Exposure
        /// <summary>Static Exposure of Columns</summary>
		public static class Columns
		{
			/// <summary>atstephist.atstepexecnum</summary>
            public static readonly IntegerColumn ATSTEPEXECNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("atstepexecnum", atstephist._tableDef);
			/// <summary>atstephist.atprogramexecnum</summary>
            public static readonly IntegerColumn ATPROGRAMEXECNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("atprogramexecnum", atstephist._tableDef);
			/// <summary>atstephist.atstepnum</summary>
            public static readonly IntegerColumn ATSTEPNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("atstepnum", atstephist._tableDef);
			/// <summary>atstephist.atprogramnum</summary>
            public static readonly IntegerColumn ATPROGRAMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("atprogramnum", atstephist._tableDef);
			/// <summary>atstephist.atstepgroupnum</summary>
            public static readonly IntegerColumn ATSTEPGROUPNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("atstepgroupnum", atstephist._tableDef);
			/// <summary>atstephist.datecompleted</summary>
            public static readonly DateTimeColumn DATECOMPLETED = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("datecompleted", atstephist._tableDef);
			/// <summary>atstephist.status</summary>
            public static readonly IntegerColumn STATUS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("status", atstephist._tableDef);
			/// <summary>atstephist.priority</summary>
            public static readonly IntegerColumn PRIORITY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("priority", atstephist._tableDef);
			/// <summary>atstephist.seqnum</summary>
            public static readonly IntegerColumn SEQNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("seqnum", atstephist._tableDef);
			/// <summary>atstephist.institution</summary>
            public static readonly IntegerColumn INSTITUTION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("institution", atstephist._tableDef);
			/// <summary>atstephist.steptype</summary>
            public static readonly IntegerColumn STEPTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("steptype", atstephist._tableDef);
			/// <summary>atstephist.messagetext</summary>
            public static readonly CharColumn MESSAGETEXT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("messagetext", atstephist._tableDef);
			/// <summary>atstephist.atgroupexecnum</summary>
            public static readonly IntegerColumn ATGROUPEXECNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("atgroupexecnum", atstephist._tableDef);
			/// <summary>atstephist.All - this is a static Columns object that 
            /// contains all columns of atstephist.</summary>
    		public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[]
            {
    				atstephist.Columns.ATSTEPEXECNUM, 
    				atstephist.Columns.ATPROGRAMEXECNUM, 
    				atstephist.Columns.ATSTEPNUM, 
    				atstephist.Columns.ATPROGRAMNUM, 
    				atstephist.Columns.ATSTEPGROUPNUM, 
    				atstephist.Columns.DATECOMPLETED, 
    				atstephist.Columns.STATUS, 
    				atstephist.Columns.PRIORITY, 
    				atstephist.Columns.SEQNUM, 
    				atstephist.Columns.INSTITUTION, 
    				atstephist.Columns.STEPTYPE, 
    				atstephist.Columns.MESSAGETEXT, 
    				atstephist.Columns.ATGROUPEXECNUM
            });
		}

		/// <summary>Static mapping to prevent hardcoding of column names</summary>
		public static class ColumnNames
		{
			/// <summary>atstephist.atstepexecnum</summary>
			public const string ATSTEPEXECNUM = "atstepexecnum";
			/// <summary>atstephist.atprogramexecnum</summary>
			public const string ATPROGRAMEXECNUM = "atprogramexecnum";
			/// <summary>atstephist.atstepnum</summary>
			public const string ATSTEPNUM = "atstepnum";
			/// <summary>atstephist.atprogramnum</summary>
			public const string ATPROGRAMNUM = "atprogramnum";
			/// <summary>atstephist.atstepgroupnum</summary>
			public const string ATSTEPGROUPNUM = "atstepgroupnum";
			/// <summary>atstephist.datecompleted</summary>
			public const string DATECOMPLETED = "datecompleted";
			/// <summary>atstephist.status</summary>
			public const string STATUS = "status";
			/// <summary>atstephist.priority</summary>
			public const string PRIORITY = "priority";
			/// <summary>atstephist.seqnum</summary>
			public const string SEQNUM = "seqnum";
			/// <summary>atstephist.institution</summary>
			public const string INSTITUTION = "institution";
			/// <summary>atstephist.steptype</summary>
			public const string STEPTYPE = "steptype";
			/// <summary>atstephist.messagetext</summary>
			public const string MESSAGETEXT = "messagetext";
			/// <summary>atstephist.atgroupexecnum</summary>
			public const string ATGROUPEXECNUM = "atgroupexecnum";
		}
		#endregion

		#region Load/Save
        /// <summary>
        /// Thirteen MapColumn calls, one per column, in the same order as colDefs and Columns.All.
        /// _datecompleted is paired with a DateTimeColumn and _messagetext with a CharColumn, so
        /// each field meets a column of its own kind; a column added to the table needs a line here
        /// as well.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _atstepexecnum, Columns.ATSTEPEXECNUM);
                objectMapper.MapColumn(ref _atprogramexecnum, Columns.ATPROGRAMEXECNUM);
                objectMapper.MapColumn(ref _atstepnum, Columns.ATSTEPNUM);
                objectMapper.MapColumn(ref _atprogramnum, Columns.ATPROGRAMNUM);
                objectMapper.MapColumn(ref _atstepgroupnum, Columns.ATSTEPGROUPNUM);
                objectMapper.MapColumn(ref _datecompleted, Columns.DATECOMPLETED);
                objectMapper.MapColumn(ref _status, Columns.STATUS);
                objectMapper.MapColumn(ref _priority, Columns.PRIORITY);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref _institution, Columns.INSTITUTION);
                objectMapper.MapColumn(ref _steptype, Columns.STEPTYPE);
                objectMapper.MapColumn(ref _messagetext, Columns.MESSAGETEXT);
                objectMapper.MapColumn(ref _atgroupexecnum, Columns.ATGROUPEXECNUM);
            });
        }

        /// <summary>
        /// Left empty because no column here is generated. Calling it changes nothing, so
        /// atstepexecnum and every other number keep the values the caller set, or 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
		{
		}
		#endregion

		#region Misceallaneous Properties
		/// <summary><c>true</c> if object key(s) come from a non MAXNUM table.</summary>
		public override bool UseNonStandardKeyGeneration
		{
			// Returns false, and with SetMaxnumKey empty no key is produced for this table either
			// way.
			get { return false; }
		}
		
		/// <summary>
		/// Defines the thirteen columns in the order the index definitions below rely on.
		/// datecompleted uses DataType.DateTime, messagetext is limited to 200 characters, and no
		/// column is marked primary, so this definition declares no primary key.
		/// </summary>
		internal static TableDefinition initTableDef()
        {

			ColumnDefinition[] colDefs = new ColumnDefinition[] {
				new ColumnDefinition("atstepexecnum", DataType.Integer)				{ Property="_atstepexecnum"},
				new ColumnDefinition("atprogramexecnum", DataType.Integer)				{ Property="_atprogramexecnum"},
				new ColumnDefinition("atstepnum", DataType.Integer)				{ Property="_atstepnum"},
				new ColumnDefinition("atprogramnum", DataType.Integer)				{ Property="_atprogramnum"},
				new ColumnDefinition("atstepgroupnum", DataType.Integer)				{ Property="_atstepgroupnum"},
				new ColumnDefinition("datecompleted", DataType.DateTime)				{ Property="_datecompleted"},
				new ColumnDefinition("status", DataType.Integer)				{ Property="_status"},
				new ColumnDefinition("priority", DataType.Integer)				{ Property="_priority"},
				new ColumnDefinition("seqnum", DataType.Integer)				{ Property="_seqnum"},
				new ColumnDefinition("institution", DataType.Integer)				{ Property="_institution"},
				new ColumnDefinition("steptype", DataType.Integer)				{ Property="_steptype"},
				new ColumnDefinition("messagetext", DataType.Char, 200L)				{ Property="_messagetext"},
				new ColumnDefinition("atgroupexecnum", DataType.Integer)				{ Property="_atgroupexecnum"}		};

    		// By position, colDefs[3] is atprogramnum, colDefs[4] is atstepgroupnum and colDefs[5]
    		// is datecompleted. So atstephist1 covers (atprogramnum, datecompleted) and
    		// atstephist2 covers (atstepgroupnum, datecompleted). Neither index is unique, so
    		// neither rejects duplicate rows, and inserting a column before position 6 would shift
    		// what they cover.
    		IndexDefinition[] indexDefs = new IndexDefinition[]
            {
    			new IndexDefinition("atstephist1", new ColumnDefinition[] { colDefs[3], colDefs[5] }, DbSpace.Index),
    			new IndexDefinition("atstephist2", new ColumnDefinition[] { colDefs[4], colDefs[5] }, DbSpace.Index)
            };
    		
    		// The table itself is placed in DbSpace.Index, the same space as its two indexes.
    		return new TableDefinition("atstephist", colDefs, indexDefs, DbSpace.Index, typeof(atstephist), "dranerel");
		}
		#endregion
	}
}
