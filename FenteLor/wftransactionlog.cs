using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Meldanix.Data;
using FenteLor.Common;
using Meldanix.Data.Oracle;

namespace FenteLor
{
	[global::System.SerializableAttribute()]
	public sealed class wftransactionlog: DataObject
	{
		#region addl columns
		#endregion

		#region addl data members
		#endregion

		#region addl properties

		/// <summary>
		/// NOTE: (C# NAMES CONVERTED TO AVOID NAMING CONFLICTS WITH PERSISTENT OBJECT - DO NOT DELETE THIS NOTE)<br />
		/// Records workflow log actions.
		/// 
		/// Contained in these indexes:
		/// WFTRANSACTIONLOG1
		/// </summary>
		public long wftransactionnum
		{
			get { return _wftransactionnum; }
			set { setFieldIfDifferent( ref _wftransactionnum, value, ColumnNames.WFTRANSACTIONNUM ); }
		}

		public long lcnum
		{
			get { return _lcnum; }
			set { setFieldIfDifferent( ref _lcnum, value, ColumnNames.LCNUM ); }
		}

		/// <summary>
		/// NOTE: (C# NAMES CONVERTED TO AVOID NAMING CONFLICTS WITH PERSISTENT OBJECT - DO NOT DELETE THIS NOTE)<br />
		/// Workflow state associated with this record.
		/// 
		/// Contained in these indexes:
		/// none
		/// </summary>
		public long statenum
		{
			get { return _statenum; }
			set { setFieldIfDifferent( ref _statenum, value, ColumnNames.STATENUM ); }
		}

		/// <summary>
		/// NOTE: (C# NAMES CONVERTED TO AVOID NAMING CONFLICTS WITH PERSISTENT OBJECT - DO NOT DELETE THIS NOTE)<br />
		/// ID of the work item being operated on.
		/// 
		/// Contained in these indexes:
		/// WFTRANSACTIONLOG4
		/// </summary>
		public long itemnum
		{
			get { return _itemnum; }
			set { setFieldIfDifferent( ref _itemnum, value, ColumnNames.ITEMNUM ); }
		}

		public long usernum
		{
			get { return _usernum; }
			set { setFieldIfDifferent( ref _usernum, value, ColumnNames.USERNUM ); }
		}

		/// <summary>
		/// NOTE: (C# NAMES CONVERTED TO AVOID NAMING CONFLICTS WITH PERSISTENT OBJECT - DO NOT DELETE THIS NOTE)<br />
		/// Date of Event.
		/// 
		/// Indexed descending.<br />
		/// Contained in these indexes:
		/// WFTRANSACTIONLOG3
		/// WFTRANSACTIONLOG4
		/// </summary>
		public DateTime logdate
		{
			get { return _logdate; }
			set { setFieldIfDifferent( ref _logdate, value, ColumnNames.LOGDATE ); }
		}

		/// <summary>
		/// NOTE: (C# NAMES CONVERTED TO AVOID NAMING CONFLICTS WITH PERSISTENT OBJECT - DO NOT DELETE THIS NOTE)<br />
		/// See Active Task Types.
		/// 
		/// Contained in these indexes:
		/// WFTRANSACTIONLOG3
		/// </summary>
		public long objecttype
		{
			get { return _objecttype; }
			set { setFieldIfDifferent( ref _objecttype, value, ColumnNames.OBJECTTYPE ); }
		}

		/// <summary>
		/// NOTE: (C# NAMES CONVERTED TO AVOID NAMING CONFLICTS WITH PERSISTENT OBJECT - DO NOT DELETE THIS NOTE)<br />
		/// Related object number.
		/// 
		/// Contained in these indexes:
		/// WFTRANSACTIONLOG3
		/// </summary>
		public long objectnum
		{
			get { return _objectnum; }
			set { setFieldIfDifferent( ref _objectnum, value, ColumnNames.OBJECTNUM ); }
		}

		public long param1
		{
			get { return _param1; }
			set { setFieldIfDifferent( ref _param1, value, ColumnNames.PARAM1 ); }
		}

		public long param2
		{
			get { return _param2; }
			set { setFieldIfDifferent( ref _param2, value, ColumnNames.PARAM2 ); }
		}

		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent( ref _flags, value, ColumnNames.FLAGS ); }
		}

		public string objectname
		{
			get { return _objectname; }
			set { setFieldIfDifferent( ref _objectname, value, ColumnNames.OBJECTNAME ); }
		}

		/// <summary>
		/// NOTE: (C# NAMES CONVERTED TO AVOID NAMING CONFLICTS WITH PERSISTENT OBJECT - DO NOT DELETE THIS NOTE)<br />
		/// It is a type of content and cross reference to the oiobjtype table. This column will not be used for the work flow process. Metadata Context Quworkflow (0), Image Only Content Type (12 / /Autostore), File Only (13 / Autostore), or Import / Autostore (14).
		/// 
		/// Contained in these indexes:
		/// WFTRANSACTIONLOG4
		/// </summary>
		public long wfcontenttype
		{
			get { return _wfcontenttype; }
			set { setFieldIfDifferent( ref _wfcontenttype, value, ColumnNames.WFCONTENTTYPE ); }
		}

		/// <summary>
		/// NOTE: (C# NAMES CONVERTED TO AVOID NAMING CONFLICTS WITH PERSISTENT OBJECT - DO NOT DELETE THIS NOTE)<br />
		/// Stored wfcontentclassnum associated with the Workflow Context Table (WFCONTEXTITEM). This column will not be used for the work flow process.
		/// 
		/// Contained in these indexes:
		/// WFTRANSACTIONLOG4
		/// </summary>
		public long contentclassnum
		{
			get { return _contentclassnum; }
			set { setFieldIfDifferent( ref _contentclassnum, value, ColumnNames.CONTENTCLASSNUM ); }
		}

		public static string TableName
		{
			get
			{
				if ( _tableName == null )
				{
					_tableName = typeof( wftransactionlog ).Name;
				}
				return _tableName;
			}
		}


		#endregion

		#region constructor(s)

		#endregion

		#region Columns

		/// <summary>
		/// Access DatabaseColumn objects that can be passed into Meldanix.Data DatabaseQuery methods to select specific columns.
		/// </summary>
		public static class Columns
		{
			public readonly static IntegerColumn WFTRANSACTIONNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>( ColumnNames.WFTRANSACTIONNUM, _tableDef );
			public readonly static IntegerColumn LCNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>( ColumnNames.LCNUM, _tableDef );
			public readonly static IntegerColumn STATENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>( ColumnNames.STATENUM, _tableDef );
			public readonly static IntegerColumn ITEMNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>( ColumnNames.ITEMNUM, _tableDef );
			public readonly static IntegerColumn USERNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>( ColumnNames.USERNUM, _tableDef );
			public readonly static DateTimeColumn LOGDATE = Meldanix.Data.DatabaseColumn.Create<DateTimeColumn>( ColumnNames.LOGDATE, _tableDef );
			public readonly static IntegerColumn OBJECTTYPE = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>( ColumnNames.OBJECTTYPE, _tableDef );
			public readonly static IntegerColumn OBJECTNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>( ColumnNames.OBJECTNUM, _tableDef );
			public readonly static IntegerColumn PARAM1 = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>( ColumnNames.PARAM1, _tableDef );
			public readonly static IntegerColumn PARAM2 = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>( ColumnNames.PARAM2, _tableDef );
			public readonly static IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>( ColumnNames.FLAGS, _tableDef );
			public readonly static CharColumn OBJECTNAME = Meldanix.Data.DatabaseColumn.Create<CharColumn>( ColumnNames.OBJECTNAME, _tableDef );
			public readonly static IntegerColumn WFCONTENTTYPE = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>( ColumnNames.WFCONTENTTYPE, _tableDef );
			public readonly static IntegerColumn CONTENTCLASSNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>( ColumnNames.CONTENTCLASSNUM, _tableDef );
			
			public readonly static AllColumns All = Meldanix.Data.DatabaseColumn.Create( WFTRANSACTIONNUM, LCNUM, STATENUM, ITEMNUM, USERNUM, LOGDATE, OBJECTTYPE, OBJECTNUM, PARAM1, PARAM2, FLAGS, OBJECTNAME, WFCONTENTTYPE, CONTENTCLASSNUM );
		}

		/// <summary>
		/// Name constants for all the columns in this table.
		/// </summary>
		public static class ColumnNames
		{
			public const string WFTRANSACTIONNUM = "wftransactionnum";
			public const string LCNUM = "lcnum";
			public const string STATENUM = "statenum";
			public const string ITEMNUM = "itemnum";
			public const string USERNUM = "usernum";
			public const string LOGDATE = "logdate";
			public const string OBJECTTYPE = "objecttype";
			public const string OBJECTNUM = "objectnum";
			public const string PARAM1 = "param1";
			public const string PARAM2 = "param2";
			public const string FLAGS = "flags";
			public const string OBJECTNAME = "objectname";
			public const string WFCONTENTTYPE = "wfcontenttype";
			public const string CONTENTCLASSNUM = "contentclassnum";
		}
		#endregion

		#region other table / misc info

		[global::System.NonSerializedAttribute()]
		private static TableDefinition _tableDef = initTableDef();
		private long _wftransactionnum;
		private long _lcnum;
		private long _statenum;
		private long _itemnum;
		private long _usernum;
		private DateTime _logdate = Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _objecttype;
		private long _objectnum;
		private long _param1;
		private long _param2;
		private long _flags;
		private string _objectname = Common.Default.ONBASE_DEFAULT_STRING;
		private long _wfcontenttype;
		private long _contentclassnum;
		private static string _tableName;

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			builder.SetMapAction( objectMapper =>
			{
				objectMapper.MapColumn(ref _wftransactionnum, Columns.WFTRANSACTIONNUM);
				objectMapper.MapColumn(ref _lcnum, Columns.LCNUM);
				objectMapper.MapColumn(ref _statenum, Columns.STATENUM);
				objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref _logdate, Columns.LOGDATE);
				objectMapper.MapColumn(ref _objecttype, Columns.OBJECTTYPE);
				objectMapper.MapColumn(ref _objectnum, Columns.OBJECTNUM);
				objectMapper.MapColumn(ref _param1, Columns.PARAM1);
				objectMapper.MapColumn(ref _param2, Columns.PARAM2);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _objectname, Columns.OBJECTNAME);
				objectMapper.MapColumn(ref _wfcontenttype, Columns.WFCONTENTTYPE);
				objectMapper.MapColumn(ref _contentclassnum, Columns.CONTENTCLASSNUM);
			} );
		}

		#endregion

		#region addl methods
		#endregion

		#region iKeyable
		public override void SetMaxnumKey( string dataSourceName )
		{
			if ( wftransactionnum == 0 )
			{
				wftransactionnum = KeyGenerator.GenerateLegacyKey( dataSourceName, LegacyKeys.WFTransaction );
			}
		}

		/// <summary>
		/// Indicates whether the generation of the primary key of this table is usually accomplished using <see cref="KeyGenerator"/>. If 
		/// the primary key of this table is generated from a non-standar source (e.g. a sequence), then this will return true.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

		#endregion

		#region addl structure
		#endregion

		#region initTableDef (formerly known as "TableInitializer")

		/// <summary>
		/// Caution!!! This object model definition represents the repository baseline.  Modifications may cause 
		/// workflow validation to fail and/or the Configuration Checker to report that database changes
		/// are needed.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			var columns = new ColumnDefinition[14];
			columns[0] = new ColumnDefinition( "wftransactionnum", DataType.Integer );
			columns[0].Property = "_wftransactionnum";
			columns[0].IsPrimary = true;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 136;
			columns[1] = new ColumnDefinition( "lcnum", DataType.Integer );
			columns[1].Property = "_lcnum";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			columns[2] = new ColumnDefinition( "statenum", DataType.Integer );
			columns[2].Property = "_statenum";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
			columns[3] = new ColumnDefinition( "itemnum", DataType.Integer );
			columns[3].Property = "_itemnum";
			columns[3].IsPrimary = false;
			columns[3].IsIdentity = false;
			columns[3].MaxNumKey = 0;
			columns[4] = new ColumnDefinition( "usernum", DataType.Integer );
			columns[4].Property = "_usernum";
			columns[4].IsPrimary = false;
			columns[4].IsIdentity = false;
			columns[4].MaxNumKey = 0;
			columns[5] = new ColumnDefinition( "logdate", DataType.DateTime );
			columns[5].Property = "_logdate";
			columns[5].IsPrimary = false;
			columns[5].IsIdentity = false;
			columns[5].MaxNumKey = 0;
			columns[6] = new ColumnDefinition( "objecttype", DataType.Integer );
			columns[6].Property = "_objecttype";
			columns[6].IsPrimary = false;
			columns[6].IsIdentity = false;
			columns[6].MaxNumKey = 0;
			columns[7] = new ColumnDefinition( "objectnum", DataType.Integer );
			columns[7].Property = "_objectnum";
			columns[7].IsPrimary = false;
			columns[7].IsIdentity = false;
			columns[7].MaxNumKey = 0;
			columns[8] = new ColumnDefinition( "param1", DataType.Integer );
			columns[8].Property = "_param1";
			columns[8].IsPrimary = false;
			columns[8].IsIdentity = false;
			columns[8].MaxNumKey = 0;
			columns[9] = new ColumnDefinition( "param2", DataType.Integer );
			columns[9].Property = "_param2";
			columns[9].IsPrimary = false;
			columns[9].IsIdentity = false;
			columns[9].MaxNumKey = 0;
			columns[10] = new ColumnDefinition( "flags", DataType.Integer );
			columns[10].Property = "_flags";
			columns[10].IsPrimary = false;
			columns[10].IsIdentity = false;
			columns[10].MaxNumKey = 0;
			columns[11] = new ColumnDefinition( "objectname", DataType.Char, 50 );
			columns[11].Property = "_objectname";
			columns[11].IsPrimary = false;
			columns[11].IsIdentity = false;
			columns[11].MaxNumKey = 0;
			columns[12] = new ColumnDefinition( "wfcontenttype", DataType.Integer );
			columns[12].Property = "_wfcontenttype";
			columns[12].IsPrimary = false;
			columns[12].IsIdentity = false;
			columns[12].MaxNumKey = 0;
			columns[13] = new ColumnDefinition( "contentclassnum", DataType.Integer );
			columns[13].Property = "_contentclassnum";
			columns[13].IsPrimary = false;
			columns[13].IsIdentity = false;
			columns[13].MaxNumKey = 0;

			var colIndexes = new Meldanix.Data.IndexDefinition[3];
			colIndexes[0] = new Meldanix.Data.IndexDefinition( "wftransactionlog1", new Meldanix.Data.ColumnDefinition[] { columns[0] }, DbSpace.WorkFlowIndex );
			colIndexes[1] = new Meldanix.Data.IndexDefinition( "wftransactionlog3", new Meldanix.Data.ColumnDefinition[] { columns[6], columns[7], columns[5] }, DbSpace.WorkFlowIndex );
			colIndexes[2] = new Meldanix.Data.IndexDefinition( "wftransactionlog4", new Meldanix.Data.ColumnDefinition[] { columns[3], columns[13], columns[5], columns[12] }, DbSpace.WorkFlowIndex );

			return new TableDefinition( "wftransactionlog", columns, colIndexes, DbSpace.WorkFlowIndex, typeof(wftransactionlog), "dranerel" );
		}
		#endregion

	}
}
