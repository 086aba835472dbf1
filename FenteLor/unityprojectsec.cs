using System;
using System.IO;
using System.Xml.Serialization;
using Meldanix.Data;
using FenteLor;
namespace FenteLor
{
	/// <summary>This class represents a single row of data from the table defined in the schema as "unityprojectsec".</summary>
	[Serializable()]
	public sealed class unityprojectsec : DataObject
	{
		#region Properties
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Flags defaults to zero, so a new row has no flag bits set.
		/// </summary>
		private long _unityprojectnum = (long)0;
		private long _usergroupnum = (long)0;
		private long _flags = (long)0;
		private static string _tableName = null;
		/// <summary>Provide access to the table definition object. For internal use.</summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		/// <summary>Used to view or modify a value in the associated column in the database.  Must not be NULL.</summary>
		public long unityprojectnum
		{
			get { return _unityprojectnum; }
			set { setFieldIfDifferent(ref _unityprojectnum, value, "unityprojectnum"); }
		}
		/// <summary>Used to view or modify a value in the associated column in the database.  Must not be NULL.</summary>
		public long usergroupnum
		{
			get { return _usergroupnum; }
			set { setFieldIfDifferent(ref _usergroupnum, value, "usergroupnum"); }
		}
		/// <summary>Used to view or modify a value in the associated column in the database.  Must not be NULL.</summary>
		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}
		#endregion

		#region Constructors
		#endregion


		#region Metadata about this table in the database
		public static class Columns
	{
			public static readonly IntegerColumn UNITYPROJECTNUM = DatabaseColumn.Create<IntegerColumn>("unityprojectnum", _tableDef);
			public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

			public static readonly AllColumns All = DatabaseColumn.Create(UNITYPROJECTNUM, USERGROUPNUM, FLAGS);
		}
		public static class ColumnNames
		{
			public const string UNITYPROJECTNUM = "unityprojectnum";
			public const string USERGROUPNUM = "usergroupnum";
			public const string FLAGS = "flags";
		}

		public static string TableName
		{
			 get { return _tableName ?? (_tableName = typeof(unityprojectsec).Name);}
		}
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				// Fields are filled by reference, so the values loaded here are not tracked as
				// changes.
				objectMapper.MapColumn(ref _unityprojectnum, Columns.UNITYPROJECTNUM);
				objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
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
			ColumnDefinition colDef0 = new ColumnDefinition("unityprojectnum", DataType.Integer);
			colDef0.Property = "_unityprojectnum";
			colDef0.IsPrimary = false;
			colDef0.IsIdentity = false;
			colDef0.MaxNumKey = 0;
			ColumnDefinition colDef1 = new ColumnDefinition("usergroupnum", DataType.Integer);
			colDef1.Property = "_usergroupnum";
			colDef1.IsPrimary = false;
			colDef1.IsIdentity = false;
			colDef1.MaxNumKey = 0;
			ColumnDefinition colDef2 = new ColumnDefinition("flags", DataType.Integer);
			colDef2.Property = "_flags";
			colDef2.IsPrimary = false;
			colDef2.IsIdentity = false;
			colDef2.MaxNumKey = 0;

			// Both indexes are single-column and not unique, so lookups by project or by group are
			// supported, but the same project and group pair can be stored more than once.
			IndexDefinition idx0 = new IndexDefinition("unityprojectsec1", new ColumnDefinition[] {colDef0}, DbSpace.Configuration);
			IndexDefinition idx1 = new IndexDefinition("unityprojectsec2", new ColumnDefinition[] {colDef1}, DbSpace.Configuration);
			return new TableDefinition("unityprojectsec", new ColumnDefinition[]{colDef0, colDef1, colDef2}, new IndexDefinition[]{idx0, idx1}, DbSpace.Configuration, typeof(unityprojectsec), "dranerel");
		}
		#endregion
	}
	#region Provider Class
	#endregion
}
