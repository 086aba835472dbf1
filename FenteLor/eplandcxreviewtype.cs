/*
 * Maps one row of the eplandcxreviewtype table onto an object with three integer fields:
 * epdefcommentnum, epreviewtypenum and epdepartmentnum. A static TableDefinition is built once
 * during type initialization and shared by every instance. Columns creates handles from that
 * definition, and InitializeColumns binds each handle to its field in coldefs order. None of the
 * three columns is primary or has a MaxNumKey, so key generation is a no-op and rows carry
 * whatever numbers the caller sets.
 */
using System;
using Meldanix.Data;
using FenteLor;
using FenteLor.Common;

namespace FenteLor
{
	[Serializable]
	public sealed class eplandcxreviewtype : DataObject
	{
		public eplandcxreviewtype() { }

		
		/// <summary>
		/// Created by initTableDef during type initialization, excluded from serialization, and
		/// returned unchanged by GetTableDefinition for every instance.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		private long _epdefcommentnum;
		private long _epreviewtypenum;
		private long _epdepartmentnum;

		private static string _tableName = null;

		public long epdefcommentnum   
		{ 
			get { return _epdefcommentnum; }
			set { setFieldIfDifferent(ref _epdefcommentnum, value, "epdefcommentnum"); }
		}
		
		public long epreviewtypenum   
		{ 
			get { return _epreviewtypenum; }
			set { setFieldIfDifferent(ref _epreviewtypenum, value, "epreviewtypenum"); }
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
                // Cached after the first read; the class name equals the table name string used in
                // initTableDef.
                if (_tableName == null)
                {
                    _tableName = typeof(eplandcxreviewtype).Name;
                }

                return _tableName;
            }
        }
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The order of these three calls matches coldefs and Columns.All: comment, review
            // type, department.
            builder.SetMapAction(objectMapper =>
            {
	            objectMapper.MapColumn(ref _epdefcommentnum, Columns.EPDEFCOMMENTNUM);
	            objectMapper.MapColumn(ref _epreviewtypenum, Columns.EPREVIEWTYPENUM);
	            objectMapper.MapColumn(ref _epdepartmentnum, Columns.EPDEPARTMENTNUM);
			});
        }

		// Manages generation of the next value for a non-identity maxnum.
		// Keys must be generated from non-identity maxnums otherwise MaxNum contention during table loads causes Sequence Contains no element errors
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Nothing to generate: every column has MaxNumKey 0 and none is primary.
			return;
		}

		/// <summary>
		/// Indicates whether or not eplandcxreviewtype uses non-standard key generation.  True means don't use MaxNums.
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
			ColumnDefinition[] coldefs = new ColumnDefinition[3];

			col = new ColumnDefinition("epdefcommentnum", DataType.Integer);
            col.Property = "_epdefcommentnum";
					col.IsPrimary = false;
		col.IsIdentity = false;
		col.MaxNumKey = 0;
			coldefs[0] = col;
			
			col = new ColumnDefinition("epreviewtypenum", DataType.Integer);
            col.Property = "_epreviewtypenum";
					col.IsPrimary = false;
		col.IsIdentity = false;
		col.MaxNumKey = 0;
			coldefs[1] = col;
			
			col = new ColumnDefinition("epdepartmentnum", DataType.Integer);
            col.Property = "_epdepartmentnum";
					col.IsPrimary = false;
		col.IsIdentity = false;
		col.MaxNumKey = 0;
			coldefs[2] = col;
			

			// This table has a single index; epdefcommentnum is not part of it.
			IndexDefinition[] indexdefs = new IndexDefinition[1];			
			// Composite on epreviewtypenum then epdepartmentnum, not marked unique, so the same
			// review type and department pair can repeat across comment numbers.
			indexdefs[0] = new IndexDefinition("eplandcxreviewtype3",
				new ColumnDefinition[]{coldefs[1], coldefs[2]}, DbSpace.Index17);
					
				
			return new TableDefinition ("eplandcxreviewtype", coldefs, indexdefs, DbSpace.Data17, typeof(FenteLor.eplandcxreviewtype), "dranerel");
		}

		public static class Columns 
		{
			/// <summary>
			/// Depends on the outer _tableDef, so first access runs the outer static initializer
			/// before these handles are created.
			/// </summary>
			public static readonly IntegerColumn EPDEFCOMMENTNUM = DatabaseColumn.Create<IntegerColumn>("epdefcommentnum", _tableDef);
			public static readonly IntegerColumn EPREVIEWTYPENUM = DatabaseColumn.Create<IntegerColumn>("epreviewtypenum", _tableDef);
			public static readonly IntegerColumn EPDEPARTMENTNUM = DatabaseColumn.Create<IntegerColumn>("epdepartmentnum", _tableDef);
			/// <summary>
			/// Lists all three handles in the same order as coldefs.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { EPDEFCOMMENTNUM, EPREVIEWTYPENUM, EPDEPARTMENTNUM });
		}
		public static class ColumnNames
		{
			public const string EPDEFCOMMENTNUM = "epdefcommentnum";
			public const string EPREVIEWTYPENUM = "epreviewtypenum";
			public const string EPDEPARTMENTNUM = "epdepartmentnum";
		}
	}
}
