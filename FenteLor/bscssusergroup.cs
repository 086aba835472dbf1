 /*
  * Holds one row of bscssusergroup: the two key parts and flags, each set through
  * setFieldIfDifferent and mapped by reference in InitializeColumns.
  */
 using Meldanix.Data;
using System;


namespace FenteLor
{
	[Serializable]
	public sealed partial class bscssusergroup : DataObject
	{
		private long _bscsnapshotdefnum;
		private long _usergroupnum;
		private long _flags;
		private static string _tableName;

		#region Properties

		protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

		public long bscsnapshotdefnum
		{
			get { return _bscsnapshotdefnum; }
			set { setFieldIfDifferent(ref _bscsnapshotdefnum, value, "bscsnapshotdefnum"); }
		}

		public long usergroupnum
		{
			get { return _usergroupnum; }
			set { setFieldIfDifferent(ref _usergroupnum, value, "usergroupnum"); }
		}

		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}



		public static string TableName
		{
  		get { if (_tableName == null) { _tableName = typeof(bscssusergroup).Name; } 
  		return _tableName; }
  	}


		#endregion Properties
		
		#region Mapping
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The mapping order matches the Columns declarations; a new column needs a field, a
			// property and a line here.
			builder.SetMapAction(objectMapper => {
				objectMapper.MapColumn(ref _bscsnapshotdefnum, Columns.BSCSNAPSHOTDEFNUM);
				objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}
		#endregion

		/// <summary>
		/// Empty, so neither key part is generated; callers supply both values, and each starts at
		/// zero on a new object.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
		
		public override bool UseNonStandardKeyGeneration { get { return false; } }
	}
}
