/*
 * Maps one row of the configlog table onto a serializable DataObject holding ten long fields, one
 * date and one string. The static initTableDef builds the table's schema once into _tableDef, and
 * the nested Columns class pairs each name from ColumnNames with that schema to give typed column
 * handles. Each property setter sends its change through setFieldIfDifferent with its own name,
 * and InitializeColumns gives the framework a map action that binds every backing field by
 * reference to its column. SetMaxnumKey fills the configlognum key from KeyGenerator while it is
 * still zero.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using Meldanix.ADCU;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
   	/// <summary>
   	/// The column layout is fixed by initTableDef. Adding a column means adding all of these
   	/// together: a ColumnNames constant, a Columns entry, a backing field and its property, a
   	/// MapColumn call, and a defs entry with the array size raised.
   	/// </summary>
   	[Serializable]
	public sealed class configlog : DataObject
    {
    	/// <summary>
    	/// These are static handles that read _tableDef. The first use of any of them runs the
    	/// outer class's static initializers, so _tableDef is already built when these fields take
    	/// it. That holds only while initTableDef never touches Columns; such a cycle would hand
    	/// these handles a null definition.
    	/// </summary>
    	public static class Columns
    	{
      		public static readonly IntegerColumn                 CONFIGLOGNUM         = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CONFIGLOGNUM, _tableDef);
      		public static readonly IntegerColumn                 USERNUM              = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERNUM, _tableDef);
      		public static readonly IntegerColumn                 REGISTERNUM          = DatabaseColumn.Create<IntegerColumn>(ColumnNames.REGISTERNUM, _tableDef);
      		public static readonly DateTimeColumn                LOGDATE              = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.LOGDATE, _tableDef);
      		public static readonly IntegerColumn                 SEVERITYFLAG         = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEVERITYFLAG, _tableDef);
      		public static readonly CharColumn                    MESSAGETEXT          = DatabaseColumn.Create<CharColumn>(ColumnNames.MESSAGETEXT, _tableDef);
      		public static readonly IntegerColumn                 ACTIONNUM            = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ACTIONNUM, _tableDef);
      		public static readonly IntegerColumn                 SUBACTIONNUM         = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SUBACTIONNUM, _tableDef);
      		public static readonly IntegerColumn                 EXTRAINFO1           = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EXTRAINFO1, _tableDef);
      		public static readonly IntegerColumn                 EXTRAINFO2           = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EXTRAINFO2, _tableDef);
      		public static readonly IntegerColumn                 TRACELVL             = DatabaseColumn.Create<IntegerColumn>(ColumnNames.TRACELVL, _tableDef);
      		public static readonly IntegerColumn                 OBJECTID             = DatabaseColumn.Create<IntegerColumn>(ColumnNames.OBJECTID, _tableDef);
      	    /// <summary>
            /// All columns on the table
            /// </summary>
            public static readonly AllColumns                    All                  = DatabaseColumn.Create(
                                                                                            CONFIGLOGNUM,
                                                                                            USERNUM,
                                                                                            REGISTERNUM,
                                                                                            LOGDATE,
                                                                                            SEVERITYFLAG,
                                                                                            MESSAGETEXT,
                                                                                            ACTIONNUM,
                                                                                            SUBACTIONNUM,
                                                                                            EXTRAINFO1,
                                                                                            EXTRAINFO2,
                                                                                            TRACELVL,
                                                                                            OBJECTID);
		}
		
		/// <summary>
		/// These are lower-case column names as compile-time constants. initTableDef repeats the
		/// same strings as literals, so renaming a column means changing both places to keep
		/// Columns and the schema matching.
		/// </summary>
		public static class ColumnNames
		{
			public const System.String CONFIGLOGNUM         = "configlognum";
			public const System.String USERNUM              = "usernum";
			public const System.String REGISTERNUM          = "registernum";
			public const System.String LOGDATE              = "logdate";
			public const System.String SEVERITYFLAG         = "severityflag";
			public const System.String MESSAGETEXT          = "messagetext";
			public const System.String ACTIONNUM            = "actionnum";
			public const System.String SUBACTIONNUM         = "subactionnum";
			public const System.String EXTRAINFO1           = "extrainfo1";
			public const System.String EXTRAINFO2           = "extrainfo2";
			public const System.String TRACELVL             = "tracelvl";
			public const System.String OBJECTID             = "objectid";
		}					

        /// <summary>
        /// This cache for TableName stays null until TableName is first read.
        /// </summary>
        private static String _tableName;

        
        /// <summary>
        /// Returns the one static schema shared by every instance, not one built per object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

		/// <summary>
		/// The long backing fields start at 0, and a configlognum of 0 is what SetMaxnumKey treats
		/// as not yet keyed.
		/// </summary>
		long _configlognum;
		long _usernum;
		long _registernum;
		/// <summary>
		/// Starts from the Default date constant instead of DateTime.MinValue, matching the logdate
		/// field of configtableupdate.
		/// </summary>
		System.DateTime _logdate = Default.ONBASE_DEFAULT_DATETIME;
		long _severityflag;
		/// <summary>
		/// Starts from the Default string constant instead of null; the schema declares this column
		/// NCHAR of length 200.
		/// </summary>
		String _messagetext = Default.ONBASE_DEFAULT_STRING;
		long _actionnum;
		long _subactionnum;
		long _extrainfo1;
		long _extrainfo2;
		long _tracelvl;
		long _objectid;

		/// <summary>
		/// The setter does not assign the field itself. It passes the field by reference, with a
		/// constant equal to the property and column name, to setFieldIfDifferent, so any change
		/// reaches the field only through that call. Renaming a property means changing that
		/// constant too.
		/// </summary>
		public long configlognum
        {
            get
            {
                return _configlognum;
            }
            set
            {
                
                const string parameterName = "configlognum";
                
                 setFieldIfDifferent(ref _configlognum, value, parameterName);
            }
        }

		public long usernum
        {
            get
            {
                return _usernum;
            }
            set
            {
                
                const string parameterName = "usernum";
                
                 setFieldIfDifferent(ref _usernum, value, parameterName);
            }
        }

		public long registernum
        {
            get
            {
                return _registernum;
            }
            set
            {
                
                const string parameterName = "registernum";
                
                 setFieldIfDifferent(ref _registernum, value, parameterName);
            }
        }

		/// <summary>
		/// logdate appears in all three table indexes, alone in configlog1 and as the second column
		/// after usernum or actionnum in the others.
		/// </summary>
		public System.DateTime logdate
        {
            get
            {
                return _logdate;
            }
            set
            {
                
                const string parameterName = "logdate";
                
                 setFieldIfDifferent(ref _logdate, value, parameterName);
            }
        }

		public long severityflag
        {
            get
            {
                return _severityflag;
            }
            set
            {
                
                const string parameterName = "severityflag";
                
                 setFieldIfDifferent(ref _severityflag, value, parameterName);
            }
        }

		public String messagetext
        {
            get
            {
                return _messagetext;
            }
            set
            {
                
                const string parameterName = "messagetext";
                
                 setFieldIfDifferent(ref _messagetext, value, parameterName);
            }
        }

		public long actionnum
        {
            get
            {
                return _actionnum;
            }
            set
            {
                
                const string parameterName = "actionnum";
                
                 setFieldIfDifferent(ref _actionnum, value, parameterName);
            }
        }

		public long subactionnum
        {
            get
            {
                return _subactionnum;
            }
            set
            {
                
                const string parameterName = "subactionnum";
                
                 setFieldIfDifferent(ref _subactionnum, value, parameterName);
            }
        }

		public long extrainfo1
        {
            get
            {
                return _extrainfo1;
            }
            set
            {
                
                const string parameterName = "extrainfo1";
                
                 setFieldIfDifferent(ref _extrainfo1, value, parameterName);
            }
        }

		public long extrainfo2
        {
            get
            {
                return _extrainfo2;
            }
            set
            {
                
                const string parameterName = "extrainfo2";
                
                 setFieldIfDifferent(ref _extrainfo2, value, parameterName);
            }
        }

		public long tracelvl
        {
            get
            {
                return _tracelvl;
            }
            set
            {
                
                const string parameterName = "tracelvl";
                
                 setFieldIfDifferent(ref _tracelvl, value, parameterName);
            }
        }

		public long objectid
        {
            get
            {
                return _objectid;
            }
            set
            {
                
                const string parameterName = "objectid";
                
                 setFieldIfDifferent(ref _objectid, value, parameterName);
            }
        }

 		/// <summary>
        /// Gets the name of the Meldanix.Data.DataObject type
        /// </summary>
        public static String TableName
        {
            // Caches typeof(configlog).Name, the simple type name without namespace, which is
            // "configlog" and equals the table name passed to TableDefinition in initTableDef.
            // Renaming the class changes this value but not the schema's table name.
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(configlog).Name;
                }
                return _tableName;
            }            
        }
       
        /// <summary>
        /// Built once by initTableDef when the class's static fields initialize; GetTableDefinition
        /// returns it and Columns reads it.
        /// </summary>
        [NonSerialized] 
		private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Registers a map action rather than mapping at once. The lambda captures this instance,
        /// so each MapColumn call binds that object's own field by reference to its Columns handle.
        /// Every field defined in defs has one call here, in the same order, and a field left out
        /// would not be bound by this action.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Create column mappings
            builder.SetMapAction(objectMapper =>
            {
				objectMapper.MapColumn(ref  _configlognum, Columns.CONFIGLOGNUM);
				objectMapper.MapColumn(ref  _usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref  _registernum, Columns.REGISTERNUM);
				objectMapper.MapColumn(ref  _logdate, Columns.LOGDATE);
				objectMapper.MapColumn(ref  _severityflag, Columns.SEVERITYFLAG);
				objectMapper.MapColumn(ref  _messagetext, Columns.MESSAGETEXT);
				objectMapper.MapColumn(ref  _actionnum, Columns.ACTIONNUM);
				objectMapper.MapColumn(ref  _subactionnum, Columns.SUBACTIONNUM);
				objectMapper.MapColumn(ref  _extrainfo1, Columns.EXTRAINFO1);
				objectMapper.MapColumn(ref  _extrainfo2, Columns.EXTRAINFO2);
				objectMapper.MapColumn(ref  _tracelvl, Columns.TRACELVL);
				objectMapper.MapColumn(ref  _objectid, Columns.OBJECTID);
            });
        }        

        /// <summary>
        /// Treats zero as no key yet. A new record with configlognum 0 gets the value from
        /// KeyGenerator.GenerateLegacyKey for the given data source and LegacyKeys.ConfigLogNum,
        /// while one already holding 57 keeps 57. The new value goes through the property setter,
        /// so it passes through setFieldIfDifferent like any other change.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) 
        { 
            if (this.configlognum == 0)
            {
                this.configlognum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ConfigLogNum);
            }
        }

        /// <summary>
        /// Constant false; in this class the key is filled by SetMaxnumKey above.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
                
        // BEGIN INITSTATIC
 		internal static TableDefinition initTableDef()
		{
			// Holds one ColumnDefinition per mapped field, in the same order as Columns and
			// InitializeColumns. The size 12 must grow with every added column, or the extra
			// assignment throws IndexOutOfRangeException.
			ColumnDefinition[] defs = new ColumnDefinition[12];
			// configlognum is the only column marked primary and identity, and the only one with a
			// nonzero MaxNumKey; every other column uses 0.
			defs[0] = new ColumnDefinition("configlognum",DataType.INT);
			// Property names the private underscore backing field, not the public property, so it
			// must follow any rename of that field.
			defs[0].Property = "_configlognum";
			defs[0].IsPrimary = true;
			defs[0].IsIdentity = true;
			defs[0].MaxNumKey = 238;
			
			defs[1] = new ColumnDefinition("usernum",DataType.INT);
			defs[1].Property = "_usernum";
			defs[1].IsPrimary = false;
			defs[1].IsIdentity = false;
			defs[1].MaxNumKey = 0;
			
			defs[2] = new ColumnDefinition("registernum",DataType.INT);
			defs[2].Property = "_registernum";
			defs[2].IsPrimary = false;
			defs[2].IsIdentity = false;
			defs[2].MaxNumKey = 0;
			
			defs[3] = new ColumnDefinition("logdate",DataType.DATETIME);
			defs[3].Property = "_logdate";
			defs[3].IsPrimary = false;
			defs[3].IsIdentity = false;
			defs[3].MaxNumKey = 0;
			
			defs[4] = new ColumnDefinition("severityflag",DataType.INT);
			defs[4].Property = "_severityflag";
			defs[4].IsPrimary = false;
			defs[4].IsIdentity = false;
			defs[4].MaxNumKey = 0;
			
			// messagetext is the only text column and the only one given a length; the rest are
			// INT apart from the DATETIME logdate.
			defs[5] = new ColumnDefinition("messagetext",DataType.NCHAR,200);
			defs[5].Property = "_messagetext";
			defs[5].IsPrimary = false;
			defs[5].IsIdentity = false;
			defs[5].MaxNumKey = 0;
			
			defs[6] = new ColumnDefinition("actionnum",DataType.INT);
			defs[6].Property = "_actionnum";
			defs[6].IsPrimary = false;
			defs[6].IsIdentity = false;
			defs[6].MaxNumKey = 0;
			
			defs[7] = new ColumnDefinition("subactionnum",DataType.INT);
			defs[7].Property = "_subactionnum";
			defs[7].IsPrimary = false;
			defs[7].IsIdentity = false;
			defs[7].MaxNumKey = 0;
			
			defs[8] = new ColumnDefinition("extrainfo1",DataType.INT);
			defs[8].Property = "_extrainfo1";
			defs[8].IsPrimary = false;
			defs[8].IsIdentity = false;
			defs[8].MaxNumKey = 0;
			
			defs[9] = new ColumnDefinition("extrainfo2",DataType.INT);
			defs[9].Property = "_extrainfo2";
			defs[9].IsPrimary = false;
			defs[9].IsIdentity = false;
			defs[9].MaxNumKey = 0;
			
			defs[10] = new ColumnDefinition("tracelvl",DataType.INT);
			defs[10].Property = "_tracelvl";
			defs[10].IsPrimary = false;
			defs[10].IsIdentity = false;
			defs[10].MaxNumKey = 0;
			
			defs[11] = new ColumnDefinition("objectid",DataType.INT);
			defs[11].Property = "_objectid";
			defs[11].IsPrimary = false;
			defs[11].IsIdentity = false;
			defs[11].MaxNumKey = 0;

            // Each index refers to the same ColumnDefinition objects by their position in defs, so
            // reordering defs changes which columns an index covers. configlog1 is logdate alone,
            // configlog2 is usernum then logdate, and configlog3 is defs[6], actionnum, then
            // logdate.
            IndexDefinition[] inds = new IndexDefinition[3];
            inds[0] = new IndexDefinition("configlog1", new ColumnDefinition[]{defs[3]}, DbSpace.DATA);
      		inds[1] = new IndexDefinition("configlog2", new ColumnDefinition[]{defs[1],defs[3]}, DbSpace.DATA);
      		inds[2] = new IndexDefinition("configlog3", new ColumnDefinition[]{defs[6],defs[3]}, DbSpace.DATA);
            // The table and all three indexes sit in DbSpace.DATA, and typeof(configlog) ties the
            // schema back to this type.
            return new TableDefinition("configlog",defs, inds, DbSpace.DATA, typeof(configlog), "dranerel");
		}
        // END INITSTATIC
    }
}
