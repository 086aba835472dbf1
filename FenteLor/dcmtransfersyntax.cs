/*
 * Maps one row of the dcmtransfersyntax table, which holds only a numeric key, a transfersyntaxuid
 * and a transfersyntaxname, each text column 64 characters wide. The usual sequence applies:
 * initTableDef builds the schema at type initialization, Columns creates handles against it, and
 * InitializeColumns binds them to the three fields. SetMaxnumKey fills transfersyntaxnum from the
 * TransferSyntaxNum legacy sequence only while it is 0.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	[Serializable]
	public sealed class dcmtransfersyntax : DataObject
	{
		
		/// <summary>
		/// Zero means no key yet; SetMaxnumKey checks for exactly that value.
		/// </summary>
		private long _transfersyntaxnum;
		private string _transfersyntaxuid = Common.Default.ONBASE_DEFAULT_STRING;
		private string _transfersyntaxname = Common.Default.ONBASE_DEFAULT_STRING;

		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
		private static String _tableName;
		
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		public long transfersyntaxnum
		{
			get
			{
				return _transfersyntaxnum;
			}
			set
			{
				setFieldIfDifferent(ref _transfersyntaxnum, value, "transfersyntaxnum");
			}
		}
		public string transfersyntaxuid
		{
			get
			{
				return _transfersyntaxuid;
			}
			set
			{
				setFieldIfDifferent(ref _transfersyntaxuid, value, "transfersyntaxuid");
			}
		}
		public string transfersyntaxname
		{
			get
			{
				return _transfersyntaxname;
			}
			set
			{
				setFieldIfDifferent(ref _transfersyntaxname, value, "transfersyntaxname");
			}
		}
		public static string TableName
		{
			get
			{
				// The first read caches "dcmtransfersyntax", the class name, which matches the
				// table name given in initTableDef.
				if(_tableName == null)
					_tableName = typeof(dcmtransfersyntax).Name;
				return _tableName;
			}
		}
		public static class Columns
		{
			public static readonly IntegerColumn TRANSFERSYNTAXNUM = DatabaseColumn.Create<IntegerColumn>("transfersyntaxnum", _tableDef);
			public static readonly CharColumn TRANSFERSYNTAXUID = DatabaseColumn.Create<CharColumn>("transfersyntaxuid", _tableDef);
			public static readonly CharColumn TRANSFERSYNTAXNAME = DatabaseColumn.Create<CharColumn>("transfersyntaxname", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{TRANSFERSYNTAXNUM, TRANSFERSYNTAXUID, TRANSFERSYNTAXNAME});
		}

		public static class ColumnNames
		{
			public const string TRANSFERSYNTAXNUM = "transfersyntaxnum";
			public const string TRANSFERSYNTAXUID = "transfersyntaxuid";
			public const string TRANSFERSYNTAXNAME = "transfersyntaxname";
		}
		public dcmtransfersyntax() : base()
		{
		}
		override protected void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Three MapColumn calls, each pairing a private field with its handle in Columns; keep
			// them in step with the col array.
			builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _transfersyntaxnum, Columns.TRANSFERSYNTAXNUM);
				objectMapper.MapColumn(ref _transfersyntaxuid, Columns.TRANSFERSYNTAXUID);
				objectMapper.MapColumn(ref _transfersyntaxname, Columns.TRANSFERSYNTAXNAME);
			});
		}
		override public void SetMaxnumKey(String dataSourceName)
		{
			// A new row with transfersyntaxnum 0 gets a generated key, while a row created with an
			// explicit number such as 5 keeps it.
			if (transfersyntaxnum == 0)
			{
				transfersyntaxnum = KeyGenerator.GenerateLegacyKey(dataSourceName, FenteLor.LegacyKeys.TransferSyntaxNum);
			}
		}
		public override bool UseNonStandardKeyGeneration
		{
			get{return false;}
		}
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition tmpc;
			ColumnDefinition[] col = new ColumnDefinition[3];
			tmpc = new ColumnDefinition("transfersyntaxnum", Meldanix.Data.DataType.INTEGER);
			tmpc.Property = "_transfersyntaxnum";
			tmpc.IsPrimary = true;
			tmpc.IsIdentity = false;
			tmpc.MaxNumKey = 776;
			col[0] = tmpc;
			
			tmpc = new ColumnDefinition("transfersyntaxuid", Meldanix.Data.DataType.CHAR, 64);
			tmpc.Property = "_transfersyntaxuid";
			tmpc.IsPrimary = false;
			tmpc.IsIdentity = false;
			tmpc.MaxNumKey = 0;
			col[1] = tmpc;
			
			tmpc = new ColumnDefinition("transfersyntaxname", Meldanix.Data.DataType.CHAR, 64);
			tmpc.Property = "_transfersyntaxname";
			tmpc.IsPrimary = false;
			tmpc.IsIdentity = false;
			tmpc.MaxNumKey = 0;
			col[2] = tmpc;
			
			IndexDefinition[] idx = new IndexDefinition[1];
			IndexDefinition tmpi;
			// Only the key is indexed. Unlike the study and series tables, the uid has no unique
			// index, so this definition does not stop two rows from sharing a transfersyntaxuid.
			tmpi = new IndexDefinition("dcmtransfersyntax1", new ColumnDefinition[]{col[0]}, Meldanix.Data.DbSpace._default);
			tmpi.IsUnique = true;
			idx[0] = tmpi;
			
			// Placed in DbSpace._default like dcmremoteendpoint, not in userdata.
			return new TableDefinition("dcmtransfersyntax", col, idx, Meldanix.Data.DbSpace._default, typeof(FenteLor.dcmtransfersyntax),"dranerel");
		}
	}
}
