namespace FenteLor
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Meldanix.Data;
    using FenteLor.Common;
    
    #region Data Object

	/// <summary>
	/// This table was added in 5.0. It is the master table of
	/// templates. Templates hold the default attributes for the work-in-
	/// progress notes. work-in-progress notes are used for review by
	/// allowing a user to perform some action. The actual work-in-
	/// progress note resides in the foldnotes table, and the template
	/// holds the default text, color and colorfilter values.
	/// 
	/// This table was also changed in 6.0 to allow colorfilters based on
	/// locations rather than people.
	/// 
	/// This table was changed in 7.0 to allow note-linking based on
	/// templates. Work-In-Progress Notes can be linked when they use the
	/// same template.
	/// 
	/// In 9.0, additional support for appointment-based reminders and
	/// automatic document routing based on a reminder were added. New
	/// rows have been added to this table to support that feature in 9.0.
	/// The PROCEDURENUM in the AUTOROUTEXPRESSION is the system
	/// number for the FolderTypeCallOutExpression folder type. For
	/// more information on reminders, see 
	/// http://msdn.microsoft.com/en-us/library/hh558466.aspx
	/// </summary>
	[Serializable]
    public sealed class foldnotetempl : Meldanix.Data.DataObject
    {
		#region Constructor

		public foldnotetempl()
        {
		}

		#endregion

        #region Mapping

        /// <summary>
        /// Returns the one shared definition built once by the static initializer, so every
        /// instance maps to the same columns and indexes.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #endregion

        #region Properties

		/// <summary>**** KEY. ****</summary>
		public long foldnotetplnum
		{
			get { return _foldnotetplnum; }
			// setFieldIfDifferent is given the column name, so assigning the current value again
			// is meant to leave the field unchanged rather than mark it as a new edit.
			set { setFieldIfDifferent(ref _foldnotetplnum, value, "foldnotetplnum" ); }
		}

		/// <summary>
		/// Name of template.
		/// </summary>
		public string foldnotetplname
		{
			get { return _foldnotetplname; }
			set { setFieldIfDifferent(ref _foldnotetplname, value, "foldnotetplname" ); }
		}

		/// <summary>
		/// Color assigned to note when template is used.
		/// </summary>
		public long notecolor
		{
			get { return _notecolor; }
			set { setFieldIfDifferent(ref _notecolor, value, "notecolor" ); }
		}

		/// <summary>
		/// Iconnum for bitmap assigned when work-in-progress note is created and
		/// NOCOLORFILTER bit is not set.
		/// </summary>
		public long iconnum
		{
			get { return _iconnum; }
			set { setFieldIfDifferent(ref _iconnum, value, "iconnum" ); }
		}

		/// <summary>
		/// Value from bitmaps.pk bitmap column is the bitmap display if the
		/// bitmap is colorized. Used for foreign key relation. Only used
		/// when bitmap option is displayed with the work-in-progress
		/// information.
		/// </summary>
		public long bitmapnum
		{
			get { return _bitmapnum; }
			set { setFieldIfDifferent(ref _bitmapnum, value, "bitmapnum" ); }
		}

		/// <summary>
		/// User user-number that is designated as the creator of this
		/// template.
		/// </summary>
		public long creatorusernum
		{
			get { return _creatorusernum; }
			set { setFieldIfDifferent(ref _creatorusernum, value, "creatorusernum" ); }
		}

		/// <summary>
		/// Date that this template row was created.
		/// </summary>
		public DateTime entrydate
		{
			get { return _entrydate; }
			set { setFieldIfDifferent(ref _entrydate, value, "entrydate" ); }
		}

		/// <summary>
		/// *** BITFIELD *** Property flags.
		/// 1st bit = 1;       //This template is inactive
		/// 2nd bit = 2;       //This template can not be used to link notes
		/// 3rd bit = 4;       //Users can not use this template to create notes
		/// 4th bit = 8;       //String based tags in templates subject line
		///                    //are not processed.
		/// 5th bit = 16;      //Automatic routing to the routing manager when note is timed out
		/// 6th bit = 32;      //Automatic routing to site in which alert is created when note is timed out
		/// 7th bit = 64;      //Don't change color after specified time interval runs out
		/// 8th bit = 128;     //Don't use icon assigned to template
		/// 9th bit = 256;     //Perform expiration action on all exceptions of scheduled notes
		/// 10th bit = 512;    //Send email when scheduled note alert times out
		/// 11th bit = 1024;   //Do not clear when completed
		/// 12th bit = 2048;   //Do not remove from preview list when timed out
		/// 13th bit = 4096;   //Automatically route to Task List App or Queue when note is timed out
		/// 14th bit = 8192;   //Do not remove from Notes Inbox when alert times out
		/// 15th bit = 16384;  //Automatically route to DocPop form defined in Alert Settings when alert is timed out
		/// </summary>
		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags" ); }
		}

		#endregion

        #region Column and Property Definitions
        
        public static class Columns
        {
            /// <summary>
            /// Each column object is created against _tableDef, so _tableDef must already be set
            /// when this nested class initializes; the static field initializer at the outer class
            /// runs first on any use of these columns.
            /// </summary>
            public static readonly IntegerColumn FOLDNOTETPLNUM = DatabaseColumn.Create<IntegerColumn>("foldnotetplnum", _tableDef);
            public static readonly CharColumn FOLDNOTETPLNAME = DatabaseColumn.Create<CharColumn>("foldnotetplname", _tableDef);
            public static readonly IntegerColumn NOTECOLOR = DatabaseColumn.Create<IntegerColumn>("notecolor", _tableDef);
            public static readonly IntegerColumn ICONNUM = DatabaseColumn.Create<IntegerColumn>("iconnum", _tableDef);
            public static readonly IntegerColumn BITMAPNUM = DatabaseColumn.Create<IntegerColumn>("bitmapnum", _tableDef);
            public static readonly IntegerColumn CREATORUSERNUM = DatabaseColumn.Create<IntegerColumn>("creatorusernum", _tableDef);
            public static readonly DateTimeColumn ENTRYDATE = DatabaseColumn.Create<DateTimeColumn>("entrydate", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// All lists the columns in the same order as the Cols array in initTableDef; keep the
            /// two in step when a column is added.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(FOLDNOTETPLNUM, FOLDNOTETPLNAME, NOTECOLOR, ICONNUM, BITMAPNUM, CREATORUSERNUM, ENTRYDATE, FLAGS);
        }
        
        public static class ColumnNames
        {
            public const string FOLDNOTETPLNUM = "foldnotetplnum";
            public const string FOLDNOTETPLNAME = "foldnotetplname";
            public const string NOTECOLOR = "notecolor";
            public const string ICONNUM = "iconnum";
            public const string BITMAPNUM = "bitmapnum";
            public const string CREATORUSERNUM = "creatorusernum";
            public const string ENTRYDATE = "entrydate";
            public const string FLAGS = "flags";
        }      
        
        private long _foldnotetplnum;
        private long _notecolor;
        private long _iconnum;
        private long _bitmapnum;
        private long _creatorusernum;
        private long _flags;
        private static string _tableName;
        /// <summary>
        /// Strings and dates start at the shared database defaults instead of null or
        /// DateTime.MinValue, so an unset name or date is written as the default value.
        /// </summary>
        private string _foldnotetplname = Default.ONBASE_DEFAULT_STRING;
        private DateTime _entrydate = Default.ONBASE_DEFAULT_DATETIME;

		/// <summary>
		/// Name of the table in the database
		/// </summary>
	    public static string TableName
	    {
		    // The name comes from the class name, so renaming the class changes the table name
		    // this returns; it must stay equal to the name passed to TableDefinition.
		    get { return _tableName ??  (_tableName = typeof(foldnotetempl).Name); } 
	    }
		
		#endregion

        #region Table Definition

        /// <summary>
        /// Marked non-serialized because the definition is rebuilt per process and is not part of a
        /// row's state.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Binds each private field to its column by reference, so reads and writes go straight to
        /// the fields and skip the property setters.
        /// </summary>
        protected override void InitializeColumns( DatabaseColumnBuilder builder )
        {
            builder.SetMapAction( objectMapper =>
            {
                objectMapper.MapColumn( ref _foldnotetplnum, Columns.FOLDNOTETPLNUM );
                objectMapper.MapColumn( ref _foldnotetplname, Columns.FOLDNOTETPLNAME );
                objectMapper.MapColumn( ref _notecolor, Columns.NOTECOLOR );
                objectMapper.MapColumn( ref _iconnum, Columns.ICONNUM );
                objectMapper.MapColumn( ref _bitmapnum, Columns.BITMAPNUM );
                objectMapper.MapColumn( ref _creatorusernum, Columns.CREATORUSERNUM );
                objectMapper.MapColumn( ref _entrydate, Columns.ENTRYDATE );
                objectMapper.MapColumn( ref _flags, Columns.FLAGS );
            } );
        }

        #endregion

		#region GetMaxnumKey implementation

        /// <summary>
        /// Assigns a key only when none is set yet, so a row that already carries a key, for
        /// example one loaded from the database, keeps it. Zero is treated as "no key", so zero
        /// cannot be stored as a real template number.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (this.foldnotetplnum == 0)
            {
                // The key comes from the legacy key counter for this table, matching MaxNumKey =
                // 320 on the key column in initTableDef.
                this.foldnotetplnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.FoldNoteTplNum);
            }
        }

        /// <summary>
        /// False keeps this table on the standard path, which calls SetMaxnumKey above.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
		#endregion

		#region Unmanged Index and Trigger Information

		/*
		Unmanaged Indexes

		<Begin Index Information>
		Index name:  foldnotetempl1
		Column names: foldnotetplnum
		DbSpace: primary
		<End Index Information>

		<Begin Index Information>
		Index name:  foldnotetempl2
		Column names: foldnotetplname
		DbSpace: primary
		<End Index Information>

		
		*/

        #endregion

        #region Private Definition Method

        internal static TableDefinition initTableDef()
        {
            // The array order fixes the indexes used below: Cols[0] is the key and Cols[1] the
            // name. Reordering entries changes which columns the indexes cover.
            ColumnDefinition[] Cols =
            {
                new ColumnDefinition("foldnotetplnum", DataType.Long) { Property = "_foldnotetplnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 320 },
                new ColumnDefinition("foldnotetplname", DataType.Char, 150) { Property = "_foldnotetplname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("notecolor", DataType.Long) { Property = "_notecolor", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("iconnum", DataType.Long) { Property = "_iconnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("bitmapnum", DataType.Long) { Property = "_bitmapnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("creatorusernum", DataType.Long) { Property = "_creatorusernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("entrydate", DataType.DateTime) { Property = "_entrydate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("flags", DataType.Long) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
            };

            // Only the key index is unique; template names may repeat, and the second index only
            // speeds lookups by name.
            IndexDefinition[] Indexes =
            {
                new IndexDefinition("foldnotetempl1", new[] {Cols[0] }, DbSpace.OnBasePrimary) { IsUnique = true },
                new IndexDefinition("foldnotetempl2", new[] {Cols[1] }, DbSpace.OnBasePrimary)
            };

			// The table name here must match TableName, and this is the only place the owner "dranerel"
			// and the table's storage space are set.
            return new TableDefinition("foldnotetempl", Cols, Indexes, DbSpace.OnBasePrimary, typeof(foldnotetempl), "dranerel");
        }
        
        #endregion
    }
	#endregion
}
