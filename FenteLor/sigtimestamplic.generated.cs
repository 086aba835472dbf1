/*
 * Describes and maps the sigtimestamplic table, eight columns keyed by sigtslicensenum.
 * initTableDef builds the definition once into the static _tableDef, which GetTableDefinition
 * returns and the nested Columns entries read. Properties wrap the private fields and route writes
 * through setFieldIfDifferent with the column name, while InitializeColumns binds the same fields
 * by reference to those Columns entries. SetMaxnumKey fills the key from the legacy key generator
 * only while it is still 0, so a key the caller set itself is kept.
 */
using Meldanix.Data;
using System;

namespace FenteLor
{
	[Serializable]
	public sealed class sigtimestamplic : DataObject
	{
		
		internal static TableDefinition initTableDef()
		{
			// Only sigtslicensenum is primary and carries a non-zero MaxNumKey; all other columns
			// have IsPrimary false and MaxNumKey 0. The index below refers to these entries by
			// position, so their order must stay fixed.
			ColumnDefinition[] columnDefinitions = new ColumnDefinition[]{
					new ColumnDefinition("sigtslicensenum", DataType.Long){ Property = nameof(_sigtslicensenum), IsPrimary = true, IsIdentity = false, MaxNumKey = 284}, 
					new ColumnDefinition("sigtsusername", DataType.StringFixedLength, 60){ Property = nameof(_sigtsusername), IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
					new ColumnDefinition("sigtspassword", DataType.StringFixedLength, 255){ Property = nameof(_sigtspassword), IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
					new ColumnDefinition("expired", DataType.Long){ Property = nameof(_expired), IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
					new ColumnDefinition("flags", DataType.Long){ Property = nameof(_flags), IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
					new ColumnDefinition("sigcount", DataType.Long){ Property = nameof(_sigcount), IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
					new ColumnDefinition("initvectordata", DataType.StringFixedLength, 255){ Property = nameof(_initvectordata), IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
					new ColumnDefinition("cryptotype", DataType.Long){ Property = nameof(_cryptotype), IsPrimary = false, IsIdentity = false, MaxNumKey = 0}
				};
			// One composite index on positions 0 and 3, that is sigtslicensenum followed by
			// expired.
			IndexDefinition[] indexDefinitions = new IndexDefinition[]{
					new IndexDefinition("sigtimestamplic1", new ColumnDefinition[] {columnDefinitions[0],columnDefinitions[3]},  DbSpace.ApplicationTable),
				};
			
			TableDefinition tableDefinition = new TableDefinition("sigtimestamplic", columnDefinitions, indexDefinitions, DbSpace.ApplicationTable, typeof(sigtimestamplic), "dranerel");
			return tableDefinition;
		}
	
		private long _sigtslicensenum;
		/// <summary>
		/// The three string fields start at Common.Default.ONBASE_DEFAULT_STRING; the five long
		/// fields start at 0, which SetMaxnumKey treats as an unset key.
		/// </summary>
		private string _sigtsusername = Common.Default.ONBASE_DEFAULT_STRING;
		private string _sigtspassword = Common.Default.ONBASE_DEFAULT_STRING;
		private long _expired;
		private long _flags;
		private long _sigcount;
		private string _initvectordata = Common.Default.ONBASE_DEFAULT_STRING;
		private long _cryptotype;
		
		/// <summary>
		/// Built once by the static initializer; reading it from the nested Columns class runs that
		/// initializer first, so every column handle sees the finished definition.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef(); 

		private static string _tableName;

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		public long sigtslicensenum { 
			get 
			{		
				return _sigtslicensenum; 
			}
			set 
			{
				setFieldIfDifferent (ref _sigtslicensenum, value, "sigtslicensenum");
			}
		}
		public string sigtsusername { 
			get 
			{		
				return _sigtsusername; 
			}
			set 
			{
				setFieldIfDifferent (ref _sigtsusername, value, "sigtsusername");
			}
		}
		public string sigtspassword { 
			get 
			{		
				return _sigtspassword; 
			}
			set 
			{
				setFieldIfDifferent (ref _sigtspassword, value, "sigtspassword");
			}
		}
		public long expired { 
			get 
			{		
				return _expired; 
			}
			set 
			{
				setFieldIfDifferent (ref _expired, value, "expired");
			}
		}
		public long flags { 
			get 
			{		
				return _flags; 
			}
			set 
			{
				setFieldIfDifferent (ref _flags, value, "flags");
			}
		}
		public long sigcount { 
			get 
			{		
				return _sigcount; 
			}
			set 
			{
				setFieldIfDifferent (ref _sigcount, value, "sigcount");
			}
		}
		public string initvectordata { 
			get 
			{		
				return _initvectordata; 
			}
			set 
			{
				setFieldIfDifferent (ref _initvectordata, value, "initvectordata");
			}
		}
		public long cryptotype { 
			get 
			{		
				return _cryptotype; 
			}
			set 
			{
				setFieldIfDifferent (ref _cryptotype, value, "cryptotype");
			}
		}
		
		/// <summary>
		/// Lazily cached class name, equal to the table name string only because class and table
		/// are named alike.
		/// </summary>
		public static string TableName
		{ 
			get 
			{ 
				if(_tableName == null) 
				{
					_tableName = typeof(sigtimestamplic).Name;
				} 
				return _tableName;
			} 
		}	
		
		/// <summary>
		/// Binds all eight fields in definition order; a new column must be added here as well as
		/// to the definition, fields, properties, Columns and ColumnNames.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _sigtslicensenum, Columns.SIGTSLICENSENUM);
				objectMapper.MapColumn(ref _sigtsusername, Columns.SIGTSUSERNAME);
				objectMapper.MapColumn(ref _sigtspassword, Columns.SIGTSPASSWORD);
				objectMapper.MapColumn(ref _expired, Columns.EXPIRED);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _sigcount, Columns.SIGCOUNT);
				objectMapper.MapColumn(ref _initvectordata, Columns.INITVECTORDATA);
				objectMapper.MapColumn(ref _cryptotype, Columns.CRYPTOTYPE);
			});	
		}
		
		/// <summary>
		/// Long columns become IntegerColumn handles and fixed-length strings CharColumn handles;
		/// All lists them in definition order.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn SIGTSLICENSENUM = DatabaseColumn.Create<IntegerColumn>("sigtslicensenum", _tableDef);
			public static readonly CharColumn SIGTSUSERNAME = DatabaseColumn.Create<CharColumn>("sigtsusername", _tableDef);
			public static readonly CharColumn SIGTSPASSWORD = DatabaseColumn.Create<CharColumn>("sigtspassword", _tableDef);
			public static readonly IntegerColumn EXPIRED = DatabaseColumn.Create<IntegerColumn>("expired", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly IntegerColumn SIGCOUNT = DatabaseColumn.Create<IntegerColumn>("sigcount", _tableDef);
			public static readonly CharColumn INITVECTORDATA = DatabaseColumn.Create<CharColumn>("initvectordata", _tableDef);
			public static readonly IntegerColumn CRYPTOTYPE = DatabaseColumn.Create<IntegerColumn>("cryptotype", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { SIGTSLICENSENUM, SIGTSUSERNAME, SIGTSPASSWORD, EXPIRED, FLAGS, SIGCOUNT, INITVECTORDATA, CRYPTOTYPE });
		}
		
		public static class ColumnNames
		{
			public const string SIGTSLICENSENUM = "sigtslicensenum";
			public const string SIGTSUSERNAME = "sigtsusername";
			public const string SIGTSPASSWORD = "sigtspassword";
			public const string EXPIRED = "expired";
			public const string FLAGS = "flags";
			public const string SIGCOUNT = "sigcount";
			public const string INITVECTORDATA = "initvectordata";
			public const string CRYPTOTYPE = "cryptotype";
		}
		
		public override void SetMaxnumKey(string dataSourceName)
		{
			// 0 marks an unset key: a fresh instance with sigtslicensenum 0 gets the next
			// generated value, while one already holding, say, 15 is left unchanged and no key is
			// drawn.
			if(sigtslicensenum == 0)
			{
				long nextKeyValue = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.SigTSLicenseNum);
	
				// Assigning through the property rather than the field sends the new key through
				// setFieldIfDifferent like any other change.
				sigtslicensenum = nextKeyValue;
			}
		}

		public override bool UseNonStandardKeyGeneration => false;
	}

}
