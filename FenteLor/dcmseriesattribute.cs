/*
 * Maps one row of the dcmseriesattribute table onto an object with a numeric key, a series
 * instance uid, a modality string and a series number. It follows the same sequence as the other
 * tables here: initTableDef runs at type initialization and Columns binds handles to its result.
 * InitializeColumns pairs those handles with the fields, and SetMaxnumKey generates a key only
 * when dcmseriesnum is 0. Unlike dcmremoteendpoint, the table and both of its indexes sit in
 * DbSpace.userdata, and the uid is indexed as unique.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	[Serializable]
	public sealed class dcmseriesattribute : DataObject
	{
		
		/// <summary>
		/// Key field; the value 0 marks it as unassigned for SetMaxnumKey.
		/// </summary>
		private long _dcmseriesnum;
		private string _dcmseriesinstanceuid = Common.Default.ONBASE_DEFAULT_STRING;
		private string _dcmmodality = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// dcmseriesnumber is a separate stored integer, not the key, and SetMaxnumKey never
		/// touches it.
		/// </summary>
		private long _dcmseriesnumber;

		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
		private static String _tableName;
		
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		public long dcmseriesnum
		{
			get
			{
				return _dcmseriesnum;
			}
			set
			{
				setFieldIfDifferent(ref _dcmseriesnum, value, "dcmseriesnum");
			}
		}
		public string dcmseriesinstanceuid
		{
			get
			{
				return _dcmseriesinstanceuid;
			}
			set
			{
				setFieldIfDifferent(ref _dcmseriesinstanceuid, value, "dcmseriesinstanceuid");
			}
		}
		public string dcmmodality
		{
			get
			{
				return _dcmmodality;
			}
			set
			{
				setFieldIfDifferent(ref _dcmmodality, value, "dcmmodality");
			}
		}
		public long dcmseriesnumber
		{
			get
			{
				return _dcmseriesnumber;
			}
			set
			{
				setFieldIfDifferent(ref _dcmseriesnumber, value, "dcmseriesnumber");
			}
		}
		public static string TableName
		{
			get
			{
				if(_tableName == null)
					_tableName = typeof(dcmseriesattribute).Name;
				return _tableName;
			}
		}
		public static class Columns
		{
			public static readonly IntegerColumn DCMSERIESNUM = DatabaseColumn.Create<IntegerColumn>("dcmseriesnum", _tableDef);
			public static readonly CharColumn DCMSERIESINSTANCEUID = DatabaseColumn.Create<CharColumn>("dcmseriesinstanceuid", _tableDef);
			public static readonly CharColumn DCMMODALITY = DatabaseColumn.Create<CharColumn>("dcmmodality", _tableDef);
			public static readonly IntegerColumn DCMSERIESNUMBER = DatabaseColumn.Create<IntegerColumn>("dcmseriesnumber", _tableDef);
			/// <summary>
			/// Same column order as the col array in initTableDef and the map action.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{DCMSERIESNUM, DCMSERIESINSTANCEUID, DCMMODALITY, DCMSERIESNUMBER});
		}

		public static class ColumnNames
		{
			public const string DCMSERIESNUM = "dcmseriesnum";
			public const string DCMSERIESINSTANCEUID = "dcmseriesinstanceuid";
			public const string DCMMODALITY = "dcmmodality";
			public const string DCMSERIESNUMBER = "dcmseriesnumber";
		}
		public dcmseriesattribute() : base()
		{
		}
		/// <summary>
		/// Four MapColumn calls, one per column. Adding a column means adding a field, a property,
		/// a Columns entry, a ColumnNames constant, a col slot and a line here.
		/// </summary>
		override protected void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _dcmseriesnum, Columns.DCMSERIESNUM);
				objectMapper.MapColumn(ref _dcmseriesinstanceuid, Columns.DCMSERIESINSTANCEUID);
				objectMapper.MapColumn(ref _dcmmodality, Columns.DCMMODALITY);
				objectMapper.MapColumn(ref _dcmseriesnumber, Columns.DCMSERIESNUMBER);
			});
		}
		override public void SetMaxnumKey(String dataSourceName)
		{
			// A series created with dcmseriesnum 0 draws the next DCMSeriesNum legacy key from the
			// given data source; a nonzero value is kept as it is.
			if (dcmseriesnum == 0)
			{
				dcmseriesnum = KeyGenerator.GenerateLegacyKey(dataSourceName, FenteLor.LegacyKeys.DCMSeriesNum);
			}
		}
		public override bool UseNonStandardKeyGeneration
		{
			get{return false;}
		}
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition tmpc;
			ColumnDefinition[] col = new ColumnDefinition[4];
			tmpc = new ColumnDefinition("dcmseriesnum", Meldanix.Data.DataType.INTEGER);
			tmpc.Property = "_dcmseriesnum";
			tmpc.IsPrimary = true;
			tmpc.IsIdentity = false;
			// Nonzero only on the key column, as in the other tables.
			tmpc.MaxNumKey = 780;
			col[0] = tmpc;
			
			// Sixty-four characters wide; this column also backs the second unique index.
			tmpc = new ColumnDefinition("dcmseriesinstanceuid", Meldanix.Data.DataType.CHAR, 64);
			tmpc.Property = "_dcmseriesinstanceuid";
			tmpc.IsPrimary = false;
			tmpc.IsIdentity = false;
			tmpc.MaxNumKey = 0;
			col[1] = tmpc;
			
			tmpc = new ColumnDefinition("dcmmodality", Meldanix.Data.DataType.CHAR, 16);
			tmpc.Property = "_dcmmodality";
			tmpc.IsPrimary = false;
			tmpc.IsIdentity = false;
			tmpc.MaxNumKey = 0;
			col[2] = tmpc;
			
			tmpc = new ColumnDefinition("dcmseriesnumber", Meldanix.Data.DataType.INTEGER);
			tmpc.Property = "_dcmseriesnumber";
			tmpc.IsPrimary = false;
			tmpc.IsIdentity = false;
			tmpc.MaxNumKey = 0;
			col[3] = tmpc;
			
			IndexDefinition[] idx = new IndexDefinition[2];
			IndexDefinition tmpi;
			tmpi = new IndexDefinition("dcmseriesattribute1", new ColumnDefinition[]{col[0]}, Meldanix.Data.DbSpace.userdata);
			tmpi.IsUnique = true;
			idx[0] = tmpi;
			
			// Second unique index: the database rejects two series with the same
			// dcmseriesinstanceuid, even when their keys differ.
			tmpi = new IndexDefinition("dcmseriesattribute2", new ColumnDefinition[]{col[1]}, Meldanix.Data.DbSpace.userdata);
			tmpi.IsUnique = true;
			idx[1] = tmpi;
			
			return new TableDefinition("dcmseriesattribute", col, idx, Meldanix.Data.DbSpace.userdata, typeof(FenteLor.dcmseriesattribute),"dranerel");
		}
	}
}
