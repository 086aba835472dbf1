/*
 * Maps one row of the rgdocumentxuser table to a serializable data object, keyed by item, document
 * revision and user together. initTableDef builds the seven-column schema and two indexes into a
 * static definition shared by every instance. The nested Columns class creates typed handles
 * against that definition, and InitializeColumns binds each handle to its backing field for the
 * base class's mapper. No key is generated, because SetMaxnumKey is empty, so callers must set all
 * three key fields themselves.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary> This class encapsulates a database record in the table "rgdocumentxuser", and has a set of properties 
	/// corresponding to all the fields in the table "rgdocumentxuser".
	/// 
	/// This table contains data for: rgdocxuser.</summary>
	[Serializable()]
	public sealed class rgdocumentxuser : DataObject
	{

		/// <summary>Static property initializer.</summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = rgdocumentxuser.initTableDef();

		/// <summary>Holds the table name as it is defined in the XML IDL.</summary>
		private static string _tableName;

		/// <summary>Override the default implementation of this function in the DataObject base class.</summary>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			// Returns the one definition built at type initialization, shared by all instances.
			return _tableDef;
		}

		/// <summary>
		/// Handles are created from the same name strings used in initTableDef and ColumnNames; the
		/// three places must be changed together.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
			public static readonly IntegerColumn DOCREVNUM = DatabaseColumn.Create<IntegerColumn>("docrevnum", _tableDef);
			public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
			public static readonly DateTimeColumn DATEADDED = DatabaseColumn.Create<DateTimeColumn>("dateadded", _tableDef);
			public static readonly DateTimeColumn DATEVIEWED = DatabaseColumn.Create<DateTimeColumn>("dateviewed", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly DateTimeColumn ACKEXPDATE = DatabaseColumn.Create<DateTimeColumn>("ackexpdate", _tableDef);
			/// <summary>
			/// Lists the seven handles in the same order as the columns array in initTableDef and
			/// the mapper calls in InitializeColumns.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create
			(
				ITEMNUM,
				DOCREVNUM,
				USERNUM,
				DATEADDED,
				DATEVIEWED,
				FLAGS,
				ACKEXPDATE
			);
		}

		public static class ColumnNames
		{
			public const string ITEMNUM = "itemnum";
			public const string DOCREVNUM = "docrevnum";
			public const string USERNUM = "usernum";
			public const string DATEADDED = "dateadded";
			public const string DATEVIEWED = "dateviewed";
			public const string FLAGS = "flags";
			public const string ACKEXPDATE = "ackexpdate";
		}

		/// <summary>
		/// itemnum, docrevnum and usernum together form the primary key. None is filled
		/// automatically, so a new row keeps 0 in each until a caller assigns it.
		/// </summary>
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

		private System.DateTime _dateadded = Common.Default.ONBASE_DEFAULT_DATETIME;
		public System.DateTime dateadded
		{
			get { return _dateadded; }
			set { setFieldIfDifferent(ref _dateadded, value, "dateadded"); }
		}

		private System.DateTime _dateviewed = Common.Default.ONBASE_DEFAULT_DATETIME;
		public System.DateTime dateviewed
		{
			get { return _dateviewed; }
			set { setFieldIfDifferent(ref _dateviewed, value, "dateviewed"); }
		}

		/// <summary>
		/// Held as a long and mapped to an INTEGER column; nothing in this class reads or
		/// interprets its individual bits.
		/// </summary>
		private long _flags;
		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}

		/// <summary>
		/// Starts at the shared default datetime like the other dates. It is the only column that
		/// has an index of its own in initTableDef.
		/// </summary>
		private System.DateTime _ackexpdate = Common.Default.ONBASE_DEFAULT_DATETIME;
		public System.DateTime ackexpdate
		{
			get { return _ackexpdate; }
			set { setFieldIfDifferent(ref _ackexpdate, value, "ackexpdate"); }
		}


		/// <summary>Gets the name of the table as it is defined in the XML IDL.  This is the name of the
		/// table that is actually created in the database.</summary>
		public static String TableName
		{
			// Cached on first read from the class name, giving "rgdocumentxuser", which matches
			// the name given to the TableDefinition in initTableDef.
			get { if (_tableName == null) { _tableName = typeof(rgdocumentxuser).Name; } return _tableName; }
		}


		/// <summary>Initialize the DatabaseColumns.</summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Same deferred mapping as rgdocument: one by-ref field binding per column, seven in
			// all, so the mapper can bypass the setters.
			builder.SetMapAction((objectMapper) =>
			{
				objectMapper.MapColumn(ref this._itemnum, Columns.ITEMNUM);
				objectMapper.MapColumn(ref this._docrevnum, Columns.DOCREVNUM);
				objectMapper.MapColumn(ref this._usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref this._dateadded, Columns.DATEADDED);
				objectMapper.MapColumn(ref this._dateviewed, Columns.DATEVIEWED);
				objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
				objectMapper.MapColumn(ref this._ackexpdate, Columns.ACKEXPDATE); 
			});
		}

		/// <summary>Default constructor.</summary>
		public rgdocumentxuser()
		{
		}



		/// <summary>If the column that is primary key, is the primary key for the table, and the max num key needs
		/// to be set, then we will set the number. This uses the numbers.xlocal file</summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}


		/// <summary>
		/// False, and SetMaxnumKey above leaves every field as the caller set it.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		/// <summary>
		/// Three columns, itemnum, docrevnum and usernum, are marked primary, forming a composite
		/// key. Every column has MaxNumKey 0 and none is an identity column.
		/// </summary>
		internal static Meldanix.Data.TableDefinition initTableDef()
		{
			Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[7];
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
			columns[3] = new Meldanix.Data.ColumnDefinition("dateadded", Meldanix.Data.DataType.DATETIME);
			columns[3].Property = "_dateadded";
			columns[3].IsPrimary = false;
			columns[3].IsIdentity = false;
			columns[3].MaxNumKey = 0;
			columns[4] = new Meldanix.Data.ColumnDefinition("dateviewed", Meldanix.Data.DataType.DATETIME);
			columns[4].Property = "_dateviewed";
			columns[4].IsPrimary = false;
			columns[4].IsIdentity = false;
			columns[4].MaxNumKey = 0;
			columns[5] = new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.INTEGER);
			columns[5].Property = "_flags";
			columns[5].IsPrimary = false;
			columns[5].IsIdentity = false;
			columns[5].MaxNumKey = 0;
			columns[6] = new Meldanix.Data.ColumnDefinition("ackexpdate", Meldanix.Data.DataType.DATETIME);
			columns[6].Property = "_ackexpdate";
			columns[6].IsPrimary = false;
			columns[6].IsIdentity = false;
			columns[6].MaxNumKey = 0;
			Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[2];
			// Covers the full composite key in key order but is not marked unique here; the other
			// index covers ackexpdate alone.
			indexes[0] = new Meldanix.Data.IndexDefinition("rgdocumentxuser1", new Meldanix.Data.ColumnDefinition[] { columns[0], columns[1], columns[2] }, Meldanix.Data.DbSpace.TABLE);
			indexes[1] = new Meldanix.Data.IndexDefinition("rgdocumentxuser3", new Meldanix.Data.ColumnDefinition[] { columns[6] }, Meldanix.Data.DbSpace.TABLE);
			return new Meldanix.Data.TableDefinition("rgdocumentxuser", columns, indexes, Meldanix.Data.DbSpace.TABLE, typeof(rgdocumentxuser), "dranerel");
		}
	}
}
