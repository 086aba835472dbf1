/*
 * Maps one row of the rmsystemproperties table onto a DataObject: a numeric key plus a name and a
 * value of up to 100 characters each. initTableDef builds the static TableDefinition once, and the
 * Columns class creates typed columns from it. InitializeColumns binds each private field by
 * reference so the mapper can load or read it. Setters pass each change and its column name to
 * setFieldIfDifferent.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	/// <remarks>
	/// generated class for the rmsystemproperties table
	/// </remarks>
	[Serializable]
	public sealed class rmsystemproperties : DataObject
	{

		#region Variable Declarations

		private long _systempropertyid;
        /// <summary>
        /// The name and the value both start at the shared default string constant, so neither is
        /// null on a new object.
        /// </summary>
        private string _systempropertyname = Default.ONBASE_DEFAULT_STRING;
        private string _systempropertyvalue = Default.ONBASE_DEFAULT_STRING;

		#endregion

		#region Class Lifecouse

		public rmsystemproperties() {}

		#endregion

		#region DataObject Requirements

		protected internal override TableDefinition GetTableDefinition() { return _tableDef; }
		#endregion

		#region Public Parameters

		public long systempropertyid
		{
			get {return _systempropertyid;}
			// The string argument is the column name, the same text used in ColumnNames and
			// initTableDef.
			set {setFieldIfDifferent<long>(ref _systempropertyid, value, "systempropertyid");}
		}
		public string systempropertyname
		{
			get {return _systempropertyname;}
			set {setFieldIfDifferent<string>(ref _systempropertyname, value, "systempropertyname");}
		}
		public string systempropertyvalue
		{
			get {return _systempropertyvalue;}
			set {setFieldIfDifferent<string>(ref _systempropertyvalue, value, "systempropertyvalue");}
		}
		#endregion

		#region Public Static Parameters

		static string _tableName;
		
		/// <summary>
		/// Built on first read from the type name, which is also the table name given to
		/// TableDefinition.
		/// </summary>
		public static string TableName
		{
			get
			{
				if ( _tableName == null )
				{
					_tableName = typeof(rmsystemproperties).Name;
				}
				return _tableName;
			}
		}
		#endregion

		#region Public Columns Class

		/// <summary>
		/// The _tableDef reference forces the outer class's static field initialization to run
		/// first, so these columns are made from a finished definition.
		/// </summary>
		public static class Columns
		{
			public readonly static IntegerColumn SYSTEMPROPERTYID = DatabaseColumn.Create<IntegerColumn>("systempropertyid", _tableDef);
			public readonly static CharColumn SYSTEMPROPERTYNAME = DatabaseColumn.Create<CharColumn>("systempropertyname", _tableDef);
			public readonly static CharColumn SYSTEMPROPERTYVALUE = DatabaseColumn.Create<CharColumn>("systempropertyvalue", _tableDef);
			public readonly static AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {SYSTEMPROPERTYID, SYSTEMPROPERTYNAME, SYSTEMPROPERTYVALUE});
		}

		public static class ColumnNames
		{
			public const string SYSTEMPROPERTYID = "systempropertyid";
			public const string SYSTEMPROPERTYNAME = "systempropertyname";
			public const string SYSTEMPROPERTYVALUE = "systempropertyvalue";
		}

		#endregion

		#region Methods

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The lambda is stored for later. Each MapColumn gets a reference to a field, so
			// mapping skips the property setters.
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
					objectMapper.MapColumn(ref _systempropertyid, Columns.SYSTEMPROPERTYID);
					objectMapper.MapColumn(ref _systempropertyname, Columns.SYSTEMPROPERTYNAME);
					objectMapper.MapColumn(ref _systempropertyvalue, Columns.SYSTEMPROPERTYVALUE);
			});
		 }

		/// <summary>
		/// No column is a maxnum key, so this method assigns nothing and systempropertyid comes
		/// from the caller.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		 }

		#endregion

		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		public override bool UseNonStandardKeyGeneration
		{
			get { return true ; }
		}
		/// <summary>
		/// Three columns, with systempropertyid as the only primary key. The single index,
		/// rmsystemproperties1, covers that column, and IsUnique is left at whatever default
		/// IndexDefinition has.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] colList = new ColumnDefinition[3];
			colList[0] = new ColumnDefinition("systempropertyid", DataType.Integer);
			colList[0].Property = "_systempropertyid";
			colList[0].IsPrimary = true;
			colList[0].IsIdentity = false;
			colList[0].MaxNumKey = 0; // not a maxnum key
			colList[1] = new ColumnDefinition("systempropertyname", DataType.Char, 100);
			colList[1].Property = "_systempropertyname";
			colList[1].IsPrimary = false;
			colList[1].IsIdentity = false;
			colList[1].MaxNumKey = 0; // not a maxnum key
			colList[2] = new ColumnDefinition("systempropertyvalue", DataType.Char, 100);
			colList[2].Property = "_systempropertyvalue";
			colList[2].IsPrimary = false;
			colList[2].IsIdentity = false;
			colList[2].MaxNumKey = 0; // not a maxnum key
			IndexDefinition[] indexDef = new IndexDefinition[1];
			indexDef[0] = new IndexDefinition("rmsystemproperties1", new ColumnDefinition[1] {colList[0]}, DbSpace.Index1);
			return new TableDefinition("rmsystemproperties", colList, indexDef, DbSpace.Index1, typeof(rmsystemproperties), "dranerel");
		}
	}
}
