 /*
  * Holds one row of bscsnapshotdef in six private fields, each exposed by a property whose setter
  * passes the new value and the column name to setFieldIfDifferent. InitializeColumns binds those
  * same fields by reference to the Columns objects from the schema half. SetMaxnumKey fills the
  * key from KeyGenerator only when it is still zero.
  */
 using Meldanix.Data;
using System;


namespace FenteLor
{
	[Serializable]
	public sealed partial class bscsnapshotdef : DataObject
	{
		private long _bscsnapshotdefnum;
		/// <summary>
		/// String fields start at Common.Default.ONBASE_DEFAULT_STRING rather than null; the two
		/// long fields start at zero, which SetMaxnumKey reads as no key yet.
		/// </summary>
		private string _bscsnapshotname = Common.Default.ONBASE_DEFAULT_STRING;
		private string _odbcdatasource = Common.Default.ONBASE_DEFAULT_STRING;
		private string _odbcusername = Common.Default.ONBASE_DEFAULT_STRING;
		private string _odbcencyptedpw = Common.Default.ONBASE_DEFAULT_STRING;
		private long _flags;
		private static string _tableName;

		#region Properties

		protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

		public long bscsnapshotdefnum
		{
			get { return _bscsnapshotdefnum; }
			set { setFieldIfDifferent(ref _bscsnapshotdefnum, value, "bscsnapshotdefnum"); }
		}

		public string bscsnapshotname
		{
			get { return _bscsnapshotname; }
			set { setFieldIfDifferent(ref _bscsnapshotname, value, "bscsnapshotname"); }
		}

		public string odbcdatasource
		{
			get { return _odbcdatasource; }
			set { setFieldIfDifferent(ref _odbcdatasource, value, "odbcdatasource"); }
		}

		public string odbcusername
		{
			get { return _odbcusername; }
			set { setFieldIfDifferent(ref _odbcusername, value, "odbcusername"); }
		}

		public string odbcencyptedpw
		{
			get { return _odbcencyptedpw; }
			set { setFieldIfDifferent(ref _odbcencyptedpw, value, "odbcencyptedpw"); }
		}

		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}



		public static string TableName
		{
  		// Computed from the type name on first read and then cached; it yields the same text as
  		// the table name given in initTableDef.
  		get { if (_tableName == null) { _tableName = typeof(bscsnapshotdef).Name; } 
  		return _tableName; }
  	}


		#endregion Properties
		
		#region Mapping
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The lambda passes each field by ref, so the mapper can read and write this
			// instance's fields directly; a new column needs its own MapColumn line here.
			builder.SetMapAction(objectMapper => {
				objectMapper.MapColumn(ref _bscsnapshotdefnum, Columns.BSCSNAPSHOTDEFNUM);
				objectMapper.MapColumn(ref _bscsnapshotname, Columns.BSCSNAPSHOTNAME);
				objectMapper.MapColumn(ref _odbcdatasource, Columns.ODBCDATASOURCE);
				objectMapper.MapColumn(ref _odbcusername, Columns.ODBCUSERNAME);
				objectMapper.MapColumn(ref _odbcencyptedpw, Columns.ODBCENCYPTEDPW);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}
		#endregion

		public override void SetMaxnumKey(string dataSourceName)
		{
			// Zero means no key has been assigned: a new object holding 0 gets a generated key,
			// while one already holding, say, 42 keeps 42.
			if (bscsnapshotdefnum == 0)
			{
     		bscsnapshotdefnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.BSCSnapShotDefNum);
			}
		}
		
		public override bool UseNonStandardKeyGeneration { get { return false; } }
	}
}
