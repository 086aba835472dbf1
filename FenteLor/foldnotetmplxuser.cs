namespace FenteLor
{
    using System;
    using System.Linq;
    using Meldanix.Data;
    using FenteLor.Common;
    
    #region Data Object

	/// <summary>
	/// This table tracks which users and groups are assigned each
	/// work-in-progress note template, together with the privileges
	/// they hold on that template.
	/// </summary>
	[Serializable]
    public sealed class foldnotetmplxuser : Meldanix.Data.DataObject
    {
		#region Constructor

		public foldnotetmplxuser()
        {
		}

		#endregion

        #region Mapping

        /// <summary>
        /// Returns the single definition shared by all rows of this table.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #endregion

        #region Properties

		/// <summary>
		/// Foreign key from foldnotetempl.pk. Tracking from the set of
		/// templates assigned to each user.
		/// </summary>
		public long foldnotetplnum
		{
			get { return _foldnotetplnum; }
			set { setFieldIfDifferent(ref _foldnotetplnum, value, "foldnotetplnum" ); }
		}

		/// <summary>
		/// Foreign key from users.pk, groups.pk which user this template is
		/// associated with.
		/// </summary>
		public long usernum
		{
			get { return _usernum; }
			set { setFieldIfDifferent(ref _usernum, value, "usernum" ); }
		}

		/// <summary>
		/// Is the usernum a foreign key to groups.pk?
		/// </summary>
		public long isgroup
		{
			get { return _isgroup; }
			set { setFieldIfDifferent(ref _isgroup, value, "isgroup" ); }
		}

		/// <summary>
		/// User privilege bit fields
		/// 1st bit = can unlink this note on template
		/// 2nd bit = can assign template to another user
		/// 3rd bit = controls visibility to event tracking
		/// 4th bit = allows editing of event tracking
		/// </summary>
		public long userprivilege
		{
			get { return _userprivilege; }
			set { setFieldIfDifferent(ref _userprivilege, value, "userprivilege" ); }
		}

		#endregion

        #region Column and Property Definitions
        
        public static class Columns
        {
            public static readonly IntegerColumn FOLDNOTETPLNUM = DatabaseColumn.Create<IntegerColumn>("foldnotetplnum", _tableDef);
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            public static readonly IntegerColumn ISGROUP = DatabaseColumn.Create<IntegerColumn>("isgroup", _tableDef);
            public static readonly IntegerColumn USERPRIVILEGE = DatabaseColumn.Create<IntegerColumn>("userprivilege", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(FOLDNOTETPLNUM, USERNUM, ISGROUP, USERPRIVILEGE);
        }
        
        public static class ColumnNames
        {
            public const string FOLDNOTETPLNUM = "foldnotetplnum";
            public const string USERNUM = "usernum";
            public const string ISGROUP = "isgroup";
            public const string USERPRIVILEGE = "userprivilege";
        }      
        
        private long _foldnotetplnum;
        private long _usernum;
        private long _isgroup;
        private long _userprivilege;
        private static string _tableName;

		/// <summary>
		/// Name of the table in the database
		/// </summary>
	    public static string TableName
	    {
		    // The name comes from the class name and must stay equal to the name passed to
		    // TableDefinition below.
		    get { return _tableName ??  (_tableName = typeof(foldnotetmplxuser).Name); } 
	    }
		
		#endregion

        #region Table Definition

        /// <summary>
        /// The shared definition is kept out of serialized rows and is rebuilt when the class is
        /// first used.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Fields are bound by reference, so loading a row fills them directly without going
        /// through setFieldIfDifferent.
        /// </summary>
        protected override void InitializeColumns( DatabaseColumnBuilder builder )
        {
            builder.SetMapAction( objectMapper =>
            {
                objectMapper.MapColumn( ref _foldnotetplnum, Columns.FOLDNOTETPLNUM );
                objectMapper.MapColumn( ref _usernum, Columns.USERNUM );
                objectMapper.MapColumn( ref _isgroup, Columns.ISGROUP );
                objectMapper.MapColumn( ref _userprivilege, Columns.USERPRIVILEGE );
            } );
        }

        #endregion

		#region GetMaxnumKey implementation

        /// <summary>
        /// Does nothing: the key is made from the template, user and group numbers the caller
        /// supplies, so no counter is drawn.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// False keeps the standard key path, which here reaches the empty SetMaxnumKey above.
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
		Index name:  foldnotetmplxuser1
		Column names: foldnotetplnum
		DbSpace: primary
		<End Index Information>

		<Begin Index Information>
		Index name:  foldnotetmplxuser2
		Column names: usernum,isgroup
		DbSpace: primary
		<End Index Information>

		<Begin Index Information>
		Index name:  foldnotetmplxuser3
		Column names: isgroup,usernum
		DbSpace: primary
		<End Index Information>

		
		*/

        #endregion

        #region Private Definition Method

        internal static TableDefinition initTableDef()
        {
            // The key spans template, user and isgroup, so one number can appear twice for a
            // template, once as a user and once as a group, told apart by isgroup.
            ColumnDefinition[] Cols =
            {
                new ColumnDefinition("foldnotetplnum", DataType.Long) { Property = "_foldnotetplnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("usernum", DataType.Long) { Property = "_usernum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("isgroup", DataType.Long) { Property = "_isgroup", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("userprivilege", DataType.Long) { Property = "_userprivilege", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
            };

            // None of these indexes is unique. Two orders of usernum and isgroup are kept so a
            // lookup can start from either column.
            IndexDefinition[] Indexes =
            {
                new IndexDefinition("foldnotetmplxuser1", new[] {Cols[0] }, DbSpace.OnBasePrimary),
                new IndexDefinition("foldnotetmplxuser2", new[] {Cols[1], Cols[2] }, DbSpace.OnBasePrimary),
                new IndexDefinition("foldnotetmplxuser3", new[] {Cols[2], Cols[1] }, DbSpace.OnBasePrimary)
            };

            return new TableDefinition("foldnotetmplxuser", Cols, Indexes, DbSpace.OnBasePrimary, typeof(foldnotetmplxuser), "dranerel");
        }
        
        #endregion
    }
	#endregion
}
