using System;
using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;
using FenteLor.Common;
namespace FenteLor
{
   /// <summary>
   /// This table holds all outstanding events (events a Media Publisher
   /// subscriber hasn't processed yet).  Event table has same format.
   /// This is also used by the Media Publisher Service in order
   /// to receive requests from other parties (such as when new servers
   /// or subscriptions are entered).
   /// </summary>
	[Serializable]
	public sealed class mprequest : DataObject
	{
		protected internal override TableDefinition GetTableDefinition() { return _tableDef; }
		/// <summary>
		/// Definition for the mprequest table
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef(); // Generated from Class

		private long _mprequestnum;			
		/// <summary>
		/// Required.  link to mpstate table .  
		/// </summary>
		public long mprequestnum
		{
			get { return _mprequestnum; }
			set { setFieldIfDifferent(ref _mprequestnum, value, "mprequestnum"); }
		}
		private long _requesttype;			
		/// <summary>
		/// Required.  See SubscriptionType enum in mpDefines.h for list of valid values.
		/// </summary>
		public long requesttype
		{
			get { return _requesttype; }
			set { setFieldIfDifferent(ref _requesttype, value, "requesttype"); }
		}
		private string _requestdetail = Default.ONBASE_DEFAULT_STRING;			
		/// <summary>
		/// Required.  Extended information for the request.
		/// </summary>
		public string requestdetail
		{
			get { return _requestdetail; }
			set { setFieldIfDifferent(ref _requestdetail, value, "requestdetail"); }
		}
		/// <summary>
		/// Starts at the shared default date, not DateTime.MinValue, so an unset create date is
		/// stored as that default.
		/// </summary>
		private DateTime _createdate = Default.ONBASE_DEFAULT_DATETIME;			
		/// <summary>
		/// Required.  Requestdate of this row.
		/// </summary>
		public DateTime createdate
		{
			get { return _createdate; }
			set { setFieldIfDifferent(ref _createdate, value, "createdate"); }
		}
		private static string _tableName;
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(mprequest).Name;
				}

    			return _tableName;
			}
		}
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _mprequestnum, Columns.MPREQUESTNUM);
				objectMapper.MapColumn(ref _requesttype, Columns.REQUESTTYPE);
				objectMapper.MapColumn(ref _requestdetail, Columns.REQUESTDETAIL);
				objectMapper.MapColumn(ref _createdate, Columns.CREATEDATE);
			});
		}
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Generates a key only when none is set, so requests built with a known number keep
			// it.
			if (mprequestnum == 0)
			{
				// Uses the legacy counter for MPRequestNum, matching MaxNumKey 865 on the key
				// column below.
				mprequestnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MPRequestNum);
			}
		}
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}
		#region Generated Table Definition


		internal static TableDefinition initTableDef() // Generated
		{
			ColumnDefinition[] columns = new ColumnDefinition[]
				{
					new ColumnDefinition("mprequestnum", DataType.Integer){ Property = "_mprequestnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 865},
					new ColumnDefinition("requesttype", DataType.Integer){ Property = "_requesttype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
					new ColumnDefinition("requestdetail", DataType.Char, 250){ Property = "_requestdetail", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
					new ColumnDefinition("createdate", DataType.DateTime){ Property = "_createdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}
				};

			IndexDefinition[] indexes = new IndexDefinition[]
				{
					new IndexDefinition("mprequest1", new ColumnDefinition[] { columns[0] }, DbSpace.DbSpace1){IsUnique = true, },

				};

			return new TableDefinition("mprequest", columns, indexes, DbSpace.DbSpace1, typeof(mprequest), "dranerel");
		}
		#endregion //Generated Table Defintion
		/// <summary>
		/// Column instances.  Use to build queries.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn MPREQUESTNUM = DatabaseColumn.Create<IntegerColumn>("mprequestnum", _tableDef);
			public static readonly IntegerColumn REQUESTTYPE = DatabaseColumn.Create<IntegerColumn>("requesttype", _tableDef);
			public static readonly CharColumn REQUESTDETAIL = DatabaseColumn.Create<CharColumn>("requestdetail", _tableDef);
			public static readonly DateTimeColumn CREATEDATE = DatabaseColumn.Create<DateTimeColumn>("createdate", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(MPREQUESTNUM, REQUESTTYPE, REQUESTDETAIL, CREATEDATE);
		} // Generated Columns

		/// <summary>
		/// Column Names.  Use to prevent hardcoding column names.
		/// </summary>
		public static class ColumnNames
		{
			public const string MPREQUESTNUM = "mprequestnum";
			public const string REQUESTTYPE = "requesttype";
			public const string REQUESTDETAIL = "requestdetail";
			public const string CREATEDATE = "createdate";
		}// Generated ColumnNames
	}
}
