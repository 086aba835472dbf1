using System;
using Microsoft.Extensions.Logging;
using Meldanix.Data;
using Meldanix.ADCU;
using FenteLor;
using H=FenteLor;

namespace FenteLor {
	/// <summary>
	/// Maps the codingnotetempl table: a named template whose title, text and privilege are stored
	/// for producing notes.
	/// </summary>
	[Serializable]
	public sealed class codingnotetempl : Meldanix.Data.DataObject {
		#region Overrides of DataObject's Virtual Methods

		/// <summary>
		/// Returns the single definition shared by all template instances.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition () {
			return _tableDef;
		}

		#endregion

		#region Fields

		private long _cdgnotetemplnum;
		/// <summary>
		/// Template num
		/// </summary>
		public long cdgnotetemplnum
		{
			get {return _cdgnotetemplnum;}
			set
			{
				setFieldIfDifferent(ref _cdgnotetemplnum, value, ColumnNames.CDGNOTETEMPLNUM);
			}
		}

		/// <summary>
		/// The template name is Char(100), narrower than the title beside it.
		/// </summary>
		private string _cdgnotetemplname = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Template name
		/// </summary>
		public string cdgnotetemplname
		{
			get {return _cdgnotetemplname;}
			set
			{
				setFieldIfDifferent(ref _cdgnotetemplname, value, ColumnNames.CDGNOTETEMPLNAME);
			}
		}

		/// <summary>
		/// Declared as Char(150), the same as codingnote.codingnotetitle, so a template title
		/// always fits the note title column it feeds.
		/// </summary>
		private string _codingnotetitle = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Template info
		/// </summary>
		public string codingnotetitle
		{
			get {return _codingnotetitle;}
			set
			{
				setFieldIfDifferent(ref _codingnotetitle, value, ColumnNames.CODINGNOTETITLE);
			}
		}

		/// <summary>
		/// VarChar(64000), the same limit as codingnote.entrytext.
		/// </summary>
		private string _entrytext = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Template entrytext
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
		/// Copied to generated notes according to the remarks above. Nothing in this class checks
		/// the bits, so any long is stored.
		/// </summary>
		private long _userprivilege;
		/// <summary>
		/// Access permissions, note's user privilege to propagate to generated notes.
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

		/// <summary>
		/// Bit 1 separates manager notes from case history notes. No other bits are interpreted
		/// here.
		/// </summary>
		private long _flags;
		/// <summary>
		/// flags :
		/// A.  coding, medical, med_coding, legal - case notes or manager notes
		/// B.  Bit 1 – NOTE_MGR.  Set = manager note, not set = case history note
		/// </summary>
		public long flags
		{
			get {return _flags;}
			set
			{
				setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS);
			}
		}
		#endregion

		#region Nested type: Columns

		/// <summary>
		/// Each column binds to _tableDef on first access of this nested class, so initTableDef
		/// must not refer to Columns.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn CDGNOTETEMPLNUM = DatabaseColumn.Create<IntegerColumn>("cdgnotetemplnum", _tableDef);
			public static readonly CharColumn CDGNOTETEMPLNAME = DatabaseColumn.Create<CharColumn>("cdgnotetemplname", _tableDef);
			public static readonly CharColumn CODINGNOTETITLE = DatabaseColumn.Create<CharColumn>("codingnotetitle", _tableDef);
			public static readonly VarcharColumn ENTRYTEXT = DatabaseColumn.Create<VarcharColumn>("entrytext", _tableDef);
			public static readonly IntegerColumn USERPRIVILEGE = DatabaseColumn.Create<IntegerColumn>("userprivilege", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			/// <summary>
			/// Keep this list in the same order as the columns in initTableDef.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{CDGNOTETEMPLNUM, CDGNOTETEMPLNAME, CODINGNOTETITLE, ENTRYTEXT, USERPRIVILEGE, FLAGS});
		}

		#endregion

		#region Nested type: ColumnNames

		public static class ColumnNames
		{
			public const string CDGNOTETEMPLNUM = "cdgnotetemplnum";
			public const string CDGNOTETEMPLNAME = "cdgnotetemplname";
			public const string CODINGNOTETITLE = "codingnotetitle";
			public const string ENTRYTEXT = "entrytext";
			public const string USERPRIVILEGE = "userprivilege";
			public const string FLAGS = "flags";
		}

		#endregion

		#region Overrides of DataObject

		/// <summary>
		/// Static and not serialized, so it is rebuilt per loaded type rather than stored with each
		/// template.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Fields are mapped by ref, which bypasses the property setters.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _cdgnotetemplnum, Columns.CDGNOTETEMPLNUM); 
				objectMapper.MapColumn(ref _cdgnotetemplname, Columns.CDGNOTETEMPLNAME); 
				objectMapper.MapColumn(ref _codingnotetitle, Columns.CODINGNOTETITLE); 
				objectMapper.MapColumn(ref _entrytext, Columns.ENTRYTEXT); 
				objectMapper.MapColumn(ref _userprivilege, Columns.USERPRIVILEGE); 
				objectMapper.MapColumn(ref _flags, Columns.FLAGS); 
			});
		}

		/// <summary>
		/// A zero key means the template has no key yet. An existing nonzero key is kept, and a new
		/// one is drawn from LegacyKeys.CdgNoteTemplNum only when needed.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if(cdgnotetemplnum == 0)
			{
				cdgnotetemplnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.CdgNoteTemplNum);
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

		private static string _tableName;

		/// <summary>
		/// Lazily takes the class name "codingnotetempl". Renaming the class would change this
		/// value but not the table name given in initTableDef.
		/// </summary>
		public static string TableName => _tableName ?? (_tableName = typeof(codingnotetempl).Name);

		#endregion

		#endregion

		#region Overrides of DataObject

		/// <summary>
		/// The Property strings must equal the field names, and the index below refers to
		/// columns[0] by position.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			var columns = new ColumnDefinition[]
			{
				new ColumnDefinition("cdgnotetemplnum", DataType.Integer) { Property = "_cdgnotetemplnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 328},
				new ColumnDefinition("cdgnotetemplname", DataType.Char, 100) { Property = "_cdgnotetemplname", IsPrimary = false, IsIdentity = false, },
				new ColumnDefinition("codingnotetitle", DataType.Char, 150) { Property = "_codingnotetitle", IsPrimary = false, IsIdentity = false, },
				new ColumnDefinition("entrytext", DataType.String, 64000) { Property = "_entrytext", IsPrimary = false, IsIdentity = false, },
				new ColumnDefinition("userprivilege", DataType.Integer) { Property = "_userprivilege", IsPrimary = false, IsIdentity = false, },
				new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, }
			};
			var indices = new IndexDefinition[]
			{
				new IndexDefinition("codingnotetempl1", new ColumnDefinition[] { columns[0] }, DbSpace.Static) { IsUnique = true, }
			};
			return new TableDefinition("codingnotetempl", columns, indices, DbSpace.Static, typeof(codingnotetempl), "dranerel");
		}

		#endregion
	}
}
