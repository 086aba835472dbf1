/*
 * Maps one row of the rcmpayor table, keyed by the long rcmpayornum, with a name, a group code, a
 * federal tax id and two long settings. As in the other mapped tables here, one static
 * TableDefinition built by initTableDef serves every instance and the Columns handles. Setters
 * forward each value with its column name, and InitializeColumns binds the fields by reference.
 * Unlike the other two tables, rcmpayornum is the primary key, and SetMaxnumKey fills it from
 * KeyGenerator while it is still zero. A new row therefore gets a generated key only once
 * SetMaxnumKey is called with the data source name.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	[Serializable()]
	public sealed class rcmpayor : DataObject 
	{
		#region Instantiation
		public rcmpayor() : base() {}
		#endregion

		#region Fields
		private long _rcmpayornum;
		/// <summary>
		/// The three string fields start from Default.ONBASE_DEFAULT_STRING rather than null.
		/// </summary>
		private string _rcmpayorname = Default.ONBASE_DEFAULT_STRING;
		private string _rcmpayorgroupcode = Default.ONBASE_DEFAULT_STRING;
		private long _rcmdetailposting;
		private string _rcmfederaltaxid = Default.ONBASE_DEFAULT_STRING;
		private long _active;
		private static string _tableName;
		#endregion

		#region Properties
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef; 
		}

		public long rcmpayornum
		{
			get { return _rcmpayornum; }
			set { setFieldIfDifferent<long>(ref _rcmpayornum, value, "rcmpayornum"); }
		}

		public string rcmpayorname
		{
			get { return _rcmpayorname; }
			set { setFieldIfDifferent<string>(ref _rcmpayorname, value, "rcmpayorname"); }
		}

		public string rcmpayorgroupcode
		{
			get { return _rcmpayorgroupcode; }
			set { setFieldIfDifferent<string>(ref _rcmpayorgroupcode, value, "rcmpayorgroupcode"); }
		}

		public long rcmdetailposting
		{
			get { return _rcmdetailposting; }
			set { setFieldIfDifferent<long>(ref _rcmdetailposting, value, "rcmdetailposting"); }
		}

		public string rcmfederaltaxid
		{
			get { return _rcmfederaltaxid; }
			set { setFieldIfDifferent<string>(ref _rcmfederaltaxid, value, "rcmfederaltaxid"); }
		}

		public long active
		{
			get { return _active; }
			set { setFieldIfDifferent<long>(ref _active, value, "active"); }
		}
		#endregion

		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(rcmpayor).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((objectMapper) =>
			{
				objectMapper.MapColumn(ref this._rcmpayornum, Columns.RCMPAYORNUM);
				objectMapper.MapColumn(ref this._rcmpayorname, Columns.RCMPAYORNAME);
				objectMapper.MapColumn(ref this._rcmpayorgroupcode, Columns.RCMPAYORGROUPCODE);
				objectMapper.MapColumn(ref this._rcmdetailposting, Columns.RCMDETAILPOSTING);
				objectMapper.MapColumn(ref this._rcmfederaltaxid, Columns.RCMFEDERALTAXID);
				objectMapper.MapColumn(ref this._active, Columns.ACTIVE);
			});
		}

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		#region RevenueCycleManagement
		/// <summary>
		/// Zero marks an unassigned key. A nonzero rcmpayornum, whether loaded or set by a caller,
		/// is kept, and a second call generates nothing new. The new value is assigned through the
		/// property, so it passes through setFieldIfDifferent like any caller's assignment.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if (rcmpayornum == 0)
			{
				rcmpayornum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementPayorNum);
			}
		}

		/// <summary>
		/// Returns false. Key assignment for this table happens in SetMaxnumKey above.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}
		#endregion

		#region Column and Property Names
		public static class Columns
		{
			/// <summary>
			/// RCMPAYORNUM is the primary-key column. Filtering on it targets at most one row,
			/// because its index is made unique in initTableDef.
			/// </summary>
			public static readonly IntegerColumn RCMPAYORNUM = DatabaseColumn.Create<IntegerColumn>("rcmpayornum", _tableDef);
			public static readonly CharColumn RCMPAYORNAME = DatabaseColumn.Create<CharColumn>("rcmpayorname", _tableDef);
			public static readonly CharColumn RCMPAYORGROUPCODE = DatabaseColumn.Create<CharColumn>("rcmpayorgroupcode", _tableDef);
			public static readonly IntegerColumn RCMDETAILPOSTING = DatabaseColumn.Create<IntegerColumn>("rcmdetailposting", _tableDef);
			public static readonly CharColumn RCMFEDERALTAXID = DatabaseColumn.Create<CharColumn>("rcmfederaltaxid", _tableDef);
			public static readonly IntegerColumn ACTIVE = DatabaseColumn.Create<IntegerColumn>("active", _tableDef);

			public static readonly AllColumns All = DatabaseColumn.Create(
				RCMPAYORNUM,
				RCMPAYORNAME,
				RCMPAYORGROUPCODE,
				RCMDETAILPOSTING,
				RCMFEDERALTAXID,
				ACTIVE
			);
		}

		public static class ColumnNames
		{
			public const string RCMPAYORNUM = "rcmpayornum";
			public const string RCMPAYORNAME = "rcmpayorname";
			public const string RCMPAYORGROUPCODE = "rcmpayorgroupcode";
			public const string RCMDETAILPOSTING = "rcmdetailposting";
			public const string RCMFEDERALTAXID = "rcmfederaltaxid";
			public const string ACTIVE = "active";
		}
		#endregion

		#region Table Definition
		internal static TableDefinition initTableDef() 
		{
			// rcmpayornum is the only primary-key column and the only one with a nonzero
			// MaxNumKey, 969. Every other column is non-key with 0.
			ColumnDefinition rcmpayornum = new ColumnDefinition
				("rcmpayornum",DataType.LongVarchar);
			rcmpayornum.Property = "_rcmpayornum";
			rcmpayornum.IsPrimary = true;
			rcmpayornum.IsIdentity = false;
			rcmpayornum.MaxNumKey = 969;
			// The Char columns take lengths 60, 10 and 20 for the name, group code and tax id,
			// which limits what the database columns hold.
			ColumnDefinition rcmpayorname = new ColumnDefinition
				("rcmpayorname",DataType.Char,60);
			rcmpayorname.Property = "_rcmpayorname";
			rcmpayorname.IsPrimary = false;
			rcmpayorname.IsIdentity = false;
			rcmpayorname.MaxNumKey = 0;
			ColumnDefinition rcmpayorgroupcode = new ColumnDefinition
				("rcmpayorgroupcode",DataType.Char,10);
			rcmpayorgroupcode.Property = "_rcmpayorgroupcode";
			rcmpayorgroupcode.IsPrimary = false;
			rcmpayorgroupcode.IsIdentity = false;
			rcmpayorgroupcode.MaxNumKey = 0;
			ColumnDefinition rcmdetailposting = new ColumnDefinition
				("rcmdetailposting",DataType.LongVarchar);
			rcmdetailposting.Property = "_rcmdetailposting";
			rcmdetailposting.IsPrimary = false;
			rcmdetailposting.IsIdentity = false;
			rcmdetailposting.MaxNumKey = 0;
			ColumnDefinition rcmfederaltaxid = new ColumnDefinition
				("rcmfederaltaxid",DataType.Char,20);
			rcmfederaltaxid.Property = "_rcmfederaltaxid";
			rcmfederaltaxid.IsPrimary = false;
			rcmfederaltaxid.IsIdentity = false;
			rcmfederaltaxid.MaxNumKey = 0;
			ColumnDefinition active = new ColumnDefinition
				("active",DataType.LongVarchar);
			active.Property = "_active";
			active.IsPrimary = false;
			active.IsIdentity = false;
			active.MaxNumKey = 0;

			ColumnDefinition[] columns = new ColumnDefinition[]
			{rcmpayornum,
				rcmpayorname,
				rcmpayorgroupcode,
				rcmdetailposting,
				rcmfederaltaxid,
				active
			};


			// rcmpayor1 indexes the key alone, and rcmpayor2 indexes rcmpayorname for lookups by
			// payor name.
			IndexDefinition[] indexes = new IndexDefinition[]{new IndexDefinition("rcmpayor1",new ColumnDefinition[]{
					rcmpayornum},DbSpace.TABLE_DEFAULT),new IndexDefinition("rcmpayor2",new ColumnDefinition[]{
					rcmpayorname},DbSpace.TABLE_DEFAULT)};
			// Uniqueness is set by array position: indexes[0] is rcmpayor1. Reordering the array
			// would move the unique flag onto the name index. rcmpayor2 is not marked unique here.
			indexes[0].IsUnique = true;

			// The typeof argument ties the definition back to this class. The table name literal
			// must match ColumnNames usage and TableName.
			return new TableDefinition("rcmpayor",
				columns,indexes,DbSpace.TABLE_DEFAULT,typeof(rcmpayor),"dranerel");
		}
		#endregion

	}
}
