/*
 * Maps one row of the schedulerservice table to an object whose fields can be read, changed,
 * loaded and saved through the DataObject base class. The static table definition is built once by
 * initTableDef and shared by the Columns class, GetTableDefinition and the mapping set up in
 * InitializeColumns. Property setters send every change through the base class together with the
 * column name. SetMaxnumKey fills in the primary key only while it is still zero, so a new row
 * gets its key before it is written.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	[Serializable]
	public sealed class schedulerservice : DataObject
	{
		#region Class Variables
		/// <summary>
		/// Built once by initTableDef when the type is first used, then shared by every instance
		/// and by the Columns class; GetTableDefinition returns this same object, not a copy per
		/// row.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Primary key value; it stays 0 until a load maps a stored value into it or SetMaxnumKey
		/// generates one, and 0 is the test SetMaxnumKey uses for "no key yet".
		/// </summary>
		private long _schedservicenum;
		/// <summary>
		/// String fields start at the shared library default rather than null, so a new object that
		/// has not been loaded still has a non-null value in every text column.
		/// </summary>
		private string _schedservicename = Default.ONBASE_DEFAULT_STRING;
		private string _servername = Default.ONBASE_DEFAULT_STRING;
		private string _domain = Default.ONBASE_DEFAULT_STRING;
		private long _workerpoolnum;
		private string _odbcname = Default.ONBASE_DEFAULT_STRING;
		private long _institution;
		private long _usernum;
		/// <summary>
		/// Starts at the library default date instead of DateTime.MinValue, matching how the other
		/// date columns in these types are initialised.
		/// </summary>
		private DateTime _lastheartbeat = Default.ONBASE_DEFAULT_DATETIME;
		private long _flags;
		#endregion

		#region Column Definition Class
		/// <summary>
		/// Typed column handles built against _tableDef. Their initialisers read the outer class's
		/// static field, which forces initTableDef to finish before any handle is created.
		/// </summary>
		public static class Columns
		{
			public readonly static IntegerColumn SCHEDSERVICENUM = DatabaseColumn.Create<IntegerColumn>("schedservicenum", _tableDef);
			public readonly static CharColumn SCHEDSERVICENAME = DatabaseColumn.Create<CharColumn>("schedservicename", _tableDef);
			public readonly static CharColumn SERVERNAME = DatabaseColumn.Create<CharColumn>("servername", _tableDef);
			public readonly static CharColumn DOMAIN = DatabaseColumn.Create<CharColumn>("domain", _tableDef);
			public readonly static IntegerColumn WORKERPOOLNUM = DatabaseColumn.Create<IntegerColumn>("workerpoolnum", _tableDef);
			public readonly static CharColumn ODBCNAME = DatabaseColumn.Create<CharColumn>("odbcname", _tableDef);
			public readonly static IntegerColumn INSTITUTION = DatabaseColumn.Create<IntegerColumn>("institution", _tableDef);
			public readonly static IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
			public readonly static DateTimeColumn LASTHEARTBEAT = DatabaseColumn.Create<DateTimeColumn>("lastheartbeat", _tableDef);
			public readonly static IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			/// <summary>
			/// Lists the same ten columns in the same order as columnsCollection in initTableDef
			/// and the MapColumn calls, so all three lists must change together when a column is
			/// added or removed.
			/// </summary>
			public readonly static AllColumns All = DatabaseColumn.Create(SCHEDSERVICENUM, SCHEDSERVICENAME, SERVERNAME, DOMAIN, WORKERPOOLNUM, ODBCNAME, INSTITUTION, USERNUM, LASTHEARTBEAT, FLAGS);
		}

		/// <summary>
		/// The column names as compile-time constants, for places that need a constant string; each
		/// must match the name given to its ColumnDefinition and its Columns handle.
		/// </summary>
		public static class ColumnNames
		{
			public const string SCHEDSERVICENUM = "schedservicenum";
			public const string SCHEDSERVICENAME = "schedservicename";
			public const string SERVERNAME = "servername";
			public const string DOMAIN = "domain";
			public const string WORKERPOOLNUM = "workerpoolnum";
			public const string ODBCNAME = "odbcname";
			public const string INSTITUTION = "institution";
			public const string USERNUM = "usernum";
			public const string LASTHEARTBEAT = "lastheartbeat";
			public const string FLAGS = "flags";
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Hands the base class the one shared static definition, so every instance describes the
		/// same table and indexes.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		/// <summary>
		/// Each setter goes through the base class's setFieldIfDifferent and passes the column
		/// name, instead of assigning the backing field directly.
		/// </summary>
		public long schedservicenum
		{
			get
			{
				return _schedservicenum;
			}
			set
			{
				base.setFieldIfDifferent(ref _schedservicenum, value, "schedservicenum");
			}
		}
		public string schedservicename
		{
			get
			{
				return _schedservicename;
			}
			set
			{
				base.setFieldIfDifferent(ref _schedservicename, value, "schedservicename");
			}
		}
		public string servername
		{
			get
			{
				return _servername;
			}
			set
			{
				base.setFieldIfDifferent(ref _servername, value, "servername");
			}
		}
		public string domain
		{
			get
			{
				return _domain;
			}
			set
			{
				base.setFieldIfDifferent(ref _domain, value, "domain");
			}
		}
		public long workerpoolnum
		{
			get
			{
				return _workerpoolnum;
			}
			set
			{
				base.setFieldIfDifferent(ref _workerpoolnum, value, "workerpoolnum");
			}
		}
		public string odbcname
		{
			get
			{
				return _odbcname;
			}
			set
			{
				base.setFieldIfDifferent(ref _odbcname, value, "odbcname");
			}
		}
		public long institution
		{
			get
			{
				return _institution;
			}
			set
			{
				base.setFieldIfDifferent(ref _institution, value, "institution");
			}
		}
		public long usernum
		{
			get
			{
				return _usernum;
			}
			set
			{
				base.setFieldIfDifferent(ref _usernum, value, "usernum");
			}
		}
		public DateTime lastheartbeat
		{
			get
			{
				return _lastheartbeat;
			}
			set
			{
				base.setFieldIfDifferent(ref _lastheartbeat, value, "lastheartbeat");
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
				base.setFieldIfDifferent(ref _flags, value, "flags");
			}
		}
		#endregion

		#region Table Level Variables


		private static string _tableName;
		/// <summary>
		/// Cached on first read; the value is the class name, schedulerservice, which is the same
		/// text initTableDef passes as the table name.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(schedulerservice).Name;
				}
				return _tableName;
			}
		}
		#endregion

		#region Constructors
		/// <summary>
		/// Nothing to set here because every field already has its default from its initialiser.
		/// </summary>
		public schedulerservice()
		{
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Binds each private field by reference to its column handle, so a load or save reads and
		/// writes the fields directly without going through the property setters. A new column
		/// needs a field, a property, a Columns handle, a ColumnNames constant, a ColumnDefinition
		/// and a MapColumn line here.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _schedservicenum, Columns.SCHEDSERVICENUM);
				objectMapper.MapColumn(ref _schedservicename, Columns.SCHEDSERVICENAME);
				objectMapper.MapColumn(ref _servername, Columns.SERVERNAME);
				objectMapper.MapColumn(ref _domain, Columns.DOMAIN);
				objectMapper.MapColumn(ref _workerpoolnum, Columns.WORKERPOOLNUM);
				objectMapper.MapColumn(ref _odbcname, Columns.ODBCNAME);
				objectMapper.MapColumn(ref _institution, Columns.INSTITUTION);
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref _lastheartbeat, Columns.LASTHEARTBEAT);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}
		/// <summary>
		/// Generates a key only when schedservicenum is still 0. For example, a new object gets a
		/// value from KeyGenerator for the ScheduleServiceNum legacy key in the given data source,
		/// while a loaded row with key 12 keeps 12. Calling it twice therefore does not replace the
		/// first key.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if (schedservicenum == 0)
			{
				schedservicenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ScheduleServiceNum);
			}
		}

		/// <summary>
		/// Returns false, so the base class does not take its non-standard key generation path for
		/// this type.
		/// </summary>
		public override bool UseNonStandardKeyGeneration => false;

		#endregion

		#region Internal Methods
		/// <summary>
		/// Describes the table: ten columns, one unique index, and the Reg12 space used for both
		/// the index and the table.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			//table columns
			ColumnDefinition columnschedservicenum = new ColumnDefinition("schedservicenum", DataType.Integer);
			columnschedservicenum.Property = "_schedservicenum";
			// The key is primary but not an identity column, so the database does not fill it and
			// it has to be set in code, which SetMaxnumKey does.
			columnschedservicenum.IsPrimary = true;
			columnschedservicenum.IsIdentity = false;
			// Only the key column carries a MaxNumKey value; every other column sets it to 0.
			columnschedservicenum.MaxNumKey = 1015;
			// Text columns are Char with a length given here: 255 for the name, server and domain
			// columns and 100 for odbcname.
			ColumnDefinition columnschedservicename = new ColumnDefinition("schedservicename", DataType.Char, 255);
			columnschedservicename.Property = "_schedservicename";
			columnschedservicename.IsPrimary = false;
			columnschedservicename.IsIdentity = false;
			columnschedservicename.MaxNumKey = 0;
			ColumnDefinition columnservername = new ColumnDefinition("servername", DataType.Char, 255);
			columnservername.Property = "_servername";
			columnservername.IsPrimary = false;
			columnservername.IsIdentity = false;
			columnservername.MaxNumKey = 0;
			ColumnDefinition columndomain = new ColumnDefinition("domain", DataType.Char, 255);
			columndomain.Property = "_domain";
			columndomain.IsPrimary = false;
			columndomain.IsIdentity = false;
			columndomain.MaxNumKey = 0;
			ColumnDefinition columnworkerpoolnum = new ColumnDefinition("workerpoolnum", DataType.Integer);
			columnworkerpoolnum.Property = "_workerpoolnum";
			columnworkerpoolnum.IsPrimary = false;
			columnworkerpoolnum.IsIdentity = false;
			columnworkerpoolnum.MaxNumKey = 0;
			ColumnDefinition columnodbcname = new ColumnDefinition("odbcname", DataType.Char, 100);
			columnodbcname.Property = "_odbcname";
			columnodbcname.IsPrimary = false;
			columnodbcname.IsIdentity = false;
			columnodbcname.MaxNumKey = 0;
			ColumnDefinition columninstitution = new ColumnDefinition("institution", DataType.Integer);
			columninstitution.Property = "_institution";
			columninstitution.IsPrimary = false;
			columninstitution.IsIdentity = false;
			columninstitution.MaxNumKey = 0;
			ColumnDefinition columnusernum = new ColumnDefinition("usernum", DataType.Integer);
			columnusernum.Property = "_usernum";
			columnusernum.IsPrimary = false;
			columnusernum.IsIdentity = false;
			columnusernum.MaxNumKey = 0;
			ColumnDefinition columnlastheartbeat = new ColumnDefinition("lastheartbeat", DataType.DateTime);
			columnlastheartbeat.Property = "_lastheartbeat";
			columnlastheartbeat.IsPrimary = false;
			columnlastheartbeat.IsIdentity = false;
			columnlastheartbeat.MaxNumKey = 0;
			ColumnDefinition columnflags = new ColumnDefinition("flags", DataType.Integer);
			columnflags.Property = "_flags";
			columnflags.IsPrimary = false;
			columnflags.IsIdentity = false;
			columnflags.MaxNumKey = 0;


			//table indexes
			IndexDefinition index0 = new IndexDefinition("schedulerservice1", new ColumnDefinition[] { columnschedservicenum }, DbSpace.Reg12);
			// Makes the key-only index schedulerservice1 unique, so two rows cannot share a
			// schedservicenum.
			index0.IsUnique = true;
			IndexDefinition[] indexCollection = { index0 };

			// Column order here matches Columns.All and the mapping order. The returned definition
			// names the table schedulerservice and ties it to this type.
			ColumnDefinition[] columnsCollection = { columnschedservicenum, columnschedservicename, columnservername, columndomain, columnworkerpoolnum, columnodbcname, columninstitution, columnusernum, columnlastheartbeat, columnflags };

			//tableDef (dbspace = Reg12)
			return new TableDefinition("schedulerservice", columnsCollection, indexCollection, DbSpace.Reg12, typeof(schedulerservice), "dranerel");
		}
		#endregion
	}
}
