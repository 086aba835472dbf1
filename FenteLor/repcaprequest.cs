/*
 * Maps one row of the repcaprequest table: eighteen columns held in private fields and exposed
 * through properties whose setters pass each change, with its ColumnNames constant, to
 * setFieldIfDifferent. initTableDef builds one static TableDefinition in which rcrequestnum is the
 * only primary column, with a unique index on it and a second index on rcbatchnum and rcstate. The
 * nested Columns class derives typed column objects from that definition, and InitializeColumns
 * binds each field to its column for the mapper. When rcrequestnum is still 0, SetMaxnumKey fills
 * it from the legacy key generator.
 */
namespace FenteLor{
using System;
using System.Collections.Generic;
using Meldanix.Data;
using FenteLor.Common;



[Serializable]
public sealed class repcaprequest : DataObject
{
    #region Fields

	/// <summary>
	/// Primary key; a new instance starts at 0, which SetMaxnumKey reads as no key yet and replaces
	/// with a generated value.
	/// </summary>
	private long _rcrequestnum;
	private long _rcbatchnum;
	private long _seqnum;
	private long _rcstate;
	private long _status;
	private long _extsystemnum;
	/// <summary>
	/// String and DateTime fields start from the values in Default instead of null and
	/// DateTime.MinValue, and keep them until a setter or the mapper writes over them.
	/// </summary>
	private string _rcimportername = Default.ONBASE_DEFAULT_STRING;
	private long _extdoccount;
	/// <summary>
	/// Nothing in this class writes datecreated or lastmodified except their setters and the
	/// mapper.
	/// </summary>
	private DateTime _datecreated = Default.ONBASE_DEFAULT_DATETIME;
	private DateTime _lastmodified = Default.ONBASE_DEFAULT_DATETIME;
	private string _rcextuser = Default.ONBASE_DEFAULT_STRING;
	private long _createdusernum;
	private long _lastmodifiedusernum;
	private long _availabilityid;
	private long _useractionid;
	/// <summary>
	/// Char column of length 250, the widest character column in this table.
	/// </summary>
	private string _changereason = Default.ONBASE_DEFAULT_STRING;
	private long _rcdeleted;
	/// <summary>
	/// A new column needs a field here, a property, a ColumnNames constant, a Columns entry plus
	/// All, a ColumnDefinition and a MapColumn call; appending at the end keeps the col_list
	/// positions the indexes use.
	/// </summary>
	private long _facilitynum;

    #endregion

        #region DataObject overrides

		/// <summary>
		/// Returns the one static definition shared by every instance, built once by initTableDef.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
        #endregion

        #region GetSet Properties
		public long rcrequestnum
		{
			get
			{
				return _rcrequestnum; 
			}
			set
			{
				// Each setter passes its field by ref, the new value and its ColumnNames constant
				// to setFieldIfDifferent; a wrong constant would pair this value with another
				// column's name.
				setFieldIfDifferent<long>(ref _rcrequestnum, value, ColumnNames.RCREQUESTNUM);
			}
		}
		public long rcbatchnum
		{
			get
			{
				return _rcbatchnum; 
			}
			set
			{
				setFieldIfDifferent<long>(ref _rcbatchnum, value, ColumnNames.RCBATCHNUM);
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
		public long rcstate
		{
			get
			{
				return _rcstate; 
			}
			set
			{
				setFieldIfDifferent<long>(ref _rcstate, value, ColumnNames.RCSTATE);
			}
		}
		public long status
		{
			get
			{
				return _status; 
			}
			set
			{
				setFieldIfDifferent<long>(ref _status, value, ColumnNames.STATUS);
			}
		}
		public long extsystemnum
		{
			get
			{
				return _extsystemnum; 
			}
			set
			{
				setFieldIfDifferent<long>(ref _extsystemnum, value, ColumnNames.EXTSYSTEMNUM);
			}
		}
		public string rcimportername
		{
			get
			{
				return _rcimportername; 
			}
			set
			{
				setFieldIfDifferent<string>(ref _rcimportername, value, ColumnNames.RCIMPORTERNAME);
			}
		}
		public long extdoccount
		{
			get
			{
				return _extdoccount; 
			}
			set
			{
				setFieldIfDifferent<long>(ref _extdoccount, value, ColumnNames.EXTDOCCOUNT);
			}
		}
		public DateTime datecreated
		{
			get
			{
				return _datecreated; 
			}
			set
			{
				setFieldIfDifferent<DateTime>(ref _datecreated, value, ColumnNames.DATECREATED);
			}
		}
		public DateTime lastmodified
		{
			get
			{
				return _lastmodified; 
			}
			set
			{
				setFieldIfDifferent<DateTime>(ref _lastmodified, value, ColumnNames.LASTMODIFIED);
			}
		}
		public string rcextuser
		{
			get
			{
				return _rcextuser; 
			}
			set
			{
				setFieldIfDifferent<string>(ref _rcextuser, value, ColumnNames.RCEXTUSER);
			}
		}
		public long createdusernum
		{
			get
			{
				return _createdusernum; 
			}
			set
			{
				setFieldIfDifferent<long>(ref _createdusernum, value, ColumnNames.CREATEDUSERNUM);
			}
		}
		public long lastmodifiedusernum
		{
			get
			{
				return _lastmodifiedusernum; 
			}
			set
			{
				setFieldIfDifferent<long>(ref _lastmodifiedusernum, value, ColumnNames.LASTMODIFIEDUSERNUM);
			}
		}
		public long availabilityid
		{
			get
			{
				return _availabilityid; 
			}
			set
			{
				setFieldIfDifferent<long>(ref _availabilityid, value, ColumnNames.AVAILABILITYID);
			}
		}
		public long useractionid
		{
			get
			{
				return _useractionid; 
			}
			set
			{
				setFieldIfDifferent<long>(ref _useractionid, value, ColumnNames.USERACTIONID);
			}
		}
		public string changereason
		{
			get
			{
				return _changereason; 
			}
			set
			{
				setFieldIfDifferent<string>(ref _changereason, value, ColumnNames.CHANGEREASON);
			}
		}
		public long rcdeleted
		{
			get
			{
				return _rcdeleted; 
			}
			set
			{
				setFieldIfDifferent<long>(ref _rcdeleted, value, ColumnNames.RCDELETED);
			}
		}
		public long facilitynum
		{
			get
			{
				return _facilitynum; 
			}
			set
			{
				setFieldIfDifferent<long>(ref _facilitynum, value, ColumnNames.FACILITYNUM);
			}
		}

    #endregion

	#region Constructors

	public repcaprequest(){}

	#endregion

	#region Static Properties

	private static string _tableName;
	/// <summary>
	/// This is used to lookup the structure for the table.
	/// Typically, performing a name lookup on a DataObject, you must supply
	/// the table name in the form: [TableName].[ColumnName]. Given any column
	/// reference returned from one of the Columns statics, you can get the
	/// table name by accessing TableName.
	/// </summary>
	public static string TableName
	{
		get
		{
			if (_tableName == null)
			{
				// The first read caches the class name, which matches the table name text given to
				// TableDefinition; later reads reuse it.
				_tableName = typeof(repcaprequest).Name;
			}
			return _tableName;
		}
	}




	#endregion


	#region DataObject Methods

			protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Registers a map action; each field goes by ref in the same order as col_list, so the
			// mapper reads and writes it directly, bypassing the setters and setFieldIfDifferent.
			builder.SetMapAction(objectMapper =>
			{
				// (basic column mapping uses column name as field)
				objectMapper.MapColumn(ref _rcrequestnum, Columns.RCREQUESTNUM);
				objectMapper.MapColumn(ref _rcbatchnum, Columns.RCBATCHNUM);
				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
				objectMapper.MapColumn(ref _rcstate, Columns.RCSTATE);
				objectMapper.MapColumn(ref _status, Columns.STATUS);
				objectMapper.MapColumn(ref _extsystemnum, Columns.EXTSYSTEMNUM);
				objectMapper.MapColumn(ref _rcimportername, Columns.RCIMPORTERNAME);
				objectMapper.MapColumn(ref _extdoccount, Columns.EXTDOCCOUNT);
				objectMapper.MapColumn(ref _datecreated, Columns.DATECREATED);
				objectMapper.MapColumn(ref _lastmodified, Columns.LASTMODIFIED);
				objectMapper.MapColumn(ref _rcextuser, Columns.RCEXTUSER);
				objectMapper.MapColumn(ref _createdusernum, Columns.CREATEDUSERNUM);
				objectMapper.MapColumn(ref _lastmodifiedusernum, Columns.LASTMODIFIEDUSERNUM);
				objectMapper.MapColumn(ref _availabilityid, Columns.AVAILABILITYID);
				objectMapper.MapColumn(ref _useractionid, Columns.USERACTIONID);
				objectMapper.MapColumn(ref _changereason, Columns.CHANGEREASON);
				objectMapper.MapColumn(ref _rcdeleted, Columns.RCDELETED);
				objectMapper.MapColumn(ref _facilitynum, Columns.FACILITYNUM);
			});
		}
		/// <summary>
		/// Generates a key only while rcrequestnum is 0. Example: on a new repcaprequest() the
		/// first call fills rcrequestnum from KeyGenerator for dataSourceName; a second call finds
		/// the nonzero value and returns, so this method never replaces a key, whether it came from
		/// here, a setter or a loaded row.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Only 0 is tested, so any nonzero value, negative ones included, is kept as the key.
			if (rcrequestnum == 0) 
			{
				// The generated value comes from the legacy key counter named by
				// LegacyKeys.RCRequestNum for the given data source, and it becomes the primary
				// key, which index repcaprequest1 requires to be unique.
				// Assigning through the property rather than the field lets setFieldIfDifferent
				// record the change under RCREQUESTNUM.
				rcrequestnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RCRequestNum);
			}
		}

		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}


  #endregion
  
  #region Code to load the table defintion

	/// <summary>
	/// The static initialiser builds this once; Columns reads it while it initialises, so
	/// initTableDef must not touch Columns or Columns would capture a null definition.
	/// </summary>
	[NonSerialized]
	private static TableDefinition _tableDef = initTableDef();
	/// <summary>
	/// This should only be called once, when we initialize the class; should not be used anywhere else
	/// </summary>
	/// <returns></returns>
	internal static TableDefinition initTableDef()
	{
		#region ColumnDefinitions Array

		// Order matters: the indexes below pick entries by position, so [0] is rcrequestnum, [1]
		// rcbatchnum and [3] rcstate; inserting or reordering columns would point those indexes at
		// other columns.
		ColumnDefinition[] col_list = {
			new ColumnDefinition
				("rcrequestnum",
				 DataType.Integer)
				{
					// Property spells the backing field's name as text and must change with it if
					// the field is renamed.
					Property = "_rcrequestnum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 748,
				},
			new ColumnDefinition
				("rcbatchnum",
				 DataType.Integer)
				{
					Property = "_rcbatchnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
			new ColumnDefinition
				("seqnum",
				 DataType.Integer)
				{
					Property = "_seqnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
			new ColumnDefinition
				("rcstate",
				 DataType.Integer)
				{
					Property = "_rcstate",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
			new ColumnDefinition
				("status",
				 DataType.Integer)
				{
					Property = "_status",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
			new ColumnDefinition
				("extsystemnum",
				 DataType.Integer)
				{
					Property = "_extsystemnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
			new ColumnDefinition
				("rcimportername",
				 DataType.Char, 20)
				{
					// Char length 20, the same length as rcextuser.
					Property = "_rcimportername",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
			new ColumnDefinition
				("extdoccount",
				 DataType.Integer)
				{
					Property = "_extdoccount",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
			new ColumnDefinition
				("datecreated",
				 DataType.DateTime)
				{
					Property = "_datecreated",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
			new ColumnDefinition
				("lastmodified",
				 DataType.DateTime)
				{
					Property = "_lastmodified",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
			new ColumnDefinition
				("rcextuser",
				 DataType.Char, 20)
				{
					Property = "_rcextuser",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
			new ColumnDefinition
				("createdusernum",
				 DataType.Integer)
				{
					Property = "_createdusernum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
			new ColumnDefinition
				("lastmodifiedusernum",
				 DataType.Integer)
				{
					Property = "_lastmodifiedusernum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
			new ColumnDefinition
				("availabilityid",
				 DataType.Integer)
				{
					Property = "_availabilityid",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
			new ColumnDefinition
				("useractionid",
				 DataType.Integer)
				{
					Property = "_useractionid",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
			new ColumnDefinition
				("changereason",
				 DataType.Char, 250)
				{
					Property = "_changereason",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
			new ColumnDefinition
				("rcdeleted",
				 DataType.Integer)
				{
					Property = "_rcdeleted",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
			new ColumnDefinition
				("facilitynum",
				 DataType.Integer)
				{
					Property = "_facilitynum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				}
			};
		#endregion ColumnDefinitions Array
		#region IndexDefinitions List
		// repcaprequest1 is the only index marked IsUnique and covers the primary key alone;
		// repcaprequest2 lists rcbatchnum before rcstate, so it can serve lookups by batch alone
		// or by batch and state together.
		IndexDefinition[] index_list = {
        new IndexDefinition("repcaprequest1",	new[] {
                col_list[0], // _rcrequestnum
				}, DbSpace.RegularData) { IsUnique = true }, 
        new IndexDefinition("repcaprequest2",	new[] {
				col_list[1], // _rcbatchnum
				col_list[3], // _rcstate
				}, DbSpace.RegularData), 
		};
		#endregion
		#region TableDefinition
		//                           Table Name,   Cols List,  IndexDefinitions List, TableDBSpace, Runtime Class Type, DatabaseConnectionIdentifier
        TableDefinition table_def = new TableDefinition("repcaprequest",         col_list,         index_list,           DbSpace.RegularData, typeof(repcaprequest), "dranerel");
        #endregion



		return table_def;
	}

#endregion

#region Typesafe Column Management.

        /// <summary>
        /// Holds all of the type-safe column objects used to query the table.
        /// </summary>
        public static class Columns
        {
			#region Columns
                /// <summary>
                /// Each typed column is created from _tableDef by name, so the string must match a
                /// ColumnDefinition name; the first use of any of them forces repcaprequest's
                /// static initialiser to build the definition.
                /// </summary>
                public static readonly IntegerColumn RCREQUESTNUM = DatabaseColumn.Create<IntegerColumn>("rcrequestnum", _tableDef);
                public static readonly IntegerColumn RCBATCHNUM = DatabaseColumn.Create<IntegerColumn>("rcbatchnum", _tableDef);
                public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
                public static readonly IntegerColumn RCSTATE = DatabaseColumn.Create<IntegerColumn>("rcstate", _tableDef);
                public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
                public static readonly IntegerColumn EXTSYSTEMNUM = DatabaseColumn.Create<IntegerColumn>("extsystemnum", _tableDef);
                public static readonly CharColumn RCIMPORTERNAME = DatabaseColumn.Create<CharColumn>("rcimportername", _tableDef);
                public static readonly IntegerColumn EXTDOCCOUNT = DatabaseColumn.Create<IntegerColumn>("extdoccount", _tableDef);
                public static readonly DateTimeColumn DATECREATED = DatabaseColumn.Create<DateTimeColumn>("datecreated", _tableDef);
                public static readonly DateTimeColumn LASTMODIFIED = DatabaseColumn.Create<DateTimeColumn>("lastmodified", _tableDef);
                public static readonly CharColumn RCEXTUSER = DatabaseColumn.Create<CharColumn>("rcextuser", _tableDef);
                public static readonly IntegerColumn CREATEDUSERNUM = DatabaseColumn.Create<IntegerColumn>("createdusernum", _tableDef);
                public static readonly IntegerColumn LASTMODIFIEDUSERNUM = DatabaseColumn.Create<IntegerColumn>("lastmodifiedusernum", _tableDef);
                public static readonly IntegerColumn AVAILABILITYID = DatabaseColumn.Create<IntegerColumn>("availabilityid", _tableDef);
                public static readonly IntegerColumn USERACTIONID = DatabaseColumn.Create<IntegerColumn>("useractionid", _tableDef);
                public static readonly CharColumn CHANGEREASON = DatabaseColumn.Create<CharColumn>("changereason", _tableDef);
                public static readonly IntegerColumn RCDELETED = DatabaseColumn.Create<IntegerColumn>("rcdeleted", _tableDef);
                public static readonly IntegerColumn FACILITYNUM = DatabaseColumn.Create<IntegerColumn>("facilitynum", _tableDef);
			#endregion
				/// <summary>
				/// 'Super' column which represents all columns within this table. Used to select all columns or all columns for insert/update.
				/// </summary>
				public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
				        RCREQUESTNUM,
				        RCBATCHNUM,
				        SEQNUM,
				        RCSTATE,
				        STATUS,
				        EXTSYSTEMNUM,
				        RCIMPORTERNAME,
				        EXTDOCCOUNT,
				        DATECREATED,
				        LASTMODIFIED,
				        RCEXTUSER,
				        CREATEDUSERNUM,
				        LASTMODIFIEDUSERNUM,
				        AVAILABILITYID,
				        USERACTIONID,
				        CHANGEREASON,
				        RCDELETED,
				        FACILITYNUM});
        }

#endregion

#region Typesafe column names available as 'string' constants.

		/// <summary>
		/// Compile-time constants equal to the column names, passed by the setters as
		/// setFieldIfDifferent's column argument.
		/// </summary>
		public static class ColumnNames
        {
			#region ColumnNames
                public const string RCREQUESTNUM = "rcrequestnum";
                public const string RCBATCHNUM = "rcbatchnum";
                public const string SEQNUM = "seqnum";
                public const string RCSTATE = "rcstate";
                public const string STATUS = "status";
                public const string EXTSYSTEMNUM = "extsystemnum";
                public const string RCIMPORTERNAME = "rcimportername";
                public const string EXTDOCCOUNT = "extdoccount";
                public const string DATECREATED = "datecreated";
                public const string LASTMODIFIED = "lastmodified";
                public const string RCEXTUSER = "rcextuser";
                public const string CREATEDUSERNUM = "createdusernum";
                public const string LASTMODIFIEDUSERNUM = "lastmodifiedusernum";
                public const string AVAILABILITYID = "availabilityid";
                public const string USERACTIONID = "useractionid";
                public const string CHANGEREASON = "changereason";
                public const string RCDELETED = "rcdeleted";
                public const string FACILITYNUM = "facilitynum";
			#endregion
        }

#endregion

}  //class repcaprequest
}  //namespace FenteLor
