using System;
using System.IO;
using System.Xml.Serialization;
using Meldanix.Data;
using FenteLor;
namespace FenteLor
{
	/// <summary>This class represents a single row of data from the table defined in the schema as "unityimglayouts".</summary>
	[Serializable()]
	public sealed class unityimglayouts : DataObject
	{
		#region Properties
		/// <summary>
		/// The table definition is built during static initialization, before the nested Columns
		/// class reads it, so the column objects always bind to a finished definition.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// All three columns start at zero, so a new row holds zeros until each property is set.
		/// </summary>
		private long _usernum = (long)0;
		private long _contexttype = (long)0;
		private long _selectedlayout = (long)0;
		private static string _tableName = null;
		/// <summary>Provide access to the table definition object. For internal use.</summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		/// <summary>Used to view or modify a value in the associated column in the database.  Must not be NULL.</summary>
		public long usernum
		{
			get { return _usernum; }
			// The setter goes through setFieldIfDifferent, so assigning the value a field already
			// holds does not mark the column as changed.
			set { setFieldIfDifferent(ref _usernum, value, "usernum"); }
		}
		/// <summary>Used to view or modify a value in the associated column in the database.  Must not be NULL.</summary>
		public long contexttype
		{
			get { return _contexttype; }
			set { setFieldIfDifferent(ref _contexttype, value, "contexttype"); }
		}
		/// <summary>Used to view or modify a value in the associated column in the database.  Must not be NULL.</summary>
		public long selectedlayout
		{
			get { return _selectedlayout; }
			set { setFieldIfDifferent(ref _selectedlayout, value, "selectedlayout"); }
		}
		#endregion

		#region Constructors
		#endregion


		#region Metadata about this table in the database
		public static class Columns
	{
			/// <summary>
			/// Each column is resolved by its name against _tableDef, so these strings must match
			/// the names given in initTableDef.
			/// </summary>
			public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
			public static readonly IntegerColumn CONTEXTTYPE = DatabaseColumn.Create<IntegerColumn>("contexttype", _tableDef);
			public static readonly IntegerColumn SELECTEDLAYOUT = DatabaseColumn.Create<IntegerColumn>("selectedlayout", _tableDef);

			public static readonly AllColumns All = DatabaseColumn.Create(USERNUM, CONTEXTTYPE, SELECTEDLAYOUT);
		}
		public static class ColumnNames
		{
			public const string USERNUM = "usernum";
			public const string CONTEXTTYPE = "contexttype";
			public const string SELECTEDLAYOUT = "selectedlayout";
		}

		public static string TableName
		{
			 // The name comes from the class name, so renaming the class changes it even though
			 // initTableDef keeps its own literal table name.
			 get { return _tableName ?? (_tableName = typeof(unityimglayouts).Name);}
		}
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				// The mapper writes straight into the backing fields by reference, so loading a
				// row skips the property setters and their change tracking.
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref _contexttype, Columns.CONTEXTTYPE);
				objectMapper.MapColumn(ref _selectedlayout, Columns.SELECTEDLAYOUT);
			});
		}
		/// <summary>Set the value of Maxnum primary key fields for the current data object</summary>
		public override void SetMaxnumKey(string dataSourceName) {  }
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition colDef0 = new ColumnDefinition("usernum", DataType.Integer);
			colDef0.Property = "_usernum";
			colDef0.IsPrimary = false;
			colDef0.IsIdentity = false;
			colDef0.MaxNumKey = 0;
			ColumnDefinition colDef1 = new ColumnDefinition("contexttype", DataType.Integer);
			colDef1.Property = "_contexttype";
			colDef1.IsPrimary = false;
			colDef1.IsIdentity = false;
			colDef1.MaxNumKey = 0;
			ColumnDefinition colDef2 = new ColumnDefinition("selectedlayout", DataType.Integer);
			colDef2.Property = "_selectedlayout";
			colDef2.IsPrimary = false;
			colDef2.IsIdentity = false;
			colDef2.MaxNumKey = 0;

			// This unique index on usernum and contexttype allows at most one selected layout per
			// user for each context type. Saving a second row for the same pair conflicts with it.
			IndexDefinition idx0 = new IndexDefinition("unityimglayouts1", new ColumnDefinition[] {colDef0, colDef1}, DbSpace.Configuration);
			idx0.IsUnique = true;
			// No column is primary, so rows are found through the unique index pair rather than a
			// generated key.
			return new TableDefinition("unityimglayouts", new ColumnDefinition[]{colDef0, colDef1, colDef2}, new IndexDefinition[]{idx0}, DbSpace.Configuration, typeof(unityimglayouts), "dranerel");
		}
		#endregion
	}
	#region Provider Class
	#endregion
}
