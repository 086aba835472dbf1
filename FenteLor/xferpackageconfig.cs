/*
 * Maps one row of the xferpackageconfig table onto a serializable DataObject with nine columns,
 * keyed by the integer xferpackagenum. The shared _tableDef from initTableDef marks that column as
 * primary with MaxNumKey 300 and puts it in the single index xferpackageconfig1. Columns reads the
 * same _tableDef when it is first touched. Properties write through setFieldIfDifferent with
 * ColumnNames constants, and InitializeColumns binds each backing field to its Columns entry.
 * SetMaxnumKey fills the key from KeyGenerator only while it is still 0, so a new row gets its key
 * only once that method is called.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	#region Table Class
	[Serializable]
	public sealed class xferpackageconfig : DataObject
	{
		#region Column Definitions
		public static class Columns
		{
			public static readonly IntegerColumn XFERPACKAGENUM = DatabaseColumn.Create<IntegerColumn>("xferpackagenum", _tableDef);
			public static readonly CharColumn PACKAGENAME = DatabaseColumn.Create<CharColumn>("packagename", _tableDef);
			public static readonly CharColumn SERVERPACKAGEID = DatabaseColumn.Create<CharColumn>("serverpackageid", _tableDef);
			public static readonly IntegerColumn FILEIDVERSION = DatabaseColumn.Create<IntegerColumn>("fileidversion", _tableDef);
			public static readonly IntegerColumn BROWSEBYALL = DatabaseColumn.Create<IntegerColumn>("browsebyall", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly VarcharColumn CONFIGXML = DatabaseColumn.Create<VarcharColumn>("configxml", _tableDef);
			public static readonly IntegerColumn FORMITEMNUM = DatabaseColumn.Create<IntegerColumn>("formitemnum", _tableDef);
			public static readonly CharColumn AUTONAMESTRING = DatabaseColumn.Create<CharColumn>("autonamestring", _tableDef);
			/// <summary>
			/// All holds the nine columns in definition order. A new column must be listed here
			/// too.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{
				XFERPACKAGENUM, PACKAGENAME, SERVERPACKAGEID, FILEIDVERSION, BROWSEBYALL, 
				FLAGS, CONFIGXML, FORMITEMNUM, AUTONAMESTRING});
		}
		// Standard column name constants.
		public static class ColumnNames
		{
			/// <summary>
			/// Passed by the setters below. Each must match the name string in initTableDef and in
			/// Columns.
			/// </summary>
			public const string XFERPACKAGENUM = "xferpackagenum";
			public const string PACKAGENAME = "packagename";
			public const string SERVERPACKAGEID = "serverpackageid";
			public const string FILEIDVERSION = "fileidversion";
			public const string BROWSEBYALL = "browsebyall";
			public const string FLAGS = "flags";
			public const string CONFIGXML = "configxml";
			public const string FORMITEMNUM = "formitemnum";
			public const string AUTONAMESTRING = "autonamestring";
		}
		// Table definition.
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		#endregion

		#region Static Constructor
		/// <summary>
		/// The index is built from columns[0], so xferpackagenum must remain the first entry;
		/// inserting a column before it would index the wrong one. The table and its index both go
		/// into DbSpace.Index. Like Columns, this uses plain strings because Columns reads
		/// _tableDef, which is still null while this runs.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// Construct columns.
			var columns = new ColumnDefinition[]{
				new ColumnDefinition("xferpackagenum", DataType.Integer) { Property="_xferpackagenum", IsPrimary=true, MaxNumKey=300 },
				new ColumnDefinition("packagename", DataType.Char, 100) { Property="_packagename" },
				new ColumnDefinition("serverpackageid", DataType.Char, 100) { Property="_serverpackageid" },
				new ColumnDefinition("fileidversion", DataType.Integer) { Property="_fileidversion" },
				new ColumnDefinition("browsebyall", DataType.Integer) { Property="_browsebyall" },
				new ColumnDefinition("flags", DataType.Integer) { Property="_flags" },
				new ColumnDefinition("configxml", DataType.Varchar, 64000) { Property="_configxml" },
				new ColumnDefinition("formitemnum", DataType.Integer) { Property="_formitemnum" },
				new ColumnDefinition("autonamestring", DataType.Char, 150) { Property="_autonamestring" }};
			// Construct indexes.
			IndexDefinition[] indexes = new IndexDefinition[]{
				new IndexDefinition("xferpackageconfig1", new ColumnDefinition[]{
						columns[0]}, DbSpace.Index)
			};
			
			// Initialize our metadata.
			return new TableDefinition("xferpackageconfig", columns,
				indexes,
				DbSpace.Index,
				typeof(xferpackageconfig), "dranerel");
		}
		#endregion

		#region Public Members
		
		/// <summary>
		/// Lazily caches the class name, which matches the table name given to TableDefinition.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(xferpackageconfig).Name;
				}
				return _tableName;
			}
		}
		
		
		#endregion

		#region Field Properties
		/// <summary>
		/// The primary key. A value of 0 means it is not yet assigned, and SetMaxnumKey tests for
		/// that.
		/// </summary>
		public Int64 xferpackagenum
		{
			get { return _xferpackagenum; }
			set { setFieldIfDifferent(ref _xferpackagenum, value, ColumnNames.XFERPACKAGENUM); }
		}
		public string packagename
		{
			get { return _packagename; }
			set { setFieldIfDifferent(ref _packagename, value, ColumnNames.PACKAGENAME); }
		}
		public string serverpackageid
		{
			get { return _serverpackageid; }
			set { setFieldIfDifferent(ref _serverpackageid, value, ColumnNames.SERVERPACKAGEID); }
		}
		public Int64 fileidversion
		{
			get { return _fileidversion; }
			set { setFieldIfDifferent(ref _fileidversion, value, ColumnNames.FILEIDVERSION); }
		}
		public Int64 browsebyall
		{
			get { return _browsebyall; }
			set { setFieldIfDifferent(ref _browsebyall, value, ColumnNames.BROWSEBYALL); }
		}
		public Int64 flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS); }
		}
		/// <summary>
		/// Backed by a Varchar column of up to 64000 characters, the only variable-length text
		/// column here.
		/// </summary>
		public string configxml
		{
			get { return _configxml; }
			set { setFieldIfDifferent(ref _configxml, value, ColumnNames.CONFIGXML); }
		}
		public Int64 formitemnum
		{
			get { return _formitemnum; }
			set { setFieldIfDifferent(ref _formitemnum, value, ColumnNames.FORMITEMNUM); }
		}
		public string autonamestring
		{
			get { return _autonamestring; }
			set { setFieldIfDifferent(ref _autonamestring, value, ColumnNames.AUTONAMESTRING); }
		}
		
		#endregion
		
		#region Field Variables
		/// <summary>
		/// The key starts at 0 so a fresh object is picked up by SetMaxnumKey. Text fields start
		/// from Common.Default.ONBASE_DEFAULT_STRING rather than null.
		/// </summary>
		private Int64 _xferpackagenum = 0;
		private string _packagename = Common.Default.ONBASE_DEFAULT_STRING;
		private string _serverpackageid = Common.Default.ONBASE_DEFAULT_STRING;
		private Int64 _fileidversion = 0;
		private Int64 _browsebyall = 0;
		private Int64 _flags = 0;
		private string _configxml = Common.Default.ONBASE_DEFAULT_STRING;
		private Int64 _formitemnum = 0;
		private string _autonamestring = Common.Default.ONBASE_DEFAULT_STRING;
		#endregion
		
		#region Private Members
		private static string _tableName = null;
		#endregion
		
		/// <summary>
		/// Binds every backing field, the key included, to its Columns entry by reference. A field
		/// added to initTableDef but not here is never passed to the mapper.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((IDataObjectMapper objectMapper) => 
										{objectMapper.MapColumn(ref _xferpackagenum, Columns.XFERPACKAGENUM); 
										objectMapper.MapColumn(ref _packagename, Columns.PACKAGENAME); 
										objectMapper.MapColumn(ref _serverpackageid, Columns.SERVERPACKAGEID); 
										objectMapper.MapColumn(ref _fileidversion, Columns.FILEIDVERSION);
										objectMapper.MapColumn(ref _browsebyall, Columns.BROWSEBYALL);
										objectMapper.MapColumn(ref _flags, Columns.FLAGS);
										objectMapper.MapColumn(ref _configxml, Columns.CONFIGXML); 
										objectMapper.MapColumn(ref _formitemnum, Columns.FORMITEMNUM);
										objectMapper.MapColumn(ref _autonamestring, Columns.AUTONAMESTRING);});
		}
		
		/// <summary>
		/// Only a zero key is replaced, and the new value goes through the property setter. For
		/// example, a new object with xferpackagenum 0 gets whatever GenerateLegacyKey returns for
		/// dataSourceName and LegacyKeys.XFERPackageNum. An object already holding 42 keeps 42, and
		/// a second call after generation changes nothing.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if (xferpackagenum == 0)
			{
				xferpackagenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.XFERPackageNum);
			}
			
		}

		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}
	 }
	#endregion
}
