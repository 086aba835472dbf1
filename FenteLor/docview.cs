using System;

using Meldanix.Data;
using FenteLor;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// This class represents the table definition for the docview table.
	/// </summary>
	/// <remarks>
	/// This code is automatically generated, so do not modify it or the associated region.
	/// </remarks>
	[Serializable]
	public sealed class docview : DataObject
	{
		/// <summary>
		/// Primary key. Zero means no key has been assigned yet; SetMaxnumKey relies on that.
		/// </summary>
		private long _docviewnum;
		
		/// <summary>
		/// Starts at the shared schema default rather than null, so an unsaved row carries the same
		/// empty value the other string columns use.
		/// </summary>
		private string _docviewname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		
		private long _itemtypenum;
		
		private long _seqnum;
		
		private long _flags;

		/// <summary>
		/// Gets the Meldanix.Data.TableDefinition for this DataObject.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			// Returns the one static definition shared by every instance, so changes to it affect
			// all docview rows.
			return _tableDef;
		}

#region Main Column Related Properties

		/// <summary>
		/// Gets or sets the docviewnum column.
		/// </summary>
		public long docviewnum {
			get { return _docviewnum; }
			set {
				// Goes through setFieldIfDifferent so that assigning the same value does not mark
				// the row as changed.
				setFieldIfDifferent(ref _docviewnum, value, "docviewnum");
			}
		}

		/// <summary>
		/// Gets or sets the docviewname column.
		/// </summary>
		public string docviewname {
			get { return _docviewname; }
			set {
				setFieldIfDifferent(ref _docviewname, value, "docviewname");
			}
		}

		/// <summary>
		/// Gets or sets the itemtypenum column.
		/// </summary>
		public long itemtypenum {
			get { return _itemtypenum; }
			set {
				setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum");
			}
		}

		/// <summary>
		/// Gets or sets the seqnum column.
		/// </summary>
		public long seqnum {
			get { return _seqnum; }
			set {
				setFieldIfDifferent(ref _seqnum, value, "seqnum");
			}
		}

		/// <summary>
		/// Gets or sets the flags column.
		/// </summary>
		public long flags {
			get { return _flags; }
			set {
				setFieldIfDifferent(ref _flags, value, "flags");
			}
		}

#endregion
#region Other DataObject Properties

		/// <summary>
		/// Gets the name of the objects associated table in the database.
		/// </summary>
		public static string TableName {
			get {
				// Built once from the class name, so renaming the class changes the reported table
				// name while the name passed to TableDefinition stays "docview".
				if (_tableName==null)
					_tableName = typeof(docview).Name;
				return _tableName;
			}
		}

#endregion

		/// <summary>
		/// Initializes the columns for this object.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Each mapping pairs a backing field with its Columns entry. Adding a column needs a
			// field, a property, a ColumnDefinition and a line here.
			builder.SetMapAction( objectMapper =>
		    {
			    objectMapper.MapColumn(ref _docviewnum, Columns.DOCVIEWNUM);
			    objectMapper.MapColumn(ref _docviewname, Columns.DOCVIEWNAME);
			    objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
			    objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
			    objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}
		/// <summary>
		/// Assigns a key only when docviewnum is still zero, so a key set earlier or loaded from
		/// the database is kept. A stored key of zero can therefore never survive a save.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if(docviewnum == 0)
			{
				// Draws from the legacy generator under the DocView key. It must not share a key
				// name with another table, or the two tables would hand out overlapping numbers.
				docviewnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.DocView);
			}
		}

		/// <summary>
		/// False keeps this table on the standard path, where SetMaxnumKey supplies the primary
		/// key.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}
		#region Initialize TableDefinitions
		/// <summary>
		/// Initializes the table definition.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// Slot positions in idx mirror positions in cols; only the slots used by an index are
			// filled.
			ColumnDefinition[] idx = new ColumnDefinition[5]; //Temp array of columns, used to construct the index definitions
			ColumnDefinition[] cols = new ColumnDefinition[5];
			// Uses ColumnNames constants and not Columns, because Columns reads _tableDef, which
			// is still being built while this runs.
			cols[0] = new ColumnDefinition(ColumnNames.DOCVIEWNUM, DataType.Integer);
			// Must match the backing field's name exactly; renaming the field without this string
			// breaks the column's link to its field.
			cols[0].Property = "_docviewnum";
			cols[0].IsPrimary = true;
			cols[0].IsIdentity = false;
			// Only the primary key column carries a nonzero MaxNumKey; every other column uses
			// zero.
			cols[0].MaxNumKey = 140;
			// Name is limited to 50 characters.
			cols[1] = new ColumnDefinition(ColumnNames.DOCVIEWNAME, DataType.Char, 50);
			cols[1].Property = "_docviewname";
			cols[1].IsPrimary = false;
			cols[1].IsIdentity = false;
			cols[1].MaxNumKey = 0;
			cols[2] = new ColumnDefinition(ColumnNames.ITEMTYPENUM, DataType.Integer);
			cols[2].Property = "_itemtypenum";
			cols[2].IsPrimary = false;
			cols[2].IsIdentity = false;
			cols[2].MaxNumKey = 0;
			cols[3] = new ColumnDefinition(ColumnNames.SEQNUM, DataType.Integer);
			cols[3].Property = "_seqnum";
			cols[3].IsPrimary = false;
			cols[3].IsIdentity = false;
			cols[3].MaxNumKey = 0;
			cols[4] = new ColumnDefinition(ColumnNames.FLAGS, DataType.Integer);
			cols[4].Property = "_flags";
			cols[4].IsPrimary = false;
			cols[4].IsIdentity = false;
			cols[4].MaxNumKey = 0;
			// Sized for the single index built below; adding an index means enlarging this array.
			IndexDefinition[] indexes = new IndexDefinition[1]; //Temp array of indexes
			int IdxCount;
			IdxCount = 0;
			idx[0] = cols[0];
			idx[1] = cols[2];
			// A composite index on the key plus item type, and it is not marked unique.
			indexes[IdxCount] = new IndexDefinition("docview1", new ColumnDefinition[] { idx[0], idx[1] }, DbSpace.Table);
			return new TableDefinition("docview", cols, indexes, DbSpace.Table, typeof(docview), "dranerel");
		}
		#endregion

#region Constructor(s)

		/// <summary>
		/// Initializes a new instance of the <see cref="docview"/> class.
		/// </summary>
		/// <remarks>
		/// Defaults all values.
		/// </remarks>
		public docview() : base() {}
#endregion

		/// <summary>
		/// The definition is rebuilt by the static initializer in each process instead of being
		/// serialized with a row.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		private static string _tableName;
		/// <summary>
		/// Contains all the column objects.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// A column for the <c>docviewnum</c> column on table <c>docview</c>.
			/// </summary>
			public static readonly IntegerColumn DOCVIEWNUM = DatabaseColumn.Create<IntegerColumn>("docviewnum", _tableDef);


			/// <summary>
			/// A column for the <c>docviewname</c> column on table <c>docview</c>.
			/// </summary>
			public static readonly CharColumn DOCVIEWNAME = DatabaseColumn.Create<CharColumn>("docviewname", _tableDef);


			/// <summary>
			/// A column for the <c>itemtypenum</c> column on table <c>docview</c>.
			/// </summary>
			public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);


			/// <summary>
			/// A column for the <c>seqnum</c> column on table <c>docview</c>.
			/// </summary>
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);


			/// <summary>
			/// A column for the <c>flags</c> column on table <c>docview</c>.
			/// </summary>
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

			/// <summary>
			/// All columns for table <c>docview</c>.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
				DOCVIEWNUM, DOCVIEWNAME, ITEMTYPENUM, SEQNUM, FLAGS
			});
		}

		/// <summary>
		/// Names of all columns for table <c>docview</c>, to avoid hard-coding literals.
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// The name of the <c>docviewnum</c> column on table <c>docview</c>, to avoid hard-coding literals.
			/// </summary>
			public const string DOCVIEWNUM = "docviewnum";

			/// <summary>
			/// The name of the <c>docviewname</c> column on table <c>docview</c>, to avoid hard-coding literals.
			/// </summary>
			public const string DOCVIEWNAME = "docviewname";

			/// <summary>
			/// The name of the <c>itemtypenum</c> column on table <c>docview</c>, to avoid hard-coding literals.
			/// </summary>
			public const string ITEMTYPENUM = "itemtypenum";

			/// <summary>
			/// The name of the <c>seqnum</c> column on table <c>docview</c>, to avoid hard-coding literals.
			/// </summary>
			public const string SEQNUM = "seqnum";

			/// <summary>
			/// The name of the <c>flags</c> column on table <c>docview</c>, to avoid hard-coding literals.
			/// </summary>
			public const string FLAGS = "flags";
		}
	}
}
