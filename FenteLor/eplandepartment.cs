/*
 * Maps one row of the eplandepartment table onto an object with a numeric key, a department name,
 * a prefix part and integer flags. A static TableDefinition is built once at type initialization
 * and shared by every instance. Columns makes column handles from it, and InitializeColumns binds
 * them to the backing fields. epdepartmentnum is the single primary column and is not an identity,
 * so SetMaxnumKey fills it from KeyGenerator.GenerateLegacyKey when it is still zero.
 */
using System;
using Meldanix.Data;
using FenteLor;
using FenteLor.Common;

namespace FenteLor
{
	[Serializable]
	public sealed class eplandepartment : DataObject
	{
		public eplandepartment() { }

		
		/// <summary>
		/// Built by initTableDef during type initialization and excluded from serialization; every
		/// instance returns this one definition.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		private long _epdepartmentnum;
		/// <summary>
		/// The string fields start from a shared Default value rather than null; flags starts at 0.
		/// </summary>
		private string _epdeptname = Default.ONBASE_DEFAULT_STRING;
		private string _epprefixpart = Default.ONBASE_DEFAULT_STRING;
		private long _flags;

		private static string _tableName = null;

		public long epdepartmentnum   // IDataObject.IsPrimaryKeySet returns True if this column is set
		{							    // IDataObject.getIsFieldSet returns True if this field is set
			get { return _epdepartmentnum; }
			set { setFieldIfDifferent(ref _epdepartmentnum, value, "epdepartmentnum"); }
		}
		
		public string epdeptname   
		{ 
			get { return _epdeptname; }
			set { setFieldIfDifferent(ref _epdeptname, value, "epdeptname"); }
		}
		
		public string epprefixpart   
		{ 
			get { return _epprefixpart; }
			set { setFieldIfDifferent(ref _epprefixpart, value, "epprefixpart"); }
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
                    // Computed once and cached; it matches the table name string passed in
                    // initTableDef.
                    _tableName = typeof(eplandepartment).Name;
                }

                return _tableName;
            }
        }
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Binds fields to columns in the same order as coldefs: key, name, prefix, flags.
            builder.SetMapAction(objectMapper =>
            {
	            objectMapper.MapColumn(ref _epdepartmentnum, Columns.EPDEPARTMENTNUM);
	            objectMapper.MapColumn(ref _epdeptname, Columns.EPDEPTNAME);
	            objectMapper.MapColumn(ref _epprefixpart, Columns.EPPREFIXPART);
	            objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
        }

		// Manages generation of the next value for a non-identity maxnum.
		// Keys must be generated from non-identity maxnums otherwise MaxNum contention during table loads causes Sequence Contains no element errors
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Only a zero key is replaced. An object with epdepartmentnum 0 gets a generated
			// number, while one holding 7 is left at 7 and no call is made.
			if(epdepartmentnum == 0)
			{
				// There is no cached MaxNum.  Get one from the database.
				// Assigning through the property flags the key field as set, so the row is then
				// seen as having its primary key.
				epdepartmentnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.EPDepartmentNum);
			}
		}

		/// <summary>
		/// Indicates whether or not eplandepartment uses non-standard key generation.  True means don't use MaxNums.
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
			ColumnDefinition[] coldefs = new ColumnDefinition[4];

			col = new ColumnDefinition("epdepartmentnum", DataType.Integer);
            col.Property = "_epdepartmentnum";
					// The only primary column. It is not an identity, so its value must come from
					// SetMaxnumKey or be assigned.
					col.IsPrimary = true;
		col.IsIdentity = false;
		col.MaxNumKey = 726;
			coldefs[0] = col;
			
			// Declared Char with length 64 for the name, and with length 10 for epprefixpart
			// below.
			col = new ColumnDefinition("epdeptname", DataType.Char, 64);
            col.Property = "_epdeptname";
					col.IsPrimary = false;
		col.IsIdentity = false;
		col.MaxNumKey = 0;
			coldefs[1] = col;
			
			col = new ColumnDefinition("epprefixpart", DataType.Char, 10);
            col.Property = "_epprefixpart";
					col.IsPrimary = false;
		col.IsIdentity = false;
		col.MaxNumKey = 0;
			coldefs[2] = col;
			
			col = new ColumnDefinition("flags", DataType.Integer);
            col.Property = "_flags";
					col.IsPrimary = false;
		col.IsIdentity = false;
		col.MaxNumKey = 0;
			coldefs[3] = col;
			

			// The only index is on the key; name and prefix are not indexed.
			IndexDefinition[] indexdefs = new IndexDefinition[1];			
			indexdefs[0] = new IndexDefinition("eplandepartment1",
				new ColumnDefinition[]{coldefs[0]}, DbSpace.Index17);
						// Unique, so two rows cannot share an epdepartmentnum.
						indexdefs[0].IsUnique = true;
				
					
				
			return new TableDefinition ("eplandepartment", coldefs, indexdefs, DbSpace.Data17, typeof(FenteLor.eplandepartment), "dranerel");
		}

		public static class Columns 
		{
			/// <summary>
			/// Reads the outer _tableDef, so first access runs the outer type's static initializer
			/// before these handles are created.
			/// </summary>
			public static readonly IntegerColumn EPDEPARTMENTNUM = DatabaseColumn.Create<IntegerColumn>("epdepartmentnum", _tableDef);
			public static readonly CharColumn EPDEPTNAME = DatabaseColumn.Create<CharColumn>("epdeptname", _tableDef);
			public static readonly CharColumn EPPREFIXPART = DatabaseColumn.Create<CharColumn>("epprefixpart", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			/// <summary>
			/// Lists the four handles in coldefs order.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { EPDEPARTMENTNUM, EPDEPTNAME, EPPREFIXPART, FLAGS });
		}
		public static class ColumnNames
		{
			public const string EPDEPARTMENTNUM = "epdepartmentnum";
			public const string EPDEPTNAME = "epdeptname";
			public const string EPPREFIXPART = "epprefixpart";
			public const string FLAGS = "flags";
		}
	}
}
