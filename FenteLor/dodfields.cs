using System;

using Meldanix.Data;
using FenteLor;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// This class represents the table definition for the dodfields table.
	/// </summary>
	/// <remarks>
	/// This code is automatically generated, so do not modify it or the associated region.
	/// </remarks>
	[Serializable]
	public sealed class dodfields : DataObject
	{
		private long _dodfieldsnum;
		
		private long _dodsitenum;
		
		private string _dodcontenttypename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		
		private string _dodfieldname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		
		private long _doddisplaytype;
		
		private long _flags;

		/// <summary>
		/// Gets the Meldanix.Data.TableDefinition for this DataObject.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			// Shared static definition for all dodfields instances.
			return _tableDef;
		}

#region Main Column Related Properties

		/// <summary>
		/// Gets or sets the dodfieldsnum column.
		/// </summary>
		public long dodfieldsnum {
			get { return _dodfieldsnum; }
			set {
				// setFieldIfDifferent records a change only when the value actually differs.
				setFieldIfDifferent(ref _dodfieldsnum, value, "dodfieldsnum");
			}
		}

		/// <summary>
		/// Gets or sets the dodsitenum column.
		/// </summary>
		public long dodsitenum {
			get { return _dodsitenum; }
			set {
				setFieldIfDifferent(ref _dodsitenum, value, "dodsitenum");
			}
		}

		/// <summary>
		/// Gets or sets the dodcontenttypename column.
		/// </summary>
		public string dodcontenttypename {
			get { return _dodcontenttypename; }
			set {
				setFieldIfDifferent(ref _dodcontenttypename, value, "dodcontenttypename");
			}
		}

		/// <summary>
		/// Gets or sets the dodfieldname column.
		/// </summary>
		public string dodfieldname {
			get { return _dodfieldname; }
			set {
				setFieldIfDifferent(ref _dodfieldname, value, "dodfieldname");
			}
		}

		/// <summary>
		/// Gets or sets the doddisplaytype column.
		/// </summary>
		public long doddisplaytype {
			get { return _doddisplaytype; }
			set {
				setFieldIfDifferent(ref _doddisplaytype, value, "doddisplaytype");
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
				if (_tableName==null)
					_tableName = typeof(dodfields).Name;
				return _tableName;
			}
		}

#endregion

		/// <summary>
		/// Initializes the columns for this object.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Field and column pairs must line up with the definitions in initTableDef, or values
			// load into the wrong fields.
			builder.SetMapAction( objectMapper =>
		    {
			    objectMapper.MapColumn(ref _dodfieldsnum, Columns.DODFIELDSNUM);
			    objectMapper.MapColumn(ref _dodsitenum, Columns.DODSITENUM);
			    objectMapper.MapColumn(ref _dodcontenttypename, Columns.DODCONTENTTYPENAME);
			    objectMapper.MapColumn(ref _dodfieldname, Columns.DODFIELDNAME);
			    objectMapper.MapColumn(ref _doddisplaytype, Columns.DODDISPLAYTYPE);
			    objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}
		/// <summary>
		/// Generates a key only for a new row, where dodfieldsnum is zero; any nonzero value is
		/// left alone.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if(dodfieldsnum == 0)
			{
				// Uses its own legacy key name, separate from the one dodsettings uses for
				// dodsitenum.
				dodfieldsnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.DodFieldsNum);
			}
		}

		/// <summary>
		/// False routes key assignment through SetMaxnumKey.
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
			// Scratch slots indexed like cols, so idx[2] is cols[2]. They are filled out of order
			// below.
			ColumnDefinition[] idx = new ColumnDefinition[6]; //Temp array of columns, used to construct the index definitions
			ColumnDefinition[] cols = new ColumnDefinition[6];
			// Built from ColumnNames, because touching Columns here would read _tableDef before it
			// is assigned.
			cols[0] = new ColumnDefinition(ColumnNames.DODFIELDSNUM, DataType.Integer);
			// These strings name the backing fields and must be changed together with them.
			cols[0].Property = "_dodfieldsnum";
			cols[0].IsPrimary = true;
			cols[0].IsIdentity = false;
			// Nonzero MaxNumKey appears only on the primary key.
			cols[0].MaxNumKey = 1223;
			// Holds the dodsitenum of a dodsettings row; dodfields4 indexes it for lookups by
			// site.
			cols[1] = new ColumnDefinition(ColumnNames.DODSITENUM, DataType.Integer);
			cols[1].Property = "_dodsitenum";
			cols[1].IsPrimary = false;
			cols[1].IsIdentity = false;
			cols[1].MaxNumKey = 0;
			// Both name columns allow up to 255 characters.
			cols[2] = new ColumnDefinition(ColumnNames.DODCONTENTTYPENAME, DataType.Char, 255);
			cols[2].Property = "_dodcontenttypename";
			cols[2].IsPrimary = false;
			cols[2].IsIdentity = false;
			cols[2].MaxNumKey = 0;
			cols[3] = new ColumnDefinition(ColumnNames.DODFIELDNAME, DataType.Char, 255);
			cols[3].Property = "_dodfieldname";
			cols[3].IsPrimary = false;
			cols[3].IsIdentity = false;
			cols[3].MaxNumKey = 0;
			cols[4] = new ColumnDefinition(ColumnNames.DODDISPLAYTYPE, DataType.Integer);
			cols[4].Property = "_doddisplaytype";
			cols[4].IsPrimary = false;
			cols[4].IsIdentity = false;
			cols[4].MaxNumKey = 0;
			cols[5] = new ColumnDefinition(ColumnNames.FLAGS, DataType.Integer);
			cols[5].Property = "_flags";
			cols[5].IsPrimary = false;
			cols[5].IsIdentity = false;
			cols[5].MaxNumKey = 0;
			// Exactly three slots, one for each index below; IdxCount must end at 2.
			IndexDefinition[] indexes = new IndexDefinition[3]; //Temp array of indexes
			int IdxCount;
			IdxCount = 0;
			idx[0] = cols[0];
			indexes[IdxCount] = new IndexDefinition("dodfields1", new ColumnDefinition[] { idx[0] }, DbSpace.Table);
			// Only the key index is unique; dodfields3 and dodfields4 allow duplicates.
			indexes[IdxCount].IsUnique = true;
			// IdxCount advances after each index. Skipping a step would overwrite the previous
			// entry and leave a null slot.
			IdxCount = IdxCount + 1;
			idx[2] = cols[2];
			// The index names skip "dodfields2", so the suffix is not the array position.
			indexes[IdxCount] = new IndexDefinition("dodfields3", new ColumnDefinition[] { idx[2] }, DbSpace.Table);
			IdxCount = IdxCount + 1;
			idx[1] = cols[1];
			indexes[IdxCount] = new IndexDefinition("dodfields4", new ColumnDefinition[] { idx[1] }, DbSpace.Table);
			return new TableDefinition("dodfields", cols, indexes, DbSpace.Table, typeof(dodfields), "dranerel");
		}
		#endregion

#region Constructor(s)

		/// <summary>
		/// Initializes a new instance of the <see cref="dodfields"/> class.
		/// </summary>
		/// <remarks>
		/// Defaults all values.
		/// </remarks>
		public dodfields() : base() {}
#endregion

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		private static string _tableName;
		/// <summary>
		/// Contains all the column objects.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// A column for the <c>dodfieldsnum</c> column on table <c>dodfields</c>.
			/// </summary>
			public static readonly IntegerColumn DODFIELDSNUM = DatabaseColumn.Create<IntegerColumn>("dodfieldsnum", _tableDef);


			/// <summary>
			/// A column for the <c>dodsitenum</c> column on table <c>dodfields</c>.
			/// </summary>
			public static readonly IntegerColumn DODSITENUM = DatabaseColumn.Create<IntegerColumn>("dodsitenum", _tableDef);


			/// <summary>
			/// A column for the <c>dodcontenttypename</c> column on table <c>dodfields</c>.
			/// </summary>
			public static readonly CharColumn DODCONTENTTYPENAME = DatabaseColumn.Create<CharColumn>("dodcontenttypename", _tableDef);


			/// <summary>
			/// A column for the <c>dodfieldname</c> column on table <c>dodfields</c>.
			/// </summary>
			public static readonly CharColumn DODFIELDNAME = DatabaseColumn.Create<CharColumn>("dodfieldname", _tableDef);


			/// <summary>
			/// A column for the <c>doddisplaytype</c> column on table <c>dodfields</c>.
			/// </summary>
			public static readonly IntegerColumn DODDISPLAYTYPE = DatabaseColumn.Create<IntegerColumn>("doddisplaytype", _tableDef);


			/// <summary>
			/// A column for the <c>flags</c> column on table <c>dodfields</c>.
			/// </summary>
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

			/// <summary>
			/// All columns for table <c>dodfields</c>.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
				DODFIELDSNUM, DODSITENUM, DODCONTENTTYPENAME, DODFIELDNAME, DODDISPLAYTYPE, FLAGS
			});
		}

		/// <summary>
		/// Names of all columns for table <c>dodfields</c>, to avoid hard-coding literals.
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// The name of the <c>dodfieldsnum</c> column on table <c>dodfields</c>, to avoid hard-coding literals.
			/// </summary>
			public const string DODFIELDSNUM = "dodfieldsnum";

			/// <summary>
			/// The name of the <c>dodsitenum</c> column on table <c>dodfields</c>, to avoid hard-coding literals.
			/// </summary>
			public const string DODSITENUM = "dodsitenum";

			/// <summary>
			/// The name of the <c>dodcontenttypename</c> column on table <c>dodfields</c>, to avoid hard-coding literals.
			/// </summary>
			public const string DODCONTENTTYPENAME = "dodcontenttypename";

			/// <summary>
			/// The name of the <c>dodfieldname</c> column on table <c>dodfields</c>, to avoid hard-coding literals.
			/// </summary>
			public const string DODFIELDNAME = "dodfieldname";

			/// <summary>
			/// The name of the <c>doddisplaytype</c> column on table <c>dodfields</c>, to avoid hard-coding literals.
			/// </summary>
			public const string DODDISPLAYTYPE = "doddisplaytype";

			/// <summary>
			/// The name of the <c>flags</c> column on table <c>dodfields</c>, to avoid hard-coding literals.
			/// </summary>
			public const string FLAGS = "flags";
		}
	}
}
