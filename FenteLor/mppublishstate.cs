using System;
using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;
using FenteLor.Common;
namespace FenteLor
{
	/// <summary>
	/// One row per media item, publishing server and stream type. It records where the item is
	/// stored and how far its delivery has got.
	/// </summary>
	[Serializable]
	public sealed class mppublishstate : DataObject
	{
		protected internal override TableDefinition GetTableDefinition() { return _tableDef; }
		/// <summary>
		/// Definition for the mppublishstate table
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef(); // Generated from Class

		private long _mppublishstatenum;			
		/// <summary>
		/// This is not required, although it is a primary key.
		/// Is a unique number, and can be left out to autokey off table;
		/// mppublishstatenum is used as this table's unique id on the Agent.
		/// </summary>
		public long mppublishstatenum
		{
			get { return _mppublishstatenum; }
			set { setFieldIfDifferent(ref _mppublishstatenum, value, "mppublishstatenum"); }
		}
		private long _mppublishsrvrnum;			
		/// <summary>
		/// Required.  Link to the mppublishsrvr that this row is for
		/// (keeps track of the state information for the distribution
		/// associated with a single server).
		/// </summary>
		public long mppublishsrvrnum
		{
			get { return _mppublishsrvrnum; }
			set { setFieldIfDifferent(ref _mppublishsrvrnum, value, "mppublishsrvrnum"); }
		}
		private long _mpmedianum;			
		/// <summary>
		/// Required.  Link to the mpmedia that this row is for.
		/// </summary>
		public long mpmedianum
		{
			get { return _mpmedianum; }
			set { setFieldIfDifferent(ref _mpmedianum, value, "mpmedianum"); }
		}
		/// <summary>
		/// String fields start at the shared default string rather than null. This keeps unset text
		/// columns consistent with the other tables that use the same default.
		/// </summary>
		private string _mppublishaddress = Default.ONBASE_DEFAULT_STRING;			
		/// <summary>
		/// The publishing address.  This is the local storage location used by
		/// media publisher in order to obtain the binary data to distribute.
		/// </summary>
		public string mppublishaddress
		{
			get { return _mppublishaddress; }
			set { setFieldIfDifferent(ref _mppublishaddress, value, "mppublishaddress"); }
		}
		private string _mppublishstreamname = Default.ONBASE_DEFAULT_STRING;			
		/// <summary>
		/// Not required.  The current distribution address on the
		/// distribution (destination) provider.
		/// (for file system it would be the phyical file location
		/// on the system, for Centera it is the address (stream name)
		/// of the object's actual location)
		/// </summary>
		public string mppublishstreamname
		{
			get { return _mppublishstreamname; }
			set { setFieldIfDifferent(ref _mppublishstreamname, value, "mppublishstreamname"); }
		}
		private string _mpdistaddressext = Default.ONBASE_DEFAULT_STRING;			
		/// <summary>
		/// This is not required.  Some distribution destinations need some
		/// extra data (like the Document's page count for a Document viewer type media).
		/// This will be a place to store needed material like that.
		/// </summary>
		public string mpdistaddressext
		{
			get { return _mpdistaddressext; }
			set { setFieldIfDifferent(ref _mpdistaddressext, value, "mpdistaddressext"); }
		}
		private long _streamtype;			
		/// <summary>
		/// Required. This is the value the Media Publisher system will use
		/// to determine if this is the binary (MPSTREAMTYPE_BINARY)
		/// or the textual data (MPSTREAMTYPE_TEXT) for this record.
		/// </summary>
		public long streamtype
		{
			get { return _streamtype; }
			set { setFieldIfDifferent(ref _streamtype, value, "streamtype"); }
		}
		private long _publishstate;			
		/// <summary>
		/// See mpState.h for list of values.
		/// Represents the current state of the single distribution
		/// for the given media type object (for example, only this
		/// distribution is in a MPSTATE_PENDING state).
		/// </summary>
		public long publishstate
		{
			get { return _publishstate; }
			set { setFieldIfDifferent(ref _publishstate, value, "publishstate"); }
		}
		private long _itemorder;			
		/// <summary>
		/// Only used if distributing multiple pages/files;
		/// defines which order to selectively distribute
		/// the pages/files.  (placeholder field).
		/// </summary>
		public long itemorder
		{
			get { return _itemorder; }
			set { setFieldIfDifferent(ref _itemorder, value, "itemorder"); }
		}
		private long _flags;			
		/// <summary>
		/// This is not currently used.  (placeholder field)
		/// </summary>
		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}
		private static string _tableName;
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(mppublishstate).Name;
				}

    			return _tableName;
			}
		}
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _mppublishstatenum, Columns.MPPUBLISHSTATENUM);
				objectMapper.MapColumn(ref _mppublishsrvrnum, Columns.MPPUBLISHSRVRNUM);
				objectMapper.MapColumn(ref _mpmedianum, Columns.MPMEDIANUM);
				objectMapper.MapColumn(ref _mppublishaddress, Columns.MPPUBLISHADDRESS);
				objectMapper.MapColumn(ref _mppublishstreamname, Columns.MPPUBLISHSTREAMNAME);
				objectMapper.MapColumn(ref _mpdistaddressext, Columns.MPDISTADDRESSEXT);
				objectMapper.MapColumn(ref _streamtype, Columns.STREAMTYPE);
				objectMapper.MapColumn(ref _publishstate, Columns.PUBLISHSTATE);
				objectMapper.MapColumn(ref _itemorder, Columns.ITEMORDER);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Zero means no key has been assigned yet. A key is generated only then, so a number
			// that was set explicitly is kept. Calling this again after a key exists changes
			// nothing.
			if (mppublishstatenum == 0)
			{
				// Keys come from the shared legacy counter for this table, not from a database
				// identity column, which is why IsIdentity is false below.
				mppublishstatenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MediaPublisherStateNum);
			}
		}
		public override bool UseNonStandardKeyGeneration
		{
			// Returning false keeps key assignment in SetMaxnumKey above.
			get { return false; }
		}
		#region Generated Table Definition


		internal static TableDefinition initTableDef() // Generated
		{
			ColumnDefinition[] columns = new ColumnDefinition[]
				{
					new ColumnDefinition("mppublishstatenum", DataType.Integer){ Property = "_mppublishstatenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 989},
					new ColumnDefinition("mppublishsrvrnum", DataType.Integer){ Property = "_mppublishsrvrnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
					new ColumnDefinition("mpmedianum", DataType.Integer){ Property = "_mpmedianum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
					new ColumnDefinition("mppublishaddress", DataType.Char, 50){ Property = "_mppublishaddress", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
					new ColumnDefinition("mppublishstreamname", DataType.Char, 100){ Property = "_mppublishstreamname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
					new ColumnDefinition("mpdistaddressext", DataType.Char, 50){ Property = "_mpdistaddressext", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
					new ColumnDefinition("streamtype", DataType.Integer){ Property = "_streamtype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
					new ColumnDefinition("publishstate", DataType.Integer){ Property = "_publishstate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
					new ColumnDefinition("itemorder", DataType.Integer){ Property = "_itemorder", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
					new ColumnDefinition("flags", DataType.Integer){ Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}
				};

			IndexDefinition[] indexes = new IndexDefinition[]
				{
					new IndexDefinition("mppublishstate1", new ColumnDefinition[] { columns[0] }, DbSpace.DbSpace1){IsUnique = true, },
					new IndexDefinition("mppublishstate2", new ColumnDefinition[] { columns[2] }, DbSpace.DbSpace1){ },

				};

			// This table and mprequest use space 1, while the credential link table uses space 8.
			return new TableDefinition("mppublishstate", columns, indexes, DbSpace.DbSpace1, typeof(mppublishstate), "dranerel");
		}
		#endregion //Generated Table Defintion
		/// <summary>
		/// Column instances.  Use to build queries.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn MPPUBLISHSTATENUM = DatabaseColumn.Create<IntegerColumn>("mppublishstatenum", _tableDef);
			public static readonly IntegerColumn MPPUBLISHSRVRNUM = DatabaseColumn.Create<IntegerColumn>("mppublishsrvrnum", _tableDef);
			public static readonly IntegerColumn MPMEDIANUM = DatabaseColumn.Create<IntegerColumn>("mpmedianum", _tableDef);
			public static readonly CharColumn MPPUBLISHADDRESS = DatabaseColumn.Create<CharColumn>("mppublishaddress", _tableDef);
			public static readonly CharColumn MPPUBLISHSTREAMNAME = DatabaseColumn.Create<CharColumn>("mppublishstreamname", _tableDef);
			public static readonly CharColumn MPDISTADDRESSEXT = DatabaseColumn.Create<CharColumn>("mpdistaddressext", _tableDef);
			public static readonly IntegerColumn STREAMTYPE = DatabaseColumn.Create<IntegerColumn>("streamtype", _tableDef);
			public static readonly IntegerColumn PUBLISHSTATE = DatabaseColumn.Create<IntegerColumn>("publishstate", _tableDef);
			public static readonly IntegerColumn ITEMORDER = DatabaseColumn.Create<IntegerColumn>("itemorder", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			/// <summary>
			/// Lists every column in mapping order. Add any new column both here and in the map
			/// action.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(MPPUBLISHSTATENUM, MPPUBLISHSRVRNUM, MPMEDIANUM, MPPUBLISHADDRESS, MPPUBLISHSTREAMNAME, MPDISTADDRESSEXT, STREAMTYPE, PUBLISHSTATE, ITEMORDER, FLAGS);
		} // Generated Columns

		/// <summary>
		/// Column Names.  Use to prevent hardcoding column names.
		/// </summary>
		public static class ColumnNames
		{
			public const string MPPUBLISHSTATENUM = "mppublishstatenum";
			public const string MPPUBLISHSRVRNUM = "mppublishsrvrnum";
			public const string MPMEDIANUM = "mpmedianum";
			public const string MPPUBLISHADDRESS = "mppublishaddress";
			public const string MPPUBLISHSTREAMNAME = "mppublishstreamname";
			public const string MPDISTADDRESSEXT = "mpdistaddressext";
			public const string STREAMTYPE = "streamtype";
			public const string PUBLISHSTATE = "publishstate";
			public const string ITEMORDER = "itemorder";
			public const string FLAGS = "flags";
		}// Generated ColumnNames
	}// End Generated class mppublishstate
}
