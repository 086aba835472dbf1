using System;
using System.Linq;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary> This class encapsulates a database record in the table "rgdocxuserext", and has a set of properties 
	/// corresponding to all the fields in the table "rgdocxuserext".
	/// 
	/// This table contains data for: rgdocumentxuser.</summary>
	/// <remarks>The following comments are from the XML definition of the class.
	/// "Database table with extended information about reading group document instances that are included in OnBase reading groups."
	///	</remarks>
	[Serializable()]
	public sealed class rgdocxuserext : DataObject
	{

		/// <summary>Static property initializer.</summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = rgdocxuserext.initTableDef();

		/// <summary>Holds the table name as it is defined in the XML IDL.</summary>
		private static string _tableName;

		/// <summary>Override the default implementation of this function in the DataObject base class.</summary>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			// Returns the shared static definition, used by all instances.
			return _tableDef;
		}

		/// <summary>
		/// Each column reads _tableDef, so the table definition must exist first. Names must match
		/// those in initTableDef.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Uses the same item, revision and user key as rgdocumentxuser, with one reject reason
			/// per user per item revision.
			/// </summary>
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
			public static readonly IntegerColumn DOCREVNUM = DatabaseColumn.Create<IntegerColumn>("docrevnum", _tableDef);
			public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
			public static readonly CharColumn REJECTREASON = DatabaseColumn.Create<CharColumn>("rejectreason", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create
			(
				ITEMNUM,
				DOCREVNUM,
				USERNUM,
				REJECTREASON
			);
		}

		/// <summary>
		/// These constants must stay equal to the column names in initTableDef.
		/// </summary>
		public static class ColumnNames
		{
			public const string ITEMNUM = "itemnum";
			public const string DOCREVNUM = "docrevnum";
			public const string USERNUM = "usernum";
			public const string REJECTREASON = "rejectreason";
		}

		private long _itemnum;
		public long itemnum
		{
			get { return _itemnum; }
			set { setFieldIfDifferent(ref _itemnum, value, "itemnum"); }
		}

		private long _docrevnum;
		public long docrevnum
		{
			get { return _docrevnum; }
			set { setFieldIfDifferent(ref _docrevnum, value, "docrevnum"); }
		}

		private long _usernum;
		public long usernum
		{
			get { return _usernum; }
			set { setFieldIfDifferent(ref _usernum, value, "usernum"); }
		}

		/// <summary>
		/// Starts at the shared default string, so an unset reason is not null.
		/// </summary>
		private string _rejectreason = Common.Default.ONBASE_DEFAULT_STRING;
		public string rejectreason
		{
			get { return _rejectreason; }
			set { setFieldIfDifferent(ref _rejectreason, value, "rejectreason"); }
		}


		/// <summary>Gets the name of the table as it is defined in the XML IDL.  This is the name of the
		/// table that is actually created in the database.</summary>
		public static String TableName
		{
			// Built lazily from the class name, which must stay equal to the "rgdocxuserext"
			// passed in initTableDef.
			get { if (_tableName == null) { _tableName = typeof(rgdocxuserext).Name; } return _tableName; }
		}


		/// <summary>Initialize the DatabaseColumns.</summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Fields are bound by ref, so loading bypasses the property setters.
			builder.SetMapAction((objectMapper) =>
			{
				objectMapper.MapColumn(ref this._itemnum, Columns.ITEMNUM);
				objectMapper.MapColumn(ref this._docrevnum, Columns.DOCREVNUM);
				objectMapper.MapColumn(ref this._usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref this._rejectreason, Columns.REJECTREASON); 
			});
		}

		/// <summary>Default constructor.</summary>
		public rgdocxuserext()
		{
		}



		/// <summary>If the column that is primary key, is the primary key for the table, and the max num key needs
		/// to be set, then we will set the number. This uses the numbers.xlocal file</summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}


		/// <summary>
		/// False keeps the standard key path. No key is generated here, so the caller sets all
		/// three key columns.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		internal static Meldanix.Data.TableDefinition initTableDef()
		{
			// The array size must equal the number of columns filled in below.
			Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[4];
			columns[0] = new Meldanix.Data.ColumnDefinition("itemnum", Meldanix.Data.DataType.INTEGER);
			columns[0].Property = "_itemnum";
			columns[0].IsPrimary = true;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 0;
			columns[1] = new Meldanix.Data.ColumnDefinition("docrevnum", Meldanix.Data.DataType.INTEGER);
			columns[1].Property = "_docrevnum";
			columns[1].IsPrimary = true;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			columns[2] = new Meldanix.Data.ColumnDefinition("usernum", Meldanix.Data.DataType.INTEGER);
			columns[2].Property = "_usernum";
			columns[2].IsPrimary = true;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
			// A fixed length CHAR of 250, so stored values may come back padded to that length
			// depending on the database.
			columns[3] = new Meldanix.Data.ColumnDefinition("rejectreason", Meldanix.Data.DataType.CHAR, 250);
			columns[3].Property = "_rejectreason";
			columns[3].IsPrimary = false;
			columns[3].IsIdentity = false;
			columns[3].MaxNumKey = 0;
			// The indexes pick columns by array position, so reordering the columns changes what
			// they cover.
			Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[2];
			// Not unique: serves lookups of every user's row for one item revision.
			indexes[0] = new Meldanix.Data.IndexDefinition("rgdocxuserext1", new Meldanix.Data.ColumnDefinition[] { columns[0], columns[1] }, Meldanix.Data.DbSpace.TABLE);
			// Serves lookups of all reject reasons entered by one user.
			indexes[1] = new Meldanix.Data.IndexDefinition("rgdocxuserext2", new Meldanix.Data.ColumnDefinition[] { columns[2] }, Meldanix.Data.DbSpace.TABLE);
			return new Meldanix.Data.TableDefinition("rgdocxuserext", columns, indexes, Meldanix.Data.DbSpace.TABLE, typeof(rgdocxuserext), "dranerel");
		}
	}
}
