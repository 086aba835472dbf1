/*
 * Maps rows of eissegtypedefinition, which hold obblobnum, seqnum and an obblobdata string
 * declared as VARCHAR 64000. Unlike eisofframp, eisofframpcfgblob and eisserializationrule, no
 * column here is marked primary and SetMaxnumKey does nothing, so no key is ever generated. The
 * caller supplies obblobnum and seqnum itself. Setters and column mapping follow the same
 * field-by-reference pattern as those classes.
 */
using System;
using Meldanix.Data;
using Meldanix.Types;
using FenteLor;

namespace FenteLor
{
	/// <summary>
	/// Data object for table: eissegtypedefinition
	/// </summary>
	[Serializable]
	public sealed partial class eissegtypedefinition : DataObject
	{
		public eissegtypedefinition()
		{
		}

		#region table definition
		[NonSerialized()]
		private static TableDefinition _tableDef = eissegtypedefinition.initTableDef();
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		#endregion  // table definition

		#region fields
		private long _obblobnum;
		private long _seqnum;
		private string _obblobdata = Common.Default.ONBASE_DEFAULT_STRING;
		#endregion  // fields

		#region properties
		public long obblobnum 
		{
			get
			{
				return _obblobnum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _obblobnum, value, ColumnNames.OBBLOBNUM);
			}
		}
		
		public long seqnum 
		{
			get
			{
				return _seqnum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _seqnum, value, ColumnNames.SEQNUM);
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
					// Resolves to "eissegtypedefinition" on first read, from the class name rather
					// than from the literal passed in initTableDef.
					_tableName = typeof(eissegtypedefinition).Name;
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
			public static readonly IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.OBBLOBNUM, _tableDef);

			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEQNUM, _tableDef);

			public static readonly VarcharColumn OBBLOBDATA = DatabaseColumn.Create<VarcharColumn>(ColumnNames.OBBLOBDATA, _tableDef);

			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{ OBBLOBNUM, SEQNUM, OBBLOBDATA });
		}
		#endregion // static columns

		#region Table Column Names
		public static class ColumnNames
		{
			public const string OBBLOBNUM = "obblobnum";
			public const string SEQNUM = "seqnum";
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
				// Binds the three backing fields by reference in the same order as cols and
				// Columns.All.
				objectMapper.MapColumn(ref _obblobnum, Columns.OBBLOBNUM);
				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
				objectMapper.MapColumn(ref _obblobdata, Columns.OBBLOBDATA);
			});

		}

		/// <summary>
		/// Empty, so obblobnum stays 0 unless the caller assigns it; unlike the other three
		/// classes, it uses no KeyGenerator or LegacyKeys entry.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration { get { return false; } }


		internal static TableDefinition initTableDef()
		{
			// obblobdata is capped at 64000 here, whereas the VARCHAR columns in eisofframp and
			// eisofframpcfgblob use Int32.MaxValue.
			ColumnDefinition[] cols = 
			{
			new ColumnDefinition("obblobnum", DataType.INTEGER)
			{
				// Every column has IsPrimary false and MaxNumKey 0, which matches the empty
				// SetMaxnumKey.
				Property="_obblobnum" , 
				IsPrimary=false ,
				IsIdentity=false ,
				MaxNumKey=0
			},
			new ColumnDefinition("seqnum", DataType.INTEGER)
			{
				Property="_seqnum" , 
				IsPrimary=false ,
				IsIdentity=false ,
				MaxNumKey=0
			},
			new ColumnDefinition("obblobdata", DataType.VARCHAR , 64000){
				Property="_obblobdata" , 
				IsPrimary=false ,
				IsIdentity=false ,
				MaxNumKey=0
			}
			};

			// The only index covers obblobnum and sets no IsUnique, whereas the key indexes of the
			// other three tables set it to true.
			IndexDefinition[] indexes = 
			{
			new IndexDefinition("eissegtypedefinition1", new ColumnDefinition[]{ cols[0] }, DbSpace.Table){
			}
			};

			return new TableDefinition("eissegtypedefinition" ,  cols , indexes , DbSpace.Table , typeof( eissegtypedefinition ) , @"dranerel" );
		}
	}
}
