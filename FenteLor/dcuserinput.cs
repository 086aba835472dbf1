/*
 * Maps rows of the dcuserinput table onto a DataObject: a generated key, a template number, an
 * input type, a name, prompt text and an item number. initTableDef builds the six-column
 * definition once, with dcuserinputnum as the only primary column and a single index on it, and
 * the nested Columns fields are created from that definition. InitializeColumns binds each backing
 * field to its column. Before a new row is stored, SetMaxnumKey fills a zero key from KeyGenerator
 * using the data source name it is given.
 */
using System;
using Meldanix.Data;
using FenteLor;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;
using Meldanix.ADCU;
using Microsoft.Extensions.Logging;

namespace FenteLor
{
	[Serializable]
	public sealed class dcuserinput : DataObject
	{
		#region "TableDef"
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		#endregion
		#region "Fields"
		/// <summary>
		/// The primary key of the table and the only field SetMaxnumKey ever assigns; zero means no
		/// key has been given yet.
		/// </summary>
		private long _dcuserinputnum;
		
		/// <summary>
		/// Property for _dcuserinputnum with change tracking
		/// </summary>
		public long dcuserinputnum
		{
			get { return _dcuserinputnum;}
			// The name string in each setter has to match the column name used in initTableDef,
			// Columns and ColumnNames, or the change is recorded under a name no column has.
			set { setFieldIfDifferent(ref _dcuserinputnum, value, "dcuserinputnum");}
		}
		
		private long _dctemplatenum;
		
		/// <summary>
		/// Property for _dctemplatenum with change tracking
		/// </summary>
		public long dctemplatenum
		{
			get { return _dctemplatenum;}
			set { setFieldIfDifferent(ref _dctemplatenum, value, "dctemplatenum");}
		}
		
		private long _userinputtype;
		
		/// <summary>
		/// Property for _userinputtype with change tracking
		/// </summary>
		public long userinputtype
		{
			get { return _userinputtype;}
			set { setFieldIfDifferent(ref _userinputtype, value, "userinputtype");}
		}
		
		/// <summary>
		/// Both string fields start from the shared default in Common.Default instead of the CLR
		/// default for strings, so a fresh object carries that value until one is assigned or
		/// mapped in.
		/// </summary>
		private string _inputname= Common.Default.ONBASE_DEFAULT_STRING ;
		
		/// <summary>
		/// Property for _inputname with change tracking
		/// </summary>
		public string inputname
		{
			get { return _inputname;}
			set { setFieldIfDifferent(ref _inputname, value, "inputname");}
		}
		
		private string _prompttext= Common.Default.ONBASE_DEFAULT_STRING ;
		
		/// <summary>
		/// Property for _prompttext with change tracking
		/// </summary>
		public string prompttext
		{
			get { return _prompttext;}
			set { setFieldIfDifferent(ref _prompttext, value, "prompttext");}
		}
		
		private long _itemnum;
		
		/// <summary>
		/// Property for _itemnum with change tracking
		/// </summary>
		public long itemnum
		{
			get { return _itemnum;}
			set { setFieldIfDifferent(ref _itemnum, value, "itemnum");}
		}
		
		#endregion
		
		private static string _tableName;
		#region "Guarded Properties"
		public static string TableName
		{
			get
		{
			if (_tableName == null) _tableName = typeof(dcuserinput).Name;
			return _tableName;
		}	}
		#endregion
		#region "AbstractMethods"
		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				// The six mappings follow the same order as the column definitions; each passes
				// its field by reference, so writes made by the mapper skip setFieldIfDifferent.
				objectMapper.MapColumn( ref _dcuserinputnum, Columns.DCUSERINPUTNUM );
				objectMapper.MapColumn( ref _dctemplatenum, Columns.DCTEMPLATENUM );
				objectMapper.MapColumn( ref _userinputtype, Columns.USERINPUTTYPE );
				objectMapper.MapColumn( ref _inputname, Columns.INPUTNAME );
				objectMapper.MapColumn( ref _prompttext, Columns.PROMPTTEXT );
				objectMapper.MapColumn( ref _itemnum, Columns.ITEMNUM );
			} );
		}
		public override void SetMaxnumKey( string dataSourceName )
		{
			// Only a zero key is replaced, for example a new object with dcuserinputnum 0 gets the
			// next key from KeyGenerator for this data source, while an object already holding 42
			// keeps 42 and no key is drawn.
			if (this.dcuserinputnum == 0)
				this.dcuserinputnum = KeyGenerator.GenerateLegacyKey( dataSourceName, LegacyKeys.DCUserInputNum );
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
			ColumnDefinition[] tableColumns = new ColumnDefinition[6];
			tableColumns[0] = new ColumnDefinition("dcuserinputnum", DataType.LONGINT);
			tableColumns[0].Property = "_dcuserinputnum";
			tableColumns[0].IsPrimary = true;
			tableColumns[0].IsIdentity = false;
			// MaxNumKey is 281 on this primary column and 0 on every other column of the table.
			tableColumns[0].MaxNumKey = 281;
			tableColumns[1] = new ColumnDefinition("dctemplatenum", DataType.LONGINT);
			tableColumns[1].Property = "_dctemplatenum";
			tableColumns[1].IsPrimary = false;
			tableColumns[1].IsIdentity = false;
			tableColumns[1].MaxNumKey = 0;
			tableColumns[2] = new ColumnDefinition("userinputtype", DataType.LONGINT);
			tableColumns[2].Property = "_userinputtype";
			tableColumns[2].IsPrimary = false;
			tableColumns[2].IsIdentity = false;
			tableColumns[2].MaxNumKey = 0;
			// The two CHAR columns carry widths of 75 and 255; they are also the two entries typed
			// CharColumn in Columns, while every LONGINT column becomes an IntegerColumn.
			tableColumns[3] = new ColumnDefinition("inputname", DataType.CHAR, 75);
			tableColumns[3].Property = "_inputname";
			tableColumns[3].IsPrimary = false;
			tableColumns[3].IsIdentity = false;
			tableColumns[3].MaxNumKey = 0;
			tableColumns[4] = new ColumnDefinition("prompttext", DataType.CHAR, 255);
			tableColumns[4].Property = "_prompttext";
			tableColumns[4].IsPrimary = false;
			tableColumns[4].IsIdentity = false;
			tableColumns[4].MaxNumKey = 0;
			tableColumns[5] = new ColumnDefinition("itemnum", DataType.LONGINT);
			tableColumns[5].Property = "_itemnum";
			tableColumns[5].IsPrimary = false;
			tableColumns[5].IsIdentity = false;
			tableColumns[5].MaxNumKey = 0;


			IndexDefinition[] tableIndexes = new IndexDefinition[1];
			// One index, named dcuserinput1, over the primary key column alone; IsUnique is not
			// set on it here.
			tableIndexes[0] = new IndexDefinition("dcuserinput1", new ColumnDefinition[]{tableColumns[0]}, DbSpace.DATAA);

			return new TableDefinition("dcuserinput",tableColumns, tableIndexes, DbSpace.DATAA, typeof(dcuserinput),"dranerel");
		}
		#endregion
		
		
		public static class Columns
		{
			/// <summary>
			/// Reading _tableDef from inside this nested class runs the outer type initializer
			/// first, so the table definition exists before these columns are built.
			/// </summary>
			public static readonly IntegerColumn DCUSERINPUTNUM = DatabaseColumn.Create<IntegerColumn>("dcuserinputnum", _tableDef);
			public static readonly IntegerColumn DCTEMPLATENUM = DatabaseColumn.Create<IntegerColumn>("dctemplatenum", _tableDef);
			public static readonly IntegerColumn USERINPUTTYPE = DatabaseColumn.Create<IntegerColumn>("userinputtype", _tableDef);
			public static readonly CharColumn INPUTNAME = DatabaseColumn.Create<CharColumn>("inputname", _tableDef);
			public static readonly CharColumn PROMPTTEXT = DatabaseColumn.Create<CharColumn>("prompttext", _tableDef);
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create( new DatabaseColumn[] { DCUSERINPUTNUM, DCTEMPLATENUM, USERINPUTTYPE, INPUTNAME, PROMPTTEXT, ITEMNUM } );
		}

		public static class ColumnNames
		{
			/// <summary>
			/// These constants repeat the literal names used in initTableDef and Columns as
			/// compile-time strings; they have to change whenever a column name changes.
			/// </summary>
			public const string DCUSERINPUTNUM = "dcuserinputnum";
			public const string DCTEMPLATENUM = "dctemplatenum";
			public const string USERINPUTTYPE = "userinputtype";
			public const string INPUTNAME = "inputname";
			public const string PROMPTTEXT = "prompttext";
			public const string ITEMNUM = "itemnum";
		}
	}
}
