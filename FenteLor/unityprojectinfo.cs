using System;
using System.IO;
using System.Xml.Serialization;
using Meldanix.Data;
using FenteLor;
using FenteLor.Common;
namespace FenteLor
{
	/// <summary>This class represents a single row of data from the table defined in the schema as "unityprojectinfo".</summary>
	[Serializable()]
	public sealed class unityprojectinfo : DataObject
	{
		#region Properties
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		private long _unityprojectnum = (long)0;
		/// <summary>
		/// The string and date fields start at shared defaults instead of null, which matches the
		/// rule that these columns must not be NULL.
		/// </summary>
		private string _unityprojectname = Default.ONBASE_DEFAULT_STRING;
		private string _unityprojectdesc = Default.ONBASE_DEFAULT_STRING;
		private long _projectlanguage = (long)0;
		private DateTime _lastmodified = Default.ONBASE_DEFAULT_DATETIME;
		private long _usernum = (long)0;
		private long _currentversion = (long)0;
		private long _unityprojecttype = (long)0;
		private string _unityprojectguid = Default.ONBASE_DEFAULT_STRING;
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
		public string unityprojectname
		{
			get { return _unityprojectname; }
			set { setFieldIfDifferent(ref _unityprojectname, value, "unityprojectname"); }
		}
		/// <summary>Used to view or modify a value in the associated column in the database.  Must not be NULL.</summary>
		public string unityprojectdesc
		{
			get { return _unityprojectdesc; }
			set { setFieldIfDifferent(ref _unityprojectdesc, value, "unityprojectdesc"); }
		}
		/// <summary>Used to view or modify a value in the associated column in the database.  Must not be NULL.</summary>
		public long projectlanguage
		{
			get { return _projectlanguage; }
			set { setFieldIfDifferent(ref _projectlanguage, value, "projectlanguage"); }
		}
		/// <summary>Used to view or modify a value in the associated column in the database.  Must not be NULL.</summary>
		public DateTime lastmodified
		{
			get { return _lastmodified; }
			set { setFieldIfDifferent(ref _lastmodified, value, "lastmodified"); }
		}
		/// <summary>Used to view or modify a value in the associated column in the database.  Must not be NULL.</summary>
		public long usernum
		{
			get { return _usernum; }
			set { setFieldIfDifferent(ref _usernum, value, "usernum"); }
		}
		/// <summary>Used to view or modify a value in the associated column in the database.  Must not be NULL.</summary>
		public long currentversion
		{
			get { return _currentversion; }
			set { setFieldIfDifferent(ref _currentversion, value, "currentversion"); }
		}
		/// <summary>Used to view or modify a value in the associated column in the database.  Must not be NULL.</summary>
		public long unityprojecttype
		{
			get { return _unityprojecttype; }
			set { setFieldIfDifferent(ref _unityprojecttype, value, "unityprojecttype"); }
		}
		/// <summary>Used to view or modify a value in the associated column in the database.  Must not be NULL.</summary>
		public string unityprojectguid
		{
			get { return _unityprojectguid; }
			set { setFieldIfDifferent(ref _unityprojectguid, value, "unityprojectguid"); }
		}
		#endregion

		#region Constructors
		#endregion


		#region Metadata about this table in the database
		public static class Columns
	{
			/// <summary>
			/// These names must match the column definitions built in initTableDef, because each
			/// column is looked up in _tableDef by name.
			/// </summary>
			public static readonly IntegerColumn UNITYPROJECTNUM = DatabaseColumn.Create<IntegerColumn>("unityprojectnum", _tableDef);
			public static readonly CharColumn UNITYPROJECTNAME = DatabaseColumn.Create<CharColumn>("unityprojectname", _tableDef);
			public static readonly CharColumn UNITYPROJECTDESC = DatabaseColumn.Create<CharColumn>("unityprojectdesc", _tableDef);
			public static readonly IntegerColumn PROJECTLANGUAGE = DatabaseColumn.Create<IntegerColumn>("projectlanguage", _tableDef);
			public static readonly DateTimeColumn LASTMODIFIED = DatabaseColumn.Create<DateTimeColumn>("lastmodified", _tableDef);
			public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
			public static readonly IntegerColumn CURRENTVERSION = DatabaseColumn.Create<IntegerColumn>("currentversion", _tableDef);
			public static readonly IntegerColumn UNITYPROJECTTYPE = DatabaseColumn.Create<IntegerColumn>("unityprojecttype", _tableDef);
			public static readonly CharColumn UNITYPROJECTGUID = DatabaseColumn.Create<CharColumn>("unityprojectguid", _tableDef);

			public static readonly AllColumns All = DatabaseColumn.Create(UNITYPROJECTNUM, UNITYPROJECTNAME, UNITYPROJECTDESC, PROJECTLANGUAGE, LASTMODIFIED, USERNUM, CURRENTVERSION, UNITYPROJECTTYPE, UNITYPROJECTGUID);
		}
		public static class ColumnNames
		{
			public const string UNITYPROJECTNUM = "unityprojectnum";
			public const string UNITYPROJECTNAME = "unityprojectname";
			public const string UNITYPROJECTDESC = "unityprojectdesc";
			public const string PROJECTLANGUAGE = "projectlanguage";
			public const string LASTMODIFIED = "lastmodified";
			public const string USERNUM = "usernum";
			public const string CURRENTVERSION = "currentversion";
			public const string UNITYPROJECTTYPE = "unityprojecttype";
			public const string UNITYPROJECTGUID = "unityprojectguid";
		}

		public static string TableName
		{
			 get { return _tableName ?? (_tableName = typeof(unityprojectinfo).Name);}
		}
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				// Fields are filled by reference through the mapper, which bypasses
				// setFieldIfDifferent, so values read from the database are not recorded as
				// changes.
				objectMapper.MapColumn(ref _unityprojectnum, Columns.UNITYPROJECTNUM);
				objectMapper.MapColumn(ref _unityprojectname, Columns.UNITYPROJECTNAME);
				objectMapper.MapColumn(ref _unityprojectdesc, Columns.UNITYPROJECTDESC);
				objectMapper.MapColumn(ref _projectlanguage, Columns.PROJECTLANGUAGE);
				objectMapper.MapColumn(ref _lastmodified, Columns.LASTMODIFIED);
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref _currentversion, Columns.CURRENTVERSION);
				objectMapper.MapColumn(ref _unityprojecttype, Columns.UNITYPROJECTTYPE);
				objectMapper.MapColumn(ref _unityprojectguid, Columns.UNITYPROJECTGUID);
			});
		}
		/// <summary>Set the value of Maxnum primary key fields for the current data object</summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Zero means no project number has been assigned yet. A number already set, for
			// example one copied from another row, is kept as it is. SetMaxnumKey is therefore
			// safe to call more than once on the same object.
			if (unityprojectnum == 0)
			{
				// The next number comes from the legacy key counter for this data source, not from
				// a database identity column, which is why IsIdentity is false on this column.
				this.unityprojectnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.UnityProjectNum);
			}
		}
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition colDef0 = new ColumnDefinition("unityprojectnum", DataType.Integer);
			colDef0.Property = "_unityprojectnum";
			colDef0.IsPrimary = true;
			colDef0.IsIdentity = false;
			// This is the only column here with a non-zero MaxNumKey, and it is the primary key
			// that SetMaxnumKey fills in.
			colDef0.MaxNumKey = 397;
			// Name and description are limited to 255 characters, while the guid column is limited
			// to 40.
			ColumnDefinition colDef1 = new ColumnDefinition("unityprojectname", DataType.Char, 255);
			colDef1.Property = "_unityprojectname";
			colDef1.IsPrimary = false;
			colDef1.IsIdentity = false;
			colDef1.MaxNumKey = 0;
			ColumnDefinition colDef2 = new ColumnDefinition("unityprojectdesc", DataType.Char, 255);
			colDef2.Property = "_unityprojectdesc";
			colDef2.IsPrimary = false;
			colDef2.IsIdentity = false;
			colDef2.MaxNumKey = 0;
			ColumnDefinition colDef3 = new ColumnDefinition("projectlanguage", DataType.Integer);
			colDef3.Property = "_projectlanguage";
			colDef3.IsPrimary = false;
			colDef3.IsIdentity = false;
			colDef3.MaxNumKey = 0;
			ColumnDefinition colDef4 = new ColumnDefinition("lastmodified", DataType.DateTime);
			colDef4.Property = "_lastmodified";
			colDef4.IsPrimary = false;
			colDef4.IsIdentity = false;
			colDef4.MaxNumKey = 0;
			ColumnDefinition colDef5 = new ColumnDefinition("usernum", DataType.Integer);
			colDef5.Property = "_usernum";
			colDef5.IsPrimary = false;
			colDef5.IsIdentity = false;
			colDef5.MaxNumKey = 0;
			ColumnDefinition colDef6 = new ColumnDefinition("currentversion", DataType.Integer);
			colDef6.Property = "_currentversion";
			colDef6.IsPrimary = false;
			colDef6.IsIdentity = false;
			colDef6.MaxNumKey = 0;
			ColumnDefinition colDef7 = new ColumnDefinition("unityprojecttype", DataType.Integer);
			colDef7.Property = "_unityprojecttype";
			colDef7.IsPrimary = false;
			colDef7.IsIdentity = false;
			colDef7.MaxNumKey = 0;
			ColumnDefinition colDef8 = new ColumnDefinition("unityprojectguid", DataType.Char, 40);
			colDef8.Property = "_unityprojectguid";
			colDef8.IsPrimary = false;
			colDef8.IsIdentity = false;
			colDef8.MaxNumKey = 0;

			// The unique index on the project number enforces at most one row per project.
			IndexDefinition idx0 = new IndexDefinition("unityprojectinfo1", new ColumnDefinition[] {colDef0}, DbSpace.Configuration);
			idx0.IsUnique = true;
			// This index on usernum is not unique, so one user can own many projects.
			IndexDefinition idx1 = new IndexDefinition("unityprojectinfo2", new ColumnDefinition[] {colDef5}, DbSpace.Configuration);
			return new TableDefinition("unityprojectinfo", new ColumnDefinition[]{colDef0, colDef1, colDef2, colDef3, colDef4, colDef5, colDef6, colDef7, colDef8}, new IndexDefinition[]{idx0, idx1}, DbSpace.Configuration, typeof(unityprojectinfo), "dranerel");
		}
		#endregion
	}
	#region Provider Class

	#endregion
}
