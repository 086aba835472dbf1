 /*
  * Holds one row of bscsnapshothist: two long links, a start and an end DateTime, a user number
  * and a status, each set through setFieldIfDifferent under its column name. InitializeColumns
  * binds the fields to the schema columns by reference. Unlike in bscsnapshotdef, no key is
  * generated here.
  */
 using Meldanix.Data;
using System;


namespace FenteLor
{
	[Serializable]
	public sealed partial class bscsnapshothist : DataObject
	{
		private long _bscsnapshotnum;
		private long _bscsnapshotdefnum;
		/// <summary>
		/// Both dates start at Common.Default.ONBASE_DEFAULT_DATETIME, so an unfilled end date
		/// holds that value rather than DateTime's own default.
		/// </summary>
		private DateTime _datestarted = Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _dateended = Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _usernum;
		private long _status;
		private static string _tableName;

		#region Properties

		protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

		public long bscsnapshotnum
		{
			get { return _bscsnapshotnum; }
			set { setFieldIfDifferent(ref _bscsnapshotnum, value, "bscsnapshotnum"); }
		}

		public long bscsnapshotdefnum
		{
			get { return _bscsnapshotdefnum; }
			set { setFieldIfDifferent(ref _bscsnapshotdefnum, value, "bscsnapshotdefnum"); }
		}

		public DateTime datestarted
		{
			get { return _datestarted; }
			set { setFieldIfDifferent(ref _datestarted, value, "datestarted"); }
		}

		public DateTime dateended
		{
			get { return _dateended; }
			set { setFieldIfDifferent(ref _dateended, value, "dateended"); }
		}

		public long usernum
		{
			get { return _usernum; }
			set { setFieldIfDifferent(ref _usernum, value, "usernum"); }
		}

		public long status
		{
			get { return _status; }
			set { setFieldIfDifferent(ref _status, value, "status"); }
		}



		public static string TableName
		{
  		get { if (_tableName == null) { _tableName = typeof(bscsnapshothist).Name; } 
  		return _tableName; }
  	}


		#endregion Properties
		
		#region Mapping
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper => {
				// The mapping order follows the Columns declarations, and each field is bound by
				// ref, so loaded values go straight into this instance.
				objectMapper.MapColumn(ref _bscsnapshotnum, Columns.BSCSNAPSHOTNUM);
				objectMapper.MapColumn(ref _bscsnapshotdefnum, Columns.BSCSNAPSHOTDEFNUM);
				objectMapper.MapColumn(ref _datestarted, Columns.DATESTARTED);
				objectMapper.MapColumn(ref _dateended, Columns.DATEENDED);
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref _status, Columns.STATUS);
			});
		}
		#endregion

		/// <summary>
		/// Empty: the definition has no primary or MaxNumKey column, so bscsnapshotnum stays
		/// whatever the caller sets, which is zero on a new object.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
		
		public override bool UseNonStandardKeyGeneration { get { return false; } }
	}
}
