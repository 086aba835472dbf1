using System;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// The direct connect ODBC input table. 
	/// Holds the SQL commands, data source and credentials used to execute SQL on an external database and import the return value.
	/// </summary>
	[Serializable]
	public sealed class dcodbcinput : DataObject
	{
		#region generated
		/// <summary>
		/// Unique key for this table.
		/// </summary>
		public long dcodbcinputnum
      { 
          // Like the other setters, this passes the column name as a string, so it must match the
          // definition below.
          get{ return _dcodbcinputnum; }
          set { setFieldIfDifferent(ref _dcodbcinputnum, value, "dcodbcinputnum"); }
      }
		private long _dcodbcinputnum;

		/// <summary>
		/// The name of the ODBC input configuration.
		/// </summary>
		public string dcodbcinputname
      { 
          get{ return _dcodbcinputname; }
          set { setFieldIfDifferent(ref _dcodbcinputname, value, "dcodbcinputname"); }
      }
		private string _dcodbcinputname = Common.Default.ONBASE_DEFAULT_STRING;

		public long dctemplatenum
      { 
          get{ return _dctemplatenum; }
          set { setFieldIfDifferent(ref _dctemplatenum, value, "dctemplatenum"); }
      }
		private long _dctemplatenum;

		/// <summary>
		/// The SQL text that will execute on the external database system and return import data from that system.
		/// </summary>
		public string dcsqltext
      { 
          get{ return _dcsqltext; }
          set { setFieldIfDifferent(ref _dcsqltext, value, "dcsqltext"); }
      }
		/// <summary>
		/// Unlike the other text columns, the SQL text is a Varchar of up to 64000 characters. The
		/// Char columns here hold 40 to 255 characters.
		/// </summary>
		private string _dcsqltext = Common.Default.ONBASE_DEFAULT_STRING;

		/// <summary>
		/// The name of the ODBC DSN or DSN alias that will be used to specify the ODBC connection to use during execution of this process.
		/// </summary>
		public string odbcdatasource
      { 
          get{ return _odbcdatasource; }
          set { setFieldIfDifferent(ref _odbcdatasource, value, "odbcdatasource"); }
      }
		private string _odbcdatasource = Common.Default.ONBASE_DEFAULT_STRING;

		/// <summary>
		/// The username to use to authenticate to the ODBC data source that will return DC Input data.  
		/// </summary>
		public string odbcusername
      { 
          get{ return _odbcusername; }
          set { setFieldIfDifferent(ref _odbcusername, value, "odbcusername"); }
      }
		private string _odbcusername = Common.Default.ONBASE_DEFAULT_STRING;

		/// <summary>
		/// The password to use to authenticate to the ODBC data source that will return DC Input data. 
		/// It is encrypted using the type stored in encryptiontype.
		/// </summary>
		public string odbcpassword
      { 
          get{ return _odbcpassword; }
          set { setFieldIfDifferent(ref _odbcpassword, value, "odbcpassword"); }
      }
		/// <summary>
		/// Holds the encrypted text, not the plain password. It is read back together with
		/// encryptiontype and initvectordata, so those three fields must be saved together.
		/// </summary>
		private string _odbcpassword = Common.Default.ONBASE_DEFAULT_STRING;

		/// <summary>
		/// The type of encryption used to encrypt the password.
		/// </summary>
		public long encryptiontype
      { 
          get{ return _encryptiontype; }
          set { setFieldIfDifferent(ref _encryptiontype, value, "encryptiontype"); }
      }
		private long _encryptiontype;

		/// <summary>
		/// The initial vector used for encryption.
		/// </summary>
		public string initvectordata
      { 
          get{ return _initvectordata; }
          set { setFieldIfDifferent(ref _initvectordata, value, "initvectordata"); }
      }
		/// <summary>
		/// Stored as a string of up to 255 characters beside the password. Changing one of the pair
		/// without the other leaves a password that can no longer be decrypted.
		/// </summary>
		private string _initvectordata = Common.Default.ONBASE_DEFAULT_STRING;

		/// <summary>
		/// The name of this table.
		/// </summary>
		public static string TableName { get { if(_tableName == null){ _tableName = typeof(dcodbcinput).Name;} return _tableName;}}
		/// <summary>
		/// Built from the class name on first read, so it matches the "dcodbcinput" literal only
		/// while the class keeps this name.
		/// </summary>
		private static string _tableName;
		/// <summary>
		/// Nested class containing properties that return references to columns in this table.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Reference to the dcodbcinputnum column.
			/// </summary>
			public static readonly IntegerColumn DCODBCINPUTNUM = DatabaseColumn.Create<IntegerColumn>("dcodbcinputnum", _tableDef);
			/// <summary>
			/// Reference to the dcodbcinputname column.
			/// </summary>
			public static readonly CharColumn DCODBCINPUTNAME = DatabaseColumn.Create<CharColumn>("dcodbcinputname", _tableDef);
			/// <summary>
			/// Reference to the dctemplatenum column.
			/// </summary>
			public static readonly IntegerColumn DCTEMPLATENUM = DatabaseColumn.Create<IntegerColumn>("dctemplatenum", _tableDef);
			/// <summary>
			/// Reference to the dcsqltext column.
			/// </summary>
			public static readonly VarcharColumn DCSQLTEXT = DatabaseColumn.Create<VarcharColumn>("dcsqltext", _tableDef);
			/// <summary>
			/// Reference to the odbcdatasource column.
			/// </summary>
			public static readonly CharColumn ODBCDATASOURCE = DatabaseColumn.Create<CharColumn>("odbcdatasource", _tableDef);
			/// <summary>
			/// Reference to the odbcusername column.
			/// </summary>
			public static readonly CharColumn ODBCUSERNAME = DatabaseColumn.Create<CharColumn>("odbcusername", _tableDef);
			/// <summary>
			/// Reference to the odbcpassword column.
			/// </summary>
			public static readonly CharColumn ODBCPASSWORD = DatabaseColumn.Create<CharColumn>("odbcpassword", _tableDef);
			/// <summary>
			/// Reference to the encryptiontype column.
			/// </summary>
			public static readonly IntegerColumn ENCRYPTIONTYPE = DatabaseColumn.Create<IntegerColumn>("encryptiontype", _tableDef);
			/// <summary>
			/// Reference to the initvectordata column.
			/// </summary>
			public static readonly CharColumn INITVECTORDATA = DatabaseColumn.Create<CharColumn>("initvectordata", _tableDef);

			/// <summary>
			/// Represents all the columns in this table.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
				DCODBCINPUTNUM,
				DCODBCINPUTNAME,
				DCTEMPLATENUM,
				DCSQLTEXT,
				ODBCDATASOURCE,
				ODBCUSERNAME,
				ODBCPASSWORD,
				ENCRYPTIONTYPE,
				INITVECTORDATA});
		}
		/// <summary>
		/// Nested class containing the string names of the columns in this table.
		/// Can be used to reference columns by name in the other data services database methods.
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// Reference to the dcodbcinputnum column name.
			/// </summary>
			public const string DCODBCINPUTNUM = "dcodbcinputnum";
			/// <summary>
			/// Reference to the dcodbcinputname column name.
			/// </summary>
			public const string DCODBCINPUTNAME = "dcodbcinputname";
			/// <summary>
			/// Reference to the dctemplatenum column name.
			/// </summary>
			public const string DCTEMPLATENUM = "dctemplatenum";
			/// <summary>
			/// Reference to the dcsqltext column name.
			/// </summary>
			public const string DCSQLTEXT = "dcsqltext";
			/// <summary>
			/// Reference to the odbcdatasource column name.
			/// </summary>
			public const string ODBCDATASOURCE = "odbcdatasource";
			/// <summary>
			/// Reference to the odbcusername column name.
			/// </summary>
			public const string ODBCUSERNAME = "odbcusername";
			/// <summary>
			/// Reference to the odbcpassword column name.
			/// </summary>
			public const string ODBCPASSWORD = "odbcpassword";
			/// <summary>
			/// Reference to the encryptiontype column name.
			/// </summary>
			public const string ENCRYPTIONTYPE = "encryptiontype";
			/// <summary>
			/// Reference to the initvectordata column name.
			/// </summary>
			public const string INITVECTORDATA = "initvectordata";
		}
		/// <summary>
		/// Implementation of GetTableDefinition(), which simply returns the generated
		/// _tableDef static member.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		/// <summary>
		/// The Columns fields are created from this definition, so initTableDef must not use
		/// Columns.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Every field that should be loaded and saved must be mapped here. A field missing
			// from this action keeps its default.
			builder.SetMapAction(objectMapper =>
			{
				// Kept in the same order as the column definitions and Columns.All.
				objectMapper.MapColumn(ref _dcodbcinputnum, Columns.DCODBCINPUTNUM);
				objectMapper.MapColumn(ref _dcodbcinputname, Columns.DCODBCINPUTNAME);
				objectMapper.MapColumn(ref _dctemplatenum, Columns.DCTEMPLATENUM);
				objectMapper.MapColumn(ref _dcsqltext, Columns.DCSQLTEXT);
				objectMapper.MapColumn(ref _odbcdatasource, Columns.ODBCDATASOURCE);
				objectMapper.MapColumn(ref _odbcusername, Columns.ODBCUSERNAME);
				objectMapper.MapColumn(ref _odbcpassword, Columns.ODBCPASSWORD);
				objectMapper.MapColumn(ref _encryptiontype, Columns.ENCRYPTIONTYPE);
				objectMapper.MapColumn(ref _initvectordata, Columns.INITVECTORDATA);
			});
		}

		/// <summary>
		/// Implementation of SetMaxnumKey, which fetches and assigns an appropriate 
		/// key value to the primary key column.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// A zero key means the row is new. Only then is a key drawn from the legacy counter,
			// so an existing key is never replaced.
			if(dcodbcinputnum==0)
			{
				// The key comes from the legacy counter on the named data source, not from the
				// database. Because IsIdentity is false for this column, this is the only place a
				// new row gets its key.
				dcodbcinputnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.DCODBCInputNum);
			}
		}
		/// <summary>
		/// Returns whether or not the class uses non standard key generation.
		/// </summary>
		public override bool UseNonStandardKeyGeneration { get { return false;}}
		#endregion

		#region generated code for initTableDef()
		/// <summary>
		/// Initializes the static member of this class, which contains
		/// the TableDefinition generated from this definition file.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columns =
			{
				new ColumnDefinition("dcodbcinputnum", DataType.Long){
					// This is the only primary key, with a nonzero MaxNumKey and IsIdentity false.
					// Its key comes only from SetMaxnumKey.
					IsPrimary = true, IsIdentity = false, MaxNumKey = 280,
					Property = "_dcodbcinputnum",
				},
				new ColumnDefinition("dcodbcinputname", DataType.Char, 40){
					IsPrimary = false, IsIdentity = false, MaxNumKey = 0,
					Property = "_dcodbcinputname",
				},
				new ColumnDefinition("dctemplatenum", DataType.Long){
					IsPrimary = false, IsIdentity = false, MaxNumKey = 0,
					Property = "_dctemplatenum",
				},
				new ColumnDefinition("dcsqltext", DataType.Varchar, 64000){
					IsPrimary = false, IsIdentity = false, MaxNumKey = 0,
					Property = "_dcsqltext",
				},
				new ColumnDefinition("odbcdatasource", DataType.Char, 100){
					IsPrimary = false, IsIdentity = false, MaxNumKey = 0,
					Property = "_odbcdatasource",
				},
				new ColumnDefinition("odbcusername", DataType.Char, 75){
					IsPrimary = false, IsIdentity = false, MaxNumKey = 0,
					Property = "_odbcusername",
				},
				new ColumnDefinition("odbcpassword", DataType.Char, 255){
					IsPrimary = false, IsIdentity = false, MaxNumKey = 0,
					Property = "_odbcpassword",
				},
				new ColumnDefinition("encryptiontype", DataType.Long){
					IsPrimary = false, IsIdentity = false, MaxNumKey = 0,
					Property = "_encryptiontype",
				},
				new ColumnDefinition("initvectordata", DataType.Char, 255){
					IsPrimary = false, IsIdentity = false, MaxNumKey = 0,
					Property = "_initvectordata",
				},
			};
			// The index picks its column by position, columns[0]. Moving a column ahead of
			// dcodbcinputnum would silently index the wrong column.
			IndexDefinition[] indexes =
			{
				new IndexDefinition("dcodbcinput1", new ColumnDefinition[] {columns[0]}, DbSpace.Default),
			};
			// Unlike dclog, this table and its index use the Default space.
			return new TableDefinition("dcodbcinput", columns, indexes, DbSpace.Default, typeof(dcodbcinput), "dranerel");
		}
		#endregion
	}
}
