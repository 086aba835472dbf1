/*
 * Maps one row of the rcmplancode table onto a DataObject. Each property setter records a change
 * to its backing field. InitializeColumns binds those fields by ref to the Columns entries. Those
 * entries are built from the static _tableDef, which initTableDef fills once when the type is
 * first used. Before a save, SetMaxnumKey fills a zero key from the legacy plan code counter.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// Maps one plan code row; rcmplancodenum is the primary key and comes from the legacy plan
	/// code counter.
	/// </summary>
	[Serializable()]
	public sealed class rcmplancode : DataObject 
	{
		#region Instantiation
		public rcmplancode() : base() {}
		#endregion

		#region Fields
		/// <summary>
		/// Starts at 0, and SetMaxnumKey takes 0 to mean that no key has been given yet.
		/// </summary>
		private long _rcmplancodenum;
		private long _rcmhostsystemnum;
		private long _rcminsuranceconum;
		/// <summary>
		/// Starts at the shared default string, so a new row that never sets a plan code still
		/// writes a value; the column holds at most 10 characters.
		/// </summary>
		private string _rcmplancode = Default.ONBASE_DEFAULT_STRING;
		private long _active;
		private static string _tableName;
		#endregion

		#region Properties
		/// <summary>
		/// Every instance returns the same static schema, so nothing here may be changed per row.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef; 
		}

		public long rcmplancodenum
		{
			get { return _rcmplancodenum; }
			set { setFieldIfDifferent<long>(ref _rcmplancodenum, value, "rcmplancodenum"); }
		}

		public long rcmhostsystemnum
		{
			get { return _rcmhostsystemnum; }
			set { setFieldIfDifferent<long>(ref _rcmhostsystemnum, value, "rcmhostsystemnum"); }
		}

		public long rcminsuranceconum
		{
			get { return _rcminsuranceconum; }
			set { setFieldIfDifferent<long>(ref _rcminsuranceconum, value, "rcminsuranceconum"); }
		}

		/// <summary>
		/// The trailing underscore is needed because C# does not allow a member with the same name
		/// as its class; the column and the field keep the plain name rcmplancode.
		/// </summary>
		public string rcmplancode_
		{
			get { return _rcmplancode; }
			// The name passed is the column name rcmplancode, not the property name rcmplancode_,
			// so change tracking sees the column name.
			set { setFieldIfDifferent<string>(ref _rcmplancode, value, "rcmplancode"); }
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
				// Computed on first read and then cached; the result, "rcmplancode", is the same
				// name initTableDef gives the table.
				if (_tableName == null)
				{
					_tableName = typeof(rcmplancode).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The lambda binds all five fields; a field added without its own MapColumn line here
			// is never loaded or saved.
			builder.SetMapAction((objectMapper) =>
			{
				objectMapper.MapColumn(ref this._rcmplancodenum, Columns.RCMPLANCODENUM);
				objectMapper.MapColumn(ref this._rcmhostsystemnum, Columns.RCMHOSTSYSTEMNUM);
				objectMapper.MapColumn(ref this._rcminsuranceconum, Columns.RCMINSURANCECONUM);
				objectMapper.MapColumn(ref this._rcmplancode, Columns.RCMPLANCODE);
				objectMapper.MapColumn(ref this._active, Columns.ACTIVE);
			});
		}

		/// <summary>
		/// Columns reads this field, so it must already hold the built schema whenever a Columns
		/// entry is created.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		#region RevenueCycleManagement
		/// <summary>
		/// Leaves a nonzero key as it is; a new row with key 0 takes the next
		/// RevenueCycleManagementPlanCodeNum value, which is tied to MaxNumKey 971 on the key
		/// column.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if (rcmplancodenum == 0)
			{
				rcmplancodenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementPlanCodeNum);
			}
		}

		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}
		#endregion

		#region Column and Property Names
		public static class Columns
		{
			/// <summary>
			/// Each name must match the column name given in initTableDef exactly; this list,
			/// ColumnNames, initTableDef and the setter strings must all change together.
			/// </summary>
			public static readonly IntegerColumn RCMPLANCODENUM = DatabaseColumn.Create<IntegerColumn>("rcmplancodenum", _tableDef);
			public static readonly IntegerColumn RCMHOSTSYSTEMNUM = DatabaseColumn.Create<IntegerColumn>("rcmhostsystemnum", _tableDef);
			public static readonly IntegerColumn RCMINSURANCECONUM = DatabaseColumn.Create<IntegerColumn>("rcminsuranceconum", _tableDef);
			public static readonly CharColumn RCMPLANCODE = DatabaseColumn.Create<CharColumn>("rcmplancode", _tableDef);
			public static readonly IntegerColumn ACTIVE = DatabaseColumn.Create<IntegerColumn>("active", _tableDef);

			/// <summary>
			/// Lists the five columns in the same order as the columns array in initTableDef.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(
				RCMPLANCODENUM,
				RCMHOSTSYSTEMNUM,
				RCMINSURANCECONUM,
				RCMPLANCODE,
				ACTIVE
			);
		}

		public static class ColumnNames
		{
			public const string RCMPLANCODENUM = "rcmplancodenum";
			public const string RCMHOSTSYSTEMNUM = "rcmhostsystemnum";
			public const string RCMINSURANCECONUM = "rcminsuranceconum";
			public const string RCMPLANCODE = "rcmplancode";
			public const string ACTIVE = "active";
		}
		#endregion

		#region Table Definition
		internal static TableDefinition initTableDef() 
		{
			ColumnDefinition rcmplancodenum = new ColumnDefinition
				("rcmplancodenum",DataType.LongVarchar);
			rcmplancodenum.Property = "_rcmplancodenum";
			// The key is not an identity column, so the database does not supply it; a new row
			// keeps key 0 until SetMaxnumKey fills it.
			rcmplancodenum.IsPrimary = true;
			rcmplancodenum.IsIdentity = false;
			rcmplancodenum.MaxNumKey = 971;
			ColumnDefinition rcmhostsystemnum = new ColumnDefinition
				("rcmhostsystemnum",DataType.LongVarchar);
			rcmhostsystemnum.Property = "_rcmhostsystemnum";
			rcmhostsystemnum.IsPrimary = false;
			rcmhostsystemnum.IsIdentity = false;
			rcmhostsystemnum.MaxNumKey = 0;
			ColumnDefinition rcminsuranceconum = new ColumnDefinition
				("rcminsuranceconum",DataType.LongVarchar);
			rcminsuranceconum.Property = "_rcminsuranceconum";
			rcminsuranceconum.IsPrimary = false;
			rcminsuranceconum.IsIdentity = false;
			rcminsuranceconum.MaxNumKey = 0;
			// Char(10): a plan code longer than 10 characters does not fit this column.
			ColumnDefinition rcmplancode = new ColumnDefinition
				("rcmplancode",DataType.Char,10);
			rcmplancode.Property = "_rcmplancode";
			rcmplancode.IsPrimary = false;
			rcmplancode.IsIdentity = false;
			rcmplancode.MaxNumKey = 0;
			ColumnDefinition active = new ColumnDefinition
				("active",DataType.LongVarchar);
			active.Property = "_active";
			active.IsPrimary = false;
			active.IsIdentity = false;
			active.MaxNumKey = 0;

			ColumnDefinition[] columns = new ColumnDefinition[]
			{rcmplancodenum,
				rcmhostsystemnum,
				rcminsuranceconum,
				rcmplancode,
				active
			};


			// The second index, on host system, insurance company and plan code, is not marked
			// unique, so the same code can be stored twice for one host system and insurer; only
			// the key index is unique.
			IndexDefinition[] indexes = new IndexDefinition[]{new IndexDefinition("rcmplancode1",new ColumnDefinition[]{
					rcmplancodenum},DbSpace.TABLE_DEFAULT),new IndexDefinition("rcmplancode2",new ColumnDefinition[]{
					rcmhostsystemnum, rcminsuranceconum, rcmplancode},DbSpace.TABLE_DEFAULT)};
			// Index 0 is rcmplancode1 on the key alone, so only the key has to be unique.
			indexes[0].IsUnique = true;

			return new TableDefinition("rcmplancode",
				columns,indexes,DbSpace.TABLE_DEFAULT,typeof(rcmplancode),"dranerel");
		}
		#endregion

	}
}
