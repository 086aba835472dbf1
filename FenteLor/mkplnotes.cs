/*
 * Maps one row of the mkplnotes table onto a serializable DataObject with eight fields: a numeric
 * key, a user number, a title, two timestamps, a type, a long text and flags. A single static
 * TableDefinition from initTableDef is shared by all instances, returned by GetTableDefinition and
 * used to create the typed handles in Columns. InitializeColumns registers a mapper action that
 * binds each field by reference to its column, and SetMaxnumKey assigns a generated key through
 * the mkplnotenum property only when the key is still 0. Unlike mkplinterfacenames, both the table
 * and its index are placed in DbSpace.Transactional.
 */
using System;
using Meldanix.Data;
using Meldanix.ADCU;

namespace FenteLor
{
    /// <summary>
    /// Meldanix table class for "mkplnotes".
    /// 
    /// This code was machine generated.
    /// </summary>
    ///
	[Serializable]
	public sealed class mkplnotes : DataObject
    {
        /// <summary>
        /// The two DateTime fields and the two string fields start from shared defaults in
        /// Common.Default; mkplnotenum, usernum, mkplnotetype and flags stay at 0, and a zero
        /// mkplnotenum is what lets SetMaxnumKey generate a key later.
        /// </summary>
        public mkplnotes() : base () 
        {

            _mkplnotetitle = Common.Default.ONBASE_DEFAULT_STRING;
            _createddate = Common.Default.ONBASE_DEFAULT_DATETIME;
            _datemodified = Common.Default.ONBASE_DEFAULT_DATETIME;
            _mkplnotetext = Common.Default.ONBASE_DEFAULT_STRING;
        }

		#region Fields
		
        private long _mkplnotenum;


		private long _usernum;


        private string _mkplnotetitle;


		private DateTime _createddate;


		private DateTime _datemodified;


		private long _mkplnotetype;


        private string _mkplnotetext;


		private long _flags;


        /// <summary>
        /// Created once when the type is first initialized; Columns reads this field in its own
        /// initializers, so it needs initTableDef to have run already.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef(); 
        private static string _tableName = null;

        #endregion
        #region Properties

		public long mkplnotenum
		{
			get { return _mkplnotenum; }
			set
			{
                // Every setter passes the backing field by reference together with the column name
                // as text, and that text must match the name in initTableDef for the row to map to
                // the same column.
                base.setFieldIfDifferent<long>(ref this._mkplnotenum, value, "mkplnotenum");
			}
		}

		public long usernum
		{
			get { return _usernum; }
			set
			{
                base.setFieldIfDifferent<long>(ref this._usernum, value, "usernum");
			}
		}

		public string mkplnotetitle
		{
			get { return _mkplnotetitle; }
			set
			{
                base.setFieldIfDifferent<string>(ref this._mkplnotetitle, value, "mkplnotetitle");
			}
		}

		public DateTime createddate
		{
			get { return _createddate; }
			set
			{
                base.setFieldIfDifferent<DateTime>(ref this._createddate, value, "createddate");
			}
		}

		public DateTime datemodified
		{
			get { return _datemodified; }
			set
			{
                base.setFieldIfDifferent<DateTime>(ref this._datemodified, value, "datemodified");
			}
		}

		public long mkplnotetype
		{
			get { return _mkplnotetype; }
			set
			{
                base.setFieldIfDifferent<long>(ref this._mkplnotetype, value, "mkplnotetype");
			}
		}

		public string mkplnotetext
		{
			get { return _mkplnotetext; }
			set
			{
                base.setFieldIfDifferent<string>(ref this._mkplnotetext, value, "mkplnotetext");
			}
		}

		public long flags
		{
			get { return _flags; }
			set
			{
                base.setFieldIfDifferent<long>(ref this._flags, value, "flags");
			}
		}

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Cached after the first read and taken from the class name, which equals the "mkplnotes"
        /// table name given in initTableDef.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(mkplnotes).Name;
                }
                return _tableName;
            }
        }        
		#endregion


        #region Static Structure defintion
       
        public static class Columns
        {
            public static readonly IntegerColumn MKPLNOTENUM
                = DatabaseColumn.Create<IntegerColumn>("mkplnotenum", _tableDef);

            public static readonly IntegerColumn USERNUM
                = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);

            public static readonly CharColumn MKPLNOTETITLE
                = DatabaseColumn.Create<CharColumn>("mkplnotetitle", _tableDef);

            public static readonly DateTimeColumn CREATEDDATE
                = DatabaseColumn.Create<DateTimeColumn>("createddate", _tableDef);

            public static readonly DateTimeColumn DATEMODIFIED
                = DatabaseColumn.Create<DateTimeColumn>("datemodified", _tableDef);

            public static readonly IntegerColumn MKPLNOTETYPE
                = DatabaseColumn.Create<IntegerColumn>("mkplnotetype", _tableDef);

            /// <summary>
            /// The note text is the only Varchar column in this file, declared with length 64000;
            /// the title and other text columns are Char.
            /// </summary>
            public static readonly VarcharColumn MKPLNOTETEXT
                = DatabaseColumn.Create<VarcharColumn>("mkplnotetext", _tableDef);

            public static readonly IntegerColumn FLAGS
                = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// Built from the fields above, so it has to stay last; static initializers run top to
            /// bottom and would otherwise capture nulls.
            /// </summary>
            public readonly static AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
		
                MKPLNOTENUM,
		
                USERNUM,
		
                MKPLNOTETITLE,
		
                CREATEDDATE,
		
                DATEMODIFIED,
		
                MKPLNOTETYPE,
		
                MKPLNOTETEXT,
		
                FLAGS
		
            });
        }

        /// <summary>
        /// Constant copies of the column names, not derived from Columns, so they have to be kept
        /// in step by hand.
        /// </summary>
        public static class ColumnNames
        {
            public const string MKPLNOTENUM = "mkplnotenum";


            public const string USERNUM = "usernum";


            public const string MKPLNOTETITLE = "mkplnotetitle";


            public const string CREATEDDATE = "createddate";


            public const string DATEMODIFIED = "datemodified";


            public const string MKPLNOTETYPE = "mkplnotetype";


            public const string MKPLNOTETEXT = "mkplnotetext";


            public const string FLAGS = "flags";
		
        }
		#endregion

		#region Initialize table columns

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The action captures this, so each ref binds to this instance's field; DateTime
            // fields pair with DateTimeColumn, long with IntegerColumn, and the string fields with
            // CharColumn or VarcharColumn.
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
               objectMapper.MapColumn(ref this._mkplnotenum,  Columns.MKPLNOTENUM);
		
               objectMapper.MapColumn(ref this._usernum,  Columns.USERNUM);
		
               objectMapper.MapColumn(ref this._mkplnotetitle,  Columns.MKPLNOTETITLE);
		
               objectMapper.MapColumn(ref this._createddate,  Columns.CREATEDDATE);
		
               objectMapper.MapColumn(ref this._datemodified,  Columns.DATEMODIFIED);
		
               objectMapper.MapColumn(ref this._mkplnotetype,  Columns.MKPLNOTETYPE);
		
               objectMapper.MapColumn(ref this._mkplnotetext,  Columns.MKPLNOTETEXT);
		
               objectMapper.MapColumn(ref this._flags,  Columns.FLAGS);
		

            }
            );
        }
		#endregion
		#region Overrides
        public override void SetMaxnumKey(string dataSourceName)
        {
			// A nonzero mkplnotenum is kept as is; only a note still holding the constructor's 0
			// gets a key from LegacyKeys.MarketPlaceNoteNum.
			if (mkplnotenum == 0)
			{
	        	 
	        	mkplnotenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MarketPlaceNoteNum);

			}
        }
        
        /// <summary>
        /// Returns false for this type; SetMaxnumKey above is where its key is assigned.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
		#endregion

		#region TableDefinition

		internal static TableDefinition initTableDef()
		{

		    // Column order matters because the index below takes columns[0] by position;
		    // mkplnotenum is the only primary column and the only one with a nonzero MaxNumKey,
		    // and each Property string must match a private field name.
		    ColumnDefinition[] columns = new ColumnDefinition[] {
		        new ColumnDefinition("mkplnotenum", DataType.Integer)  {Property = "_mkplnotenum", IsPrimary=true, IsIdentity=false, MaxNumKey=1179},
		        new ColumnDefinition("usernum", DataType.Integer)  {Property = "_usernum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
		        new ColumnDefinition("mkplnotetitle", DataType.Char, 255)  {Property = "_mkplnotetitle", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
		        new ColumnDefinition("createddate", DataType.DateTime)  {Property = "_createddate", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
		        new ColumnDefinition("datemodified", DataType.DateTime)  {Property = "_datemodified", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
		        new ColumnDefinition("mkplnotetype", DataType.Integer)  {Property = "_mkplnotetype", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
		        new ColumnDefinition("mkplnotetext", DataType.Varchar, 64000)  {Property = "_mkplnotetext", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
		        new ColumnDefinition("flags", DataType.Integer)  {Property = "_flags", IsPrimary=false, IsIdentity=false, MaxNumKey=0}
		    };	

		    // One unique index on the key column alone; no other column is indexed here.
		    IndexDefinition[] indexes = new IndexDefinition[] {
				new IndexDefinition("mkplnotes1", new ColumnDefinition[] {columns[0]},  DbSpace.Transactional) {IsUnique=true}

		    };


  			return new TableDefinition("mkplnotes", columns, indexes, DbSpace.Transactional, typeof(mkplnotes), "dranerel");
		}
		#endregion
	}
}
