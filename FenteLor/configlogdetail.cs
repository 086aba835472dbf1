/*
 * Maps one row of the configlogdetail table onto a serializable DataObject with four long fields
 * and five string fields. initTableDef builds the schema once into the static _tableDef, Columns
 * turns each ColumnNames entry into a typed handle against it, and InitializeColumns binds the
 * backing fields by reference through a map action. Property setters route every change through
 * setFieldIfDifferent with the column's name. No column is marked primary and SetMaxnumKey does
 * nothing, so every field, including configurationlognum and seqnum, holds only what callers
 * assign.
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
   	/// The column list is fixed by initTableDef. A new column needs matching entries in
   	/// ColumnNames, Columns, the fields, a property, InitializeColumns and defs.
   	/// </summary>
   	[Serializable]
	public sealed class configlogdetail : DataObject
    {
    	/// <summary>
    	/// These static handles read _tableDef. Touching one first runs the outer class's static
    	/// initializers, which build _tableDef before these fields take it, as long as initTableDef
    	/// never refers back to Columns.
    	/// </summary>
    	public static class Columns
    	{
      		public static readonly IntegerColumn                 CONFIGURATIONLOGNUM  = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CONFIGURATIONLOGNUM, _tableDef);
      		public static readonly IntegerColumn                 SEQNUM               = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEQNUM, _tableDef);
      		public static readonly CharColumn                    CONFIGFIELDNAME      = DatabaseColumn.Create<CharColumn>(ColumnNames.CONFIGFIELDNAME, _tableDef);
      		public static readonly CharColumn                    CONFIGFIELDCONSTANT  = DatabaseColumn.Create<CharColumn>(ColumnNames.CONFIGFIELDCONSTANT, _tableDef);
      		public static readonly CharColumn                    VALUEBEFORE          = DatabaseColumn.Create<CharColumn>(ColumnNames.VALUEBEFORE, _tableDef);
      		public static readonly CharColumn                    VALUEAFTER           = DatabaseColumn.Create<CharColumn>(ColumnNames.VALUEAFTER, _tableDef);
      		public static readonly IntegerColumn                 OBJECTID             = DatabaseColumn.Create<IntegerColumn>(ColumnNames.OBJECTID, _tableDef);
      		public static readonly IntegerColumn                 SUBTYPEID            = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SUBTYPEID, _tableDef);
      		public static readonly CharColumn                    GROUPNAMEFIELDCONSTANT= DatabaseColumn.Create<CharColumn>(ColumnNames.GROUPNAMEFIELDCONSTANT, _tableDef);
      	    /// <summary>
            /// All columns on the table
            /// </summary>
            public static readonly AllColumns                    All                  = DatabaseColumn.Create(
                                                                                            CONFIGURATIONLOGNUM,
                                                                                            SEQNUM,
                                                                                            CONFIGFIELDNAME,
                                                                                            CONFIGFIELDCONSTANT,
                                                                                            VALUEBEFORE,
                                                                                            VALUEAFTER,
                                                                                            OBJECTID,
                                                                                            SUBTYPEID,
                                                                                            GROUPNAMEFIELDCONSTANT);
		}
		
		/// <summary>
		/// These constants are identical to the literals in initTableDef, so a rename has to change
		/// both together.
		/// </summary>
		public static class ColumnNames
		{
			public const System.String CONFIGURATIONLOGNUM  = "configurationlognum";
			public const System.String SEQNUM               = "seqnum";
			public const System.String CONFIGFIELDNAME      = "configfieldname";
			public const System.String CONFIGFIELDCONSTANT  = "configfieldconstant";
			public const System.String VALUEBEFORE          = "valuebefore";
			public const System.String VALUEAFTER           = "valueafter";
			public const System.String OBJECTID             = "objectid";
			public const System.String SUBTYPEID            = "subtypeid";
			public const System.String GROUPNAMEFIELDCONSTANT= "groupnamefieldconstant";
		}					

        /// <summary>
        /// Stays null until TableName is first read.
        /// </summary>
        private static String _tableName;

        
        /// <summary>
        /// Hands back the one static schema shared by every instance.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

		/// <summary>
		/// Fields with and without the private keyword are all private in C#. The four longs start
		/// at 0, and the five strings start at the Default string constant, not null.
		/// </summary>
		long _configurationlognum;
		private long _seqnum;
		private string _configfieldname = Default.ONBASE_DEFAULT_STRING;
		private string _configfieldconstant = Default.ONBASE_DEFAULT_STRING;
		private string _valuebefore = Default.ONBASE_DEFAULT_STRING;
		private string _valueafter = Default.ONBASE_DEFAULT_STRING;
		long _objectid;
		private long _subtypeid;
		private string _groupnamefieldconstant = Default.ONBASE_DEFAULT_STRING;

		/// <summary>
		/// No key is generated for this field. It is the only column covered by an index,
		/// configlogdetail1.
		/// </summary>
		public long configurationlognum
        {
            get
            {
                return _configurationlognum;
            }
            set
            {
                
                const string parameterName = "configurationlognum";
                
                 setFieldIfDifferent(ref _configurationlognum, value, parameterName);
            }
        }
		
		/// <summary>
		/// seqnum is not part of any key or index, and nothing here numbers or orders detail rows,
		/// so its value is whatever the caller sets.
		/// </summary>
		public long seqnum
        {
            get
            {
                return _seqnum;
            }
            set
            {
                
                const string parameterName = "seqnum";
                
                 setFieldIfDifferent(ref _seqnum, value, parameterName);
            }
        }
		
		/// <summary>
		/// Like every setter here, this passes the field by reference, with a constant equal to the
		/// property name, to setFieldIfDifferent and never assigns directly. Keep that constant in
		/// step with the name.
		/// </summary>
		public String configfieldname
        {
            get
            {
                return _configfieldname;
            }
            set
            {
                
                const string parameterName = "configfieldname";
                
                 setFieldIfDifferent(ref _configfieldname, value, parameterName);
            }
        }
		
		public String configfieldconstant
        {
            get
            {
                return _configfieldconstant;
            }
            set
            {
                
                const string parameterName = "configfieldconstant";
                
                 setFieldIfDifferent(ref _configfieldconstant, value, parameterName);
            }
        }

		/// <summary>
		/// The schema gives valuebefore and valueafter a length of 255 each; the properties
		/// themselves do no trimming or length checks.
		/// </summary>
		public String valuebefore
        {
            get
            {
                return _valuebefore;
            }
            set
            {
                
                const string parameterName = "valuebefore";
                
                 setFieldIfDifferent(ref _valuebefore, value, parameterName);
            }
        }
		
		public String valueafter
        {
            get
            {
                return _valueafter;
            }
            set
            {
                
                const string parameterName = "valueafter";
                
                 setFieldIfDifferent(ref _valueafter, value, parameterName);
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

		public long subtypeid
        {
            get
            {
                return _subtypeid;
            }
            set
            {
                
                const string parameterName = "subtypeid";
                
                 setFieldIfDifferent(ref _subtypeid, value, parameterName);
            }
        }

		public String groupnamefieldconstant
        {
            get
            {
                return _groupnamefieldconstant;
            }
            set
            {
                
                const string parameterName = "groupnamefieldconstant";
                
                 setFieldIfDifferent(ref _groupnamefieldconstant, value, parameterName);
            }
        }

 		/// <summary>
        /// Gets the name of the Meldanix.Data.DataObject type
        /// </summary>
        public static String TableName
        {
            // Caches typeof(configlogdetail).Name, giving "configlogdetail", the same string
            // passed as the table name in initTableDef.
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(configlogdetail).Name;
                }
                return _tableName;
            }            
        }
       
        /// <summary>
        /// Built once during static initialization; GetTableDefinition and Columns both read it.
        /// </summary>
        [NonSerialized] 
		private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// The map action captures this object, so its MapColumn calls bind this instance's fields
        /// by reference. Each of the nine fields appears once, in the same order as defs.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Create column mappings
            builder.SetMapAction(objectMapper =>
            {
				objectMapper.MapColumn(ref  _configurationlognum, Columns.CONFIGURATIONLOGNUM);
				objectMapper.MapColumn(ref  _seqnum, Columns.SEQNUM);
				objectMapper.MapColumn(ref  _configfieldname, Columns.CONFIGFIELDNAME);
				objectMapper.MapColumn(ref  _configfieldconstant, Columns.CONFIGFIELDCONSTANT);
				objectMapper.MapColumn(ref  _valuebefore, Columns.VALUEBEFORE);
				objectMapper.MapColumn(ref  _valueafter, Columns.VALUEAFTER);
				objectMapper.MapColumn(ref  _objectid, Columns.OBJECTID);
				objectMapper.MapColumn(ref  _subtypeid, Columns.SUBTYPEID);
				objectMapper.MapColumn(ref  _groupnamefieldconstant, Columns.GROUPNAMEFIELDCONSTANT);
            });
        }        

        /// <summary>
        /// Left empty. Unlike configlog, no key is generated, so a zero configurationlognum or
        /// seqnum stays zero unless a caller sets it.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) 
        { 
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
                
        // BEGIN INITSTATIC
 		internal static TableDefinition initTableDef()
		{
			// Holds nine definitions in the same order as the fields. Growing the column list
			// needs this size raised too, or the extra assignment throws IndexOutOfRangeException.
			ColumnDefinition[] defs = new ColumnDefinition[9];
			// Every column here has IsPrimary and IsIdentity false and MaxNumKey 0, so the schema
			// declares no primary key for this table.
			defs[0] = new ColumnDefinition("configurationlognum",DataType.INT);
			defs[0].Property = "_configurationlognum";
			defs[0].IsPrimary = false;
			defs[0].IsIdentity = false;
			defs[0].MaxNumKey = 0;
			
			defs[1] = new ColumnDefinition("seqnum",DataType.INT);
			defs[1].Property = "_seqnum";
			defs[1].IsPrimary = false;
			defs[1].IsIdentity = false;
			defs[1].MaxNumKey = 0;
			
			// Text lengths are 255 for configfieldname, valuebefore and valueafter, and 60 for
			// configfieldconstant and groupnamefieldconstant.
			defs[2] = new ColumnDefinition("configfieldname",DataType.NCHAR,255);
			defs[2].Property = "_configfieldname";
			defs[2].IsPrimary = false;
			defs[2].IsIdentity = false;
			defs[2].MaxNumKey = 0;
			
			defs[3] = new ColumnDefinition("configfieldconstant",DataType.NCHAR,60);
			defs[3].Property = "_configfieldconstant";
			defs[3].IsPrimary = false;
			defs[3].IsIdentity = false;
			defs[3].MaxNumKey = 0;
			
			defs[4] = new ColumnDefinition("valuebefore",DataType.NCHAR,255);
			defs[4].Property = "_valuebefore";
			defs[4].IsPrimary = false;
			defs[4].IsIdentity = false;
			defs[4].MaxNumKey = 0;
			
			defs[5] = new ColumnDefinition("valueafter",DataType.NCHAR,255);
			defs[5].Property = "_valueafter";
			defs[5].IsPrimary = false;
			defs[5].IsIdentity = false;
			defs[5].MaxNumKey = 0;
			
			defs[6] = new ColumnDefinition("objectid",DataType.INT);
			defs[6].Property = "_objectid";
			defs[6].IsPrimary = false;
			defs[6].IsIdentity = false;
			defs[6].MaxNumKey = 0;
			
			defs[7] = new ColumnDefinition("subtypeid",DataType.INT);
			defs[7].Property = "_subtypeid";
			defs[7].IsPrimary = false;
			defs[7].IsIdentity = false;
			defs[7].MaxNumKey = 0;
			
			defs[8] = new ColumnDefinition("groupnamefieldconstant",DataType.NCHAR,60);
			defs[8].Property = "_groupnamefieldconstant";
			defs[8].IsPrimary = false;
			defs[8].IsIdentity = false;
			defs[8].MaxNumKey = 0;

            IndexDefinition[] inds = new IndexDefinition[1];
            // The single index covers configurationlognum, found by its position defs[0]. The
            // table and its index are both placed in DbSpace.INDEX rather than DATA as in
            // configlog.
            inds[0] = new IndexDefinition("configlogdetail1", new ColumnDefinition[]{defs[0]}, DbSpace.INDEX);
            return new TableDefinition("configlogdetail",defs, inds, DbSpace.INDEX, typeof(configlogdetail), "dranerel");
		}
        // END INITSTATIC
    }
}
