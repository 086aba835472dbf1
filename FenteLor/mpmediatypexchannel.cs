/*
 * Describes one row of the mpmediatypexchannel table, which holds three integers: a media type
 * number, a channel number and a sequence number. A static TableDefinition is built once by
 * initTableDef. GetTableDefinition returns it, and the nested Columns entries are created from it.
 * InitializeColumns then binds each private field by reference to its Columns entry. Each column
 * name appears as a literal in ColumnNames, Columns, the property setters and initTableDef, so
 * renaming or adding a column means changing all of them together.
 */
using System;
using Meldanix.Data;
using Meldanix.ADCU;

namespace FenteLor
{
	/// <summary>
	/// Standard data object for mpmediatypexchannel
	/// </summary>
	[Serializable]
	public sealed class mpmediatypexchannel : DataObject
	{
		private long _mpmediatypenum;
		private long _mpchannelnum;
		private long _seqnum;
		/// <summary>
		/// Set when the type is first initialized; the static fields of the nested Columns class
		/// read it, so every Columns entry is created against this one definition.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		
		public static class Columns
		{
			public static readonly IntegerColumn MPMEDIATYPENUM = DatabaseColumn.Create<IntegerColumn>("mpmediatypenum", _tableDef);
			public static readonly IntegerColumn MPCHANNELNUM = DatabaseColumn.Create<IntegerColumn>("mpchannelnum", _tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
			    MPMEDIATYPENUM,
			    MPCHANNELNUM,
			    SEQNUM});
		}
		
		public static class ColumnNames
		{
			public const string MPMEDIATYPENUM = "mpmediatypenum";
			public const string MPCHANNELNUM = "mpchannelnum";
			public const string SEQNUM = "seqnum";
		}
		
		#region Properties
		public long mpmediatypenum
		{
			get { return _mpmediatypenum; }
			set { setFieldIfDifferent<long>(ref _mpmediatypenum, value, "mpmediatypenum"); }
		}
		
		public long mpchannelnum
		{
			get { return _mpchannelnum; }
			set { setFieldIfDifferent<long>(ref _mpchannelnum, value, "mpchannelnum"); }
		}
		
		public long seqnum
		{
			get { return _seqnum; }
			set { setFieldIfDifferent<long>(ref _seqnum, value, "seqnum"); }
		}
		#endregion

		#region Static
		private static string _tableName = null;
		public static string TableName
		{
			get
			{
				// Filled on first read with the class name, which is the same text initTableDef
				// passes as the table name.
				if (_tableName == null)
				{
					_tableName = typeof(mpmediatypexchannel).Name;
				}
				
				return _tableName;
			}
		}
		#endregion

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
				// The map action binds the three fields in the same order as the column
				// definitions; a field added to the class but left out here is not listed for
				// mapping.
				objectMapper.MapColumn(ref _mpmediatypenum, Columns.MPMEDIATYPENUM);
				objectMapper.MapColumn(ref _mpchannelnum, Columns.MPCHANNELNUM);
				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
			});
		}
		
		#region Initialization
		/// <summary>
		/// This function sets the maxnum key for any keys set to MAXNUM_KEY.
		/// </summary>
		/// <param name="dataSourceName">The data source for accessing the database.</param>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration
	    {
		    get  { return false; }
		}

		internal static TableDefinition initTableDef()
		{
			// No column is primary and each has MaxNumKey 0, so SetMaxnumKey above has no key to
			// fill and is left empty.
			ColumnDefinition[] columnDefs = new ColumnDefinition[]
			{
				new ColumnDefinition("mpmediatypenum", DataType.INTEGER)
				{
					Property = "_mpmediatypenum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("mpchannelnum", DataType.INTEGER)
				{
					Property = "_mpchannelnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("seqnum", DataType.INTEGER)
				{
					Property = "_seqnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				}
			};
			
			
			// The index picks its columns by array position, columnDefs[0] and columnDefs[1], so
			// reordering the array changes what it covers. It spans the media type and channel
			// numbers but not seqnum, and it sets no IsUnique, unlike mporigin1.
			IndexDefinition[] indexDefs = new IndexDefinition[]
			{
				new IndexDefinition("mpmediatypexchannel1", new ColumnDefinition[] { columnDefs[0], columnDefs[1] }, DbSpace.DataDbSpace)
			};
			
			
			return new TableDefinition("mpmediatypexchannel", columnDefs, indexDefs, DbSpace.DataDbSpace, typeof(mpmediatypexchannel), "dranerel");
		}
		#endregion

		public mpmediatypexchannel()
		{
		}
	}
}
