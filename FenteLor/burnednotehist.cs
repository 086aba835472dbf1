/*
 * Maps one row of the burnednotehist table onto a serializable data object with twenty-one
 * columns. Each column has a long, string or DateTime backing field, exposed through a property
 * whose setter hands the change to setFieldIfDifferent. One static TableDefinition, built once by
 * initTableDef, is returned by GetTableDefinition and used to create every typed column in the
 * nested Columns class. InitializeColumns pairs each backing field with its Columns entry for the
 * object mapper, and ColumnNames repeats the same names as string constants. No column is marked
 * primary, so SetMaxnumKey has no key to fill in and its body is empty.
 */
namespace FenteLor {
		
	 /// <summary>
	 /// A Data Object which represents a row from the burnednotehist table.
	 /// </summary>
	[System.SerializableAttribute]
	public sealed class burnednotehist : global::Meldanix.Data.DataObject {
		/// <summary>
		/// Backing fields, one per column, in the same order as initTableDef. The long fields start
		/// at zero, while the string and DateTime fields start from the shared defaults in
		/// FenteLor.Common.Default instead of the language defaults of null and DateTime.MinValue.
		/// </summary>
		private long _notenum;
		/// <summary>
		/// initTableDef defines this column as Char with length 250; nothing in this class checks
		/// the length of a value before it is stored here.
		/// </summary>
		private string _notetext = global::FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _notetypenum;
		private long _foldernum;
		private long _itemnum;
		private long _itemtypenum;
		private long _candelete;
		/// <summary>
		/// A new object that never has entrydate set keeps the shared default DateTime rather than
		/// DateTime.MinValue.
		/// </summary>
		private System.DateTime _entrydate = global::FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _eyesonly;
		private long _noteflags;
		private long _noteitemnum;
		private long _notepagenum;
		/// <summary>
		/// initTableDef defines this column as Char with length 80.
		/// </summary>
		private string _notetitle = global::FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _notexlen;
		private long _noteylen;
		private long _notexposcol;
		private long _noteyposrow;
		private long _status;
		private long _usernum;
		private long _docrevnum;
		private long _otherstaplenum;

		/// <summary>
		/// Gets the Table Definition
		/// </summary>
		protected internal override global::Meldanix.Data.TableDefinition GetTableDefinition() {
			// Returns the single static definition, so every instance of this type reports the
			// same table, columns and indexes.
			return _tableDef;
		}
		
		/// <summary>notenum</summary>
		public long notenum
		{
			// Getters return the backing field as it stands and do no other work.
			get { return _notenum; }
			set 
			{ 
				// Each setter passes the field by reference together with the property name taken
				// from nameof, so renaming a property keeps the reported name in step with it.
				// Every property below follows the same pattern.
				setFieldIfDifferent(ref _notenum, value, nameof(notenum));
			}
		}

		/// <summary>notetext</summary>
		public string notetext
		{
			get { return _notetext; }
			set 
			{ 
				// A null assigned here goes straight to setFieldIfDifferent; nothing in this class
				// replaces it with the default string.
				setFieldIfDifferent(ref _notetext, value, nameof(notetext));
			}
		}

		/// <summary>notetypenum</summary>
		public long notetypenum
		{
			get { return _notetypenum; }
			set 
			{ 
				setFieldIfDifferent(ref _notetypenum, value, nameof(notetypenum));
			}
		}

		/// <summary>foldernum</summary>
		public long foldernum
		{
			get { return _foldernum; }
			set 
			{ 
				setFieldIfDifferent(ref _foldernum, value, nameof(foldernum));
			}
		}

		/// <summary>itemnum</summary>
		public long itemnum
		{
			get { return _itemnum; }
			set 
			{ 
				setFieldIfDifferent(ref _itemnum, value, nameof(itemnum));
			}
		}

		/// <summary>itemtypenum</summary>
		public long itemtypenum
		{
			get { return _itemtypenum; }
			set 
			{ 
				setFieldIfDifferent(ref _itemtypenum, value, nameof(itemtypenum));
			}
		}

		/// <summary>candelete</summary>
		public long candelete
		{
			get { return _candelete; }
			set 
			{ 
				setFieldIfDifferent(ref _candelete, value, nameof(candelete));
			}
		}

		/// <summary>entrydate</summary>
		public System.DateTime entrydate
		{
			get { return _entrydate; }
			set 
			{ 
				// Goes through the same setFieldIfDifferent call as the long and string columns,
				// using the DateTime overload or generic form that accepts a DateTime.
				setFieldIfDifferent(ref _entrydate, value, nameof(entrydate));
			}
		}

		/// <summary>eyesonly</summary>
		public long eyesonly
		{
			get { return _eyesonly; }
			set 
			{ 
				setFieldIfDifferent(ref _eyesonly, value, nameof(eyesonly));
			}
		}

		/// <summary>noteflags</summary>
		public long noteflags
		{
			get { return _noteflags; }
			set 
			{ 
				setFieldIfDifferent(ref _noteflags, value, nameof(noteflags));
			}
		}

		/// <summary>noteitemnum</summary>
		public long noteitemnum
		{
			get { return _noteitemnum; }
			set 
			{ 
				setFieldIfDifferent(ref _noteitemnum, value, nameof(noteitemnum));
			}
		}

		/// <summary>notepagenum</summary>
		public long notepagenum
		{
			get { return _notepagenum; }
			set 
			{ 
				setFieldIfDifferent(ref _notepagenum, value, nameof(notepagenum));
			}
		}

		/// <summary>notetitle</summary>
		public string notetitle
		{
			get { return _notetitle; }
			set 
			{ 
				setFieldIfDifferent(ref _notetitle, value, nameof(notetitle));
			}
		}

		/// <summary>notexlen</summary>
		public long notexlen
		{
			get { return _notexlen; }
			set 
			{ 
				setFieldIfDifferent(ref _notexlen, value, nameof(notexlen));
			}
		}

		/// <summary>noteylen</summary>
		public long noteylen
		{
			get { return _noteylen; }
			set 
			{ 
				setFieldIfDifferent(ref _noteylen, value, nameof(noteylen));
			}
		}

		/// <summary>notexposcol</summary>
		public long notexposcol
		{
			get { return _notexposcol; }
			set 
			{ 
				setFieldIfDifferent(ref _notexposcol, value, nameof(notexposcol));
			}
		}

		/// <summary>noteyposrow</summary>
		public long noteyposrow
		{
			get { return _noteyposrow; }
			set 
			{ 
				setFieldIfDifferent(ref _noteyposrow, value, nameof(noteyposrow));
			}
		}

		/// <summary>status</summary>
		public long status
		{
			get { return _status; }
			set 
			{ 
				setFieldIfDifferent(ref _status, value, nameof(status));
			}
		}

		/// <summary>usernum</summary>
		public long usernum
		{
			get { return _usernum; }
			set 
			{ 
				setFieldIfDifferent(ref _usernum, value, nameof(usernum));
			}
		}

		/// <summary>docrevnum</summary>
		public long docrevnum
		{
			get { return _docrevnum; }
			set 
			{ 
				setFieldIfDifferent(ref _docrevnum, value, nameof(docrevnum));
			}
		}

		/// <summary>otherstaplenum</summary>
		public long otherstaplenum
		{
			get { return _otherstaplenum; }
			set 
			{ 
				setFieldIfDifferent(ref _otherstaplenum, value, nameof(otherstaplenum));
			}
		}

		/// <summary>
		/// Cache for TableName; it stays null until the first read.
		/// </summary>
		private static string _tableName;
		/// <summary>
		/// Gets the TableName of "burnednotehist" associated with this DataObject
		/// </summary>
		public static string TableName {
			get {
				if (_tableName == null) {
					// On the first read this stores typeof(burnednotehist).Name, which is
					// "burnednotehist", the same text passed to TableDefinition in initTableDef.
					// The two are not linked, so renaming the class would change TableName but not
					// the table name held in the definition.
					_tableName = typeof(burnednotehist).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// Initializes the Column objects for use in building queries
		/// </summary>
		protected override void InitializeColumns(global::Meldanix.Data.DatabaseColumnBuilder builder) {
			// Hands the builder a lambda that ties each backing field, by reference, to its typed
			// column. Each pair is matched through the explicit Columns entry rather than by
			// position. A field added to the class but left out of this list is never paired with
			// a column here.
			builder.SetMapAction((objectMapper) => {
                // Passing the field by ref lets the mapper work on this instance's storage
                // directly, not on a copy of its value.
                objectMapper.MapColumn(ref _notenum, Columns.NOTENUM);
                objectMapper.MapColumn(ref _notetext, Columns.NOTETEXT);
                objectMapper.MapColumn(ref _notetypenum, Columns.NOTETYPENUM);
                objectMapper.MapColumn(ref _foldernum, Columns.FOLDERNUM);
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref _candelete, Columns.CANDELETE);
                objectMapper.MapColumn(ref _entrydate, Columns.ENTRYDATE);
                objectMapper.MapColumn(ref _eyesonly, Columns.EYESONLY);
                objectMapper.MapColumn(ref _noteflags, Columns.NOTEFLAGS);
                objectMapper.MapColumn(ref _noteitemnum, Columns.NOTEITEMNUM);
                objectMapper.MapColumn(ref _notepagenum, Columns.NOTEPAGENUM);
                objectMapper.MapColumn(ref _notetitle, Columns.NOTETITLE);
                objectMapper.MapColumn(ref _notexlen, Columns.NOTEXLEN);
                objectMapper.MapColumn(ref _noteylen, Columns.NOTEYLEN);
                objectMapper.MapColumn(ref _notexposcol, Columns.NOTEXPOSCOL);
                objectMapper.MapColumn(ref _noteyposrow, Columns.NOTEYPOSROW);
                objectMapper.MapColumn(ref _status, Columns.STATUS);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _docrevnum, Columns.DOCREVNUM);
                objectMapper.MapColumn(ref _otherstaplenum, Columns.OTHERSTAPLENUM);

			});
		}

		/// <summary>
		/// Sets any non-identity Maxnum primary key columns
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) {
		}

		/// <summary>
		/// Returns false for this type, so it reports that it does not use the non-standard key
		/// generation path.
		/// </summary>
		public override bool UseNonStandardKeyGeneration => false;
		
		/// <summary>
		/// Typed column objects used to build queries. Each one is created against
		/// burnednotehist._tableDef, so reading any member first triggers the outer class's static
		/// initialization. All lists the twenty-one columns in the same order as initTableDef.
		/// </summary>
		public static class Columns {
			/// <summary>notenum</summary>
			public static readonly global::Meldanix.Data.IntegerColumn NOTENUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("notenum", global::FenteLor.burnednotehist._tableDef);
			/// <summary>notetext</summary>
			public static readonly global::Meldanix.Data.CharColumn NOTETEXT = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.CharColumn>("notetext", global::FenteLor.burnednotehist._tableDef);
			/// <summary>notetypenum</summary>
			public static readonly global::Meldanix.Data.IntegerColumn NOTETYPENUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("notetypenum", global::FenteLor.burnednotehist._tableDef);
			/// <summary>foldernum</summary>
			public static readonly global::Meldanix.Data.IntegerColumn FOLDERNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("foldernum", global::FenteLor.burnednotehist._tableDef);
			/// <summary>itemnum</summary>
			public static readonly global::Meldanix.Data.IntegerColumn ITEMNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("itemnum", global::FenteLor.burnednotehist._tableDef);
			/// <summary>itemtypenum</summary>
			public static readonly global::Meldanix.Data.IntegerColumn ITEMTYPENUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("itemtypenum", global::FenteLor.burnednotehist._tableDef);
			/// <summary>candelete</summary>
			public static readonly global::Meldanix.Data.IntegerColumn CANDELETE = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("candelete", global::FenteLor.burnednotehist._tableDef);
			/// <summary>entrydate</summary>
			public static readonly global::Meldanix.Data.DateTimeColumn ENTRYDATE = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.DateTimeColumn>("entrydate", global::FenteLor.burnednotehist._tableDef);
			/// <summary>eyesonly</summary>
			public static readonly global::Meldanix.Data.IntegerColumn EYESONLY = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("eyesonly", global::FenteLor.burnednotehist._tableDef);
			/// <summary>noteflags</summary>
			public static readonly global::Meldanix.Data.IntegerColumn NOTEFLAGS = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("noteflags", global::FenteLor.burnednotehist._tableDef);
			/// <summary>noteitemnum</summary>
			public static readonly global::Meldanix.Data.IntegerColumn NOTEITEMNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("noteitemnum", global::FenteLor.burnednotehist._tableDef);
			/// <summary>notepagenum</summary>
			public static readonly global::Meldanix.Data.IntegerColumn NOTEPAGENUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("notepagenum", global::FenteLor.burnednotehist._tableDef);
			/// <summary>notetitle</summary>
			public static readonly global::Meldanix.Data.CharColumn NOTETITLE = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.CharColumn>("notetitle", global::FenteLor.burnednotehist._tableDef);
			/// <summary>notexlen</summary>
			public static readonly global::Meldanix.Data.IntegerColumn NOTEXLEN = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("notexlen", global::FenteLor.burnednotehist._tableDef);
			/// <summary>noteylen</summary>
			public static readonly global::Meldanix.Data.IntegerColumn NOTEYLEN = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("noteylen", global::FenteLor.burnednotehist._tableDef);
			/// <summary>notexposcol</summary>
			public static readonly global::Meldanix.Data.IntegerColumn NOTEXPOSCOL = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("notexposcol", global::FenteLor.burnednotehist._tableDef);
			/// <summary>noteyposrow</summary>
			public static readonly global::Meldanix.Data.IntegerColumn NOTEYPOSROW = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("noteyposrow", global::FenteLor.burnednotehist._tableDef);
			/// <summary>status</summary>
			public static readonly global::Meldanix.Data.IntegerColumn STATUS = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("status", global::FenteLor.burnednotehist._tableDef);
			/// <summary>usernum</summary>
			public static readonly global::Meldanix.Data.IntegerColumn USERNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("usernum", global::FenteLor.burnednotehist._tableDef);
			/// <summary>docrevnum</summary>
			public static readonly global::Meldanix.Data.IntegerColumn DOCREVNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("docrevnum", global::FenteLor.burnednotehist._tableDef);
			/// <summary>otherstaplenum</summary>
			public static readonly global::Meldanix.Data.IntegerColumn OTHERSTAPLENUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("otherstaplenum", global::FenteLor.burnednotehist._tableDef);
			/// <summary>Represents all columns of the DataObject</summary>
            public static readonly global::Meldanix.Data.AllColumns All = global::Meldanix.Data.DatabaseColumn.Create(new global::Meldanix.Data.DatabaseColumn[]{
				NOTENUM,
				NOTETEXT,
				NOTETYPENUM,
				FOLDERNUM,
				ITEMNUM,
				ITEMTYPENUM,
				CANDELETE,
				ENTRYDATE,
				EYESONLY,
				NOTEFLAGS,
				NOTEITEMNUM,
				NOTEPAGENUM,
				NOTETITLE,
				NOTEXLEN,
				NOTEYLEN,
				NOTEXPOSCOL,
				NOTEYPOSROW,
				STATUS,
				USERNUM,
				DOCREVNUM,
				OTHERSTAPLENUM
			});
		}

		/// <summary>
		/// Plain string constants that repeat the column names. Because they are const, their
		/// values are copied into calling code at compile time. Columns and initTableDef use their
		/// own literals rather than these constants, so renaming a column means changing it in all
		/// three places, plus InitializeColumns.
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>notenum</summary>
			public const string NOTENUM = "notenum";
			/// <summary>notetext</summary>
			public const string NOTETEXT = "notetext";
			/// <summary>notetypenum</summary>
			public const string NOTETYPENUM = "notetypenum";
			/// <summary>foldernum</summary>
			public const string FOLDERNUM = "foldernum";
			/// <summary>itemnum</summary>
			public const string ITEMNUM = "itemnum";
			/// <summary>itemtypenum</summary>
			public const string ITEMTYPENUM = "itemtypenum";
			/// <summary>candelete</summary>
			public const string CANDELETE = "candelete";
			/// <summary>entrydate</summary>
			public const string ENTRYDATE = "entrydate";
			/// <summary>eyesonly</summary>
			public const string EYESONLY = "eyesonly";
			/// <summary>noteflags</summary>
			public const string NOTEFLAGS = "noteflags";

			/// <summary>noteitemnum</summary>
			public const string NOTEITEMNUM = "noteitemnum";
			/// <summary>notepagenum</summary>
			public const string NOTEPAGENUM = "notepagenum";
			/// <summary>notetitle</summary>
			public const string NOTETITLE = "notetitle";
			/// <summary>notexlen</summary>
			public const string NOTEXLEN = "notexlen";
			/// <summary>noteylen</summary>
			public const string NOTEYLEN = "noteylen";
			/// <summary>notexposcol</summary>
			public const string NOTEXPOSCOL = "notexposcol";
			/// <summary>noteyposrow</summary>
			public const string NOTEYPOSROW = "noteyposrow";
			/// <summary>status</summary>
			public const string STATUS = "status";
			/// <summary>usernum</summary>
			public const string USERNUM = "usernum";
			/// <summary>docrevnum</summary>
			public const string DOCREVNUM = "docrevnum";
			/// <summary>otherstaplenum</summary>
			public const string OTHERSTAPLENUM = "otherstaplenum";
		}

		/// <summary>
		/// Called once, from the static initializer of _tableDef, so it runs during type
		/// initialization. It must not read Columns. Columns reads _tableDef, which is still null
		/// while this method runs, so any column created at that point would capture a null
		/// definition.
		/// </summary>
		internal static global::Meldanix.Data.TableDefinition initTableDef() {
			// Column definitions in the order that the index positions below depend on. Every
			// column is non-primary and non-identity, with MaxNumKey 0. The Property strings name
			// the private backing fields and must match them exactly.
			var columns = new global::Meldanix.Data.ColumnDefinition[]{
				new global::Meldanix.Data.ColumnDefinition("notenum", Meldanix.Data.DataType.Integer){Property="_notenum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
				new global::Meldanix.Data.ColumnDefinition("notetext", Meldanix.Data.DataType.Char, 250){Property="_notetext", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
				new global::Meldanix.Data.ColumnDefinition("notetypenum", Meldanix.Data.DataType.Integer){Property="_notetypenum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
				new global::Meldanix.Data.ColumnDefinition("foldernum", Meldanix.Data.DataType.Integer){Property="_foldernum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
				new global::Meldanix.Data.ColumnDefinition("itemnum", Meldanix.Data.DataType.Integer){Property="_itemnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
				new global::Meldanix.Data.ColumnDefinition("itemtypenum", Meldanix.Data.DataType.Integer){Property="_itemtypenum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
				new global::Meldanix.Data.ColumnDefinition("candelete", Meldanix.Data.DataType.Integer){Property="_candelete", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
				new global::Meldanix.Data.ColumnDefinition("entrydate", Meldanix.Data.DataType.DateTime){Property="_entrydate", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
				new global::Meldanix.Data.ColumnDefinition("eyesonly", Meldanix.Data.DataType.Integer){Property="_eyesonly", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
				new global::Meldanix.Data.ColumnDefinition("noteflags", Meldanix.Data.DataType.Integer){Property="_noteflags", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
				new global::Meldanix.Data.ColumnDefinition("noteitemnum", Meldanix.Data.DataType.Integer){Property="_noteitemnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
				new global::Meldanix.Data.ColumnDefinition("notepagenum", Meldanix.Data.DataType.Integer){Property="_notepagenum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
				new global::Meldanix.Data.ColumnDefinition("notetitle", Meldanix.Data.DataType.Char, 80){Property="_notetitle", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
				new global::Meldanix.Data.ColumnDefinition("notexlen", Meldanix.Data.DataType.Integer){Property="_notexlen", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
				new global::Meldanix.Data.ColumnDefinition("noteylen", Meldanix.Data.DataType.Integer){Property="_noteylen", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
				new global::Meldanix.Data.ColumnDefinition("notexposcol", Meldanix.Data.DataType.Integer){Property="_notexposcol", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
				new global::Meldanix.Data.ColumnDefinition("noteyposrow", Meldanix.Data.DataType.Integer){Property="_noteyposrow", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
				new global::Meldanix.Data.ColumnDefinition("status", Meldanix.Data.DataType.Integer){Property="_status", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
				new global::Meldanix.Data.ColumnDefinition("usernum", Meldanix.Data.DataType.Integer){Property="_usernum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
				new global::Meldanix.Data.ColumnDefinition("docrevnum", Meldanix.Data.DataType.Integer){Property="_docrevnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
				new global::Meldanix.Data.ColumnDefinition("otherstaplenum", Meldanix.Data.DataType.Integer){Property="_otherstaplenum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
			};
			// Each index refers to a column by its position in the array above: columns[0] is
			// notenum, columns[3] is foldernum, columns[4] is itemnum and columns[10] is
			// noteitemnum. Inserting, removing or reordering a column definition therefore moves
			// these indexes onto other columns without any error. The table and its indexes all
			// use DbSpace.Subscription and the schema name given last.
			return new global::Meldanix.Data.TableDefinition(
				"burnednotehist",
				columns,
				new global::Meldanix.Data.IndexDefinition[]{
					new global::Meldanix.Data.IndexDefinition("burnednotehist1", new global::Meldanix.Data.ColumnDefinition[]{ columns[0] }, global::Meldanix.Data.DbSpace.Subscription),
					new global::Meldanix.Data.IndexDefinition("burnednotehist2", new global::Meldanix.Data.ColumnDefinition[]{ columns[3] }, global::Meldanix.Data.DbSpace.Subscription),
					new global::Meldanix.Data.IndexDefinition("burnednotehist3", new global::Meldanix.Data.ColumnDefinition[]{ columns[4] }, global::Meldanix.Data.DbSpace.Subscription),
					new global::Meldanix.Data.IndexDefinition("burnednotehist4", new global::Meldanix.Data.ColumnDefinition[]{ columns[10] }, global::Meldanix.Data.DbSpace.Subscription),
				},
				global::Meldanix.Data.DbSpace.Subscription,
				typeof(burnednotehist),
				schemaName: "dranerel"
			);
		}
		/// <summary>
		/// Static, so it is built once per type and shared by all instances, GetTableDefinition and
		/// Columns. Being the only static field with an initializer, it is set when the type is
		/// first initialized, before Columns can read it from outside.
		/// </summary>
		[System.NonSerialized]
		private static global::Meldanix.Data.TableDefinition _tableDef = initTableDef();
	}
}
