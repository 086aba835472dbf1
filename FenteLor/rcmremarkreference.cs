/*
 * Maps rows of the rcmremarkreference table onto objects built on the DataObject base class. When
 * the type first initializes, initTableDef runs once and builds a single shared definition with
 * ten columns and seven indexes. The nested Columns class turns that definition into typed column
 * objects for queries, and InitializeColumns binds each private field to its column so the base
 * class can move values between rows and fields. Every property setter goes through
 * setFieldIfDifferent. SetMaxnumKey fills in the primary key only while it is still zero.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// This class is used to map to the database table rcmremarkreference.
	/// </summary>
	[Serializable()]
	public sealed class rcmremarkreference  : DataObject
	{
		private static string _tableName;

		/// <summary>
		/// Static initializers run in the order they are written, so _tableName already exists when
		/// initTableDef reads TableName here. Columns builds its column objects from this field,
		/// and reading it from there first starts this type's static setup, so the definition is in
		/// place before any column object is made.
		/// </summary>
		[NonSerialized()] private static TableDefinition _tableDef = initTableDef();
		//This method is used to define the database table and all its columns (with the desired types) and indexes along with some
		//book keeping values for syncing with the database.
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		//This class defines the column names and their types that are used by the database methods when querying.
		public static class Columns
		{
			/// <summary>
			/// Each typed column is looked up by a ColumnNames constant. Those strings equal the
			/// names passed to the ColumnDefinition constructors in initTableDef, and the two must
			/// stay equal when a column is added or renamed.
			/// </summary>
			public static readonly IntegerColumn RCMRMKREFNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMRMKREFNUM, _tableDef);
			public static readonly IntegerColumn RCMHOSTSYSTEMNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMHOSTSYSTEMNUM, _tableDef);
			public static readonly IntegerColumn RCMINSURANCECONUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMINSURANCECONUM, _tableDef);
			public static readonly IntegerColumn RCMRMKMASTERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMRMKMASTERNUM, _tableDef);
			public static readonly IntegerColumn RCMACTIONNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMACTIONNUM, _tableDef);
			public static readonly CharColumn REMARKCODE = DatabaseColumn.Create<CharColumn>(ColumnNames.REMARKCODE, _tableDef);
			public static readonly CharColumn RCMCOMMENTS = DatabaseColumn.Create<CharColumn>(ColumnNames.RCMCOMMENTS, _tableDef);
			public static readonly IntegerColumn RMKPOSTINGPRIORITY = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RMKPOSTINGPRIORITY, _tableDef);
			public static readonly IntegerColumn RCMDMRMKCTGMSTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMDMRMKCTGMSTNUM, _tableDef);
			public static readonly IntegerColumn RCMDMRULEGRPNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMDMRULEGRPNUM, _tableDef);
			//This collection define all columns in this table to be used for constructing simple queries
			public static readonly AllColumns All = DatabaseColumn.Create(RCMRMKREFNUM, RCMHOSTSYSTEMNUM, RCMINSURANCECONUM, RCMRMKMASTERNUM, RCMACTIONNUM, REMARKCODE, RCMCOMMENTS, RMKPOSTINGPRIORITY, RCMDMRMKCTGMSTNUM, RCMDMRULEGRPNUM);
		}

		//This class defines the column names themselves
		public static class ColumnNames
		{
			public const string RCMRMKREFNUM = "rcmrmkrefnum";
			public const string RCMHOSTSYSTEMNUM = "rcmhostsystemnum";
			public const string RCMINSURANCECONUM = "rcminsuranceconum";
			public const string RCMRMKMASTERNUM = "rcmrmkmasternum";
			public const string RCMACTIONNUM = "rcmactionnum";
			public const string REMARKCODE = "remarkcode";
			public const string RCMCOMMENTS = "rcmcomments";
			public const string RMKPOSTINGPRIORITY = "rmkpostingpriority";
			public const string RCMDMRMKCTGMSTNUM = "rcmdmrmkctgmstnum";
			public const string RCMDMRULEGRPNUM = "rcmdmrulegrpnum";
		}
		/// <summary>
		/// Called automatically from the Constructor in DataObject.  This is 
		/// used to map all of the columns in this table to the
		/// object fields.
		/// </summary>
		/// <param name="builder">The columns builder to which to add columns.</param>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The lambda is handed to the builder and runs whenever the builder calls it, not
			// right away. Each field is passed by ref, so the mapper reads and writes the field
			// itself. All ten fields are bound, in the same order as Columns.All.
			builder.SetMapAction((objectMapper) =>
			{
				objectMapper.MapColumn(ref _rcmrmkrefnum, Columns.RCMRMKREFNUM);
				objectMapper.MapColumn(ref _rcmhostsystemnum, Columns.RCMHOSTSYSTEMNUM);
				objectMapper.MapColumn(ref _rcminsuranceconum, Columns.RCMINSURANCECONUM);
				objectMapper.MapColumn(ref _rcmrmkmasternum, Columns.RCMRMKMASTERNUM);
				objectMapper.MapColumn(ref _rcmactionnum, Columns.RCMACTIONNUM);
				objectMapper.MapColumn(ref _remarkcode, Columns.REMARKCODE);
				objectMapper.MapColumn(ref _rcmcomments, Columns.RCMCOMMENTS);
				objectMapper.MapColumn(ref _rmkpostingpriority, Columns.RMKPOSTINGPRIORITY);
				objectMapper.MapColumn(ref _rcmdmrmkctgmstnum, Columns.RCMDMRMKCTGMSTNUM);
				objectMapper.MapColumn(ref _rcmdmrulegrpnum, Columns.RCMDMRULEGRPNUM);
			});
		}

		/// <summary>
		/// Assigns a newly generated key to the primary key column when it is not yet set.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Zero counts as no key yet, which is also the value a new object starts with. If a
			// key such as 42 is already set, nothing changes, so calling this twice never replaces
			// a key. Setting the key goes through the property, so the change passes through
			// setFieldIfDifferent like any other edit.
			if (this.rcmrmkrefnum == 0)
			{
				this.rcmrmkrefnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementRemarkReferenceNum);
			}
		}
		/// <summary>
		/// This method needed to turn off the hard coded max num key implementation and use the base class instead
		/// </summary>
		public override bool UseNonStandardKeyGeneration { get { return false; } }
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columnDefinitions = new ColumnDefinition[10];
			// The primary key column is the only one with a nonzero MaxNumKey. Every other column
			// sets it to 0.
			columnDefinitions[0] = new ColumnDefinition("rcmrmkrefnum", DataType.INTEGER)
			{
				Property = "_rcmrmkrefnum",
				IsPrimary = true,
				IsIdentity = false,
				MaxNumKey = 981
			};
			columnDefinitions[1] = new ColumnDefinition("rcmhostsystemnum", DataType.INTEGER)
			{
				Property = "_rcmhostsystemnum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			columnDefinitions[2] = new ColumnDefinition("rcminsuranceconum", DataType.INTEGER)
			{
				Property = "_rcminsuranceconum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			columnDefinitions[3] = new ColumnDefinition("rcmrmkmasternum", DataType.INTEGER)
			{
				Property = "_rcmrmkmasternum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			columnDefinitions[4] = new ColumnDefinition("rcmactionnum", DataType.INTEGER)
			{
				Property = "_rcmactionnum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			// The two text columns are CHAR with lengths 10 (remarkcode) and 255 (rcmcomments).
			columnDefinitions[5] = new ColumnDefinition("remarkcode", DataType.CHAR, 10)
			{
				Property = "_remarkcode",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			columnDefinitions[6] = new ColumnDefinition("rcmcomments", DataType.CHAR, 255)
			{
				Property = "_rcmcomments",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			columnDefinitions[7] = new ColumnDefinition("rmkpostingpriority", DataType.INTEGER)
			{
				Property = "_rmkpostingpriority",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			columnDefinitions[8] = new ColumnDefinition("rcmdmrmkctgmstnum", DataType.INTEGER)
			{
				Property = "_rcmdmrmkctgmstnum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			columnDefinitions[9] = new ColumnDefinition("rcmdmrulegrpnum", DataType.INTEGER)
			{
				Property = "_rcmdmrulegrpnum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			// Only the first index is unique, so every other index, the composite one included,
			// allows duplicate values. The indexes do not follow column order: index 3 covers
			// column 4 (rcmactionnum), and index 5 covers column 3 (rcmrmkmasternum).
			IndexDefinition[] indexDefinitions = new IndexDefinition[7];
			indexDefinitions[0] = new IndexDefinition("rcmremarkreference1", new ColumnDefinition[] { columnDefinitions[0] }, DbSpace.Application)
			{
				IsUnique = true
			};
			indexDefinitions[1] = new IndexDefinition("rcmremarkreference2", new ColumnDefinition[] { columnDefinitions[1] }, DbSpace.Application);
			indexDefinitions[2] = new IndexDefinition("rcmremarkreference3", new ColumnDefinition[] { columnDefinitions[2] }, DbSpace.Application);
			indexDefinitions[3] = new IndexDefinition("rcmremarkreference4", new ColumnDefinition[] { columnDefinitions[4] }, DbSpace.Application);
			indexDefinitions[4] = new IndexDefinition("rcmremarkreference5", new ColumnDefinition[] { columnDefinitions[5] }, DbSpace.Application);
			indexDefinitions[5] = new IndexDefinition("rcmremarkreference6", new ColumnDefinition[] { columnDefinitions[3] }, DbSpace.Application);
			// This composite index covers host system, insurance company and remark code, in that
			// order.
			indexDefinitions[6] = new IndexDefinition("rcmremarkreference7", new ColumnDefinition[] { columnDefinitions[1], columnDefinitions[2], columnDefinitions[5] }, DbSpace.Application);
			// TableName is read here during static initialization, so the table takes the class's
			// own name.
			return new TableDefinition(TableName, columnDefinitions, indexDefinitions, Meldanix.Data.DbSpace.Application, typeof(rcmremarkreference), "dranerel");
		}
		public static string TableName
		{
			get
			{
				// The name is computed on first use and then kept. Two threads racing here would
				// both store the same string "rcmremarkreference", so the result is the same
				// either way.
				if (_tableName == null)
					_tableName = typeof(rcmremarkreference).Name;
				return _tableName;
			}
		}

		/// <summary>
		/// The long fields start at 0. For _rcmrmkrefnum, 0 is the value SetMaxnumKey reads as not
		/// yet assigned.
		/// </summary>
		private long _rcmrmkrefnum;
		private long _rcmhostsystemnum;
		private long _rcminsuranceconum;
		private long _rcmrmkmasternum;
		private long _rcmactionnum;
		/// <summary>
		/// Text fields start from a shared default string instead of null, so remarkcode and
		/// rcmcomments hold a value before any row is mapped in.
		/// </summary>
		private string _remarkcode = Common.Default.ONBASE_DEFAULT_STRING;
		private string _rcmcomments = Common.Default.ONBASE_DEFAULT_STRING;
		private long _rmkpostingpriority;
		private long _rcmdmrmkctgmstnum;
		private long _rcmdmrulegrpnum;

		/// <summary>
		/// The doc comment on InitializeColumns says the DataObject constructor calls it, so this
		/// empty constructor still gets the field mapping.
		/// </summary>
		public rcmremarkreference() {}
		public long rcmrmkrefnum
		{
			get 
			{
				return _rcmrmkrefnum;
			}
			set
			{
				// All ten setters pass the field by ref together with a literal equal to the
				// property's own name. A new property should follow the same pattern.
				setFieldIfDifferent(ref _rcmrmkrefnum, value, "rcmrmkrefnum");
			}
		}
		public long rcmhostsystemnum
		{
			get 
			{
				return _rcmhostsystemnum;
			}
			set
			{
				// Same pattern as above, writing _rcmhostsystemnum through setFieldIfDifferent.
				setFieldIfDifferent(ref _rcmhostsystemnum, value, "rcmhostsystemnum");
			}
		}
		public long rcminsuranceconum
		{
			get 
			{
				return _rcminsuranceconum;
			}
			set
			{
				setFieldIfDifferent(ref _rcminsuranceconum, value, "rcminsuranceconum");
			}
		}
		public long rcmrmkmasternum
		{
			get 
			{
				return _rcmrmkmasternum;
			}
			set
			{
				setFieldIfDifferent(ref _rcmrmkmasternum, value, "rcmrmkmasternum");
			}
		}
		public long rcmactionnum
		{
			get 
			{
				return _rcmactionnum;
			}
			set
			{
				setFieldIfDifferent(ref _rcmactionnum, value, "rcmactionnum");
			}
		}
		public string remarkcode
		{
			get 
			{
				return _remarkcode;
			}
			set
			{
				// String setters use the same pattern as the long ones. The getter can return
				// whatever was last stored here, including a value that replaced the default.
				setFieldIfDifferent(ref _remarkcode, value, "remarkcode");
			}
		}
		public string rcmcomments
		{
			get 
			{
				return _rcmcomments;
			}
			set
			{
				setFieldIfDifferent(ref _rcmcomments, value, "rcmcomments");
			}
		}
		public long rmkpostingpriority
		{
			get 
			{
				return _rmkpostingpriority;
			}
			set
			{
				setFieldIfDifferent(ref _rmkpostingpriority, value, "rmkpostingpriority");
			}
		}
		public long rcmdmrmkctgmstnum
		{
			get 
			{
				return _rcmdmrmkctgmstnum;
			}
			set
			{
				setFieldIfDifferent(ref _rcmdmrmkctgmstnum, value, "rcmdmrmkctgmstnum");
			}
		}
		public long rcmdmrulegrpnum
		{
			get 
			{
				return _rcmdmrulegrpnum;
			}
			set
			{
				// The last mapped column follows the same pattern, and its name literal matches
				// the ColumnNames constant.
				setFieldIfDifferent(ref _rcmdmrulegrpnum, value, "rcmdmrulegrpnum");
			}
		}
	}
}
