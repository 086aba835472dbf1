/*
 * Maps one row of the eplandefcomment table onto an object: a numeric key, a tag, a long text, a
 * creation date and an integer flags value. A static TableDefinition built at type initialization
 * is shared by every instance, and Columns and InitializeColumns use it to bind each column to its
 * field. epdefcommentnum is the only primary column and is not an identity. When it is still zero,
 * SetMaxnumKey fills it from KeyGenerator.GenerateLegacyKey, so that call must come before the key
 * is relied on.
 */
using System;
using Meldanix.Data;
using FenteLor;
using FenteLor.Common;

namespace FenteLor
{
	[Serializable]
	public sealed class eplandefcomment : DataObject
	{
		public eplandefcomment() { }

		
		/// <summary>
		/// Built once by initTableDef when the type initializes and not serialized;
		/// GetTableDefinition hands out this same instance.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		private long _epdefcommentnum;
		/// <summary>
		/// The string and date fields start from shared Default values, so an unset field holds
		/// that value rather than null.
		/// </summary>
		private string _eptag = Default.ONBASE_DEFAULT_STRING;
		private string _eptext = Default.ONBASE_DEFAULT_STRING;
		private DateTime _createddate = Default.ONBASE_DEFAULT_DATETIME;
		/// <summary>
		/// Stays 0 until set, since no default is given.
		/// </summary>
		private long _flags;

		private static string _tableName = null;

		public long epdefcommentnum   // IDataObject.IsPrimaryKeySet returns True if this column is set
		{							    // IDataObject.getIsFieldSet returns True if this field is set
			get { return _epdefcommentnum; }
			set { setFieldIfDifferent(ref _epdefcommentnum, value, "epdefcommentnum"); }
		}
		
		public string eptag   
		{ 
			get { return _eptag; }
			set { setFieldIfDifferent(ref _eptag, value, "eptag"); }
		}
		
		public string eptext   
		{ 
			get { return _eptext; }
			set { setFieldIfDifferent(ref _eptext, value, "eptext"); }
		}
		
		public DateTime createddate   
		{ 
			get { return _createddate; }
			set { setFieldIfDifferent(ref _createddate, value, "createddate"); }
		}
		
		public long flags   
		{ 
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}
				
		public static string TableName
        {
            get 
            {
                if (_tableName == null)
                {
                    // Lazily cached class name, which equals the "eplandefcomment" table name
                    // passed in initTableDef.
                    _tableName = typeof(eplandefcomment).Name;
                }

                return _tableName;
            }
        }
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
	            objectMapper.MapColumn(ref _epdefcommentnum, Columns.EPDEFCOMMENTNUM);
	            objectMapper.MapColumn(ref _eptag, Columns.EPTAG);
	            objectMapper.MapColumn(ref _eptext, Columns.EPTEXT);
	            objectMapper.MapColumn(ref _createddate, Columns.CREATEDDATE);
	            objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
        }

		// Manages generation of the next value for a non-identity maxnum.
		// Keys must be generated from non-identity maxnums otherwise MaxNum contention during table loads causes Sequence Contains no element errors
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Zero means no key yet. A new object with epdefcommentnum 0 gets a generated number,
			// while one already holding 12 keeps 12 and no key is drawn.
			if(epdefcommentnum == 0)
			{
				// There is no cached MaxNum.  Get one from the database.
				// Goes through the property so the key is recorded as a set field, which counts
				// toward IsPrimaryKeySet.
				epdefcommentnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.EPDefCommentNum);
			}
		}

		/// <summary>
		/// Indicates whether or not eplandefcomment uses non-standard key generation.  True means don't use MaxNums.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}


		internal static TableDefinition initTableDef()
		{
			ColumnDefinition col;
			ColumnDefinition[] coldefs = new ColumnDefinition[5];

			col = new ColumnDefinition("epdefcommentnum", DataType.Integer);
            col.Property = "_epdefcommentnum";
					// The only primary column. It is not an identity, so its value comes from
					// SetMaxnumKey or the caller, not from the database.
					col.IsPrimary = true;
		col.IsIdentity = false;
		col.MaxNumKey = 745;
			coldefs[0] = col;
			
			// Declared Char with length 25, so the tag is short and fixed-size, while eptext below
			// is Varchar with length 64000.
			col = new ColumnDefinition("eptag", DataType.Char, 25);
            col.Property = "_eptag";
					col.IsPrimary = false;
		col.IsIdentity = false;
		col.MaxNumKey = 0;
			coldefs[1] = col;
			
			col = new ColumnDefinition("eptext", DataType.Varchar, 64000);
            col.Property = "_eptext";
					col.IsPrimary = false;
		col.IsIdentity = false;
		col.MaxNumKey = 0;
			coldefs[2] = col;
			
			col = new ColumnDefinition("createddate", DataType.DateTime);
            col.Property = "_createddate";
					col.IsPrimary = false;
		col.IsIdentity = false;
		col.MaxNumKey = 0;
			coldefs[3] = col;
			
			col = new ColumnDefinition("flags", DataType.Integer);
            col.Property = "_flags";
					col.IsPrimary = false;
		col.IsIdentity = false;
		col.MaxNumKey = 0;
			coldefs[4] = col;
			

			// Two indexes: a unique one on the key and a plain one on the tag.
			IndexDefinition[] indexdefs = new IndexDefinition[2];			
			indexdefs[0] = new IndexDefinition("eplandefcomment1",
				new ColumnDefinition[]{coldefs[0]}, DbSpace.Index17);
						// Uniqueness is enforced on epdefcommentnum only, which matches its role
						// as the primary column.
						indexdefs[0].IsUnique = true;
				
			// Not unique, so several comments may share one eptag value.
			indexdefs[1] = new IndexDefinition("eplandefcomment2",
				new ColumnDefinition[]{coldefs[1]}, DbSpace.Index17);
					
				
			return new TableDefinition ("eplandefcomment", coldefs, indexdefs, DbSpace.Data17, typeof(FenteLor.eplandefcomment), "dranerel");
		}

		public static class Columns 
		{
			/// <summary>
			/// Uses the outer _tableDef, so first access forces the outer static initializer to
			/// build the definition.
			/// </summary>
			public static readonly IntegerColumn EPDEFCOMMENTNUM = DatabaseColumn.Create<IntegerColumn>("epdefcommentnum", _tableDef);
			public static readonly CharColumn EPTAG = DatabaseColumn.Create<CharColumn>("eptag", _tableDef);
			public static readonly VarcharColumn EPTEXT = DatabaseColumn.Create<VarcharColumn>("eptext", _tableDef);
			public static readonly DateTimeColumn CREATEDDATE = DatabaseColumn.Create<DateTimeColumn>("createddate", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			/// <summary>
			/// All five handles in coldefs order; the map action in InitializeColumns uses the same
			/// order.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { EPDEFCOMMENTNUM, EPTAG, EPTEXT, CREATEDDATE, FLAGS });
		}
		public static class ColumnNames
		{
			public const string EPDEFCOMMENTNUM = "epdefcommentnum";
			public const string EPTAG = "eptag";
			public const string EPTEXT = "eptext";
			public const string CREATEDDATE = "createddate";
			public const string FLAGS = "flags";
		}
	}
}
