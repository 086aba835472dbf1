/*
 * Maps the two-column eisofframpcfgblob table: an integer key, offrampcfgblobnum, and a VARCHAR
 * obblobdata of length Int32.MaxValue. It follows the same pattern as eisofframp: a shared static
 * table definition, setters that hand each change to the base helper with its column name, and a
 * map action that binds columns to backing fields. SetMaxnumKey generates a key only while
 * offrampcfgblobnum is still zero.
 */
using System;
using Meldanix.Data;
using Meldanix.Types;
using FenteLor;

namespace FenteLor
{
	/// <summary>
	/// Data object for table: eisofframpcfgblob
	/// </summary>
	[Serializable]
	public sealed partial class eisofframpcfgblob : DataObject
	{
		public eisofframpcfgblob()
		{
		}

		#region table definition
		[NonSerialized()]
		private static TableDefinition _tableDef = eisofframpcfgblob.initTableDef();
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		#endregion  // table definition

		#region fields
		private long _offrampcfgblobnum;
		/// <summary>
		/// Starts at the library's default string constant instead of the language default; the key
		/// starts at 0.
		/// </summary>
		private string _obblobdata = Common.Default.ONBASE_DEFAULT_STRING;
		#endregion  // fields

		#region properties
		public long offrampcfgblobnum 
		{
			get
			{
				return _offrampcfgblobnum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _offrampcfgblobnum, value, ColumnNames.OFFRAMPCFGBLOBNUM);
			}
		}
		
		public string obblobdata 
		{
			get
			{
				return _obblobdata;
			}
			set
			{
				setFieldIfDifferent<string>(ref _obblobdata, value, ColumnNames.OBBLOBDATA);
			}
		}
		
		private static string _tableName;
		/// <summary>
		/// Returns the name of the underlying table to which this
		/// data object is mapped (default if not otherwise qualified).
		/// </summary>
		public static string TableName 
		{
			get 
			{
				if (_tableName == null)
				{
					// Resolves to "eisofframpcfgblob", the class's simple name, on first read and
					// is cached afterwards.
					_tableName = typeof(eisofframpcfgblob).Name;
				}
				return _tableName;
			}
		}
		#endregion  // properties

		#region static columns
		/// <summary>
		/// All of the columns from this table.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn OFFRAMPCFGBLOBNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.OFFRAMPCFGBLOBNUM, _tableDef);

			public static readonly VarcharColumn OBBLOBDATA = DatabaseColumn.Create<VarcharColumn>(ColumnNames.OBBLOBDATA, _tableDef);

			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{ OFFRAMPCFGBLOBNUM, OBBLOBDATA });
		}
		#endregion // static columns

		#region Table Column Names
		public static class ColumnNames
		{
			public const string OFFRAMPCFGBLOBNUM = "offrampcfgblobnum";
			public const string OBBLOBDATA = "obblobdata";

		}
		#endregion

		//-------------------------------------
		// Overriden
		//-------------------------------------
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// map the database columns to the data members of the database object
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				// Fields are bound by reference in cols order, so mapping writes them without
				// calling the setters.
				objectMapper.MapColumn(ref _offrampcfgblobnum, Columns.OFFRAMPCFGBLOBNUM);
				objectMapper.MapColumn(ref _obblobdata, Columns.OBBLOBDATA);
			});

		}

		// Max key     1336 
		public override void SetMaxnumKey(string dataSourceName)
		{
			// A key of 0 means none was assigned, so the generator supplies one under this table's
			// LegacyKeys entry; an existing nonzero key is left as it is.
			if (this.offrampcfgblobnum == 0)
			{
				this.offrampcfgblobnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.OffRampConfigBlobNum);
			}
		}

		public override bool UseNonStandardKeyGeneration { get { return false; } }


		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] cols = 
			{
			new ColumnDefinition("offrampcfgblobnum", DataType.INTEGER)
			{
				// The only primary column, carrying MaxNumKey 1336; obblobdata has IsPrimary false
				// and MaxNumKey 0.
				Property="_offrampcfgblobnum" , 
				IsPrimary=true ,
				IsIdentity=false ,
				MaxNumKey=1336
			},
			new ColumnDefinition("obblobdata", DataType.VARCHAR , 2147483647){
				Property="_obblobdata" , 
				IsPrimary=false ,
				IsIdentity=false ,
				MaxNumKey=0
			}
			};

			IndexDefinition[] indexes = 
			{
			new IndexDefinition("eisofframpcfgblob1", new ColumnDefinition[]{ cols[0] }, DbSpace.Table){
				// Unique index on cols[0], the key column, chosen by array position.
				IsUnique=true
			}
			};

			return new TableDefinition("eisofframpcfgblob" ,  cols , indexes , DbSpace.Table , typeof( eisofframpcfgblob ) , @"dranerel" );
		}
	}
}
