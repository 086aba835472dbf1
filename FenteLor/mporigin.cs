/*
 * Describes one row of the mporigin table: a numeric key, four character fields (name, host name,
 * root address and publishing point) and an integer flags value. As in the other row classes here,
 * a static TableDefinition built by initTableDef backs GetTableDefinition and the nested Columns
 * entries, and InitializeColumns binds each private field by reference to its column. Unlike those
 * classes, mporiginnum is the primary key with a nonzero MaxNumKey. SetMaxnumKey fills that key
 * from KeyGenerator while it is still zero. The table and its unique index are both placed in
 * DbSpace.DataDbSpace.
 */
using System;
using FenteLor.Common;
using Meldanix.Data;
using Meldanix.ADCU;

namespace FenteLor
{
	/// <summary>
	/// Standard data object for mporigin
	/// </summary>
	[Serializable]
	public sealed class mporigin : DataObject
	{
		private long _mporiginnum;
		/// <summary>
		/// All four string fields start at Default.ONBASE_DEFAULT_STRING rather than null, so a new
		/// row holds that value until it is assigned or mapped.
		/// </summary>
		private string _mporiginname = Default.ONBASE_DEFAULT_STRING;
		private string _mphostname = Default.ONBASE_DEFAULT_STRING;
		private string _mprootaddress = Default.ONBASE_DEFAULT_STRING;
		private string _mppublishingpoint = Default.ONBASE_DEFAULT_STRING;
		private long _flags;
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		
		public static class Columns
		{
			public static readonly IntegerColumn MPORIGINNUM = DatabaseColumn.Create<IntegerColumn>("mporiginnum", _tableDef);
			public static readonly CharColumn MPORIGINNAME = DatabaseColumn.Create<CharColumn>("mporiginname", _tableDef);
			public static readonly CharColumn MPHOSTNAME = DatabaseColumn.Create<CharColumn>("mphostname", _tableDef);
			public static readonly CharColumn MPROOTADDRESS = DatabaseColumn.Create<CharColumn>("mprootaddress", _tableDef);
			public static readonly CharColumn MPPUBLISHINGPOINT = DatabaseColumn.Create<CharColumn>("mppublishingpoint", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
			    MPORIGINNUM,
			    MPORIGINNAME,
			    MPHOSTNAME,
			    MPROOTADDRESS,
			    MPPUBLISHINGPOINT,
			    FLAGS});
		}
		
		public static class ColumnNames
		{
			public const string MPORIGINNUM = "mporiginnum";
			public const string MPORIGINNAME = "mporiginname";
			public const string MPHOSTNAME = "mphostname";
			public const string MPROOTADDRESS = "mprootaddress";
			public const string MPPUBLISHINGPOINT = "mppublishingpoint";
			public const string FLAGS = "flags";
		}
		
		#region Properties
		public long mporiginnum
		{
			get { return _mporiginnum; }
			set { setFieldIfDifferent<long>(ref _mporiginnum, value, "mporiginnum"); }
		}
		
		public string mporiginname
		{
			get { return _mporiginname; }
			set { setFieldIfDifferent<string>(ref _mporiginname, value, "mporiginname"); }
		}
		
		public string mphostname
		{
			get { return _mphostname; }
			set { setFieldIfDifferent<string>(ref _mphostname, value, "mphostname"); }
		}
		
		public string mprootaddress
		{
			get { return _mprootaddress; }
			set { setFieldIfDifferent<string>(ref _mprootaddress, value, "mprootaddress"); }
		}
		
		public string mppublishingpoint
		{
			get { return _mppublishingpoint; }
			set { setFieldIfDifferent<string>(ref _mppublishingpoint, value, "mppublishingpoint"); }
		}
		
		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent<long>(ref _flags, value, "flags"); }
		}
		#endregion

		#region Static
		private static string _tableName = null;
		public static string TableName
		{
			get
			{
				// Filled on first read from the type name, which equals the table name given in
				// initTableDef.
				if (_tableName == null)
				{
					_tableName = typeof(mporigin).Name;
				}
				
				return _tableName;
			}
		}
		#endregion

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
				// Six fields are bound in the same order as their definitions; each string and
				// long field is passed by reference so the mapper works on the field itself.
				objectMapper.MapColumn(ref _mporiginnum, Columns.MPORIGINNUM);
				objectMapper.MapColumn(ref _mporiginname, Columns.MPORIGINNAME);
				objectMapper.MapColumn(ref _mphostname, Columns.MPHOSTNAME);
				objectMapper.MapColumn(ref _mprootaddress, Columns.MPROOTADDRESS);
				objectMapper.MapColumn(ref _mppublishingpoint, Columns.MPPUBLISHINGPOINT);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}
		
		#region Initialization
		/// <summary>
		/// This function sets the maxnum key for any keys set to MAXNUM_KEY.
		/// </summary>
		/// <param name="dataSourceName">The data source for accessing the database.</param>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// A long field starts at zero, so zero here means no key has been assigned yet. Once a
			// nonzero number is set, later calls leave it unchanged.
			if(mporiginnum == 0)
			{
				// Assigned through the property rather than the field, so the new key goes through
				// setFieldIfDifferent like any other change.
				this.mporiginnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MPOriginNum);
			}
		}

		public override bool UseNonStandardKeyGeneration
	    {
		    get  { return false; }
		}

		internal static TableDefinition initTableDef()
		{
			// mporiginnum is the only primary column and the only one with a nonzero MaxNumKey.
			// The character widths are 50 for the name, host name and root address and 250 for the
			// publishing point.
			ColumnDefinition[] columnDefs = new ColumnDefinition[]
			{
				new ColumnDefinition("mporiginnum", DataType.INTEGER)
				{
					Property = "_mporiginnum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 863
				},
				new ColumnDefinition("mporiginname", DataType.CHAR, 50)
				{
					Property = "_mporiginname",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("mphostname", DataType.CHAR, 50)
				{
					Property = "_mphostname",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("mprootaddress", DataType.CHAR, 50)
				{
					Property = "_mprootaddress",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("mppublishingpoint", DataType.CHAR, 250)
				{
					Property = "_mppublishingpoint",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("flags", DataType.INTEGER)
				{
					Property = "_flags",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				}
			};
			
			
			// Unique index on the key column alone, picked as columnDefs[0], so moving mporiginnum
			// elsewhere in the array would index a different column.
			IndexDefinition[] indexDefs = new IndexDefinition[]
			{
				new IndexDefinition("mporigin1", new ColumnDefinition[] { columnDefs[0] }, DbSpace.DataDbSpace) { IsUnique = true }
			};
			
			
			return new TableDefinition("mporigin", columnDefs, indexDefs, DbSpace.DataDbSpace, typeof(mporigin), "dranerel");
		}
		#endregion

		public mporigin()
		{
		}
	}
}
