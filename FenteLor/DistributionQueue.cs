/*
 * Maps one row of the distributionqueue table onto a serializable DataObject, built the same way
 * as the history table. Private fields hold nine column values, setters go through
 * base.setFieldIfDifferent, and a static TableDefinition built once by initTableDef backs
 * GetTableDefinition and the Columns objects. Unlike the history table, distrequestnum is a
 * primary key with its own unique index. SetMaxnumKey fills that key from KeyGenerator only while
 * it is still 0, so an unset key stays 0 unless SetMaxnumKey is called.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Meldanix.Data;
using FenteLor;

namespace FenteLor
{
	[Serializable]
	public sealed class distributionqueue : DataObject
	{
		/// <summary>
		/// This is the primary key. SetMaxnumKey treats 0 as unassigned, so a value of 0 is
		/// replaced by a generated key whenever that method runs.
		/// </summary>
		private long _distrequestnum;
		public long distrequestnum
		{
			get
      {
				return this._distrequestnum;
			}
			set
      {
        base.setFieldIfDifferent<long>(ref this._distrequestnum, value, "distrequestnum");
      }
		}
		private long _requesttype;
		public long requesttype
		{
			get
      {
				return this._requesttype;
			}
			set
      {
        base.setFieldIfDifferent<long>(ref this._requesttype, value, "requesttype");
      }
		}
		private long _processingid;
		public long processingid
		{
			get
      {
				return this._processingid;
			}
			set
      {
        base.setFieldIfDifferent<long>(ref this._processingid, value, "processingid");
      }
		}
		/// <summary>
		/// requestdate starts at the shared default date rather than default(DateTime), and it is
		/// declared as a DateTimeUtc column.
		/// </summary>
		private DateTime _requestdate = Common.Default.ONBASE_DEFAULT_DATETIME;
		public DateTime requestdate
		{
			get
      {
				return this._requestdate;
			}
			set
      {
        base.setFieldIfDifferent<DateTime>(ref this._requestdate, value, "requestdate");
      }
		}
		private long _usernum;
		public long usernum
		{
			get
      {
				return this._usernum;
			}
			set
      {
        base.setFieldIfDifferent<long>(ref this._usernum, value, "usernum");
      }
		}
		private long _obblobnum;
		public long obblobnum
		{
			get
      {
				return this._obblobnum;
			}
			set
      {
        base.setFieldIfDifferent<long>(ref this._obblobnum, value, "obblobnum");
      }
		}
		private long _retries;
		public long retries
		{
			get
      {
				return this._retries;
			}
			set
      {
        base.setFieldIfDifferent<long>(ref this._retries, value, "retries");
      }
		}
		private long _requeststatus;
		public long requeststatus
		{
			get
      {
				return this._requeststatus;
			}
			set
      {
        base.setFieldIfDifferent<long>(ref this._requeststatus, value, "requeststatus");
      }
		}
		private long _itemnum;
		public long itemnum
		{
			get
      {
				return this._itemnum;
			}
			set
      {
        base.setFieldIfDifferent<long>(ref this._itemnum, value, "itemnum");
      }
		}
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// This field has no initializer, so the name set while _tableDef is being built above is
		/// not reset afterwards.
		/// </summary>
		private static string _tableName;
		public static string TableName
		{
			get
			{
        // The table name is the class name, "distributionqueue".
        if (_tableName == null)
        {
          _tableName = typeof(distributionqueue).Name;
        }

				return _tableName;
			}
		}
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		/// <summary>
		/// Like the history table, each column object is looked up in _tableDef by a literal name
		/// that must match ColumnNames.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn DISTREQUESTNUM = DatabaseColumn.Create<IntegerColumn>("distrequestnum", _tableDef);
			public static readonly IntegerColumn REQUESTTYPE = DatabaseColumn.Create<IntegerColumn>("requesttype", _tableDef);
			public static readonly IntegerColumn PROCESSINGID = DatabaseColumn.Create<IntegerColumn>("processingid", _tableDef);
			public static readonly DateTimeColumn REQUESTDATE = DatabaseColumn.Create<DateTimeColumn>("requestdate", _tableDef);
			public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
			public static readonly IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>("obblobnum", _tableDef);
			public static readonly IntegerColumn RETRIES = DatabaseColumn.Create<IntegerColumn>("retries", _tableDef);
			public static readonly IntegerColumn REQUESTSTATUS = DatabaseColumn.Create<IntegerColumn>("requeststatus", _tableDef);
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { DISTREQUESTNUM, REQUESTTYPE, PROCESSINGID, REQUESTDATE, USERNUM, OBBLOBNUM, RETRIES, REQUESTSTATUS, ITEMNUM });
		}
		public static class ColumnNames
		{
			public const string DISTREQUESTNUM = "distrequestnum";
			public const string REQUESTTYPE = "requesttype";
			public const string PROCESSINGID = "processingid";
			public const string REQUESTDATE = "requestdate";
			public const string USERNUM = "usernum";
			public const string OBBLOBNUM = "obblobnum";
			public const string RETRIES = "retries";
			public const string REQUESTSTATUS = "requeststatus";
			public const string ITEMNUM = "itemnum";
		}
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The nine fields are bound by reference in table order, so loading a row bypasses the
			// setters.
			builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref this._distrequestnum, Columns.DISTREQUESTNUM);
				objectMapper.MapColumn(ref this._requesttype, Columns.REQUESTTYPE);
				objectMapper.MapColumn(ref this._processingid, Columns.PROCESSINGID);
				objectMapper.MapColumn(ref this._requestdate, Columns.REQUESTDATE);
				objectMapper.MapColumn(ref this._usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref this._obblobnum, Columns.OBBLOBNUM);
				objectMapper.MapColumn(ref this._retries, Columns.RETRIES);
				objectMapper.MapColumn(ref this._requeststatus, Columns.REQUESTSTATUS);
				objectMapper.MapColumn(ref this._itemnum, Columns.ITEMNUM);
			});
		}
		/// <summary>
		/// Worked example: a new row with distrequestnum 0 receives the value from
		/// KeyGenerator.GenerateLegacyKey, while a row already holding 57 keeps 57. The data source
		/// name is passed straight to the generator.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if (this.distrequestnum == 0)
			{
				// The assignment goes through the property, so the generated key reaches
				// setFieldIfDifferent under the name "distrequestnum".
				this.distrequestnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.DistRequestNum);
			}
		}
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}
		internal static TableDefinition initTableDef()
		{
			// This is the table's only primary column and the only one with a nonzero MaxNumKey
			// (232); every other column carries 0.
			ColumnDefinition cDdistrequestnum = new ColumnDefinition(ColumnNames.DISTREQUESTNUM, DataType.Integer)
			{
				IsPrimary = true,
				IsIdentity = false,
				Property = "_distrequestnum",
				MaxNumKey = 232
			};
			ColumnDefinition cDrequesttype = new ColumnDefinition(ColumnNames.REQUESTTYPE, DataType.Integer)
			{
				IsPrimary = false,
				IsIdentity = false,
				Property = "_requesttype",
				MaxNumKey = 0
			};
			ColumnDefinition cDprocessingid = new ColumnDefinition(ColumnNames.PROCESSINGID, DataType.Integer)
			{
				IsPrimary = false,
				IsIdentity = false,
				Property = "_processingid",
				MaxNumKey = 0
			};
			ColumnDefinition cDrequestdate = new ColumnDefinition(ColumnNames.REQUESTDATE, DataType.DateTimeUtc)
			{
				IsPrimary = false,
				IsIdentity = false,
				Property = "_requestdate",
				MaxNumKey = 0
			};
			ColumnDefinition cDusernum = new ColumnDefinition(ColumnNames.USERNUM, DataType.Integer)
			{
				IsPrimary = false,
				IsIdentity = false,
				Property = "_usernum",
				MaxNumKey = 0
			};
			ColumnDefinition cDobblobnum = new ColumnDefinition(ColumnNames.OBBLOBNUM, DataType.Integer)
			{
				IsPrimary = false,
				IsIdentity = false,
				Property = "_obblobnum",
				MaxNumKey = 0
			};
			ColumnDefinition cDretries = new ColumnDefinition(ColumnNames.RETRIES, DataType.Integer)
			{
				IsPrimary = false,
				IsIdentity = false,
				Property = "_retries",
				MaxNumKey = 0
			};
			ColumnDefinition cDrequeststatus = new ColumnDefinition(ColumnNames.REQUESTSTATUS, DataType.Integer)
			{
				IsPrimary = false,
				IsIdentity = false,
				Property = "_requeststatus",
				MaxNumKey = 0
			};
			ColumnDefinition cDitemnum = new ColumnDefinition(ColumnNames.ITEMNUM, DataType.Integer)
			{
				IsPrimary = false,
				IsIdentity = false,
				Property = "_itemnum",
				MaxNumKey = 0
			};
			// distributionqueue1 is unique over the primary key alone, so two queued rows can
			// never share a distrequestnum.
			IndexDefinition[] idDistributionqueueIndexes = new IndexDefinition[] { new IndexDefinition("distributionqueue1", new ColumnDefinition[] { cDdistrequestnum }, DbSpace.Default) };
			idDistributionqueueIndexes[0].IsUnique = true;

			return new TableDefinition(TableName, new ColumnDefinition[] { cDdistrequestnum, cDrequesttype, cDprocessingid, cDrequestdate, cDusernum, cDobblobnum, cDretries, cDrequeststatus, cDitemnum }, idDistributionqueueIndexes, DbSpace.Default, typeof(distributionqueue), "dranerel");
		}
	}
}
