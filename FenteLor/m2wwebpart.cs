/*
 * Maps one row of the m2wwebpart table onto a serializable data object with twelve columns, keyed
 * by webpartnum. All instances share one static TableDefinition built by initTableDef, and the
 * typed column descriptors in Columns are bound to it. Values are read and written through
 * properties backed by private fields. InitializeColumns gives the mapper a ref to each of those
 * fields, so loaded values land in the same storage the properties expose. Before an insert,
 * SetMaxnumKey fills webpartnum from the legacy key generator while it is still zero.
 */
using System;
using Meldanix.ADCU;
using Meldanix.Data;

namespace FenteLor {
	[Serializable]
	public sealed class m2wwebpart: DataObject {

		/// <summary>
		/// Typed column descriptors created against _tableDef. Reading any of them first runs the
		/// outer class's static initializer, so initTableDef has already finished and _tableDef is
		/// set when these fields are created.
		/// </summary>
		public static class Columns {
			public static readonly IntegerColumn WEBPARTNUM										= DatabaseColumn.Create<IntegerColumn>("webpartnum", _tableDef);
			public static readonly IntegerColumn WEBPARTTYPECODE								= DatabaseColumn.Create<IntegerColumn>("webparttypecode", _tableDef);
			public static readonly CharColumn WEBPARTNAME										= DatabaseColumn.Create<CharColumn>("webpartname", _tableDef);
			public static readonly CharColumn WEBPARTDESCRIPTION								= DatabaseColumn.Create<CharColumn>("webpartdescription", _tableDef);
			public static readonly CharColumn WEBPARTTITLE									= DatabaseColumn.Create<CharColumn>("webparttitle", _tableDef);
			public static readonly CharColumn WEBPARTHEIGHT									= DatabaseColumn.Create<CharColumn>("webpartheight", _tableDef);
			public static readonly CharColumn WEBPARTWIDTH										= DatabaseColumn.Create<CharColumn>("webpartwidth", _tableDef);
			public static readonly CharColumn TOOLTIP											= DatabaseColumn.Create<CharColumn>("tooltip", _tableDef);
			public static readonly IntegerColumn REFRESHINTERVAL								= DatabaseColumn.Create<IntegerColumn>("refreshinterval", _tableDef);
			public static readonly CharColumn ERRORMSG											= DatabaseColumn.Create<CharColumn>("errormsg", _tableDef);
			public static readonly CharColumn SKIN												= DatabaseColumn.Create<CharColumn>("skin", _tableDef);
			public static readonly IntegerColumn FLAGS											= DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
	
			/// <summary>
			/// All lists the twelve columns in the same order as initTableDef's colDef array, so
			/// selecting All covers every mapped field.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(
				WEBPARTNUM, 
				WEBPARTTYPECODE, 
				WEBPARTNAME, 
				WEBPARTDESCRIPTION, 
				WEBPARTTITLE, 
				WEBPARTHEIGHT, 
				WEBPARTWIDTH, 
				TOOLTIP, 
				REFRESHINTERVAL, 
				ERRORMSG, 
				SKIN, 
				FLAGS);
		}
		
		#region Column Name Constants
		/// <summary>
		/// Plain string constants for places that take a column name rather than a typed column.
		/// Nothing in the code ties them to the names in Columns, initTableDef and the property
		/// setters, so each must be kept spelled exactly the same by hand.
		/// </summary>
		public static class ColumnNames {
			public const string WEBPARTNUM = "webpartnum";
			public const string WEBPARTTYPECODE = "webparttypecode";
			public const string WEBPARTNAME = "webpartname";
			public const string WEBPARTDESCRIPTION = "webpartdescription";
			public const string WEBPARTTITLE = "webparttitle";
			public const string WEBPARTHEIGHT = "webpartheight";
			public const string WEBPARTWIDTH = "webpartwidth";
			public const string TOOLTIP = "tooltip";
			public const string REFRESHINTERVAL = "refreshinterval";
			public const string ERRORMSG = "errormsg";
			public const string SKIN = "skin";
			public const string FLAGS = "flags";
		}
		#endregion


		#region Member Variables
        /// <summary>
        /// Numeric fields start at 0. For _webpartnum, 0 is the value SetMaxnumKey treats as having
        /// no key yet.
        /// </summary>
        private long _webpartnum;                                      // Webpartnum
        private long _webparttypecode;                                 // Webparttypecode
        /// <summary>
        /// String fields start at the shared default string from Common.Default rather than null,
        /// so an object that has been neither loaded nor assigned returns that default from its
        /// getters.
        /// </summary>
        private string _webpartname = Common.Default.ONBASE_DEFAULT_STRING;        // Webpartname
        private string _webpartdescription = Common.Default.ONBASE_DEFAULT_STRING; // Webpartdescription
        private string _webparttitle = Common.Default.ONBASE_DEFAULT_STRING;       // Webparttitle
        private string _webpartheight = Common.Default.ONBASE_DEFAULT_STRING;      // Webpartheight
        private string _webpartwidth = Common.Default.ONBASE_DEFAULT_STRING;       // Webpartwidth
        private string _tooltip = Common.Default.ONBASE_DEFAULT_STRING;            // Tooltip
        private long _refreshinterval;                                 // Refreshinterval
        private string _errormsg = Common.Default.ONBASE_DEFAULT_STRING;           // Errormsg
        private string _skin = Common.Default.ONBASE_DEFAULT_STRING;               // Skin
        private long _flags;                                           // Flags
		#endregion

		#region Table Definition
		/// <summary>
		/// Built once when the type initializes and shared by every instance, so any change made in
		/// initTableDef applies to all m2wwebpart objects.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Returns the shared static definition instead of building a new one, so every call yields
		/// the same instance.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() {

			return _tableDef;
		}
		#endregion
		
		#region Column Properties
        /// <summary>
        /// Every setter passes its backing field by ref, together with the lowercase column name,
        /// to setFieldIfDifferent. That name matches the one given to the column in initTableDef
        /// and ColumnNames, and a rename has to change all of them together.
        /// </summary>
        public long webpartnum {
            get { return _webpartnum; }
			set { setFieldIfDifferent(ref _webpartnum, value, "webpartnum"); }
        }

        public long webparttypecode {
            get { return _webparttypecode; }
			set { setFieldIfDifferent(ref _webparttypecode, value, "webparttypecode"); }
        }

        public string webpartname {
            get { return _webpartname; }
			set { setFieldIfDifferent(ref _webpartname, value, "webpartname"); }
        }

        public string webpartdescription {
            get { return _webpartdescription; }
			set { setFieldIfDifferent(ref _webpartdescription, value, "webpartdescription"); }
        }

        public string webparttitle {
            get { return _webparttitle; }
			set { setFieldIfDifferent(ref _webparttitle, value, "webparttitle"); }
        }

        public string webpartheight {
            get { return _webpartheight; }
			set { setFieldIfDifferent(ref _webpartheight, value, "webpartheight"); }
        }

        public string webpartwidth {
            get { return _webpartwidth; }
			set { setFieldIfDifferent(ref _webpartwidth, value, "webpartwidth"); }
        }

        public string tooltip {
            get { return _tooltip; }
			set { setFieldIfDifferent(ref _tooltip, value, "tooltip"); }
        }

        public long refreshinterval {
            get { return _refreshinterval; }
			set { setFieldIfDifferent(ref _refreshinterval, value, "refreshinterval"); }
        }

        public string errormsg {
            get { return _errormsg; }
			set { setFieldIfDifferent(ref _errormsg, value, "errormsg"); }
        }

        public string skin {
            get { return _skin; }
			set { setFieldIfDifferent(ref _skin, value, "skin"); }
        }

        public long flags {
            get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

		#endregion

		#region Table Name Constant
		private static string _tableName;

		/// <summary>
		/// Taken from the CLR type name and cached after the first read, which gives "m2wwebpart".
		/// It matches the literal table name passed to TableDefinition only as long as the class
		/// keeps that name.
		/// </summary>
		public static string TableName {
			get {
				if (_tableName == null) {
					_tableName = typeof(m2wwebpart).Name;
				}
				return _tableName;
			}
		}
		#endregion

		/// <summary>
		/// Registers a map action instead of mapping at once. Because the mapper receives a ref to
		/// each backing field, values it writes go straight into the fields without passing through
		/// the property setters.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper => {
				objectMapper.MapColumn(ref _webpartnum, Columns.WEBPARTNUM);
				objectMapper.MapColumn(ref _webparttypecode, Columns.WEBPARTTYPECODE);
				objectMapper.MapColumn(ref _webpartname, Columns.WEBPARTNAME);
				objectMapper.MapColumn(ref _webpartdescription, Columns.WEBPARTDESCRIPTION);
				objectMapper.MapColumn(ref _webparttitle, Columns.WEBPARTTITLE);
				objectMapper.MapColumn(ref _webpartheight, Columns.WEBPARTHEIGHT);
				objectMapper.MapColumn(ref _webpartwidth, Columns.WEBPARTWIDTH);
				objectMapper.MapColumn(ref _tooltip, Columns.TOOLTIP);
				objectMapper.MapColumn(ref _refreshinterval, Columns.REFRESHINTERVAL);
				objectMapper.MapColumn(ref _errormsg, Columns.ERRORMSG);
				objectMapper.MapColumn(ref _skin, Columns.SKIN);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}
		
        // There is no AutoInc for the primary key used in this table
		public override void SetMaxnumKey(string dataSourceName)
		{
            // Only a zero key is replaced. A new object with webpartnum 0 receives a legacy
            // WebPartNum key for the given data source, while an object already holding 42 keeps
            // 42. A second call therefore leaves the first generated key alone, provided that key
            // was nonzero.
            if (webpartnum == 0) {
                webpartnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.WebPartNum);
            }
		}
        
        /// <summary>
        /// Indicates whether the data object uses a non-standard means of generating keys.
        /// 'true' - data object will use alternative key generation
        /// 'false' - (default) data object either does not use key generation, or uses the standard method.
        /// </summary>
        public override bool UseNonStandardKeyGeneration {
            // Reports false for this object; the primary key is still filled by the legacy
            // generator call in SetMaxnumKey above.
            get { return false; }
        }

		internal static TableDefinition initTableDef() {
			// The array length must equal the number of entries filled below: twelve, one per
			// backing field. The Property string on each entry names that field exactly.
			ColumnDefinition[] colDef = new ColumnDefinition[12];
	        colDef[0] = new ColumnDefinition("webpartnum", DataType.Int);
	        colDef[0].Property = "_webpartnum";
	        colDef[0].IsPrimary = true;
	        colDef[0].IsIdentity = false;
            // Only the primary key column carries a nonzero MaxNumKey; every other column sets it
            // to 0.
            colDef[0].MaxNumKey = 498;
	        colDef[1] = new ColumnDefinition("webparttypecode", DataType.Int);
	        colDef[1].Property = "_webparttypecode";
	        colDef[1].IsPrimary = false;
	        colDef[1].IsIdentity = false;
            colDef[1].MaxNumKey = 0;
	        // Char lengths limit stored text to 100 characters for the name, 255 for description,
	        // title, tooltip and error message, and 30 for skin.
	        colDef[2] = new ColumnDefinition("webpartname", DataType.Char, 100);
	        colDef[2].Property = "_webpartname";
	        colDef[2].IsPrimary = false;
	        colDef[2].IsIdentity = false;
            colDef[2].MaxNumKey = 0;
	        colDef[3] = new ColumnDefinition("webpartdescription", DataType.Char, 255);
	        colDef[3].Property = "_webpartdescription";
	        colDef[3].IsPrimary = false;
	        colDef[3].IsIdentity = false;
            colDef[3].MaxNumKey = 0;
	        colDef[4] = new ColumnDefinition("webparttitle", DataType.Char, 255);
	        colDef[4].Property = "_webparttitle";
	        colDef[4].IsPrimary = false;
	        colDef[4].IsIdentity = false;
            colDef[4].MaxNumKey = 0;
	        // Height and width are stored as text of up to 10 characters rather than as numbers,
	        // so they keep whatever format the caller writes.
	        colDef[5] = new ColumnDefinition("webpartheight", DataType.Char, 10);
	        colDef[5].Property = "_webpartheight";
	        colDef[5].IsPrimary = false;
	        colDef[5].IsIdentity = false;
            colDef[5].MaxNumKey = 0;
	        colDef[6] = new ColumnDefinition("webpartwidth", DataType.Char, 10);
	        colDef[6].Property = "_webpartwidth";
	        colDef[6].IsPrimary = false;
	        colDef[6].IsIdentity = false;
            colDef[6].MaxNumKey = 0;
	        colDef[7] = new ColumnDefinition("tooltip", DataType.Char, 255);
	        colDef[7].Property = "_tooltip";
	        colDef[7].IsPrimary = false;
	        colDef[7].IsIdentity = false;
            colDef[7].MaxNumKey = 0;
	        // Int columns such as refreshinterval and flags are backed by long fields on this
	        // object.
	        colDef[8] = new ColumnDefinition("refreshinterval", DataType.Int);
	        colDef[8].Property = "_refreshinterval";
	        colDef[8].IsPrimary = false;
	        colDef[8].IsIdentity = false;
            colDef[8].MaxNumKey = 0;
	        colDef[9] = new ColumnDefinition("errormsg", DataType.Char, 255);
	        colDef[9].Property = "_errormsg";
	        colDef[9].IsPrimary = false;
	        colDef[9].IsIdentity = false;
            colDef[9].MaxNumKey = 0;
	        colDef[10] = new ColumnDefinition("skin", DataType.Char, 30);
	        colDef[10].Property = "_skin";
	        colDef[10].IsPrimary = false;
	        colDef[10].IsIdentity = false;
            colDef[10].MaxNumKey = 0;
	        colDef[11] = new ColumnDefinition("flags", DataType.Int);
	        colDef[11].Property = "_flags";
	        colDef[11].IsPrimary = false;
	        colDef[11].IsIdentity = false;
            colDef[11].MaxNumKey = 0;

			
			// A single index, marked unique, on webpartnum alone, so no two rows can share a key.
			// It is given the same ColumnDefinition object as colDef[0].
			IndexDefinition[] indxDef = new IndexDefinition[1];
            indxDef[0] = new IndexDefinition("m2wwebpart1", new[] { colDef[0] }, DbSpace.Index);
            indxDef[0].IsUnique = true;
			
			// dranerel names the schema owner that the table is created under.
			return new TableDefinition("m2wwebpart", colDef, indxDef, DbSpace.Data, typeof(m2wwebpart), "dranerel");
		}

		/// <summary>
		/// The parameterless constructor only chains to the base; field defaults come from the
		/// initializers above.
		/// </summary>
		public m2wwebpart(): base() {
		}
	}
}
