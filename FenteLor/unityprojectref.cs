using System;
using System.IO;
using System.Xml.Serialization;
using Meldanix.Data;
using FenteLor;
namespace FenteLor
{
	/// <summary>This class represents a single row of data from the table defined in the schema as "unityprojectref".</summary>
	[Serializable()]
	public sealed class unityprojectref : DataObject
	{
		#region Properties
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// This row has no key of its own and is never given a generated number, so each row is
		/// identified only by the values of its three columns.
		/// </summary>
		private long _unityprojectnum = (long)0;
		private long _projectversionnum = (long)0;
		private long _unityassemblynum = (long)0;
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
		public long projectversionnum
		{
			get { return _projectversionnum; }
			set { setFieldIfDifferent(ref _projectversionnum, value, "projectversionnum"); }
		}
		/// <summary>Used to view or modify a value in the associated column in the database.  Must not be NULL.</summary>
		public long unityassemblynum
		{
			get { return _unityassemblynum; }
			set { setFieldIfDifferent(ref _unityassemblynum, value, "unityassemblynum"); }
		}
		#endregion

		#region Constructors
		#endregion


		#region Metadata about this table in the database
		public static class Columns
	{
			public static readonly IntegerColumn UNITYPROJECTNUM = DatabaseColumn.Create<IntegerColumn>("unityprojectnum", _tableDef);
			public static readonly IntegerColumn PROJECTVERSIONNUM = DatabaseColumn.Create<IntegerColumn>("projectversionnum", _tableDef);
			public static readonly IntegerColumn UNITYASSEMBLYNUM = DatabaseColumn.Create<IntegerColumn>("unityassemblynum", _tableDef);

			public static readonly AllColumns All = DatabaseColumn.Create(UNITYPROJECTNUM, PROJECTVERSIONNUM, UNITYASSEMBLYNUM);
		}
		public static class ColumnNames
		{
			public const string UNITYPROJECTNUM = "unityprojectnum";
			public const string PROJECTVERSIONNUM = "projectversionnum";
			public const string UNITYASSEMBLYNUM = "unityassemblynum";
		}

		public static string TableName
		{
			 get { return _tableName ?? (_tableName = typeof(unityprojectref).Name);}
		}
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				// The mapper fills the fields by reference, so loaded values skip
				// setFieldIfDifferent.
				objectMapper.MapColumn(ref _unityprojectnum, Columns.UNITYPROJECTNUM);
				objectMapper.MapColumn(ref _projectversionnum, Columns.PROJECTVERSIONNUM);
				objectMapper.MapColumn(ref _unityassemblynum, Columns.UNITYASSEMBLYNUM);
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
			ColumnDefinition colDef1 = new ColumnDefinition("projectversionnum", DataType.Integer);
			colDef1.Property = "_projectversionnum";
			colDef1.IsPrimary = false;
			colDef1.IsIdentity = false;
			colDef1.MaxNumKey = 0;
			ColumnDefinition colDef2 = new ColumnDefinition("unityassemblynum", DataType.Integer);
			colDef2.Property = "_unityassemblynum";
			colDef2.IsPrimary = false;
			colDef2.IsIdentity = false;
			colDef2.MaxNumKey = 0;

			// This index on project number and version number is not unique, so one project
			// version can have many assembly references. Nothing in this index stops the same
			// assembly being listed twice for one version.
			IndexDefinition idx0 = new IndexDefinition("unityprojectref1", new ColumnDefinition[] {colDef0, colDef1}, DbSpace.Configuration);
			// No column is primary, so updating or deleting a single reference needs all three
			// values to pick out the row.
			return new TableDefinition("unityprojectref", new ColumnDefinition[]{colDef0, colDef1, colDef2}, new IndexDefinition[]{idx0}, DbSpace.Configuration, typeof(unityprojectref), "dranerel");
		}
		#endregion
	}
	#region Provider Class
	#endregion
}
