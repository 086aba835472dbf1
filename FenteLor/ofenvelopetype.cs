/*
 * Maps rows of the ofenvelopetype table onto a DataObject: a generated key, three text columns
 * whose names refer to Oracle, a default document type, a dynamic folder number and a flags value.
 * initTableDef builds the seven-column definition once, with ofenvelopetypenum as the only primary
 * column and two unique indexes, and the nested Columns fields are created from it.
 * InitializeColumns binds each backing field to its column, and SetMaxnumKey gives a new row its
 * key from KeyGenerator when none has been set.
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
	public sealed class ofenvelopetype : DataObject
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
		/// The primary key; zero is treated by SetMaxnumKey as not yet assigned.
		/// </summary>
		private long _ofenvelopetypenum;
		
		/// <summary>
		/// Property for _ofenvelopetypenum with change tracking
		/// </summary>
		public long ofenvelopetypenum
		{
			get { return _ofenvelopetypenum;}
			set { setFieldIfDifferent(ref _ofenvelopetypenum, value, "ofenvelopetypenum");}
		}
		
		/// <summary>
		/// The three string fields start from the shared default in Common.Default, not from null,
		/// and together they make up the second unique index defined in initTableDef.
		/// </summary>
		private string _oraclesid= Common.Default.ONBASE_DEFAULT_STRING ;
		
		/// <summary>
		/// Property for _oraclesid with change tracking
		/// </summary>
		public string oraclesid
		{
			get { return _oraclesid;}
			set { setFieldIfDifferent(ref _oraclesid, value, "oraclesid");}
		}
		
		private string _oracleform= Common.Default.ONBASE_DEFAULT_STRING ;
		
		/// <summary>
		/// Property for _oracleform with change tracking
		/// </summary>
		public string oracleform
		{
			get { return _oracleform;}
			set { setFieldIfDifferent(ref _oracleform, value, "oracleform");}
		}
		
		private string _oracleblock= Common.Default.ONBASE_DEFAULT_STRING ;
		
		/// <summary>
		/// Property for _oracleblock with change tracking
		/// </summary>
		public string oracleblock
		{
			get { return _oracleblock;}
			set { setFieldIfDifferent(ref _oracleblock, value, "oracleblock");}
		}
		
		private long _defaultdoctype;
		
		/// <summary>
		/// Property for _defaultdoctype with change tracking
		/// </summary>
		public long defaultdoctype
		{
			get { return _defaultdoctype;}
			set { setFieldIfDifferent(ref _defaultdoctype, value, "defaultdoctype");}
		}
		
		private long _dynamicfoldernum;
		
		/// <summary>
		/// Property for _dynamicfoldernum with change tracking
		/// </summary>
		public long dynamicfoldernum
		{
			get { return _dynamicfoldernum;}
			set { setFieldIfDifferent(ref _dynamicfoldernum, value, "dynamicfoldernum");}
		}
		
		/// <summary>
		/// Held as a single long; this class defines no meaning for its bits and reads or writes it
		/// only as a whole value.
		/// </summary>
		private long _flags;
		
		/// <summary>
		/// Property for _flags with change tracking
		/// </summary>
		public long flags
		{
			get { return _flags;}
			set { setFieldIfDifferent(ref _flags, value, "flags");}
		}
		
		#endregion
		
		private static string _tableName;
		#region "Guarded Properties"
		public static string TableName
		{
			get
		{
			if (_tableName == null) _tableName = typeof(ofenvelopetype).Name;
			return _tableName;
		}	}
		#endregion
		#region "AbstractMethods"
		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				// Each mapping hands over the backing field by reference, in the same order as the
				// column definitions, so values the mapper writes skip the change-tracking setter.
				objectMapper.MapColumn( ref _ofenvelopetypenum, Columns.OFENVELOPETYPENUM );
				objectMapper.MapColumn( ref _oraclesid, Columns.ORACLESID );
				objectMapper.MapColumn( ref _oracleform, Columns.ORACLEFORM );
				objectMapper.MapColumn( ref _oracleblock, Columns.ORACLEBLOCK );
				objectMapper.MapColumn( ref _defaultdoctype, Columns.DEFAULTDOCTYPE );
				objectMapper.MapColumn( ref _dynamicfoldernum, Columns.DYNAMICFOLDERNUM );
				objectMapper.MapColumn( ref _flags, Columns.FLAGS );
			} );
		}
		public override void SetMaxnumKey( string dataSourceName )
		{
			// A key is drawn only while the field is 0, for example a new envelope type gets the
			// next key for this data source, while one already set to 12 keeps 12.
			if (this.ofenvelopetypenum == 0)
				this.ofenvelopetypenum = KeyGenerator.GenerateLegacyKey( dataSourceName, LegacyKeys.OFEnvelopeTypeNum );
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
			ColumnDefinition[] tableColumns = new ColumnDefinition[7];
			tableColumns[0] = new ColumnDefinition("ofenvelopetypenum", DataType.LONGINT);
			tableColumns[0].Property = "_ofenvelopetypenum";
			tableColumns[0].IsPrimary = true;
			tableColumns[0].IsIdentity = false;
			// MaxNumKey is 285 here and 0 on every other column of this table.
			tableColumns[0].MaxNumKey = 285;
			// CHAR widths are 20, 25 and 150 for the three text columns; these are the columns
			// typed CharColumn in Columns, while every LONGINT column becomes an IntegerColumn.
			tableColumns[1] = new ColumnDefinition("oraclesid", DataType.CHAR, 20);
			tableColumns[1].Property = "_oraclesid";
			tableColumns[1].IsPrimary = false;
			tableColumns[1].IsIdentity = false;
			tableColumns[1].MaxNumKey = 0;
			tableColumns[2] = new ColumnDefinition("oracleform", DataType.CHAR, 25);
			tableColumns[2].Property = "_oracleform";
			tableColumns[2].IsPrimary = false;
			tableColumns[2].IsIdentity = false;
			tableColumns[2].MaxNumKey = 0;
			tableColumns[3] = new ColumnDefinition("oracleblock", DataType.CHAR, 150);
			tableColumns[3].Property = "_oracleblock";
			tableColumns[3].IsPrimary = false;
			tableColumns[3].IsIdentity = false;
			tableColumns[3].MaxNumKey = 0;
			tableColumns[4] = new ColumnDefinition("defaultdoctype", DataType.LONGINT);
			tableColumns[4].Property = "_defaultdoctype";
			tableColumns[4].IsPrimary = false;
			tableColumns[4].IsIdentity = false;
			tableColumns[4].MaxNumKey = 0;
			tableColumns[5] = new ColumnDefinition("dynamicfoldernum", DataType.LONGINT);
			tableColumns[5].Property = "_dynamicfoldernum";
			tableColumns[5].IsPrimary = false;
			tableColumns[5].IsIdentity = false;
			tableColumns[5].MaxNumKey = 0;
			tableColumns[6] = new ColumnDefinition("flags", DataType.LONGINT);
			tableColumns[6].Property = "_flags";
			tableColumns[6].IsPrimary = false;
			tableColumns[6].IsIdentity = false;
			tableColumns[6].MaxNumKey = 0;


			IndexDefinition[] tableIndexes = new IndexDefinition[2];
			// A unique index over the primary key column alone.
			tableIndexes[0] = new IndexDefinition("ofenvelopetype1", new ColumnDefinition[]{tableColumns[0]}, DbSpace.DATAA);
			tableIndexes[0].IsUnique = true;
			// A second unique index spans oraclesid, oracleform and oracleblock together, so two
			// rows that agree on all three are rejected even when their ofenvelopetypenum values
			// differ, while rows that share only one or two of them are allowed.
			tableIndexes[1] = new IndexDefinition("ofenvelopetype2", new ColumnDefinition[]{tableColumns[1], tableColumns[2], tableColumns[3]}, DbSpace.DATAA);
			tableIndexes[1].IsUnique = true;

			return new TableDefinition("ofenvelopetype",tableColumns, tableIndexes, DbSpace.DATAA, typeof(ofenvelopetype),"dranerel");
		}
		#endregion
		
		
		public static class Columns
		{
			/// <summary>
			/// These initializers read _tableDef, which runs the outer class's type initializer
			/// first, so initTableDef has already finished when each column object is created.
			/// </summary>
			public static readonly IntegerColumn OFENVELOPETYPENUM = DatabaseColumn.Create<IntegerColumn>("ofenvelopetypenum", _tableDef);
			public static readonly CharColumn ORACLESID = DatabaseColumn.Create<CharColumn>("oraclesid", _tableDef);
			public static readonly CharColumn ORACLEFORM = DatabaseColumn.Create<CharColumn>("oracleform", _tableDef);
			public static readonly CharColumn ORACLEBLOCK = DatabaseColumn.Create<CharColumn>("oracleblock", _tableDef);
			public static readonly IntegerColumn DEFAULTDOCTYPE = DatabaseColumn.Create<IntegerColumn>("defaultdoctype", _tableDef);
			public static readonly IntegerColumn DYNAMICFOLDERNUM = DatabaseColumn.Create<IntegerColumn>("dynamicfoldernum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create( new DatabaseColumn[] { OFENVELOPETYPENUM, ORACLESID, ORACLEFORM, ORACLEBLOCK, DEFAULTDOCTYPE, DYNAMICFOLDERNUM, FLAGS } );
		}

		public static class ColumnNames
		{
			/// <summary>
			/// Compile-time copies of the column names from initTableDef; a renamed column needs
			/// matching changes here, in Columns and in the setter strings.
			/// </summary>
			public const string OFENVELOPETYPENUM = "ofenvelopetypenum";
			public const string ORACLESID = "oraclesid";
			public const string ORACLEFORM = "oracleform";
			public const string ORACLEBLOCK = "oracleblock";
			public const string DEFAULTDOCTYPE = "defaultdoctype";
			public const string DYNAMICFOLDERNUM = "dynamicfoldernum";
			public const string FLAGS = "flags";
		}
	}
}
