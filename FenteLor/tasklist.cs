/*
 * Describes one row of the tasklist table as a DataObject. initTableDef builds a single static
 * TableDefinition of fifteen columns, with their types, string lengths and key flags. The nested
 * Columns and ColumnNames classes expose typed descriptors and literal names for that same column
 * set. Each column has a private backing field and a property whose setter hands the change to the
 * base class's setFieldIfDifferent. InitializeColumns registers a map action that gives the base
 * class's mapper every backing field by reference, paired with its descriptor. SetMaxnumKey fills
 * the primary key from the key generator, but only while it is still zero.
 */
using System;
using Meldanix.Data;
#pragma warning disable 1591

namespace FenteLor
{
	/// <summary>
	/// Marked serializable, so an instance's backing fields are its serialized state; the static
	/// table definition belongs to the type and is not part of that state.
	/// </summary>
	[System.SerializableAttribute()] 
	public sealed class tasklist : DataObject 
	{	
		/// <summary>
		/// The table definition for this DataObject
		/// </summary>
		[System.NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Gets the TableDefinition for the 
		/// DataObject represented by this class
		/// </summary>
		/// <returns>An instance of Meldanix.Data.TableDefinition</returns>
		protected internal override TableDefinition GetTableDefinition()
		{
			// Every instance returns the same definition object. initTableDef builds it once, when
			// the type's static fields are initialized, so no per-instance copy exists.
			return _tableDef;
		}

		/// <summary>
		/// Each descriptor is created against _tableDef. Reading that field from this nested
		/// class's initializers makes the outer type initialize first, so the definition already
		/// exists when these run. Each name string repeats a ColumnDefinition name in initTableDef,
		/// so a rename must change both places.
		/// </summary>
		public static class Columns {
			public static readonly IntegerColumn TASKLISTNUM = DatabaseColumn.Create<IntegerColumn>("tasklistnum", _tableDef);
			public static readonly CharColumn TASKLISTNAME = DatabaseColumn.Create<CharColumn>("tasklistname", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly IntegerColumn SCOPE = DatabaseColumn.Create<IntegerColumn>("scope", _tableDef);
			public static readonly IntegerColumn ICONNUM = DatabaseColumn.Create<IntegerColumn>("iconnum", _tableDef);
			public static readonly IntegerColumn BITMAPNUM = DatabaseColumn.Create<IntegerColumn>("bitmapnum", _tableDef);
			public static readonly CharColumn HELPTEXT = DatabaseColumn.Create<CharColumn>("helptext", _tableDef);
			public static readonly IntegerColumn WFCONTENTTYPE = DatabaseColumn.Create<IntegerColumn>("wfcontenttype", _tableDef);
			public static readonly IntegerColumn FILTERRULENUM = DatabaseColumn.Create<IntegerColumn>("filterrulenum", _tableDef);
			public static readonly IntegerColumn CONFIGVERSION = DatabaseColumn.Create<IntegerColumn>("configversion", _tableDef);
			public static readonly CharColumn TASKDISPLAYNAME = DatabaseColumn.Create<CharColumn>("taskdisplayname", _tableDef);
			public static readonly IntegerColumn SUBSCOPE = DatabaseColumn.Create<IntegerColumn>("subscope", _tableDef);
			public static readonly IntegerColumn FLAGS2 = DatabaseColumn.Create<IntegerColumn>("flags2", _tableDef);
			public static readonly IntegerColumn ONFOUNDTASKLISTNUM = DatabaseColumn.Create<IntegerColumn>("onfoundtasklistnum", _tableDef);
			public static readonly IntegerColumn ONNOTFOUNDTASKLISTNUM = DatabaseColumn.Create<IntegerColumn>("onnotfoundtasklistnum", _tableDef);
			/// <summary>
			/// All holds the fifteen descriptors in the same order as the definitions in
			/// initTableDef and the MapColumn calls in InitializeColumns. A new column has to be
			/// added to all three lists.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { TASKLISTNUM, TASKLISTNAME, FLAGS, SCOPE, ICONNUM, BITMAPNUM, HELPTEXT, WFCONTENTTYPE, FILTERRULENUM, CONFIGVERSION, TASKDISPLAYNAME, SUBSCOPE, FLAGS2, ONFOUNDTASKLISTNUM, ONNOTFOUNDTASKLISTNUM });
		}

		/// <summary>
		/// These are plain constants for the same fifteen names. They are separate literals, not
		/// read from Columns or initTableDef, so they do not follow a rename on their own.
		/// </summary>
		public static class ColumnNames {
			public const string TASKLISTNUM = "tasklistnum";
			public const string TASKLISTNAME = "tasklistname";
			public const string FLAGS = "flags";
			public const string SCOPE = "scope";
			public const string ICONNUM = "iconnum";
			public const string BITMAPNUM = "bitmapnum";
			public const string HELPTEXT = "helptext";
			public const string WFCONTENTTYPE = "wfcontenttype";
			public const string FILTERRULENUM = "filterrulenum";
			public const string CONFIGVERSION = "configversion";
			public const string TASKDISPLAYNAME = "taskdisplayname";
			public const string SUBSCOPE = "subscope";
			public const string FLAGS2 = "flags2";
			public const string ONFOUNDTASKLISTNUM = "onfoundtasklistnum";
			public const string ONNOTFOUNDTASKLISTNUM = "onnotfoundtasklistnum";
		}

#region Properties

		/// <summary>
		/// This is the primary key value. A new instance starts at 0, which SetMaxnumKey treats as
		/// not yet assigned.
		/// </summary>
		private long _tasklistnum;
		public long tasklistnum
		{
			get
			{
				return _tasklistnum;
			}

			set
			{
				// Each setter passes the backing field by reference, the new value and the column
				// name to the base class's setFieldIfDifferent instead of assigning the field
				// itself. The same pattern repeats for every property below.
				setFieldIfDifferent(ref _tasklistnum, value, "tasklistnum");
			}
		}
		/// <summary>
		/// String columns start from the shared default in FenteLor.Common.Default rather than
		/// null, while long columns start at 0.
		/// </summary>
		private string _tasklistname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		public string tasklistname
		{
			get
			{
				return _tasklistname;
			}

			set
			{
				setFieldIfDifferent(ref _tasklistname, value, "tasklistname");
			}
		}
		private long _flags;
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
		private long _scope;
		public long scope
		{
			get
			{
				return _scope;
			}

			set
			{
				setFieldIfDifferent(ref _scope, value, "scope");
			}
		}
		private long _iconnum;
		public long iconnum
		{
			get
			{
				return _iconnum;
			}

			set
			{
				setFieldIfDifferent(ref _iconnum, value, "iconnum");
			}
		}
		private long _bitmapnum;
		public long bitmapnum
		{
			get
			{
				return _bitmapnum;
			}

			set
			{
				setFieldIfDifferent(ref _bitmapnum, value, "bitmapnum");
			}
		}
		private string _helptext = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		public string helptext
		{
			get
			{
				return _helptext;
			}

			set
			{
				setFieldIfDifferent(ref _helptext, value, "helptext");
			}
		}
		private long _wfcontenttype;
		public long wfcontenttype
		{
			get
			{
				return _wfcontenttype;
			}

			set
			{
				setFieldIfDifferent(ref _wfcontenttype, value, "wfcontenttype");
			}
		}
		private long _filterrulenum;
		public long filterrulenum
		{
			get
			{
				return _filterrulenum;
			}

			set
			{
				setFieldIfDifferent(ref _filterrulenum, value, "filterrulenum");
			}
		}
		private long _configversion;
		public long configversion
		{
			get
			{
				return _configversion;
			}

			set
			{
				setFieldIfDifferent(ref _configversion, value, "configversion");
			}
		}
		private string _taskdisplayname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		public string taskdisplayname
		{
			get
			{
				return _taskdisplayname;
			}

			set
			{
				setFieldIfDifferent(ref _taskdisplayname, value, "taskdisplayname");
			}
		}
		private long _subscope;
		public long subscope
		{
			get
			{
				return _subscope;
			}

			set
			{
				setFieldIfDifferent(ref _subscope, value, "subscope");
			}
		}
		private long _flags2;
		public long flags2
		{
			get
			{
				return _flags2;
			}

			set
			{
				setFieldIfDifferent(ref _flags2, value, "flags2");
			}
		}
		private long _onfoundtasklistnum;
		public long onfoundtasklistnum
		{
			get
			{
				return _onfoundtasklistnum;
			}

			set
			{
				setFieldIfDifferent(ref _onfoundtasklistnum, value, "onfoundtasklistnum");
			}
		}
		private long _onnotfoundtasklistnum;
		public long onnotfoundtasklistnum
		{
			get
			{
				return _onnotfoundtasklistnum;
			}

			set
			{
				setFieldIfDifferent(ref _onnotfoundtasklistnum, value, "onnotfoundtasklistnum");
			}
		}


		/// <summary>
		/// This static cache holds the class name and is filled on the first read of TableName.
		/// </summary>
		private static string _tableName;

		public static string TableName
		{
			get
			{
				// typeof(tasklist).Name gives "tasklist", the same text passed as the table name
				// to the TableDefinition. Without a lock, concurrent first reads may each store
				// the name, but they store equal strings.
				if( _tableName == null )
				{
					_tableName = typeof( tasklist ).Name;
				}
				return _tableName;
			}
		}

#endregion

#region ColumnInitializer

		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			// The action pairs each backing field, by reference, with its Columns descriptor. The
			// Property strings in initTableDef name these same fields, so renaming a field means
			// changing the MapColumn call and that string together.
			builder.SetMapAction( (IDataObjectMapper objectMapper) =>
			{
				objectMapper.MapColumn( ref _tasklistnum, Columns.TASKLISTNUM );
				objectMapper.MapColumn( ref _tasklistname, Columns.TASKLISTNAME );
				objectMapper.MapColumn( ref _flags, Columns.FLAGS );
				objectMapper.MapColumn( ref _scope, Columns.SCOPE );
				objectMapper.MapColumn( ref _iconnum, Columns.ICONNUM );
				objectMapper.MapColumn( ref _bitmapnum, Columns.BITMAPNUM );
				objectMapper.MapColumn( ref _helptext, Columns.HELPTEXT );
				objectMapper.MapColumn( ref _wfcontenttype, Columns.WFCONTENTTYPE );
				objectMapper.MapColumn( ref _filterrulenum, Columns.FILTERRULENUM );
				objectMapper.MapColumn( ref _configversion, Columns.CONFIGVERSION );
				objectMapper.MapColumn( ref _taskdisplayname, Columns.TASKDISPLAYNAME );
				objectMapper.MapColumn( ref _subscope, Columns.SUBSCOPE );
				objectMapper.MapColumn( ref _flags2, Columns.FLAGS2 );
				objectMapper.MapColumn( ref _onfoundtasklistnum, Columns.ONFOUNDTASKLISTNUM );
				objectMapper.MapColumn( ref _onnotfoundtasklistnum, Columns.ONNOTFOUNDTASKLISTNUM );

			} );
		}

#endregion

#region Constructor

		public tasklist() : base()
		{
		}

#endregion

#region UserDefinedFunctions
        /// <summary>
        /// The key is assigned through the tasklistnum property setter, so it follows the same
        /// setFieldIfDifferent path as any other change. Its value comes from
        /// KeyGenerator.GenerateLegacyKey for the given data source, using LegacyKeys.TaskListNum.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
			// Zero marks a key that has not been assigned, so any existing value is kept. A new
			// instance holding 0 gets a generated key, while one already holding 12 keeps 12, and
			// repeated calls draw no second key.
			if (tasklistnum == 0)
            {
				tasklistnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.TaskListNum);
            }
        }

		/// <summary>
		/// Reports false to the base class for every instance of this type.
		/// </summary>
		public override bool UseNonStandardKeyGeneration => false;
#endregion

#region InitTableDef
		/// <summary>
		/// The method for initializing the TableDefinition
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// Inside this method the name Columns refers to this local array, not to the nested
			// Columns class.
			ColumnDefinition[] Columns = new ColumnDefinition[] {
				new ColumnDefinition("tasklistnum", DataType.Integer)
				{
					// tasklistnum is the only primary key column and the only one with a nonzero
					// MaxNumKey. It is not an identity column, so its value comes from
					// SetMaxnumKey or the caller. The Char columns have lengths 50 for
					// tasklistname, 250 for helptext and 50 for taskdisplayname.
					Property = "_tasklistnum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 72
				},
				new ColumnDefinition("tasklistname", DataType.Char, 50)
				{
					Property = "_tasklistname",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("flags", DataType.Integer)
				{
					Property = "_flags",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("scope", DataType.Integer)
				{
					Property = "_scope",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("iconnum", DataType.Integer)
				{
					Property = "_iconnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("bitmapnum", DataType.Integer)
				{
					Property = "_bitmapnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("helptext", DataType.Char, 250)
				{
					Property = "_helptext",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("wfcontenttype", DataType.Integer)
				{
					Property = "_wfcontenttype",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("filterrulenum", DataType.Integer)
				{
					Property = "_filterrulenum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("configversion", DataType.Integer)
				{
					Property = "_configversion",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("taskdisplayname", DataType.Char, 50)
				{
					Property = "_taskdisplayname",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("subscope", DataType.Integer)
				{
					Property = "_subscope",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("flags2", DataType.Integer)
				{
					Property = "_flags2",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("onfoundtasklistnum", DataType.Integer)
				{
					Property = "_onfoundtasklistnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("onnotfoundtasklistnum", DataType.Integer)
				{
					Property = "_onnotfoundtasklistnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				}
			};

			// No secondary indexes are declared for this table.
			IndexDefinition[] Indexes = new IndexDefinition[] {
			};

			// The table lives in the user database space and is owned by the dranerel schema.
			return new TableDefinition("tasklist", Columns, Indexes, DbSpace.User, typeof( tasklist ), "dranerel");
		}
#endregion
	}
}
#pragma warning restore 1591
