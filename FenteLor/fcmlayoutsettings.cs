using System;
using Microsoft.Extensions.Logging;
using System.Collections.Generic;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// Form closing layout settings that will be often be used, and that are not context aware.
	/// </summary>
	[Serializable]
	public sealed class fcmlayoutsettings : DataObject
	{
		#region Class Custom Data

                /// <summary>
                /// Stays 0 until SetMaxnumKey assigns a generated key; 0 is the only value that
                /// triggers generation.
                /// </summary>
                private long _fclayoutsttngnum;
                /// <summary>
                /// Form closing layout setting number
                /// </summary>
                public long fclayoutsttngnum
                {
                    get { return _fclayoutsttngnum; }
                    // setFieldIfDifferent is handed the column name as a string, so it must match
                    // ColumnNames.FCLAYOUTSTTNGNUM exactly.
                    set { this.setFieldIfDifferent(ref _fclayoutsttngnum, value, "fclayoutsttngnum"); }
                }

                /// <summary>
                /// Defaults to Default.ONBASE_DEFAULT_STRING rather than null, so an unset context
                /// is stored as that default.
                /// </summary>
                private string _fccontext = Default.ONBASE_DEFAULT_STRING;
                
                /// <summary>
                /// Context of this layout (eg, which Interapp OCX is this for).  See Meldanix.Types.ClientContext constants for valid contexts.
                /// </summary>
                public string fccontext
                {
                    get { return _fccontext; }
                    set { this.setFieldIfDifferent(ref _fccontext, value, "fccontext"); }
                }

                private long _usernum;
                public long usernum
                {
                    get { return _usernum; }
                    set { this.setFieldIfDifferent(ref _usernum, value, "usernum"); }
                }

                /// <summary>
                /// Points at rows of fcmlayoutsettingsdata sharing this obblobnum; no foreign key
                /// or index ties the two tables together here.
                /// </summary>
                private long _obblobnum;
                /// <summary>
                /// A pointer to a blob that has the actual layout information.
                /// </summary>
                public long obblobnum
                {
                    get { return _obblobnum; }
                    set { this.setFieldIfDifferent(ref _obblobnum, value, "obblobnum"); }
                }

                private string _fctitle = Default.ONBASE_DEFAULT_STRING;
                /// <summary>
                /// Context dependent name of this setting.
                /// </summary>
                public string fctitle
                {
                    get { return _fctitle; }
                    set { this.setFieldIfDifferent(ref _fctitle, value, "fctitle"); }
                }

                private long _flags;
                /// <summary>
                /// Bitwise field for Settings (Is this system level?)
                /// </summary>
                public long flags
                {
                    get { return _flags; }
                    set { this.setFieldIfDifferent(ref _flags, value, "flags"); }
                }

		#endregion Class Custom Data

		public fcmlayoutsettings()
		{

                }


		#region Schema Definition

		/// <summary>
		/// Each column is created from _tableDef, so these statics depend on _tableDef being
		/// initialised first.
		/// </summary>
		public static class Columns
		{
                    public static readonly IntegerColumn FCLAYOUTSTTNGNUM = DatabaseColumn.Create<IntegerColumn>("fclayoutsttngnum", _tableDef);
                    public static readonly CharColumn FCCONTEXT = DatabaseColumn.Create<CharColumn>("fccontext", _tableDef);
                    public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
                    public static readonly IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>("obblobnum", _tableDef);
                    public static readonly CharColumn FCTITLE = DatabaseColumn.Create<CharColumn>("fctitle", _tableDef);
                    public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
                    /// <summary>
                    /// All lists the columns in the same order as initTableDef; keep the two in
                    /// step when adding a column.
                    /// </summary>
                    public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { FCLAYOUTSTTNGNUM, FCCONTEXT, USERNUM, OBBLOBNUM, FCTITLE, FLAGS });
		}

		public static class ColumnNames
		{
                    public const string FCLAYOUTSTTNGNUM = "fclayoutsttngnum";
                    public const string FCCONTEXT = "fccontext";
                    public const string USERNUM = "usernum";
                    public const string OBBLOBNUM = "obblobnum";
                    public const string FCTITLE = "fctitle";
                    public const string FLAGS = "flags";
		}

		protected internal override TableDefinition GetTableDefinition()
		{
			return fcmlayoutsettings._tableDef;
		}

		internal static TableDefinition initTableDef()
		{
			// Array size must equal the number of columns defined below; adding a column means
			// growing it.
			ColumnDefinition[] cols=new ColumnDefinition[6];
			cols[0]=new ColumnDefinition("fclayoutsttngnum",DataType.Integer);
			cols[0].Property="_fclayoutsttngnum";
			cols[0].IsPrimary=true;
			cols[0].IsIdentity=false;
			// MaxNumKey 1008 is the legacy key slot for this primary key; the other columns use 0
			// because they take no generated key.
			cols[0].MaxNumKey=1008;
			// Char length 100 caps fccontext; longer values do not fit the column.
			cols[1]=new ColumnDefinition("fccontext",DataType.Char,100);
			cols[1].Property="_fccontext";
			cols[1].IsPrimary=false;
			cols[1].IsIdentity=false;
			cols[1].MaxNumKey=0;
			cols[2]=new ColumnDefinition("usernum",DataType.Integer);
			cols[2].Property="_usernum";
			cols[2].IsPrimary=false;
			cols[2].IsIdentity=false;
			cols[2].MaxNumKey=0;
			cols[3]=new ColumnDefinition("obblobnum",DataType.Integer);
			cols[3].Property="_obblobnum";
			cols[3].IsPrimary=false;
			cols[3].IsIdentity=false;
			cols[3].MaxNumKey=0;
			// fctitle is limited to 255 characters.
			cols[4]=new ColumnDefinition("fctitle",DataType.Char,255);
			cols[4].Property="_fctitle";
			cols[4].IsPrimary=false;
			cols[4].IsIdentity=false;
			cols[4].MaxNumKey=0;
			cols[5]=new ColumnDefinition("flags",DataType.Integer);
			cols[5].Property="_flags";
			cols[5].IsPrimary=false;
			cols[5].IsIdentity=false;
			cols[5].MaxNumKey=0;

			IndexDefinition[] idxs=new IndexDefinition[1];
			// The only index is unique on the primary key, so lookups by usernum or fccontext have
			// no index.
			idxs[0]=new IndexDefinition("fcmlayoutsettings1",new ColumnDefinition[]{cols[0]},DbSpace.Data);
			idxs[0].IsUnique=true;

			return new TableDefinition("fcmlayoutsettings",cols,idxs,DbSpace.Data,typeof(fcmlayoutsettings), "dranerel");
		}
		#endregion Schema Definition
		//base properties and methods

		public static string TableName { get { if (_tableName == null) { _tableName = typeof(fcmlayoutsettings).Name; } return _tableName; } }
		/// <summary>
		/// _tableDef is declared after Columns but static field initialisers in this class run in
		/// textual order; the nested Columns class is initialised separately on first use, by which
		/// time _tableDef is set.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		private static string _tableName;
		/// <summary>
		/// This method initializes the DataObject's Columns array.  The Columns
		/// array is a collection of DatabaseColumns that are used by custom queries,
		/// NIRepository save methods and other methods.
		/// </summary>
		/// <param name="builder">The builder object that class properties and backing fields will be added to for mapping to the database</param>
		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			// The Select All and Column Name Constants are static readonly objects, they aren't
			// normally needed for each instance, so the create is a static initializer.

			// This is the code that gets executed when "Columns" only is being used.
			builder.SetMapAction(c =>
			{
				// Each backing field must map to the column with the same name; a mismatch would
				// read or write the wrong column.
				c.MapColumn(ref _fclayoutsttngnum, Columns.FCLAYOUTSTTNGNUM);
				c.MapColumn(ref _fccontext, Columns.FCCONTEXT);
				c.MapColumn(ref _usernum, Columns.USERNUM);
				c.MapColumn(ref _obblobnum, Columns.OBBLOBNUM);
				c.MapColumn(ref _fctitle, Columns.FCTITLE);
				c.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

		public override void SetMaxnumKey(string dataSourceName)
		{
                    // A nonzero key is kept, so saving an existing row or one with a preset key
                    // never draws a new number.
                    if (this.fclayoutsttngnum == 0L)
                    {
                            // Draws the next number from the FormClosingLayoutSettingsNum legacy
                            // counter in the named data source.
                            this.fclayoutsttngnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.FormClosingLayoutSettingsNum);
                    }
		}
		/// <summary>
		/// False keeps the standard path, which calls SetMaxnumKey for the key.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

	}
}
