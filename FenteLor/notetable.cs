/*
 * Represents one row of the notetable database table as an object with one private field per
 * column. The fields are exposed through properties whose setters hand every write, with the
 * column's name, to the inherited setFieldIfDifferent helper. One static TableDefinition is built
 * once by initTableDef when the type is first initialized. It describes the 21 columns, the
 * primary key and four indexes; GetTableDefinition returns it, and the nested Columns class builds
 * its typed column objects from it. InitializeColumns registers a delegate that binds each field
 * by reference to its Columns entry, so a mapper can fill or read the object without going through
 * the setters. SetMaxnumKey fills notenum from the legacy key generator only while it is still
 * zero.
 */
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// Strongly-typed wrapper class for working with the table "notetable"
	/// </summary>
	[Serializable]
	public sealed class notetable : DataObject
	{
		#region Fields

		/// <summary>
		/// Backing fields, in the same order as the column definitions and Columns.All. Numeric
		/// fields start at 0, and for _notenum SetMaxnumKey treats 0 as "no key yet".
		/// </summary>
		private long _notenum;
		/// <summary>
		/// The two string fields and the date field start from shared constants in Default instead
		/// of the language defaults, so a new unsaved object already holds those values.
		/// </summary>
		private string _notetext = Default.ONBASE_DEFAULT_STRING;
		private long _notetypenum;
		private long _foldernum;
		private long _itemnum;
		private long _itemtypenum;
		private long _candelete;
		/// <summary>
		/// DateTime is a value type, so this field cannot be null; a fresh object carries the
		/// Default date until it is set or mapped.
		/// </summary>
		private DateTime _entrydate = Default.ONBASE_DEFAULT_DATETIME;
		private long _eyesonly;
		private long _noteflags;
		private long _noteitemnum;
		private long _notepagenum;
		private string _notetitle = Default.ONBASE_DEFAULT_STRING;
		private long _notexlen;
		private long _noteylen;
		private long _notexposcol;
		private long _noteyposrow;
		private long _status;
		private long _usernum;
		private long _docrevnum;
		private long _otherstaplenum;
		
		/// <summary>
		/// Built by initTableDef in this static initializer, so it exists before any instance or
		/// Columns member reads it. Being static, it is shared by every notetable and is not part
		/// of an instance's serialized state.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		
		/// <summary>
		/// Cached result of TableName; it stays null until the property is first read.
		/// </summary>
		private static string _tableName;
		#endregion

		#region Constructor
		
		/// <summary>
		/// Initializes a new object of the <see cref="notetable"/> class.
		/// </summary>
		public notetable()
		{
		}

		#endregion

		#region Abstract Method Implementation

		/// <summary>
		/// Returns the shared static definition, so every instance describes the same table and no
		/// per-instance copy is made.
		/// </summary>
		protected internal override  TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#endregion

		

		#region Column Properties

		/// <summary>
		//	The <see cref="long"/> value of field "notenum".<br/>
		//</summary>
		public long notenum
		{
			// Getters return the backing field as it is, with no conversion or loading.
			get
			{
				return _notenum;
			}
			set
			{
				// Every setter follows this pattern: the backing field goes by ref, with the
				// column's name, to the inherited setFieldIfDifferent, which decides whether to
				// store the value. The name text matches the column name used in initTableDef and
				// ColumnNames.
				setFieldIfDifferent(ref _notenum, value, "notenum");
			}
		}

		/// <summary>
		//	The <see cref="string"/> value of field "notetext".<br/>
		//</summary>
		public string notetext
		{
			get
			{
				return _notetext;
			}
			set
			{
				// No length check happens here; the 250-character limit appears only in the column
				// definition built by initTableDef.
				setFieldIfDifferent(ref _notetext, value, "notetext");
			}
		}

		/// <summary>
		//	The <see cref="long"/> value of field "notetypenum".<br/>
		//</summary>
		public long notetypenum
		{
			get
			{
				return _notetypenum;
			}
			set
			{
				setFieldIfDifferent(ref _notetypenum, value, "notetypenum");
			}
		}

		/// <summary>
		//	The <see cref="long"/> value of field "foldernum".<br/>
		//</summary>
		public long foldernum
		{
			get
			{
				return _foldernum;
			}
			set
			{
				setFieldIfDifferent(ref _foldernum, value, "foldernum");
			}
		}

		/// <summary>
		//	The <see cref="long"/> value of field "itemnum".<br/>
		//</summary>
		public long itemnum
		{
			get
			{
				return _itemnum;
			}
			set
			{
				setFieldIfDifferent(ref _itemnum, value, "itemnum");
			}
		}

		/// <summary>
		//	The <see cref="long"/> value of field "itemtypenum".<br/>
		//</summary>
		public long itemtypenum
		{
			get
			{
				return _itemtypenum;
			}
			set
			{
				setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum");
			}
		}

		/// <summary>
		//	The <see cref="long"/> value of field "candelete".<br/>
		//</summary>
		public long candelete
		{
			get
			{
				return _candelete;
			}
			set
			{
				setFieldIfDifferent(ref _candelete, value, "candelete");
			}
		}

		/// <summary>
		//	The <see cref="DateTime"/> value of field "entrydate".<br/>
		//</summary>
		public DateTime entrydate
		{
			get
			{
				return _entrydate;
			}
			set
			{
				setFieldIfDifferent(ref _entrydate, value, "entrydate");
			}
		}

		/// <summary>
		//	The <see cref="long"/> value of field "eyesonly".<br/>
		//</summary>
		public long eyesonly
		{
			get
			{
				return _eyesonly;
			}
			set
			{
				setFieldIfDifferent(ref _eyesonly, value, "eyesonly");
			}
		}

		/// <summary>
		//	The <see cref="long"/> value of field "noteflags".<br/>
		//</summary>
		public long noteflags
		{
			get
			{
				return _noteflags;
			}
			set
			{
				setFieldIfDifferent(ref _noteflags, value, "noteflags");
			}
		}

		/// <summary>
		//	The <see cref="long"/> value of field "noteitemnum".<br/>
		//</summary>
		public long noteitemnum
		{
			get
			{
				return _noteitemnum;
			}
			set
			{
				setFieldIfDifferent(ref _noteitemnum, value, "noteitemnum");
			}
		}

		/// <summary>
		//	The <see cref="long"/> value of field "notepagenum".<br/>
		//</summary>
		public long notepagenum
		{
			get
			{
				return _notepagenum;
			}
			set
			{
				setFieldIfDifferent(ref _notepagenum, value, "notepagenum");
			}
		}

		/// <summary>
		//	The <see cref="string"/> value of field "notetitle".<br/>
		//</summary>
		public string notetitle
		{
			get
			{
				return _notetitle;
			}
			set
			{
				// As with notetext, any length is accepted here, although the column definition
				// declares 80.
				setFieldIfDifferent(ref _notetitle, value, "notetitle");
			}
		}

		/// <summary>
		//	The <see cref="long"/> value of field "notexlen".<br/>
		//</summary>
		public long notexlen
		{
			get
			{
				return _notexlen;
			}
			set
			{
				setFieldIfDifferent(ref _notexlen, value, "notexlen");
			}
		}

		/// <summary>
		//	The <see cref="long"/> value of field "noteylen".<br/>
		//</summary>
		public long noteylen
		{
			get
			{
				return _noteylen;
			}
			set
			{
				setFieldIfDifferent(ref _noteylen, value, "noteylen");
			}
		}

		/// <summary>
		//	The <see cref="long"/> value of field "notexposcol".<br/>
		//</summary>
		public long notexposcol
		{
			get
			{
				return _notexposcol;
			}
			set
			{
				setFieldIfDifferent(ref _notexposcol, value, "notexposcol");
			}
		}

		/// <summary>
		//	The <see cref="long"/> value of field "noteyposrow".<br/>
		//</summary>
		public long noteyposrow
		{
			get
			{
				return _noteyposrow;
			}
			set
			{
				setFieldIfDifferent(ref _noteyposrow, value, "noteyposrow");
			}
		}

		/// <summary>
		//	The <see cref="long"/> value of field "status".<br/>
		//</summary>
		public long status
		{
			get
			{
				return _status;
			}
			set
			{
				setFieldIfDifferent(ref _status, value, "status");
			}
		}

		/// <summary>
		//	The <see cref="long"/> value of field "usernum".<br/>
		//</summary>
		public long usernum
		{
			get
			{
				return _usernum;
			}
			set
			{
				setFieldIfDifferent(ref _usernum, value, "usernum");
			}
		}

		/// <summary>
		//	The <see cref="long"/> value of field "docrevnum".<br/>
		//</summary>
		public long docrevnum
		{
			get
			{
				return _docrevnum;
			}
			set
			{
				setFieldIfDifferent(ref _docrevnum, value, "docrevnum");
			}
		}

		/// <summary>
		//	The <see cref="long"/> value of field "otherstaplenum".<br/>
		//</summary>
		public long otherstaplenum
		{
			get
			{
				return _otherstaplenum;
			}
			set
			{
				setFieldIfDifferent(ref _otherstaplenum, value, "otherstaplenum");
			}
		}

		#endregion

		#region Static Utility Functions

		/// <summary>
		/// This will return the name of the physical table in the database that this
		/// wrapper interacts with.
		/// </summary>
		public static string TableName
		{
			get	
			{
				if (_tableName == null)
				{
					// Taken from the class name, so the value is "notetable", the same text
					// initTableDef gives the table. Renaming the class would change this value but
					// not the name in the definition.
					_tableName = typeof(notetable).Name;
				}
				
				return _tableName;
			}
		}

		#endregion

		#region DataObjectHandler Methods

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The anonymous method only registers the mappings. None of the MapColumn calls run
			// until the builder or a mapper invokes the delegate.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper) { 
				// Each field goes by ref, so the mapper reads and writes the object's storage
				// directly, bypassing the property setters and setFieldIfDifferent. The Columns
				// entry names the database column that pairs with the field.
				objectMapper.MapColumn(ref _notenum, notetable.Columns.NOTENUM);
				objectMapper.MapColumn(ref _notetext, notetable.Columns.NOTETEXT);
				objectMapper.MapColumn(ref _notetypenum, notetable.Columns.NOTETYPENUM);
				objectMapper.MapColumn(ref _foldernum, notetable.Columns.FOLDERNUM);
				objectMapper.MapColumn(ref _itemnum, notetable.Columns.ITEMNUM);
				objectMapper.MapColumn(ref _itemtypenum, notetable.Columns.ITEMTYPENUM);
				objectMapper.MapColumn(ref _candelete, notetable.Columns.CANDELETE);
				objectMapper.MapColumn(ref _entrydate, notetable.Columns.ENTRYDATE);
				objectMapper.MapColumn(ref _eyesonly, notetable.Columns.EYESONLY);
				objectMapper.MapColumn(ref _noteflags, notetable.Columns.NOTEFLAGS);
				objectMapper.MapColumn(ref _noteitemnum, notetable.Columns.NOTEITEMNUM);
				objectMapper.MapColumn(ref _notepagenum, notetable.Columns.NOTEPAGENUM);
				objectMapper.MapColumn(ref _notetitle, notetable.Columns.NOTETITLE);
				objectMapper.MapColumn(ref _notexlen, notetable.Columns.NOTEXLEN);
				objectMapper.MapColumn(ref _noteylen, notetable.Columns.NOTEYLEN);
				objectMapper.MapColumn(ref _notexposcol, notetable.Columns.NOTEXPOSCOL);
				objectMapper.MapColumn(ref _noteyposrow, notetable.Columns.NOTEYPOSROW);
				objectMapper.MapColumn(ref _status, notetable.Columns.STATUS);
				objectMapper.MapColumn(ref _usernum, notetable.Columns.USERNUM);
				objectMapper.MapColumn(ref _docrevnum, notetable.Columns.DOCREVNUM);
				objectMapper.MapColumn(ref _otherstaplenum, notetable.Columns.OTHERSTAPLENUM);
			});
		}

		/// <summary>
		/// Assigns the primary key only when notenum is still 0, so an object that already has a
		/// key keeps it. For example, a new note with notenum 0 gets a value from
		/// KeyGenerator.GenerateLegacyKey for dataSourceName and LegacyKeys.NoteNum, while one
		/// holding 42 is left unchanged.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if (notenum == 0)
			{
				// The write goes through the notenum property, so it passes through
				// setFieldIfDifferent like any other change. Because the test is only against 0, a
				// call repeats generation whenever notenum is still 0 after an earlier call.
				notenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.NoteNum);
			}
		}

		/// <summary>
		/// Fixed at false for this table; the result does not depend on any field.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				
				return false;
				
			}
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Called once from the static initializer of _tableDef. Each ColumnDefinition pairs a
		/// column name and data type with the backing field's name in Property. Those field names
		/// are plain strings that the compiler does not check against the actual fields.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			#region Column Definitions
			
			// notenum is the only column marked IsPrimary and the only one with a nonzero
			// MaxNumKey. No column is an identity column; SetMaxnumKey supplies notenum from the
			// key generator instead.
			ColumnDefinition columnDef_notenum = new ColumnDefinition("notenum", DataType.INTEGER)
			{
				Property = "_notenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 9
			};
			
			// Character columns take a length as the third argument: 250 here and 80 for
			// notetitle. Integer and date columns pass none.
			ColumnDefinition columnDef_notetext = new ColumnDefinition("notetext", DataType.CHARACTER, 250L)
			{
				Property = "_notetext", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
			};
			
			ColumnDefinition columnDef_notetypenum = new ColumnDefinition("notetypenum", DataType.INTEGER)
			{
				Property = "_notetypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
			};
			
			ColumnDefinition columnDef_foldernum = new ColumnDefinition("foldernum", DataType.INTEGER)
			{
				Property = "_foldernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
			};
			
			ColumnDefinition columnDef_itemnum = new ColumnDefinition("itemnum", DataType.INTEGER)
			{
				Property = "_itemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
			};
			
			ColumnDefinition columnDef_itemtypenum = new ColumnDefinition("itemtypenum", DataType.INTEGER)
			{
				Property = "_itemtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
			};
			
			ColumnDefinition columnDef_candelete = new ColumnDefinition("candelete", DataType.INTEGER)
			{
				Property = "_candelete", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
			};
			
			// The only DATETIME column; it pairs with the DateTimeColumn created for ENTRYDATE in
			// Columns.
			ColumnDefinition columnDef_entrydate = new ColumnDefinition("entrydate", DataType.DATETIME)
			{
				Property = "_entrydate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
			};
			
			ColumnDefinition columnDef_eyesonly = new ColumnDefinition("eyesonly", DataType.INTEGER)
			{
				Property = "_eyesonly", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
			};
			
			ColumnDefinition columnDef_noteflags = new ColumnDefinition("noteflags", DataType.INTEGER)
			{
				Property = "_noteflags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
			};
			
			ColumnDefinition columnDef_noteitemnum = new ColumnDefinition("noteitemnum", DataType.INTEGER)
			{
				Property = "_noteitemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
			};
			
			ColumnDefinition columnDef_notepagenum = new ColumnDefinition("notepagenum", DataType.INTEGER)
			{
				Property = "_notepagenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
			};
			
			ColumnDefinition columnDef_notetitle = new ColumnDefinition("notetitle", DataType.CHARACTER, 80L)
			{
				Property = "_notetitle", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
			};
			
			ColumnDefinition columnDef_notexlen = new ColumnDefinition("notexlen", DataType.INTEGER)
			{
				Property = "_notexlen", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
			};
			
			ColumnDefinition columnDef_noteylen = new ColumnDefinition("noteylen", DataType.INTEGER)
			{
				Property = "_noteylen", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
			};
			
			ColumnDefinition columnDef_notexposcol = new ColumnDefinition("notexposcol", DataType.INTEGER)
			{
				Property = "_notexposcol", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
			};
			
			ColumnDefinition columnDef_noteyposrow = new ColumnDefinition("noteyposrow", DataType.INTEGER)
			{
				Property = "_noteyposrow", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
			};
			
			ColumnDefinition columnDef_status = new ColumnDefinition("status", DataType.INTEGER)
			{
				Property = "_status", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
			};
			
			ColumnDefinition columnDef_usernum = new ColumnDefinition("usernum", DataType.INTEGER)
			{
				Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
			};
			
			ColumnDefinition columnDef_docrevnum = new ColumnDefinition("docrevnum", DataType.INTEGER)
			{
				Property = "_docrevnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
			};
			
			ColumnDefinition columnDef_otherstaplenum = new ColumnDefinition("otherstaplenum", DataType.INTEGER)
			{
				Property = "_otherstaplenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
			};
			
			#endregion

			#region Index Definitions
						
			// Only notetable1, on notenum, is marked unique. The other three each cover a single
			// column (foldernum, itemnum and noteitemnum) and are not marked unique.
			IndexDefinition index1 = new IndexDefinition("notetable1", new [] {columnDef_notenum}, DbSpace.Index) {IsUnique = true};
			IndexDefinition index2 = new IndexDefinition("notetable2", new [] {columnDef_foldernum}, DbSpace.Index);
			IndexDefinition index3 = new IndexDefinition("notetable3", new [] {columnDef_itemnum}, DbSpace.Index);
			IndexDefinition index4 = new IndexDefinition("notetable4", new [] {columnDef_noteitemnum}, DbSpace.Index);
			#endregion

			#region Table Definition

			// The column array follows the field order, and typeof(notetable) ties the definition
			// to this class. The table name passed here is the same text that TableName returns.
			TableDefinition tableDef = new TableDefinition("notetable"
				, new[] {columnDef_notenum
, columnDef_notetext
, columnDef_notetypenum
, columnDef_foldernum
, columnDef_itemnum
, columnDef_itemtypenum
, columnDef_candelete
, columnDef_entrydate
, columnDef_eyesonly
, columnDef_noteflags
, columnDef_noteitemnum
, columnDef_notepagenum
, columnDef_notetitle
, columnDef_notexlen
, columnDef_noteylen
, columnDef_notexposcol
, columnDef_noteyposrow
, columnDef_status
, columnDef_usernum
, columnDef_docrevnum
, columnDef_otherstaplenum}	, new []{index1, index2, index3, index4}, DbSpace.Index, typeof(notetable), "dranerel");

			#endregion

			return tableDef;
		}

		#endregion


		#region Strongly-typed Constants
		
		/// <summary>
		/// Reading any member first runs this class's static initializer. That initializer reads
		/// notetable._tableDef, which forces notetable's own static initialization, so the
		/// definition exists before any column object is created.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Each typed column is created from its name and the shared definition, using the same
			/// name text as the matching ColumnDefinition in initTableDef. The column class chosen
			/// (integer, char or date-time) mirrors that definition's DataType.
			/// </summary>
			public readonly static IntegerColumn NOTENUM = DatabaseColumn.Create<IntegerColumn>("notenum", notetable._tableDef);
			public readonly static CharColumn NOTETEXT = DatabaseColumn.Create<CharColumn>("notetext", notetable._tableDef);
			public readonly static IntegerColumn NOTETYPENUM = DatabaseColumn.Create<IntegerColumn>("notetypenum", notetable._tableDef);
			public readonly static IntegerColumn FOLDERNUM = DatabaseColumn.Create<IntegerColumn>("foldernum", notetable._tableDef);
			public readonly static IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", notetable._tableDef);
			public readonly static IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", notetable._tableDef);
			public readonly static IntegerColumn CANDELETE = DatabaseColumn.Create<IntegerColumn>("candelete", notetable._tableDef);
			public readonly static DateTimeColumn ENTRYDATE = DatabaseColumn.Create<DateTimeColumn>("entrydate", notetable._tableDef);
			public readonly static IntegerColumn EYESONLY = DatabaseColumn.Create<IntegerColumn>("eyesonly", notetable._tableDef);
			public readonly static IntegerColumn NOTEFLAGS = DatabaseColumn.Create<IntegerColumn>("noteflags", notetable._tableDef);
			public readonly static IntegerColumn NOTEITEMNUM = DatabaseColumn.Create<IntegerColumn>("noteitemnum", notetable._tableDef);
			public readonly static IntegerColumn NOTEPAGENUM = DatabaseColumn.Create<IntegerColumn>("notepagenum", notetable._tableDef);
			public readonly static CharColumn NOTETITLE = DatabaseColumn.Create<CharColumn>("notetitle", notetable._tableDef);
			public readonly static IntegerColumn NOTEXLEN = DatabaseColumn.Create<IntegerColumn>("notexlen", notetable._tableDef);
			public readonly static IntegerColumn NOTEYLEN = DatabaseColumn.Create<IntegerColumn>("noteylen", notetable._tableDef);
			public readonly static IntegerColumn NOTEXPOSCOL = DatabaseColumn.Create<IntegerColumn>("notexposcol", notetable._tableDef);
			public readonly static IntegerColumn NOTEYPOSROW = DatabaseColumn.Create<IntegerColumn>("noteyposrow", notetable._tableDef);
			public readonly static IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", notetable._tableDef);
			public readonly static IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", notetable._tableDef);
			public readonly static IntegerColumn DOCREVNUM = DatabaseColumn.Create<IntegerColumn>("docrevnum", notetable._tableDef);
			public readonly static IntegerColumn OTHERSTAPLENUM = DatabaseColumn.Create<IntegerColumn>("otherstaplenum", notetable._tableDef);
			/// <summary>
			/// All is declared after the 21 individual columns, and static field initializers run
			/// in textual order, so every array entry is already set when All is built. Moving this
			/// line above them would put nulls into the array.
			/// </summary>
			public readonly static AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] {NOTENUM, NOTETEXT, NOTETYPENUM, FOLDERNUM, ITEMNUM, ITEMTYPENUM, CANDELETE, ENTRYDATE, EYESONLY, NOTEFLAGS, NOTEITEMNUM, NOTEPAGENUM, NOTETITLE, NOTEXLEN, NOTEYLEN, NOTEXPOSCOL, NOTEYPOSROW, STATUS, USERNUM, DOCREVNUM, OTHERSTAPLENUM});
		}

		/// <summary>
		/// The same names as const strings, usable where a compile-time constant is required, such
		/// as attribute arguments or switch cases. Reading them creates no column objects and needs
		/// no table definition.
		/// </summary>
		public static class ColumnNames
		{
			public const string NOTENUM = "notenum";
			public const string NOTETEXT = "notetext";
			public const string NOTETYPENUM = "notetypenum";
			public const string FOLDERNUM = "foldernum";
			public const string ITEMNUM = "itemnum";
			public const string ITEMTYPENUM = "itemtypenum";
			public const string CANDELETE = "candelete";
			public const string ENTRYDATE = "entrydate";
			public const string EYESONLY = "eyesonly";
			public const string NOTEFLAGS = "noteflags";
			public const string NOTEITEMNUM = "noteitemnum";
			public const string NOTEPAGENUM = "notepagenum";
			public const string NOTETITLE = "notetitle";
			public const string NOTEXLEN = "notexlen";
			public const string NOTEYLEN = "noteylen";
			public const string NOTEXPOSCOL = "notexposcol";
			public const string NOTEYPOSROW = "noteyposrow";
			public const string STATUS = "status";
			public const string USERNUM = "usernum";
			public const string DOCREVNUM = "docrevnum";
			public const string OTHERSTAPLENUM = "otherstaplenum";
		}
		#endregion
	}
}
