/*
 * Maps one row of the rcmpaymenttwstask table to three long values: schedtasknum, rcmqueuefrom and
 * rcmqueueto. Each property setter passes its field by reference, with its column name, to
 * setFieldIfDifferent. The table definition is built once by the static initializer and shared by
 * every instance and by the Columns handles. InitializeColumns binds each field by reference to
 * its matching column. The table has no primary key, no identity column and no index, and
 * SetMaxnumKey does nothing, so this class generates no key for these rows.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	[Serializable()]
	public sealed class rcmpaymenttwstask : DataObject 
	{
		#region Instantiation
		public rcmpaymenttwstask() : base() {}
		#endregion

		#region Fields
		private long _schedtasknum;
		private long _rcmqueuefrom;
		private long _rcmqueueto;
		private static string _tableName;
		#endregion

		#region Properties
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef; 
		}

		public long schedtasknum
		{
			get { return _schedtasknum; }
			set { setFieldIfDifferent<long>(ref _schedtasknum, value, "schedtasknum"); }
		}

		/// <summary>
		/// Each setter's string must match its ColumnNames constant and the name given in
		/// initTableDef.
		/// </summary>
		public long rcmqueuefrom
		{
			get { return _rcmqueuefrom; }
			set { setFieldIfDifferent<long>(ref _rcmqueuefrom, value, "rcmqueuefrom"); }
		}

		public long rcmqueueto
		{
			get { return _rcmqueueto; }
			set { setFieldIfDifferent<long>(ref _rcmqueueto, value, "rcmqueueto"); }
		}
		#endregion

		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(rcmpaymenttwstask).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((objectMapper) =>
			{
				// The MapColumn calls follow the same order as the columns array in initTableDef
				// and the All list.
				objectMapper.MapColumn(ref this._schedtasknum, Columns.SCHEDTASKNUM);
				objectMapper.MapColumn(ref this._rcmqueuefrom, Columns.RCMQUEUEFROM);
				objectMapper.MapColumn(ref this._rcmqueueto, Columns.RCMQUEUETO);
			});
		}

		/// <summary>
		/// initTableDef runs once, when the type is initialized, before Columns can read _tableDef.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		#region RevenueCycleManagement
		//no max Num key data
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		/// <summary>
		/// Returns false. Combined with the empty SetMaxnumKey, nothing in this class assigns key
		/// values.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}
		#endregion

		#region Column and Property Names
		public static class Columns
		{
			public static readonly IntegerColumn SCHEDTASKNUM = DatabaseColumn.Create<IntegerColumn>("schedtasknum", _tableDef);
			public static readonly IntegerColumn RCMQUEUEFROM = DatabaseColumn.Create<IntegerColumn>("rcmqueuefrom", _tableDef);
			public static readonly IntegerColumn RCMQUEUETO = DatabaseColumn.Create<IntegerColumn>("rcmqueueto", _tableDef);

			public static readonly AllColumns All = DatabaseColumn.Create(
				SCHEDTASKNUM,
				RCMQUEUEFROM,
				RCMQUEUETO
			);
		}

		public static class ColumnNames
		{
			public const string SCHEDTASKNUM = "schedtasknum";
			public const string RCMQUEUEFROM = "rcmqueuefrom";
			public const string RCMQUEUETO = "rcmqueueto";
		}
		#endregion

		#region Table Definition
		internal static TableDefinition initTableDef() 
		{
			ColumnDefinition schedtasknum = new ColumnDefinition
				("schedtasknum",DataType.LongVarchar);
			schedtasknum.Property = "_schedtasknum";
			schedtasknum.IsPrimary = false;
			schedtasknum.IsIdentity = false;
			schedtasknum.MaxNumKey = 0;
			ColumnDefinition rcmqueuefrom = new ColumnDefinition
				("rcmqueuefrom",DataType.LongVarchar);
			rcmqueuefrom.Property = "_rcmqueuefrom";
			rcmqueuefrom.IsPrimary = false;
			rcmqueuefrom.IsIdentity = false;
			rcmqueuefrom.MaxNumKey = 0;
			ColumnDefinition rcmqueueto = new ColumnDefinition
				("rcmqueueto",DataType.LongVarchar);
			rcmqueueto.Property = "_rcmqueueto";
			rcmqueueto.IsPrimary = false;
			rcmqueueto.IsIdentity = false;
			rcmqueueto.MaxNumKey = 0;

			ColumnDefinition[] columns = new ColumnDefinition[]
			{schedtasknum,
				rcmqueuefrom,
				rcmqueueto
			};


			// An empty array, so this definition gives no column of the table any index.
			IndexDefinition[] indexes = new IndexDefinition[]{};

			return new TableDefinition("rcmpaymenttwstask",
				columns,indexes,DbSpace.TABLE_DEFAULT,typeof(rcmpaymenttwstask),"dranerel");
		}
		#endregion

	}
}
