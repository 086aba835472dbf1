/*
 * Maps the mpcredential table onto a serializable data object holding an account name, a password
 * field, an init-vector field and an encryption-type number under a numeric primary key. It keeps
 * the same layout as the other table classes: backing fields, setters routed through
 * setFieldIfDifferent, Columns entries built against the static _tableDef, name constants and a
 * map action. SetMaxnumKey fills mpcredentialnum from KeyGenerator only while it is 0. The
 * definition adds a unique index on the key and a second index on mpauthname.
 */
using Meldanix.Data;
using FenteLor;
using FenteLor.Common;

namespace FenteLor
{
	[global::System.Serializable] public sealed class
		mpcredential : global::Meldanix.Data.DataObject
	{
		/* Constructors */
		public mpcredential () {}
		/* End of Constructors */

		/* Properties */
		private long _mpcredentialnum;
		/// <summary>
		/// A plain long that this class never reads, so it has no effect here on how the string
		/// fields are stored or returned.
		/// </summary>
		private long _pswdencrypttype;
		private string _mpauthname = global::FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// The password and init-vector fields are ordinary strings. This class stores and returns
		/// whatever text is assigned, unchanged, starting from the shared default string.
		/// </summary>
		private string _mpauthpassword = global::FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _mpinitvector = global::FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		/* Column: mpcredentialnum */
		public long mpcredentialnum
		{
			get
			{
				return _mpcredentialnum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _mpcredentialnum, value, "mpcredentialnum");
			}
		}

		/* Column: mpauthname */
		public string mpauthname
		{
			get
			{
				return _mpauthname;
			}
			set
			{
				setFieldIfDifferent<string>(ref _mpauthname, value, "mpauthname");
			}
		}

		/* Column: mpauthpassword */
		public string mpauthpassword
		{
			get
			{
				return _mpauthpassword;
			}
			set
			{
				// Setting the password leaves mpinitvector and pswdencrypttype untouched; keeping
				// the three consistent is up to the caller.
				setFieldIfDifferent<string>(ref _mpauthpassword, value, "mpauthpassword");
			}
		}

		/* Column: mpinitvector */
		public string mpinitvector
		{
			get
			{
				return _mpinitvector;
			}
			set
			{
				setFieldIfDifferent<string>(ref _mpinitvector, value, "mpinitvector");
			}
		}

		/* Column: pswdencrypttype */
		public long pswdencrypttype
		{
			get
			{
				return _pswdencrypttype;
			}
			set
			{
				setFieldIfDifferent<long>(ref _pswdencrypttype, value, "pswdencrypttype");
			}
		}

		/* End of Properties */

		/* Columns Class */
		public static class Columns
		{
			/// <summary>
			/// Reading any entry here first runs mpcredential's static initializer, so initTableDef
			/// must not reference Columns.
			/// </summary>
			public static readonly IntegerColumn MPCREDENTIALNUM = DatabaseColumn.Create<IntegerColumn>("mpcredentialnum", _tableDef);
			public static readonly CharColumn MPAUTHNAME = DatabaseColumn.Create<CharColumn>("mpauthname", _tableDef);
			public static readonly CharColumn MPAUTHPASSWORD = DatabaseColumn.Create<CharColumn>("mpauthpassword", _tableDef);
			public static readonly CharColumn MPINITVECTOR = DatabaseColumn.Create<CharColumn>("mpinitvector", _tableDef);
			public static readonly IntegerColumn PSWDENCRYPTTYPE = DatabaseColumn.Create<IntegerColumn>("pswdencrypttype", _tableDef);

			/// <summary>
			/// Same order as the columns array in initTableDef and the map action.
			/// </summary>
			public static readonly global::Meldanix.Data.AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{
				MPCREDENTIALNUM,
				MPAUTHNAME,
				MPAUTHPASSWORD,
				MPINITVECTOR,
				PSWDENCRYPTTYPE});
		}
		/* End of Columns Class */

		/* ColumnNames Class */
		public static class ColumnNames
		{
			public const string MPCREDENTIALNUM = "mpcredentialnum";
			public const string MPAUTHNAME = "mpauthname";
			public const string MPAUTHPASSWORD = "mpauthpassword";
			public const string MPINITVECTOR = "mpinitvector";
			public const string PSWDENCRYPTTYPE = "pswdencrypttype";
		}
		/* End of ColumnNames Class */

		/* DataObject Overrides/Implemented Interfaces/Other functions */
		[global::System.NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		protected internal override TableDefinition GetTableDefinition() {return _tableDef;}
		private static string _tableName;
		public static string TableName
		{
		  	get
		  	{
				if(_tableName == null){
					// Cached on first read; yields "mpcredential", matching the literal table name
					// in initTableDef.
					_tableName = typeof(mpcredential).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(new global::System.Action<IDataObjectMapper>(delegate(IDataObjectMapper objectMapper)
				{
					// Binds this instance's fields by reference, in column-array order.
					objectMapper.MapColumn(ref _mpcredentialnum, Columns.MPCREDENTIALNUM);
					objectMapper.MapColumn(ref _mpauthname, Columns.MPAUTHNAME);
					objectMapper.MapColumn(ref _mpauthpassword, Columns.MPAUTHPASSWORD);
					objectMapper.MapColumn(ref _mpinitvector, Columns.MPINITVECTOR);
					objectMapper.MapColumn(ref _pswdencrypttype, Columns.PSWDENCRYPTTYPE);
				}));
		}
		
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Zero means unassigned: a new credential gets a generated key, while a nonzero key
			// set by the caller is kept.
			if (mpcredentialnum == 0)
			{
				mpcredentialnum = KeyGenerator.GenerateLegacyKey(dataSourceName, global::FenteLor.LegacyKeys.MediaPublisherCredentialNum);
			}
		}

		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

		internal static TableDefinition initTableDef ()
		{
			ColumnDefinition[] columns = new ColumnDefinition[5];
			 ColumnDefinition col;
			  col = new global::Meldanix.Data.ColumnDefinition("mpcredentialnum", global::Meldanix.Data.DataType.TypeInteger);
			  col.Property = "_mpcredentialnum";
			  // The only primary column, and the only one with a nonzero MaxNumKey.
			  col.IsPrimary = true;
			  col.IsIdentity = false;
			  col.MaxNumKey = 1047;
			  columns[0] = col;
			  // mpauthname and mpauthpassword are char of 255 and mpinitvector is char of 24,
			  // which is why their Columns entries are CharColumn.
			  col = new global::Meldanix.Data.ColumnDefinition("mpauthname", global::Meldanix.Data.DataType.TypeChar, 255);
			  col.Property = "_mpauthname";
			  col.IsPrimary = false;
			  col.IsIdentity = false;
			  col.MaxNumKey = 0;
			  columns[1] = col;
			  col = new global::Meldanix.Data.ColumnDefinition("mpauthpassword", global::Meldanix.Data.DataType.TypeChar, 255);
			  col.Property = "_mpauthpassword";
			  col.IsPrimary = false;
			  col.IsIdentity = false;
			  col.MaxNumKey = 0;
			  columns[2] = col;
			  col = new global::Meldanix.Data.ColumnDefinition("mpinitvector", global::Meldanix.Data.DataType.TypeChar, 24);
			  col.Property = "_mpinitvector";
			  col.IsPrimary = false;
			  col.IsIdentity = false;
			  col.MaxNumKey = 0;
			  columns[3] = col;
			  col = new global::Meldanix.Data.ColumnDefinition("pswdencrypttype", global::Meldanix.Data.DataType.TypeInteger);
			  col.Property = "_pswdencrypttype";
			  col.IsPrimary = false;
			  col.IsIdentity = false;
			  col.MaxNumKey = 0;
			  columns[4] = col;
			IndexDefinition[] indexes = new IndexDefinition[2];
			  // Unique index on the key alone.
			  indexes[0] = new global::Meldanix.Data.IndexDefinition("mpcredential1", new global::Meldanix.Data.ColumnDefinition[]{columns[0]}, DbSpace.dranerel);
			  indexes[0].IsUnique = true;
			  // The second index is on mpauthname and leaves IsUnique unset, so this definition
			  // does not stop two rows from sharing a name.
			  indexes[1] = new global::Meldanix.Data.IndexDefinition("mpcredential2", new global::Meldanix.Data.ColumnDefinition[]{columns[1]}, DbSpace.dranerel);
			return new TableDefinition("mpcredential", columns, indexes, DbSpace.dranerel, typeof(mpcredential), "dranerel");
		}
		/* End of DataObject Overrides/Implemented Interfaces/Other functions */
	}
}
