/*
 * Maps one row of the dcmstudyattribute table onto an object holding a numeric key, a study
 * instance uid, date and time as separate text columns, a combined DateTime column, an
 * accessionnumber and a dcmstudyid. As in the neighbouring tables, initTableDef builds the schema
 * at type initialization and Columns binds typed handles to it. InitializeColumns pairs each
 * handle with its backing field, and SetMaxnumKey assigns a legacy key only while dcmstudynum is
 * 0. The table and its two unique indexes, one on the key and one on the study instance uid, live
 * in DbSpace.userdata.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	[Serializable]
	public sealed class dcmstudyattribute : DataObject
	{
		
		private long _dcmstudynum;
		private string _dcmstudyinstanceuid = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// dcmstudydate, dcmstudytime and dcmstudydatetime are three independent fields. Setting
		/// one changes none of the others, so a caller that needs them to agree must set each one.
		/// </summary>
		private string _dcmstudydate = Common.Default.ONBASE_DEFAULT_STRING;
		private string _dcmstudytime = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Starts at the shared default DateTime constant and maps to the DATETIME column, the only
		/// column here that is neither text nor integer.
		/// </summary>
		private DateTime _dcmstudydatetime = Common.Default.ONBASE_DEFAULT_DATETIME;
		private string _accessionnumber = Common.Default.ONBASE_DEFAULT_STRING;
		private string _dcmstudyid = Common.Default.ONBASE_DEFAULT_STRING;

		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
		private static String _tableName;
		
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		public long dcmstudynum
		{
			get
			{
				return _dcmstudynum;
			}
			set
			{
				setFieldIfDifferent(ref _dcmstudynum, value, "dcmstudynum");
			}
		}
		public string dcmstudyinstanceuid
		{
			get
			{
				return _dcmstudyinstanceuid;
			}
			set
			{
				setFieldIfDifferent(ref _dcmstudyinstanceuid, value, "dcmstudyinstanceuid");
			}
		}
		public string dcmstudydate
		{
			get
			{
				return _dcmstudydate;
			}
			set
			{
				setFieldIfDifferent(ref _dcmstudydate, value, "dcmstudydate");
			}
		}
		public string dcmstudytime
		{
			get
			{
				return _dcmstudytime;
			}
			set
			{
				setFieldIfDifferent(ref _dcmstudytime, value, "dcmstudytime");
			}
		}
		public DateTime dcmstudydatetime
		{
			get
			{
				return _dcmstudydatetime;
			}
			set
			{
				// Uses the same setter path as the long and string properties; its column handle
				// is a DateTimeColumn.
				setFieldIfDifferent(ref _dcmstudydatetime, value, "dcmstudydatetime");
			}
		}
		public string accessionnumber
		{
			get
			{
				return _accessionnumber;
			}
			set
			{
				setFieldIfDifferent(ref _accessionnumber, value, "accessionnumber");
			}
		}
		public string dcmstudyid
		{
			get
			{
				return _dcmstudyid;
			}
			set
			{
				setFieldIfDifferent(ref _dcmstudyid, value, "dcmstudyid");
			}
		}
		public static string TableName
		{
			get
			{
				if(_tableName == null)
					_tableName = typeof(dcmstudyattribute).Name;
				return _tableName;
			}
		}
		public static class Columns
		{
			public static readonly IntegerColumn DCMSTUDYNUM = DatabaseColumn.Create<IntegerColumn>("dcmstudynum", _tableDef);
			public static readonly CharColumn DCMSTUDYINSTANCEUID = DatabaseColumn.Create<CharColumn>("dcmstudyinstanceuid", _tableDef);
			public static readonly CharColumn DCMSTUDYDATE = DatabaseColumn.Create<CharColumn>("dcmstudydate", _tableDef);
			public static readonly CharColumn DCMSTUDYTIME = DatabaseColumn.Create<CharColumn>("dcmstudytime", _tableDef);
			public static readonly DateTimeColumn DCMSTUDYDATETIME = DatabaseColumn.Create<DateTimeColumn>("dcmstudydatetime", _tableDef);
			public static readonly CharColumn ACCESSIONNUMBER = DatabaseColumn.Create<CharColumn>("accessionnumber", _tableDef);
			public static readonly CharColumn DCMSTUDYID = DatabaseColumn.Create<CharColumn>("dcmstudyid", _tableDef);
			/// <summary>
			/// Seven handles, in the same order as the col array and the map action.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{DCMSTUDYNUM, DCMSTUDYINSTANCEUID, DCMSTUDYDATE, DCMSTUDYTIME, DCMSTUDYDATETIME, ACCESSIONNUMBER, DCMSTUDYID});
		}

		public static class ColumnNames
		{
			public const string DCMSTUDYNUM = "dcmstudynum";
			public const string DCMSTUDYINSTANCEUID = "dcmstudyinstanceuid";
			public const string DCMSTUDYDATE = "dcmstudydate";
			public const string DCMSTUDYTIME = "dcmstudytime";
			public const string DCMSTUDYDATETIME = "dcmstudydatetime";
			public const string ACCESSIONNUMBER = "accessionnumber";
			public const string DCMSTUDYID = "dcmstudyid";
		}
		public dcmstudyattribute() : base()
		{
		}
		override protected void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _dcmstudynum, Columns.DCMSTUDYNUM);
				objectMapper.MapColumn(ref _dcmstudyinstanceuid, Columns.DCMSTUDYINSTANCEUID);
				objectMapper.MapColumn(ref _dcmstudydate, Columns.DCMSTUDYDATE);
				objectMapper.MapColumn(ref _dcmstudytime, Columns.DCMSTUDYTIME);
				objectMapper.MapColumn(ref _dcmstudydatetime, Columns.DCMSTUDYDATETIME);
				objectMapper.MapColumn(ref _accessionnumber, Columns.ACCESSIONNUMBER);
				objectMapper.MapColumn(ref _dcmstudyid, Columns.DCMSTUDYID);
			});
		}
		override public void SetMaxnumKey(String dataSourceName)
		{
			// A freshly built study has dcmstudynum 0, so it receives a key from the DCMStudyNum
			// legacy sequence. Once a nonzero key is held, later calls leave it unchanged.
			if (dcmstudynum == 0)
			{
				dcmstudynum = KeyGenerator.GenerateLegacyKey(dataSourceName, FenteLor.LegacyKeys.DCMStudyNum);
			}
		}
		public override bool UseNonStandardKeyGeneration
		{
			get{return false;}
		}
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition tmpc;
			ColumnDefinition[] col = new ColumnDefinition[7];
			tmpc = new ColumnDefinition("dcmstudynum", Meldanix.Data.DataType.INTEGER);
			tmpc.Property = "_dcmstudynum";
			tmpc.IsPrimary = true;
			tmpc.IsIdentity = false;
			// The key column's MaxNumKey differs from the values in the series and transfer syntax
			// tables; each table carries its own value.
			tmpc.MaxNumKey = 779;
			col[0] = tmpc;
			
			tmpc = new ColumnDefinition("dcmstudyinstanceuid", Meldanix.Data.DataType.CHAR, 64);
			tmpc.Property = "_dcmstudyinstanceuid";
			tmpc.IsPrimary = false;
			tmpc.IsIdentity = false;
			tmpc.MaxNumKey = 0;
			col[1] = tmpc;
			
			// Date and time are kept as fixed-width text, 18 and 28 characters, alongside the
			// typed DATETIME column defined below.
			tmpc = new ColumnDefinition("dcmstudydate", Meldanix.Data.DataType.CHAR, 18);
			tmpc.Property = "_dcmstudydate";
			tmpc.IsPrimary = false;
			tmpc.IsIdentity = false;
			tmpc.MaxNumKey = 0;
			col[2] = tmpc;
			
			tmpc = new ColumnDefinition("dcmstudytime", Meldanix.Data.DataType.CHAR, 28);
			tmpc.Property = "_dcmstudytime";
			tmpc.IsPrimary = false;
			tmpc.IsIdentity = false;
			tmpc.MaxNumKey = 0;
			col[3] = tmpc;
			
			tmpc = new ColumnDefinition("dcmstudydatetime", Meldanix.Data.DataType.DATETIME);
			tmpc.Property = "_dcmstudydatetime";
			tmpc.IsPrimary = false;
			tmpc.IsIdentity = false;
			tmpc.MaxNumKey = 0;
			col[4] = tmpc;
			
			// accessionnumber and dcmstudyid are both limited to 16 characters and carry no index.
			tmpc = new ColumnDefinition("accessionnumber", Meldanix.Data.DataType.CHAR, 16);
			tmpc.Property = "_accessionnumber";
			tmpc.IsPrimary = false;
			tmpc.IsIdentity = false;
			tmpc.MaxNumKey = 0;
			col[5] = tmpc;
			
			tmpc = new ColumnDefinition("dcmstudyid", Meldanix.Data.DataType.CHAR, 16);
			tmpc.Property = "_dcmstudyid";
			tmpc.IsPrimary = false;
			tmpc.IsIdentity = false;
			tmpc.MaxNumKey = 0;
			col[6] = tmpc;
			
			IndexDefinition[] idx = new IndexDefinition[2];
			IndexDefinition tmpi;
			tmpi = new IndexDefinition("dcmstudyattribute1", new ColumnDefinition[]{col[0]}, Meldanix.Data.DbSpace.userdata);
			tmpi.IsUnique = true;
			idx[0] = tmpi;
			
			// Unique on dcmstudyinstanceuid: a second study row with an existing uid fails to
			// insert, even with a different key.
			tmpi = new IndexDefinition("dcmstudyattribute2", new ColumnDefinition[]{col[1]}, Meldanix.Data.DbSpace.userdata);
			tmpi.IsUnique = true;
			idx[1] = tmpi;
			
			// The type argument ties this schema back to the dcmstudyattribute class.
			return new TableDefinition("dcmstudyattribute", col, idx, Meldanix.Data.DbSpace.userdata, typeof(FenteLor.dcmstudyattribute),"dranerel");
		}
	}
}
