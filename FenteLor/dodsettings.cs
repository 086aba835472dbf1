using System;

using Meldanix.Data;
using FenteLor;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// This class represents the table definition for the dodsettings table.
	/// </summary>
	/// <remarks>
	/// This code is automatically generated, so do not modify it or the associated region.
	/// </remarks>
	[Serializable]
	public sealed class dodsettings : DataObject
	{
		private long _dodsitenum;
		
		private long _institution;
		
		private string _dodbasesite = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		
		private string _dodsubsite = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		
		private string _locationslistname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		
		private string _ruleslistname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		
		private string _rulefieldtype = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		
		private long _flags;

		/// <summary>
		/// Gets the Meldanix.Data.TableDefinition for this DataObject.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			// Every instance shares this one static table definition.
			return _tableDef;
		}

#region Main Column Related Properties

		/// <summary>
		/// Gets or sets the dodsitenum column.
		/// </summary>
		public long dodsitenum {
			get { return _dodsitenum; }
			set {
				// Changes are tracked only when the new value differs from the current one.
				setFieldIfDifferent(ref _dodsitenum, value, "dodsitenum");
			}
		}

		/// <summary>
		/// Gets or sets the institution column.
		/// </summary>
		public long institution {
			get { return _institution; }
			set {
				setFieldIfDifferent(ref _institution, value, "institution");
			}
		}

		/// <summary>
		/// Gets or sets the dodbasesite column.
		/// </summary>
		public string dodbasesite {
			get { return _dodbasesite; }
			set {
				setFieldIfDifferent(ref _dodbasesite, value, "dodbasesite");
			}
		}

		/// <summary>
		/// Gets or sets the dodsubsite column.
		/// </summary>
		public string dodsubsite {
			get { return _dodsubsite; }
			set {
				setFieldIfDifferent(ref _dodsubsite, value, "dodsubsite");
			}
		}

		/// <summary>
		/// Gets or sets the locationslistname column.
		/// </summary>
		public string locationslistname {
			get { return _locationslistname; }
			set {
				setFieldIfDifferent(ref _locationslistname, value, "locationslistname");
			}
		}

		/// <summary>
		/// Gets or sets the ruleslistname column.
		/// </summary>
		public string ruleslistname {
			get { return _ruleslistname; }
			set {
				setFieldIfDifferent(ref _ruleslistname, value, "ruleslistname");
			}
		}

		/// <summary>
		/// Gets or sets the rulefieldtype column.
		/// </summary>
		public string rulefieldtype {
			get { return _rulefieldtype; }
			set {
				setFieldIfDifferent(ref _rulefieldtype, value, "rulefieldtype");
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
					_tableName = typeof(dodsettings).Name;
				return _tableName;
			}
		}

#endregion

		/// <summary>
		/// Initializes the columns for this object.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Order and pairing must match cols in initTableDef; each entry binds a field to its
			// column object.
			builder.SetMapAction( objectMapper =>
		    {
			    objectMapper.MapColumn(ref _dodsitenum, Columns.DODSITENUM);
			    objectMapper.MapColumn(ref _institution, Columns.INSTITUTION);
			    objectMapper.MapColumn(ref _dodbasesite, Columns.DODBASESITE);
			    objectMapper.MapColumn(ref _dodsubsite, Columns.DODSUBSITE);
			    objectMapper.MapColumn(ref _locationslistname, Columns.LOCATIONSLISTNAME);
			    objectMapper.MapColumn(ref _ruleslistname, Columns.RULESLISTNAME);
			    objectMapper.MapColumn(ref _rulefieldtype, Columns.RULEFIELDTYPE);
			    objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}
		/// <summary>
		/// Fills dodsitenum only when it is zero. A caller that sets the site number first keeps
		/// its own value, which must not collide with generated ones.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if(dodsitenum == 0)
			{
				// The key draws from DodSettingsNum, separate from the generator used for
				// dodfields rows that refer to this key.
				dodsitenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.DodSettingsNum);
			}
		}

		/// <summary>
		/// False means keys come from SetMaxnumKey rather than a separate mechanism.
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
			// Scratch array indexed like cols; only slots 0 and 1 are used by the indexes.
			ColumnDefinition[] idx = new ColumnDefinition[8]; //Temp array of columns, used to construct the index definitions
			ColumnDefinition[] cols = new ColumnDefinition[8];
			// Uses the ColumnNames constants, since Columns depends on _tableDef and is not yet
			// usable while this runs.
			cols[0] = new ColumnDefinition(ColumnNames.DODSITENUM, DataType.Integer);
			// Must equal the backing field name; keep it in step with any rename.
			cols[0].Property = "_dodsitenum";
			cols[0].IsPrimary = true;
			cols[0].IsIdentity = false;
			// Only the primary key has a nonzero MaxNumKey.
			cols[0].MaxNumKey = 1222;
			cols[1] = new ColumnDefinition(ColumnNames.INSTITUTION, DataType.Integer);
			cols[1].Property = "_institution";
			cols[1].IsPrimary = false;
			cols[1].IsIdentity = false;
			cols[1].MaxNumKey = 0;
			// All five text columns are capped at 255 characters.
			cols[2] = new ColumnDefinition(ColumnNames.DODBASESITE, DataType.Char, 255);
			cols[2].Property = "_dodbasesite";
			cols[2].IsPrimary = false;
			cols[2].IsIdentity = false;
			cols[2].MaxNumKey = 0;
			cols[3] = new ColumnDefinition(ColumnNames.DODSUBSITE, DataType.Char, 255);
			cols[3].Property = "_dodsubsite";
			cols[3].IsPrimary = false;
			cols[3].IsIdentity = false;
			cols[3].MaxNumKey = 0;
			cols[4] = new ColumnDefinition(ColumnNames.LOCATIONSLISTNAME, DataType.Char, 255);
			cols[4].Property = "_locationslistname";
			cols[4].IsPrimary = false;
			cols[4].IsIdentity = false;
			cols[4].MaxNumKey = 0;
			cols[5] = new ColumnDefinition(ColumnNames.RULESLISTNAME, DataType.Char, 255);
			cols[5].Property = "_ruleslistname";
			cols[5].IsPrimary = false;
			cols[5].IsIdentity = false;
			cols[5].MaxNumKey = 0;
			cols[6] = new ColumnDefinition(ColumnNames.RULEFIELDTYPE, DataType.Char, 255);
			cols[6].Property = "_rulefieldtype";
			cols[6].IsPrimary = false;
			cols[6].IsIdentity = false;
			cols[6].MaxNumKey = 0;
			cols[7] = new ColumnDefinition(ColumnNames.FLAGS, DataType.Integer);
			cols[7].Property = "_flags";
			cols[7].IsPrimary = false;
			cols[7].IsIdentity = false;
			cols[7].MaxNumKey = 0;
			// Two slots for the two indexes built below; a third index needs a larger array.
			IndexDefinition[] indexes = new IndexDefinition[2]; //Temp array of indexes
			int IdxCount;
			IdxCount = 0;
			idx[0] = cols[0];
			indexes[IdxCount] = new IndexDefinition("dodsettings1", new ColumnDefinition[] { idx[0] }, DbSpace.Table);
			// The key index is unique, while dodsettings3 on institution permits many sites per
			// institution.
			indexes[IdxCount].IsUnique = true;
			// Move to the next slot before building the second index, or it would replace the key
			// index.
			IdxCount = IdxCount + 1;
			idx[1] = cols[1];
			// Named "dodsettings3" with no "dodsettings2"; the suffix does not track the array
			// position.
			indexes[IdxCount] = new IndexDefinition("dodsettings3", new ColumnDefinition[] { idx[1] }, DbSpace.Table);
			return new TableDefinition("dodsettings", cols, indexes, DbSpace.Table, typeof(dodsettings), "dranerel");
		}
		#endregion

#region Constructor(s)

		/// <summary>
		/// Initializes a new instance of the <see cref="dodsettings"/> class.
		/// </summary>
		/// <remarks>
		/// Defaults all values.
		/// </remarks>
		public dodsettings() : base() {}
#endregion

		/// <summary>
		/// Not serialized; each process rebuilds it during static initialization.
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
			/// A column for the <c>dodsitenum</c> column on table <c>dodsettings</c>.
			/// </summary>
			public static readonly IntegerColumn DODSITENUM = DatabaseColumn.Create<IntegerColumn>("dodsitenum", _tableDef);


			/// <summary>
			/// A column for the <c>institution</c> column on table <c>dodsettings</c>.
			/// </summary>
			public static readonly IntegerColumn INSTITUTION = DatabaseColumn.Create<IntegerColumn>("institution", _tableDef);


			/// <summary>
			/// A column for the <c>dodbasesite</c> column on table <c>dodsettings</c>.
			/// </summary>
			public static readonly CharColumn DODBASESITE = DatabaseColumn.Create<CharColumn>("dodbasesite", _tableDef);


			/// <summary>
			/// A column for the <c>dodsubsite</c> column on table <c>dodsettings</c>.
			/// </summary>
			public static readonly CharColumn DODSUBSITE = DatabaseColumn.Create<CharColumn>("dodsubsite", _tableDef);


			/// <summary>
			/// A column for the <c>locationslistname</c> column on table <c>dodsettings</c>.
			/// </summary>
			public static readonly CharColumn LOCATIONSLISTNAME = DatabaseColumn.Create<CharColumn>("locationslistname", _tableDef);


			/// <summary>
			/// A column for the <c>ruleslistname</c> column on table <c>dodsettings</c>.
			/// </summary>
			public static readonly CharColumn RULESLISTNAME = DatabaseColumn.Create<CharColumn>("ruleslistname", _tableDef);


			/// <summary>
			/// A column for the <c>rulefieldtype</c> column on table <c>dodsettings</c>.
			/// </summary>
			public static readonly CharColumn RULEFIELDTYPE = DatabaseColumn.Create<CharColumn>("rulefieldtype", _tableDef);


			/// <summary>
			/// A column for the <c>flags</c> column on table <c>dodsettings</c>.
			/// </summary>
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

			/// <summary>
			/// All columns for table <c>dodsettings</c>.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
				DODSITENUM, INSTITUTION, DODBASESITE, DODSUBSITE, LOCATIONSLISTNAME, RULESLISTNAME, RULEFIELDTYPE, FLAGS
			});
		}

		/// <summary>
		/// Names of all columns for table <c>dodsettings</c>, to avoid hard-coding literals.
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// The name of the <c>dodsitenum</c> column on table <c>dodsettings</c>, to avoid hard-coding literals.
			/// </summary>
			public const string DODSITENUM = "dodsitenum";

			/// <summary>
			/// The name of the <c>institution</c> column on table <c>dodsettings</c>, to avoid hard-coding literals.
			/// </summary>
			public const string INSTITUTION = "institution";

			/// <summary>
			/// The name of the <c>dodbasesite</c> column on table <c>dodsettings</c>, to avoid hard-coding literals.
			/// </summary>
			public const string DODBASESITE = "dodbasesite";

			/// <summary>
			/// The name of the <c>dodsubsite</c> column on table <c>dodsettings</c>, to avoid hard-coding literals.
			/// </summary>
			public const string DODSUBSITE = "dodsubsite";

			/// <summary>
			/// The name of the <c>locationslistname</c> column on table <c>dodsettings</c>, to avoid hard-coding literals.
			/// </summary>
			public const string LOCATIONSLISTNAME = "locationslistname";

			/// <summary>
			/// The name of the <c>ruleslistname</c> column on table <c>dodsettings</c>, to avoid hard-coding literals.
			/// </summary>
			public const string RULESLISTNAME = "ruleslistname";

			/// <summary>
			/// The name of the <c>rulefieldtype</c> column on table <c>dodsettings</c>, to avoid hard-coding literals.
			/// </summary>
			public const string RULEFIELDTYPE = "rulefieldtype";

			/// <summary>
			/// The name of the <c>flags</c> column on table <c>dodsettings</c>, to avoid hard-coding literals.
			/// </summary>
			public const string FLAGS = "flags";
		}
	}
}
