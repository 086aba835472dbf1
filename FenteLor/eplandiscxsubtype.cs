using System;
using Meldanix.Data;
using FenteLor;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// Link between a subtype and a discipline; the two columns together form the primary key.
	/// </summary>
	[Serializable]
	public sealed class eplandiscxsubtype : DataObject
	{
		public eplandiscxsubtype() { }

		
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		private long _epsubtypenum;
		private long _epdisciplinenum;

		private static string _tableName = null;

		/// <summary>
		/// Both columns are marked primary, so IsPrimaryKeySet depends on both being set.
		/// </summary>
		public long epsubtypenum   // IDataObject.IsPrimaryKeySet returns True if this column is set
		{							    // IDataObject.getIsFieldSet returns True if this field is set
			get { return _epsubtypenum; }
			set { setFieldIfDifferent(ref _epsubtypenum, value, "epsubtypenum"); }
		}
		
		public long epdisciplinenum   // IDataObject.IsPrimaryKeySet returns True if this column is set
		{							    // IDataObject.getIsFieldSet returns True if this field is set
			get { return _epdisciplinenum; }
			set { setFieldIfDifferent(ref _epdisciplinenum, value, "epdisciplinenum"); }
		}
				
		public static string TableName
        {
            get 
            {
                if (_tableName == null)
                {
                    _tableName = typeof(eplandiscxsubtype).Name;
                }

                return _tableName;
            }
        }
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
	            objectMapper.MapColumn(ref _epsubtypenum, Columns.EPSUBTYPENUM);
	            objectMapper.MapColumn(ref _epdisciplinenum, Columns.EPDISCIPLINENUM);
			});
        }

		// Manages generation of the next value for a non-identity maxnum.
		// Keys must be generated from non-identity maxnums otherwise MaxNum contention during table loads causes Sequence Contains no element errors
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Neither key part is generated (each MaxNumKey is 0), so both numbers must be set
			// before saving.
			return;
		}

		/// <summary>
		/// Indicates whether or not eplandiscxsubtype uses non-standard key generation.  True means don't use MaxNums.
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

			col = new ColumnDefinition("epsubtypenum", DataType.Integer);
            col.Property = "_epsubtypenum";
					// A composite key: the same subtype number may appear once under each
					// discipline.
					col.IsPrimary = true;
		col.IsIdentity = false;
		col.MaxNumKey = 0;
			coldefs[0] = col;
			
			col = new ColumnDefinition("epdisciplinenum", DataType.Integer);
            col.Property = "_epdisciplinenum";
					col.IsPrimary = true;
		col.IsIdentity = false;
		col.MaxNumKey = 0;
			coldefs[1] = col;
			

			IndexDefinition[] indexdefs = new IndexDefinition[1];			
			// Only the discipline column is indexed, and it is not unique, so one discipline can
			// have many subtypes.
			indexdefs[0] = new IndexDefinition("eplandiscxsubtype1",
				new ColumnDefinition[]{coldefs[1]}, DbSpace.Index17);
					
				
			return new TableDefinition ("eplandiscxsubtype", coldefs, indexdefs, DbSpace.Data17, typeof(FenteLor.eplandiscxsubtype), "dranerel");
		}

		public static class Columns 
		{
			public static readonly IntegerColumn EPSUBTYPENUM = DatabaseColumn.Create<IntegerColumn>("epsubtypenum", _tableDef);
			public static readonly IntegerColumn EPDISCIPLINENUM = DatabaseColumn.Create<IntegerColumn>("epdisciplinenum", _tableDef);
			/// <summary>
			/// All must list both key columns so full-row selects return the whole composite key.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { EPSUBTYPENUM, EPDISCIPLINENUM });
		}
		public static class ColumnNames
		{
			public const string EPSUBTYPENUM = "epsubtypenum";
			public const string EPDISCIPLINENUM = "epdisciplinenum";
		}
	}
}
