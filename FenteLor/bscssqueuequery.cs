 /*
  * Holds one row of bscssqueuequery: the three key parts and a flags value, each set through
  * setFieldIfDifferent and bound by reference to its column in InitializeColumns.
  */
 using Meldanix.Data;
using System;


namespace FenteLor
{
	[Serializable]
	public sealed partial class bscssqueuequery : DataObject
	{
		private long _bscsnapshotdefnum;
		private long _statenum;
		private long _cqnum;
		private long _flags;
		private static string _tableName;

		#region Properties

		protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

		public long bscsnapshotdefnum
		{
			get { return _bscsnapshotdefnum; }
			set { setFieldIfDifferent(ref _bscsnapshotdefnum, value, "bscsnapshotdefnum"); }
		}

		public long statenum
		{
			get { return _statenum; }
			set { setFieldIfDifferent(ref _statenum, value, "statenum"); }
		}

		public long cqnum
		{
			get { return _cqnum; }
			set { setFieldIfDifferent(ref _cqnum, value, "cqnum"); }
		}

		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}



		public static string TableName
		{
  		get { if (_tableName == null) { _tableName = typeof(bscssqueuequery).Name; } 
  		return _tableName; }
  	}


		#endregion Properties
		
		#region Mapping
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper => {
				// Each field is passed by ref, so the mapper reads and writes this instance's
				// storage directly.
				objectMapper.MapColumn(ref _bscsnapshotdefnum, Columns.BSCSNAPSHOTDEFNUM);
				objectMapper.MapColumn(ref _statenum, Columns.STATENUM);
				objectMapper.MapColumn(ref _cqnum, Columns.CQNUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}
		#endregion

		/// <summary>
		/// Empty: nothing here generates the three key values, so the caller must set all of them;
		/// on a new object each starts at zero.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
		
		public override bool UseNonStandardKeyGeneration { get { return false; } }
	}
}
