/*
 * Maps one row of the mkplinterfacenames table onto a serializable DataObject, with six fields
 * each read and written through a property and tied to a named column. The static table definition
 * built by initTableDef is shared by every instance and feeds both GetTableDefinition and the
 * typed column handles in Columns, which need it to be non-null when they are created.
 * InitializeColumns gives the base class a mapper action that binds each private field by
 * reference to its column. SetMaxnumKey fills in the primary key only while it is still 0.
 */
using System;
using Meldanix.Data;
using Meldanix.ADCU;

namespace FenteLor
{
    /// <summary>
    /// Meldanix table class for "mkplinterfacenames".
    /// 
    /// This code was machine generated.
    /// </summary>
    ///
	[Serializable]
	public sealed class mkplinterfacenames : DataObject
    {
        /// <summary>
        /// Only the three string fields get defaults here; the long fields stay at 0, and 0 in
        /// mkplinterfacenum is the value SetMaxnumKey reads as "no key yet".
        /// </summary>
        public mkplinterfacenames() : base () 
        {

            _mkplobjecttype = Common.Default.ONBASE_DEFAULT_STRING;
            _mkplobjkey = Common.Default.ONBASE_DEFAULT_STRING;
            _mkplobjval = Common.Default.ONBASE_DEFAULT_STRING;
        }

		#region Fields
		
        private long _mkplinterfacenum;


		private long _languagetype;


        private string _mkplobjecttype;


		private string _mkplobjkey;


        private string _mkplobjval;


		private long _flags;


        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef(); 
        private static string _tableName = null;

        #endregion
        #region Properties

		public long mkplinterfacenum
		{
			get { return _mkplinterfacenum; }
			set
			{
                // Each setter passes the field by reference with a literal column name; that text
                // matches the entries in Columns, ColumnNames and initTableDef, so a rename has to
                // change all of them.
                base.setFieldIfDifferent<long>(ref this._mkplinterfacenum, value, "mkplinterfacenum");
			}
		}

		public string mkplobjecttype
		{
			get { return _mkplobjecttype; }
			set
			{
                base.setFieldIfDifferent<string>(ref this._mkplobjecttype, value, "mkplobjecttype");
			}
		}

		public long languagetype
		{
			get { return _languagetype; }
			set
			{
                base.setFieldIfDifferent<long>(ref this._languagetype, value, "languagetype");
			}
		}

		public string mkplobjkey
		{
			get { return _mkplobjkey; }
			set
			{
                base.setFieldIfDifferent<string>(ref this._mkplobjkey, value, "mkplobjkey");
			}
		}

		public string mkplobjval
		{
			get { return _mkplobjval; }
			set
			{
                base.setFieldIfDifferent<string>(ref this._mkplobjval, value, "mkplobjval");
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
        /// Filled lazily from the class name, so it gives "mkplinterfacenames", the same text
        /// passed as the table name in initTableDef; renaming the class would change this value but
        /// not that one.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(mkplinterfacenames).Name;
                }
                return _tableName;
            }
        }        
		#endregion


        #region Static Structure defintion
       
        public static class Columns
        {
            public static readonly IntegerColumn MKPLINTERFACENUM
                = DatabaseColumn.Create<IntegerColumn>("mkplinterfacenum", _tableDef);

            public static readonly CharColumn MKPLOBJECTTYPE
                = DatabaseColumn.Create<CharColumn>("mkplobjecttype", _tableDef);

            public static readonly IntegerColumn LANGUAGETYPE
                = DatabaseColumn.Create<IntegerColumn>("languagetype", _tableDef);

            public static readonly CharColumn MKPLOBJKEY
                = DatabaseColumn.Create<CharColumn>("mkplobjkey", _tableDef);

            public static readonly CharColumn MKPLOBJVAL
                = DatabaseColumn.Create<CharColumn>("mkplobjval", _tableDef);

            public static readonly IntegerColumn FLAGS
                = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// Static initializers run in textual order, so All must stay below the six column
            /// fields; placed above them, it would be built from null references.
            /// </summary>
            public readonly static AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
		
                MKPLINTERFACENUM,
		
                MKPLOBJECTTYPE,
		
                LANGUAGETYPE,
		
                MKPLOBJKEY,
		
                MKPLOBJVAL,
		
                FLAGS
		
            });
        }

        public static class ColumnNames
        {
            public const string MKPLINTERFACENUM = "mkplinterfacenum";


            public const string MKPLOBJECTTYPE = "mkplobjecttype";


            public const string LANGUAGETYPE = "languagetype";


            public const string MKPLOBJKEY = "mkplobjkey";


            public const string MKPLOBJVAL = "mkplobjval";


            public const string FLAGS = "flags";
		
        }
		#endregion

		#region Initialize table columns

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The lambda captures this and passes each field by reference, so the mapper works on
            // this instance's own fields; each field's type lines up with its column kind (long
            // with IntegerColumn, string with CharColumn).
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
               objectMapper.MapColumn(ref this._mkplinterfacenum,  Columns.MKPLINTERFACENUM);
		
               objectMapper.MapColumn(ref this._mkplobjecttype,  Columns.MKPLOBJECTTYPE);
		
               objectMapper.MapColumn(ref this._languagetype,  Columns.LANGUAGETYPE);
		
               objectMapper.MapColumn(ref this._mkplobjkey,  Columns.MKPLOBJKEY);
		
               objectMapper.MapColumn(ref this._mkplobjval,  Columns.MKPLOBJVAL);
		
               objectMapper.MapColumn(ref this._flags,  Columns.FLAGS);
		

            }
            );
        }
		#endregion
		#region Overrides
        public override void SetMaxnumKey(string dataSourceName)
        {
			// Example: a new object still has the constructor's 0 and gets a generated number,
			// while one whose mkplinterfacenum is already 42 is left unchanged; assigning through
			// the property routes the new key through setFieldIfDifferent.
			if (mkplinterfacenum == 0)
			{
	        	 
	        	mkplinterfacenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MarketPlaceInterfaceNum);

			}
        }
        
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
		#endregion

		#region TableDefinition

		internal static TableDefinition initTableDef()
		{

		    // Each Property string names the private field behind its column, so renaming a field
		    // means updating this text too; only the first column is primary and has a nonzero
		    // MaxNumKey.
		    ColumnDefinition[] columns = new ColumnDefinition[] {
		        new ColumnDefinition("mkplinterfacenum", DataType.Integer)  {Property = "_mkplinterfacenum", IsPrimary=true, IsIdentity=false, MaxNumKey=1178},
		        new ColumnDefinition("mkplobjecttype", DataType.Char, 50)  {Property = "_mkplobjecttype", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
		        new ColumnDefinition("languagetype", DataType.Integer)  {Property = "_languagetype", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
		        new ColumnDefinition("mkplobjkey", DataType.Char, 50)  {Property = "_mkplobjkey", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
		        new ColumnDefinition("mkplobjval", DataType.Char, 255)  {Property = "_mkplobjval", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
		        new ColumnDefinition("flags", DataType.Integer)  {Property = "_flags", IsPrimary=false, IsIdentity=false, MaxNumKey=0}
		    };	

		    // Indexes pick columns by array position, so reordering the columns array would change
		    // what they cover: the first is unique on mkplinterfacenum, the second spans
		    // mkplobjecttype plus languagetype and does not set IsUnique.
		    IndexDefinition[] indexes = new IndexDefinition[] {
				new IndexDefinition("mkplinterfacenames1", new ColumnDefinition[] {columns[0]},  DbSpace.Permanent) {IsUnique=true},
			    new IndexDefinition("mkplinterfacenames2", new ColumnDefinition[] {columns[1],columns[2]}, DbSpace.Permanent)

		    };


  			return new TableDefinition("mkplinterfacenames", columns, indexes, DbSpace.Permanent, typeof(mkplinterfacenames), "dranerel");
		}
		#endregion
	}
}
