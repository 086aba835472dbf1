/*
 * Maps one row of the lmevrecorder table: a numeric key (lmevrecordernum), a workstation machine
 * name, an app domain name and a flags value. initTableDef builds the static table definition
 * first, and the rest of the class uses it. The Columns fields are created against that
 * definition, GetTableDefinition hands it to the base class, and InitializeColumns binds each
 * private field by reference to its column. Each column name appears in Columns, ColumnNames, the
 * setters, initTableDef and the index, so renaming a column means changing every copy.
 * SetMaxnumKey supplies a generated key only when the object has none.
 */
using System;
using Meldanix.Data;
using FenteLor;
using FenteLor.Common;


namespace FenteLor
{
	[Serializable]
	public sealed class lmevrecorder : DataObject
	{
		[NonSerialized]
		new private static TableDefinition _tableDef = initTableDef();
		
		public static class Columns
		{
			public readonly static IntegerColumn LMEVRECORDERNUM = DatabaseColumn.Create<IntegerColumn>("lmevrecordernum", _tableDef);
			public readonly static CharColumn WKSTMACHINENAME = DatabaseColumn.Create<CharColumn>("wkstmachinename", _tableDef);
			public readonly static CharColumn APPDOMAINNAME = DatabaseColumn.Create<CharColumn>("appdomainname", _tableDef);
			public readonly static IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			/// <summary>
			/// Lists the four columns in the same order as initTableDef and the map action; a
			/// column added in one place must be added in all three.
			/// </summary>
			public readonly static AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
				LMEVRECORDERNUM,
				WKSTMACHINENAME,
				APPDOMAINNAME,
				FLAGS
			});
		}
		public static class ColumnNames
		{
			public const string LMEVRECORDERNUM = "lmevrecordernum";
			public const string WKSTMACHINENAME = "wkstmachinename";
			public const string APPDOMAINNAME = "appdomainname";
			public const string FLAGS = "flags";
		}
		private long _lmevrecordernum;
		/// <summary>
		/// The string fields start at the library default string rather than null, while the long
		/// fields start at zero, which SetMaxnumKey takes to mean that no key has been set yet.
		/// </summary>
		private string _wkstmachinename = Default.ONBASE_DEFAULT_STRING;
		private string _appdomainname = Default.ONBASE_DEFAULT_STRING;
		private long _flags;
		
		static private string _tableName;
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		public long lmevrecordernum
		{
			get
			{
				return _lmevrecordernum;
			}
			set
			{
				// The name argument matches the column name, as in every setter in this class.
				setFieldIfDifferent(ref _lmevrecordernum, value, "lmevrecordernum");
			}
		}
		public string wkstmachinename
		{
			get
			{
				return _wkstmachinename;
			}
			set
			{
				setFieldIfDifferent(ref _wkstmachinename, value, "wkstmachinename");
			}
		}
		public string appdomainname
		{
			get
			{
				return _appdomainname;
			}
			set
			{
				setFieldIfDifferent(ref _appdomainname, value, "appdomainname");
			}
		}
		public long flags
		{
			get
			{
				return _flags;
			}
			set
			{
				setFieldIfDifferent(ref _flags, value, "flags");
			}
		}
		/// <summary>
		/// The name to use for this table in SQL queries.
		/// </summary>
		static public new string TableName
		{
			get
			{
				// Caches the type name on first read; it equals the table name given to
				// TableDefinition, and concurrent first reads compute the same string.
				if (null == _tableName)
				{
					_tableName = typeof(lmevrecorder).Name;
				}
				return _tableName;
			}
		}
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Binding by ref lets the mapper move values between the row and the private fields
			// without going through the property setters.
			builder.SetMapAction((objectMapper) =>
			{
				objectMapper.MapColumn(ref _lmevrecordernum, Columns.LMEVRECORDERNUM);
				objectMapper.MapColumn(ref _wkstmachinename, Columns.WKSTMACHINENAME);
				objectMapper.MapColumn(ref _appdomainname, Columns.APPDOMAINNAME);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}
		
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Zero means no key yet: a new object with key 0 gets a generated key, while one
			// already holding 42 keeps 42. The assignment goes through the property setter rather
			// than the field.
			if (lmevrecordernum == 0)
			{
				lmevrecordernum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.LMEVRecordNum);
			}
		}
		
		
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}
		
		
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columnDefinitions = new ColumnDefinition[4];
			columnDefinitions[0] = new ColumnDefinition("lmevrecordernum", DataType.INTEGER);
			columnDefinitions[0].Property = "_lmevrecordernum";
			// This primary key is not an identity column, so the database does not assign it; the
			// value comes from SetMaxnumKey or the caller, and 917 is the only nonzero MaxNumKey
			// in these definitions.
			columnDefinitions[0].IsPrimary = true;
			columnDefinitions[0].IsIdentity = false;
			columnDefinitions[0].MaxNumKey = 917;
			columnDefinitions[1] = new ColumnDefinition("wkstmachinename", DataType.CHAR, 255);
			columnDefinitions[1].Property = "_wkstmachinename";
			columnDefinitions[1].IsPrimary = false;
			columnDefinitions[1].IsIdentity = false;
			columnDefinitions[1].MaxNumKey = 0;
			columnDefinitions[2] = new ColumnDefinition("appdomainname", DataType.CHAR, 255);
			columnDefinitions[2].Property = "_appdomainname";
			columnDefinitions[2].IsPrimary = false;
			columnDefinitions[2].IsIdentity = false;
			columnDefinitions[2].MaxNumKey = 0;
			columnDefinitions[3] = new ColumnDefinition("flags", DataType.INTEGER);
			columnDefinitions[3].Property = "_flags";
			columnDefinitions[3].IsPrimary = false;
			columnDefinitions[3].IsIdentity = false;
			columnDefinitions[3].MaxNumKey = 0;
			IndexDefinition[] indexes = new IndexDefinition[1];
			// A unique index on the key column alone, so each lmevrecordernum value appears at
			// most once.
			indexes[0] = new IndexDefinition("lmevrecorder1", new ColumnDefinition[] {
				columnDefinitions[0]
			}, DbSpace.Subscription);
			indexes[0].IsUnique = true;
			return new TableDefinition("lmevrecorder", columnDefinitions, indexes, DbSpace.Subscription, typeof(lmevrecorder), "dranerel");
		}
	}
}
