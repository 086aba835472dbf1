/*
 * Maps one row of the codingnote table onto an object with fifteen backing fields, each exposed
 * through a property whose setter passes the new value and its column name to setFieldIfDifferent.
 * initTableDef builds a single static TableDefinition once, when the type is first initialized. It
 * holds the column types, lengths, primary key and four indexes, and GetTableDefinition hands it
 * to the base class. The nested Columns class builds its typed column objects from that same
 * definition. InitializeColumns binds each backing field by reference to its column, and
 * SetMaxnumKey fills a zero key from KeyGenerator while leaving any nonzero key in place.
 */
using System;
using System.Linq;
using Microsoft.Extensions.Logging;
using Meldanix.Data;
using Meldanix.ADCU;
using FenteLor;
using H=FenteLor;

namespace FenteLor {
	/// <summary>
	/// A new instance holds 0 in every long field, Common.Default values in its strings and
	/// entrydate, and keeps them until the mapper or a setter changes them.
	/// </summary>
	[Serializable]
	public sealed class codingnote : Meldanix.Data.DataObject {
		#region Overrides of DataObject's Virtual Methods

		/// <summary>
		/// All instances return the same static definition, so any change to columns or indexes is
		/// made once, in initTableDef.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition () {
			return _tableDef;
		}

		#endregion

		#region Fields

		/// <summary>
		/// A value of 0 means no key has been assigned yet, and SetMaxnumKey draws a new key only
		/// in that case.
		/// </summary>
		private long _codingnotenum;
		/// <summary>
		/// Coding note key
		/// </summary>
		public long codingnotenum
		{
			get {return _codingnotenum;}
			set
			{
				// Every setter in this class routes its value through setFieldIfDifferent with its
				// ColumnNames constant instead of writing the field. That constant must therefore
				// match the name used in Columns and initTableDef.
				setFieldIfDifferent(ref _codingnotenum, value, ColumnNames.CODINGNOTENUM);
			}
		}

		/// <summary>
		/// String fields start from the shared Common.Default string rather than null, so a new
		/// note read before mapping returns that default.
		/// </summary>
		private string _codingnotetitle = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Note title
		/// </summary>
		public string codingnotetitle
		{
			get {return _codingnotetitle;}
			set
			{
				setFieldIfDifferent(ref _codingnotetitle, value, ColumnNames.CODINGNOTETITLE);
			}
		}

		private long _chtnum;
		/// <summary>
		/// Case history key
		/// </summary>
		public long chtnum
		{
			get {return _chtnum;}
			set
			{
				setFieldIfDifferent(ref _chtnum, value, ColumnNames.CHTNUM);
			}
		}

		private long _creatorusernum;
		/// <summary>
		/// User num of coding note author
		/// </summary>
		public long creatorusernum
		{
			get {return _creatorusernum;}
			set
			{
				setFieldIfDifferent(ref _creatorusernum, value, ColumnNames.CREATORUSERNUM);
			}
		}

		/// <summary>
		/// Starts at the shared Common.Default date, and initTableDef stores this column as
		/// DataType.LegacyDateTime8N, which Columns exposes as a DateTimeColumn.
		/// </summary>
		private DateTime _entrydate = Common.Default.ONBASE_DEFAULT_DATETIME;
		/// <summary>
		/// Date of coding note
		/// </summary>
		public DateTime entrydate
		{
			get {return _entrydate;}
			set
			{
				setFieldIfDifferent(ref _entrydate, value, ColumnNames.ENTRYDATE);
			}
		}

		private long _itemnum;
		/// <summary>
		/// Item key
		/// </summary>
		public long itemnum
		{
			get {return _itemnum;}
			set
			{
				setFieldIfDifferent(ref _itemnum, value, ColumnNames.ITEMNUM);
			}
		}

		private long _itempagenum;
		/// <summary>
		/// Page where note appears
		/// </summary>
		public long itempagenum
		{
			get {return _itempagenum;}
			set
			{
				setFieldIfDifferent(ref _itempagenum, value, ColumnNames.ITEMPAGENUM);
			}
		}

		private long _notexposcol;
		/// <summary>
		/// Horizontal placement on Document
		/// </summary>
		public long notexposcol
		{
			get {return _notexposcol;}
			set
			{
				setFieldIfDifferent(ref _notexposcol, value, ColumnNames.NOTEXPOSCOL);
			}
		}

		private long _noteyposrow;
		/// <summary>
		/// Virtical placement on Document
		/// </summary>
		public long noteyposrow
		{
			get {return _noteyposrow;}
			set
			{
				setFieldIfDifferent(ref _noteyposrow, value, ColumnNames.NOTEYPOSROW);
			}
		}

		/// <summary>
		/// initTableDef declares this as a String column of length 64000, exposed as a
		/// VarcharColumn, whereas codingnotetitle is a Char column of length 150.
		/// </summary>
		private string _entrytext = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Note
		/// </summary>
		public string entrytext
		{
			get {return _entrytext;}
			set
			{
				setFieldIfDifferent(ref _entrytext, value, ColumnNames.ENTRYTEXT);
			}
		}

		/// <summary>
		/// This is stored as a plain Integer column, and nothing in this class checks or enforces
		/// the bits described above.
		/// </summary>
		private long _userprivilege;
		/// <summary>
		/// Access permissions
		/// (bit 4) NOTE_PRIVATE only accessed by creator.
		/// (bit 3) NOTE_READONLY everyone can read, but only creator may change.
		/// (bit 2) NOTE_READWRITE everyone can read and write, but only the creator may delete.  Reply item will be written to the case history this note applies to (whether the case history exists or not).
		/// (bit 1) NOTE_MODIFY everyone can do anything.  Reply item will be written to the case history this note applies to (whether the case history exists or not).
		/// </summary>
		public long userprivilege
		{
			get {return _userprivilege;}
			set
			{
				setFieldIfDifferent(ref _userprivilege, value, ColumnNames.USERPRIVILEGE);
			}
		}

		private long _disposition;
		/// <summary>
		/// Review audit user only (NOTE, RESPONSE)
		/// </summary>
		public long disposition
		{
			get {return _disposition;}
			set
			{
				setFieldIfDifferent(ref _disposition, value, ColumnNames.DISPOSITION);
			}
		}

		private long _flags;
		/// <summary>
		/// Bit 1 – RESPONSE_AVAIL 1 indicates responses are available for this Note.
		/// </summary>
		public long flags
		{
			get {return _flags;}
			set
			{
				setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS);
			}
		}

		/// <summary>
		/// This has the same String type and 64000 length as entrytext.
		/// </summary>
		private string _responsetext = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Reply to note
		/// </summary>
		public string responsetext
		{
			get {return _responsetext;}
			set
			{
				setFieldIfDifferent(ref _responsetext, value, ColumnNames.RESPONSETEXT);
			}
		}

		private long _analystnum;
		/// <summary>
		/// Analyst that changed the note disposition
		/// </summary>
		public long analystnum
		{
			get {return _analystnum;}
			set
			{
				setFieldIfDifferent(ref _analystnum, value, ColumnNames.ANALYSTNUM);
			}
		}
		#endregion

		#region Nested type: Columns

		/// <summary>
		/// Each field is looked up by name in _tableDef, so this class's static initializer reads
		/// codingnote._tableDef. The column classes here follow the DataType chosen for the same
		/// name in initTableDef.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn CODINGNOTENUM = DatabaseColumn.Create<IntegerColumn>("codingnotenum", _tableDef);
			public static readonly CharColumn CODINGNOTETITLE = DatabaseColumn.Create<CharColumn>("codingnotetitle", _tableDef);
			public static readonly IntegerColumn CHTNUM = DatabaseColumn.Create<IntegerColumn>("chtnum", _tableDef);
			public static readonly IntegerColumn CREATORUSERNUM = DatabaseColumn.Create<IntegerColumn>("creatorusernum", _tableDef);
			public static readonly DateTimeColumn ENTRYDATE = DatabaseColumn.Create<DateTimeColumn>("entrydate", _tableDef);
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
			public static readonly IntegerColumn ITEMPAGENUM = DatabaseColumn.Create<IntegerColumn>("itempagenum", _tableDef);
			public static readonly IntegerColumn NOTEXPOSCOL = DatabaseColumn.Create<IntegerColumn>("notexposcol", _tableDef);
			public static readonly IntegerColumn NOTEYPOSROW = DatabaseColumn.Create<IntegerColumn>("noteyposrow", _tableDef);
			public static readonly VarcharColumn ENTRYTEXT = DatabaseColumn.Create<VarcharColumn>("entrytext", _tableDef);
			public static readonly IntegerColumn USERPRIVILEGE = DatabaseColumn.Create<IntegerColumn>("userprivilege", _tableDef);
			public static readonly IntegerColumn DISPOSITION = DatabaseColumn.Create<IntegerColumn>("disposition", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly VarcharColumn RESPONSETEXT = DatabaseColumn.Create<VarcharColumn>("responsetext", _tableDef);
			public static readonly IntegerColumn ANALYSTNUM = DatabaseColumn.Create<IntegerColumn>("analystnum", _tableDef);
			/// <summary>
			/// All lists the fifteen columns in the same order as the map action and initTableDef.
			/// A new column must be added here, in those two places and in ColumnNames.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{CODINGNOTENUM, CODINGNOTETITLE, CHTNUM, CREATORUSERNUM, ENTRYDATE, ITEMNUM, ITEMPAGENUM, NOTEXPOSCOL, NOTEYPOSROW, ENTRYTEXT, USERPRIVILEGE, DISPOSITION, FLAGS, RESPONSETEXT, ANALYSTNUM});
		}

		#endregion

		#region Nested type: ColumnNames

		/// <summary>
		/// These constants repeat the name strings used in Columns and initTableDef, so renaming a
		/// column means changing every copy.
		/// </summary>
		public static class ColumnNames
		{
			public const string CODINGNOTENUM = "codingnotenum";
			public const string CODINGNOTETITLE = "codingnotetitle";
			public const string CHTNUM = "chtnum";
			public const string CREATORUSERNUM = "creatorusernum";
			public const string ENTRYDATE = "entrydate";
			public const string ITEMNUM = "itemnum";
			public const string ITEMPAGENUM = "itempagenum";
			public const string NOTEXPOSCOL = "notexposcol";
			public const string NOTEYPOSROW = "noteyposrow";
			public const string ENTRYTEXT = "entrytext";
			public const string USERPRIVILEGE = "userprivilege";
			public const string DISPOSITION = "disposition";
			public const string FLAGS = "flags";
			public const string RESPONSETEXT = "responsetext";
			public const string ANALYSTNUM = "analystnum";
		}

		#endregion

		#region Overrides of DataObject

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Registers a callback instead of mapping at once. Each backing field is passed by ref, so
		/// values written through the mapper land in the field directly and skip the property
		/// setters.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _codingnotenum, Columns.CODINGNOTENUM); 
				objectMapper.MapColumn(ref _codingnotetitle, Columns.CODINGNOTETITLE); 
				objectMapper.MapColumn(ref _chtnum, Columns.CHTNUM); 
				objectMapper.MapColumn(ref _creatorusernum, Columns.CREATORUSERNUM); 
				objectMapper.MapColumn(ref _entrydate, Columns.ENTRYDATE); 
				objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM); 
				objectMapper.MapColumn(ref _itempagenum, Columns.ITEMPAGENUM); 
				objectMapper.MapColumn(ref _notexposcol, Columns.NOTEXPOSCOL); 
				objectMapper.MapColumn(ref _noteyposrow, Columns.NOTEYPOSROW); 
				objectMapper.MapColumn(ref _entrytext, Columns.ENTRYTEXT); 
				objectMapper.MapColumn(ref _userprivilege, Columns.USERPRIVILEGE); 
				objectMapper.MapColumn(ref _disposition, Columns.DISPOSITION); 
				objectMapper.MapColumn(ref _flags, Columns.FLAGS); 
				objectMapper.MapColumn(ref _responsetext, Columns.RESPONSETEXT); 
				objectMapper.MapColumn(ref _analystnum, Columns.ANALYSTNUM); 
			});
		}

		/// <summary>
		/// A new note with codingnotenum 0 receives a generated key, while a note already holding
		/// 42 keeps 42. A second call therefore never replaces a key drawn by the first.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if(codingnotenum == 0)
			{
				// Assigning through the property sends the generated key through
				// setFieldIfDifferent under CODINGNOTENUM.
				codingnotenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.CodingNoteNum);
			}
		}

		/// <summary>
 		/// Indicates whether this type uses standard key generation techniques
 		/// </summary>
 		/// <remarks>Standard key generation allows inserting rows without the need to generate new keys beforehand</remarks>
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}
		#endregion

		#region Overrides of DataObject

		#region Overrides of DataObject's Virtual Methods

		/// <summary>
		/// Filled on the first read of TableName and reused afterwards.
		/// </summary>
		private static string _tableName;

		/// <summary>
		/// typeof(codingnote).Name yields "codingnote", the same string initTableDef passes as the
		/// table name. If two threads race here, each stores the same string.
		/// </summary>
		public static string TableName => _tableName ?? (_tableName = typeof(codingnote).Name);

		#endregion

		#endregion

		#region Overrides of DataObject

		/// <summary>
		/// Uses only literal strings and does not use Columns, which depends on the value this
		/// method returns.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// Each Property string names a backing field and must follow any rename of that field.
			// MaxNumKey is set only on the primary key column.
			var columns = new ColumnDefinition[]
			{
				new ColumnDefinition("codingnotenum", DataType.Integer) { Property = "_codingnotenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 316},
				new ColumnDefinition("codingnotetitle", DataType.Char, 150) { Property = "_codingnotetitle", IsPrimary = false, IsIdentity = false, },
				new ColumnDefinition("chtnum", DataType.Integer) { Property = "_chtnum", IsPrimary = false, IsIdentity = false, },
				new ColumnDefinition("creatorusernum", DataType.Integer) { Property = "_creatorusernum", IsPrimary = false, IsIdentity = false, },
				new ColumnDefinition("entrydate", DataType.LegacyDateTime8N) { Property = "_entrydate", IsPrimary = false, IsIdentity = false, },
				new ColumnDefinition("itemnum", DataType.Integer) { Property = "_itemnum", IsPrimary = false, IsIdentity = false, },
				new ColumnDefinition("itempagenum", DataType.Integer) { Property = "_itempagenum", IsPrimary = false, IsIdentity = false, },
				new ColumnDefinition("notexposcol", DataType.Integer) { Property = "_notexposcol", IsPrimary = false, IsIdentity = false, },
				new ColumnDefinition("noteyposrow", DataType.Integer) { Property = "_noteyposrow", IsPrimary = false, IsIdentity = false, },
				new ColumnDefinition("entrytext", DataType.String, 64000) { Property = "_entrytext", IsPrimary = false, IsIdentity = false, },
				new ColumnDefinition("userprivilege", DataType.Integer) { Property = "_userprivilege", IsPrimary = false, IsIdentity = false, },
				new ColumnDefinition("disposition", DataType.Integer) { Property = "_disposition", IsPrimary = false, IsIdentity = false, },
				new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, },
				new ColumnDefinition("responsetext", DataType.String, 64000) { Property = "_responsetext", IsPrimary = false, IsIdentity = false, },
				new ColumnDefinition("analystnum", DataType.Integer) { Property = "_analystnum", IsPrimary = false, IsIdentity = false, }
			};
			// Indexes refer to columns by array position: [0] codingnotenum (unique), [2] chtnum,
			// [5] itemnum and [4] entrydate. Reordering the array above silently moves these
			// indexes onto other columns.
			var indices = new IndexDefinition[]
			{
				new IndexDefinition("codingnote1", new ColumnDefinition[] { columns[0] }, DbSpace.Index) { IsUnique = true, },
				new IndexDefinition("codingnote2", new ColumnDefinition[] { columns[2] }, DbSpace.Index) { },
				new IndexDefinition("codingnote3", new ColumnDefinition[] { columns[5] }, DbSpace.Index) { },
				new IndexDefinition("codingnote4", new ColumnDefinition[] { columns[4] }, DbSpace.Index) { }
			};
			// Both the table and its indexes are placed in DbSpace.Index.
			return new TableDefinition("codingnote", columns, indices, DbSpace.Index, typeof(codingnote), "dranerel");
		}

		#endregion
	}
}
