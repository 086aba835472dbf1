/*
 * Maps one row of the lbnotify table onto a serializable DataObject with four fields: batchnum,
 * emailtime, notifyinterval and email. batchnum is the primary key but has a MaxNumKey of 0, and
 * SetMaxnumKey is empty, so the caller must supply batchnum itself. initTableDef builds the
 * definition once on first use. The Columns objects and the InitializeColumns mapper are bound to
 * it.
 */
using System;
using Meldanix.Data;
using FenteLor;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// Summary description for lbnotify.
	/// </summary>
	[Serializable]
	public sealed class lbnotify : DataObject
	{
		public lbnotify()
		{
		}
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		public static class Columns
		{
			public static readonly IntegerColumn BATCHNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("batchnum",_tableDef);
			public static readonly DateTimeColumn EMAILTIME = Meldanix.Data.DatabaseColumn.Create<DateTimeColumn>("emailtime",_tableDef);
			public static readonly IntegerColumn NOTIFYINTERVAL = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("notifyinterval",_tableDef);
			public static readonly CharColumn EMAIL = Meldanix.Data.DatabaseColumn.Create<CharColumn>("email",_tableDef);

			/// <summary>
			/// All keeps the same column order as the cols array and the MapColumn calls below.
			/// </summary>
			public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(BATCHNUM, EMAILTIME, NOTIFYINTERVAL, EMAIL);
		}

		public static class ColumnNames
		{
			public const string BATCHNUM = "batchnum";
			public const string EMAILTIME = "emailtime";
			public const string NOTIFYINTERVAL = "notifyinterval";
			public const string EMAIL = "email";
		}

		private long _batchnum;
		public long batchnum
		{
			get { return _batchnum; }
			set { setFieldIfDifferent(ref _batchnum, value, "batchnum"); }
		}
		/// <summary>
		/// The field starts at the shared default DateTime, so a new row has a defined emailtime
		/// before one is assigned.
		/// </summary>
		private DateTime _emailtime = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		public DateTime emailtime
		{
			get { return _emailtime; }
			set { setFieldIfDifferent(ref _emailtime, value, "emailtime"); }
		}
		private long _notifyinterval;
		public long notifyinterval
		{
			get { return _notifyinterval; }
			set { setFieldIfDifferent(ref _notifyinterval, value, "notifyinterval"); }
		}
		/// <summary>
		/// The field starts at the shared default string rather than null, matching the other
		/// string fields in these types.
		/// </summary>
		private string _email = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		public string email
		{
			get { return _email; }
			set { setFieldIfDifferent(ref _email, value, "email"); }
		}
		private static string _tableName;
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(lbnotify).Name;
				}
				return _tableName;
			}
		}
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			// The fields are passed by ref, so the mapper reads and writes them directly, not
			// through the property setters.
			builder.SetMapAction((IDataObjectMapper objectMapper) => { 
			objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
			objectMapper.MapColumn(ref _emailtime, Columns.EMAILTIME);
			objectMapper.MapColumn(ref _notifyinterval, Columns.NOTIFYINTERVAL);
			objectMapper.MapColumn(ref _email, Columns.EMAIL);
			});
		}
		/// <summary>
		/// This is empty, so no key is generated for this type. batchnum keeps whatever value the
		/// caller assigned, with 0 when none was set.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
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
			ColumnDefinition[] cols = new ColumnDefinition[4];
			cols[0] = new ColumnDefinition("batchnum", DataType.Integer);
			cols[0].Property = "_batchnum";
			cols[0].IsPrimary = true;
			cols[0].IsIdentity = false;
			// This column is the primary key but has a MaxNumKey of 0.
			cols[0].MaxNumKey = 0;
			cols[1] = new ColumnDefinition("emailtime", DataType.DateTime);
			cols[1].Property = "_emailtime";
			cols[1].IsPrimary = false;
			cols[1].IsIdentity = false;
			cols[1].MaxNumKey = 0;
			cols[2] = new ColumnDefinition("notifyinterval", DataType.Integer);
			cols[2].Property = "_notifyinterval";
			cols[2].IsPrimary = false;
			cols[2].IsIdentity = false;
			cols[2].MaxNumKey = 0;
			// The email column is declared as Char with length 80.
			cols[3] = new ColumnDefinition("email", DataType.Char, 80);
			cols[3].Property = "_email";
			cols[3].IsPrimary = false;
			cols[3].IsIdentity = false;
			cols[3].MaxNumKey = 0;
			IndexDefinition[] indexes = new IndexDefinition[2];
			// The first index is on emailtime and the second is on batchnum. Both use
			// DbSpace.AppMedium, the same space as the table.
			indexes[0] = new IndexDefinition("lbnotify1",new ColumnDefinition[] { cols[1] }, DbSpace.AppMedium);
			indexes[1] = new IndexDefinition("lbnotify2",new ColumnDefinition[] { cols[0] }, DbSpace.AppMedium);
			return new TableDefinition("lbnotify", cols, indexes, DbSpace.AppMedium, typeof(lbnotify), "dranerel");
		}
	}
}
