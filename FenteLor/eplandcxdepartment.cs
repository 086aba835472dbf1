/*
 * Maps one row of the eplandcxdepartment table, a pair of integers epdefcommentnum and
 * epdepartmentnum, onto an object. A static TableDefinition is built once during type
 * initialization and shared by every instance. The nested Columns class makes its column handles
 * from that definition, and InitializeColumns binds each handle to its backing field. Neither
 * column is primary or has a MaxNumKey, so SetMaxnumKey does nothing here.
 */
using System;
using Meldanix.Data;
using FenteLor;
using FenteLor.Common;

namespace FenteLor
{
	[Serializable]
	public sealed class eplandcxdepartment : DataObject
	{
		public eplandcxdepartment() { }

		
		/// <summary>
		/// Built by initTableDef when the type initializes and kept out of serialization; every
		/// instance returns this one shared definition.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		private long _epdefcommentnum;
		private long _epdepartmentnum;

		private static string _tableName = null;

		public long epdefcommentnum   
		{ 
			get { return _epdefcommentnum; }
			set { setFieldIfDifferent(ref _epdefcommentnum, value, "epdefcommentnum"); }
		}
		
		public long epdepartmentnum   
		{ 
			get { return _epdepartmentnum; }
			set { setFieldIfDifferent(ref _epdepartmentnum, value, "epdepartmentnum"); }
		}
				
		public static string TableName
        {
            get 
            {
                // Filled on first read; typeof(...).Name gives "eplandcxdepartment", the same
                // string initTableDef passes as the table name.
                if (_tableName == null)
                {
                    _tableName = typeof(eplandcxdepartment).Name;
                }

                return _tableName;
            }
        }
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each column in Columns.All gets one MapColumn call here, in the same order as
            // coldefs in initTableDef.
            builder.SetMapAction(objectMapper =>
            {
	            objectMapper.MapColumn(ref _epdefcommentnum, Columns.EPDEFCOMMENTNUM);
	            objectMapper.MapColumn(ref _epdepartmentnum, Columns.EPDEPARTMENTNUM);
			});
        }

		// Manages generation of the next value for a non-identity maxnum.
		// Keys must be generated from non-identity maxnums otherwise MaxNum contention during table loads causes Sequence Contains no element errors
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Returns at once, because no column here is primary or has a nonzero MaxNumKey, so
			// there is no key to generate.
			return;
		}

		/// <summary>
		/// Indicates whether or not eplandcxdepartment uses non-standard key generation.  True means don't use MaxNums.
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
			ColumnDefinition[] coldefs = new ColumnDefinition[2];

			col = new ColumnDefinition("epdefcommentnum", DataType.Integer);
            col.Property = "_epdefcommentnum";
					col.IsPrimary = false;
		col.IsIdentity = false;
		col.MaxNumKey = 0;
			coldefs[0] = col;
			
			col = new ColumnDefinition("epdepartmentnum", DataType.Integer);
            col.Property = "_epdepartmentnum";
					col.IsPrimary = false;
		col.IsIdentity = false;
		col.MaxNumKey = 0;
			coldefs[1] = col;
			

			IndexDefinition[] indexdefs = new IndexDefinition[2];			
			// Indexes epdefcommentnum alone and is not marked unique, so this index lets one
			// comment number appear on many rows.
			indexdefs[0] = new IndexDefinition("eplandcxdepartment1",
				new ColumnDefinition[]{coldefs[0]}, DbSpace.Index17);
				
			// Composite with epdepartmentnum first, so it serves lookups by department alone or by
			// department and comment together; also not unique.
			indexdefs[1] = new IndexDefinition("eplandcxdepartment2",
				new ColumnDefinition[]{coldefs[1], coldefs[0]}, DbSpace.Index17);
					
				
			return new TableDefinition ("eplandcxdepartment", coldefs, indexdefs, DbSpace.Data17, typeof(FenteLor.eplandcxdepartment), "dranerel");
		}

		public static class Columns 
		{
			/// <summary>
			/// Reads the outer _tableDef, so accessing Columns first runs the outer static
			/// initializer that builds the definition.
			/// </summary>
			public static readonly IntegerColumn EPDEFCOMMENTNUM = DatabaseColumn.Create<IntegerColumn>("epdefcommentnum", _tableDef);
			public static readonly IntegerColumn EPDEPARTMENTNUM = DatabaseColumn.Create<IntegerColumn>("epdepartmentnum", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { EPDEFCOMMENTNUM, EPDEPARTMENTNUM });
		}
		public static class ColumnNames
		{
			public const string EPDEFCOMMENTNUM = "epdefcommentnum";
			public const string EPDEPARTMENTNUM = "epdepartmentnum";
		}
	}
}
