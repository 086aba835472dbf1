/*
 * Maps one row of the dcmremoteendpoint table onto an object with seven columns: a numeric key, a
 * name, a dcmipaddress, a port, a uri, a remappentitynum value and flags. initTableDef builds the
 * table schema once, when the type initializes. The Columns class then creates typed column
 * handles against that schema, and InitializeColumns ties each handle to its private backing field
 * for the object mapper. Every property setter passes its change to the base-class
 * setFieldIfDifferent along with the column name, and SetMaxnumKey fills in the key from the
 * legacy key generator only while the key is still zero.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	[Serializable]
	public sealed class dcmremoteendpoint : DataObject
	{
		
		/// <summary>
		/// Primary key. A long starts at 0, and SetMaxnumKey treats 0 as not yet assigned.
		/// </summary>
		private long _remoteendpointnum;
		private string _remoteendpointname = Common.Default.ONBASE_DEFAULT_STRING;
		private string _dcmipaddress = Common.Default.ONBASE_DEFAULT_STRING;
		private long _dcmport;
		private string _dcmuri = Common.Default.ONBASE_DEFAULT_STRING;
		private long _remappentitynum;
		private long _flags;

		/// <summary>
		/// Built by initTableDef during type initialization. Columns reads this field, so the
		/// schema exists before any column handle is created.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
		private static String _tableName;
		
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		public long remoteendpointnum
		{
			get
			{
				return _remoteendpointnum;
			}
			set
			{
				// Each setter passes the backing field by reference together with its column name.
				// That string must match ColumnNames and initTableDef exactly.
				setFieldIfDifferent(ref _remoteendpointnum, value, "remoteendpointnum");
			}
		}
		public string remoteendpointname
		{
			get
			{
				return _remoteendpointname;
			}
			set
			{
				setFieldIfDifferent(ref _remoteendpointname, value, "remoteendpointname");
			}
		}
		public string dcmipaddress
		{
			get
			{
				return _dcmipaddress;
			}
			set
			{
				setFieldIfDifferent(ref _dcmipaddress, value, "dcmipaddress");
			}
		}
		public long dcmport
		{
			get
			{
				return _dcmport;
			}
			set
			{
				setFieldIfDifferent(ref _dcmport, value, "dcmport");
			}
		}
		public string dcmuri
		{
			get
			{
				return _dcmuri;
			}
			set
			{
				setFieldIfDifferent(ref _dcmuri, value, "dcmuri");
			}
		}
		public long remappentitynum
		{
			get
			{
				return _remappentitynum;
			}
			set
			{
				setFieldIfDifferent(ref _remappentitynum, value, "remappentitynum");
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
		public static string TableName
		{
			get
			{
				// Computed on first read and then cached. typeof(dcmremoteendpoint).Name yields
				// "dcmremoteendpoint", the same name initTableDef gives the table. Concurrent
				// first reads all store that same string.
				if(_tableName == null)
					_tableName = typeof(dcmremoteendpoint).Name;
				return _tableName;
			}
		}
		public static class Columns
		{
			public static readonly IntegerColumn REMOTEENDPOINTNUM = DatabaseColumn.Create<IntegerColumn>("remoteendpointnum", _tableDef);
			public static readonly CharColumn REMOTEENDPOINTNAME = DatabaseColumn.Create<CharColumn>("remoteendpointname", _tableDef);
			public static readonly CharColumn DCMIPADDRESS = DatabaseColumn.Create<CharColumn>("dcmipaddress", _tableDef);
			public static readonly IntegerColumn DCMPORT = DatabaseColumn.Create<IntegerColumn>("dcmport", _tableDef);
			public static readonly CharColumn DCMURI = DatabaseColumn.Create<CharColumn>("dcmuri", _tableDef);
			public static readonly IntegerColumn REMAPPENTITYNUM = DatabaseColumn.Create<IntegerColumn>("remappentitynum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			/// <summary>
			/// All lists the columns in the same order as the col array in initTableDef and the map
			/// action in InitializeColumns.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{REMOTEENDPOINTNUM, REMOTEENDPOINTNAME, DCMIPADDRESS, DCMPORT, DCMURI, REMAPPENTITYNUM, FLAGS});
		}

		/// <summary>
		/// Plain string constants for code that needs a column name at compile time. They repeat
		/// the names used in Columns, initTableDef and the setters, so renaming a column means
		/// changing all four places.
		/// </summary>
		public static class ColumnNames
		{
			public const string REMOTEENDPOINTNUM = "remoteendpointnum";
			public const string REMOTEENDPOINTNAME = "remoteendpointname";
			public const string DCMIPADDRESS = "dcmipaddress";
			public const string DCMPORT = "dcmport";
			public const string DCMURI = "dcmuri";
			public const string REMAPPENTITYNUM = "remappentitynum";
			public const string FLAGS = "flags";
		}
		public dcmremoteendpoint() : base()
		{
		}
		override protected void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The delegate captures this instance, so each MapColumn call receives this object's
			// own field by reference, paired with the matching handle from Columns.
			builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _remoteendpointnum, Columns.REMOTEENDPOINTNUM);
				objectMapper.MapColumn(ref _remoteendpointname, Columns.REMOTEENDPOINTNAME);
				objectMapper.MapColumn(ref _dcmipaddress, Columns.DCMIPADDRESS);
				objectMapper.MapColumn(ref _dcmport, Columns.DCMPORT);
				objectMapper.MapColumn(ref _dcmuri, Columns.DCMURI);
				objectMapper.MapColumn(ref _remappentitynum, Columns.REMAPPENTITYNUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}
		override public void SetMaxnumKey(String dataSourceName)
		{
			// Only a zero key is replaced. A new object with remoteendpointnum 0 gets a generated
			// key, while one already holding 42 keeps 42. The assignment goes through the property
			// setter rather than the field.
			if (remoteendpointnum == 0)
			{
				remoteendpointnum = KeyGenerator.GenerateLegacyKey(dataSourceName, FenteLor.LegacyKeys.RemoteEndPointNum);
			}
		}
		public override bool UseNonStandardKeyGeneration
		{
			get{return false;}
		}
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition tmpc;
			ColumnDefinition[] col = new ColumnDefinition[7];
			tmpc = new ColumnDefinition("remoteendpointnum", Meldanix.Data.DataType.INTEGER);
			tmpc.Property = "_remoteendpointnum";
			tmpc.IsPrimary = true;
			tmpc.IsIdentity = false;
			// Only the key column carries a nonzero MaxNumKey; every other column sets 0.
			tmpc.MaxNumKey = 770;
			col[0] = tmpc;
			
			tmpc = new ColumnDefinition("remoteendpointname", Meldanix.Data.DataType.CHAR, 30);
			tmpc.Property = "_remoteendpointname";
			tmpc.IsPrimary = false;
			tmpc.IsIdentity = false;
			tmpc.MaxNumKey = 0;
			col[1] = tmpc;
			
			// Fifteen characters is exactly the length of a dotted IPv4 address such as
			// 255.255.255.255.
			tmpc = new ColumnDefinition("dcmipaddress", Meldanix.Data.DataType.CHAR, 15);
			tmpc.Property = "_dcmipaddress";
			tmpc.IsPrimary = false;
			tmpc.IsIdentity = false;
			tmpc.MaxNumKey = 0;
			col[2] = tmpc;
			
			tmpc = new ColumnDefinition("dcmport", Meldanix.Data.DataType.INTEGER);
			tmpc.Property = "_dcmport";
			tmpc.IsPrimary = false;
			tmpc.IsIdentity = false;
			tmpc.MaxNumKey = 0;
			col[3] = tmpc;
			
			tmpc = new ColumnDefinition("dcmuri", Meldanix.Data.DataType.CHAR, 64);
			tmpc.Property = "_dcmuri";
			tmpc.IsPrimary = false;
			tmpc.IsIdentity = false;
			tmpc.MaxNumKey = 0;
			col[4] = tmpc;
			
			tmpc = new ColumnDefinition("remappentitynum", Meldanix.Data.DataType.INTEGER);
			tmpc.Property = "_remappentitynum";
			tmpc.IsPrimary = false;
			tmpc.IsIdentity = false;
			tmpc.MaxNumKey = 0;
			col[5] = tmpc;
			
			tmpc = new ColumnDefinition("flags", Meldanix.Data.DataType.INTEGER);
			tmpc.Property = "_flags";
			tmpc.IsPrimary = false;
			tmpc.IsIdentity = false;
			tmpc.MaxNumKey = 0;
			col[6] = tmpc;
			
			IndexDefinition[] idx = new IndexDefinition[1];
			IndexDefinition tmpi;
			// Unique index over the key column alone, so no two rows may share a
			// remoteendpointnum.
			tmpi = new IndexDefinition("dcmremoteendpoint1", new ColumnDefinition[]{col[0]}, Meldanix.Data.DbSpace._default);
			tmpi.IsUnique = true;
			idx[0] = tmpi;
			
			// The table and its index both go to DbSpace._default, unlike the series and study
			// tables, which use userdata.
			return new TableDefinition("dcmremoteendpoint", col, idx, Meldanix.Data.DbSpace._default, typeof(FenteLor.dcmremoteendpoint),"dranerel");
		}
	}
}
