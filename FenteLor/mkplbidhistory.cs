/*
 * Maps one row of the bid history table to a serializable data object. Its seven backing fields
 * are bound to columns in two places: the map action in InitializeColumns binds each field by
 * reference to a column object in Columns, and initTableDef names each field by its Property
 * string. The column objects are built against the static _tableDef, so the table definition must
 * exist before Columns is first read. Before a save, SetMaxnumKey draws the history number from
 * its counter while it is still zero; mkplbidnum and the other values come from the caller.
 */
using System;

using Meldanix.Data;
using Meldanix.ADCU;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;
using FenteLor;

namespace FenteLor
{
	/// <summary>
	/// Maps one row of mkplbidhistory, a log of events on a bid keyed by its own number and
	/// pointing at a bid through mkplbidnum.
	/// </summary>
	[Serializable]
	public sealed class mkplbidhistory : Meldanix.Data.DataObject
	{

		/// <summary>
		/// Every instance returns the same static definition, so all history rows share one table
		/// layout.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#region Fields

		/// <summary>
		/// Stays zero until SetMaxnumKey assigns it, and that zero is the signal SetMaxnumKey uses
		/// to draw a new number.
		/// </summary>
		private long _mkplbidhistnum;
		/// <summary>
		/// Number of the bid this entry belongs to. The mkplbidhistory2 index reads it, but nothing
		/// in this class checks that the bid exists.
		/// </summary>
		private long _mkplbidnum;
		private long _usernum;
		private long _historytype;
		/// <summary>
		/// Starts at the shared default string rather than null, so an entry saved without a
		/// description writes that default.
		/// </summary>
		private string _description = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// The column is spelled datecrated in the database and everywhere in this class; renaming
		/// only some of the places breaks the mapping.
		/// </summary>
		private DateTime _datecrated = Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _flags;
		#endregion

		#region Constructors

		public mkplbidhistory( ) : base( )
		{
		}
		#endregion

		#region Methods

		public long mkplbidhistnum
		{
			get
			{
				return this._mkplbidhistnum;
			}
			set
			{
				// The third argument names the property being changed. It is a string literal, so
				// renaming the property does not update it.
				setFieldIfDifferent(ref _mkplbidhistnum, value, "mkplbidhistnum");
			}
		}
		public long mkplbidnum
		{
			get
			{
				return this._mkplbidnum;
			}
			set
			{
				setFieldIfDifferent(ref _mkplbidnum, value, "mkplbidnum");
			}
		}
		public long usernum
		{
			get
			{
				return this._usernum;
			}
			set
			{
				setFieldIfDifferent(ref _usernum, value, "usernum");
			}
		}
		public long historytype
		{
			get
			{
				return this._historytype;
			}
			set
			{
				setFieldIfDifferent(ref _historytype, value, "historytype");
			}
		}
		public string description
		{
			get
			{
				return this._description;
			}
			set
			{
				setFieldIfDifferent(ref _description, value, "description");
			}
		}
		public DateTime datecrated
		{
			get
			{
				return this._datecrated;
			}
			set
			{
				setFieldIfDifferent(ref _datecrated, value, "datecrated");
			}
		}
		public long flags
		{
			get
			{
				return this._flags;
			}
			set
			{
				setFieldIfDifferent(ref _flags, value, "flags");
			}
		}

		public static string TableName
		{
			get
			{
				// On first read the name is filled from the type name and cached in _tableName. A
				// class rename would change this value while initTableDef keeps its literal
				// "mkplbidhistory".
				if (_tableName == null)
					_tableName = typeof( mkplbidhistory ).Name;
				return _tableName;
			}
		}
		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			// The delegate captures ref parameters to this instance's fields, so the mapper reads
			// and writes them in place. Keep the same column set here as in Columns.All and
			// initTableDef.
			builder.SetMapAction( delegate( IDataObjectMapper objectMapper )
			{
				objectMapper.MapColumn(ref _mkplbidhistnum, Columns.MKPLBIDHISTNUM);
				objectMapper.MapColumn(ref _mkplbidnum, Columns.MKPLBIDNUM);
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref _historytype, Columns.HISTORYTYPE);
				objectMapper.MapColumn(ref _description, Columns.DESCRIPTION);
				objectMapper.MapColumn(ref _datecrated, Columns.DATECRATED);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			} );
		}
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Zero means unassigned; only then is a new number drawn from the bid history counter.
			if (mkplbidhistnum == 0)
			{
				mkplbidhistnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MarketPlaceBidHistoryNum);
			}
		}
		public override bool UseNonStandardKeyGeneration { get { return false; } }

		#endregion

		#region Columns
		public static class Columns
		{
			/// <summary>
			/// Each column is created against _tableDef. Reading it runs the outer class's static
			/// initializer, so initTableDef has finished before any column object is built.
			/// </summary>
			public static readonly IntegerColumn MKPLBIDHISTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MKPLBIDHISTNUM, _tableDef);
			public static readonly IntegerColumn MKPLBIDNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MKPLBIDNUM, _tableDef);
			public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERNUM, _tableDef);
			public static readonly IntegerColumn HISTORYTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.HISTORYTYPE, _tableDef);
			public static readonly CharColumn DESCRIPTION = DatabaseColumn.Create<CharColumn>(ColumnNames.DESCRIPTION, _tableDef);
			public static readonly DateTimeColumn DATECRATED = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.DATECRATED, _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
			/// <summary>
			/// Lists all seven columns in the same order as the columns array in initTableDef.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
				MKPLBIDHISTNUM, MKPLBIDNUM, USERNUM, HISTORYTYPE, DESCRIPTION, DATECRATED, FLAGS });
		}
		#endregion

		#region Column Names
		public static class ColumnNames
		{
			public const string MKPLBIDHISTNUM = "mkplbidhistnum";
			public const string MKPLBIDNUM = "mkplbidnum";
			public const string USERNUM = "usernum";
			public const string HISTORYTYPE = "historytype";
			public const string DESCRIPTION = "description";
			public const string DATECRATED = "datecrated";
			public const string FLAGS = "flags";
		}
		#endregion

		#region TableDefinition
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		internal static TableDefinition initTableDef()
		{
			ColumnDefinition mkplbidhistnum = new ColumnDefinition("mkplbidhistnum", DataType.Integer);
				// Property holds the private field name, not the public property name, so it has
				// to match the field identifier exactly.
				mkplbidhistnum.Property = "_mkplbidhistnum";
				// The only primary key in this table. IsIdentity is false because the value comes
				// from SetMaxnumKey, not the database.
				mkplbidhistnum.IsPrimary = true;
				mkplbidhistnum.IsIdentity = false;
				// Uses its own counter, separate from the bid table's.
				mkplbidhistnum.MaxNumKey = 1173;

			// A plain reference to the bid, with no key generation; it is the column that the
			// second index covers.
			ColumnDefinition mkplbidnum = new ColumnDefinition("mkplbidnum", DataType.Integer);
				mkplbidnum.Property = "_mkplbidnum";
				mkplbidnum.IsPrimary = false;
				mkplbidnum.IsIdentity = false;
				mkplbidnum.MaxNumKey = 0;

			ColumnDefinition usernum = new ColumnDefinition("usernum", DataType.Integer);
				usernum.Property = "_usernum";
				usernum.IsPrimary = false;
				usernum.IsIdentity = false;
				usernum.MaxNumKey = 0;

			ColumnDefinition historytype = new ColumnDefinition("historytype", DataType.Integer);
				historytype.Property = "_historytype";
				historytype.IsPrimary = false;
				historytype.IsIdentity = false;
				historytype.MaxNumKey = 0;

			// Description holds at most 255 characters.
			ColumnDefinition description = new ColumnDefinition("description", DataType.Char, 255);
				description.Property = "_description";
				description.IsPrimary = false;
				description.IsIdentity = false;
				description.MaxNumKey = 0;

			ColumnDefinition datecrated = new ColumnDefinition("datecrated", DataType.DateTime);
				datecrated.Property = "_datecrated";
				datecrated.IsPrimary = false;
				datecrated.IsIdentity = false;
				datecrated.MaxNumKey = 0;

			ColumnDefinition flags = new ColumnDefinition("flags", DataType.Integer);
				flags.Property = "_flags";
				flags.IsPrimary = false;
				flags.IsIdentity = false;
				flags.MaxNumKey = 0;

			// The same order as Columns.All and the map action, so a column added in one place
			// must be added to all three.
			ColumnDefinition[] columns = new ColumnDefinition[] {
				mkplbidhistnum, mkplbidnum, usernum, historytype, description, datecrated, flags };


			// Unique on the history number, so each log entry has one row.
			IndexDefinition mkplbidhistory1 = new IndexDefinition("mkplbidhistory1", new ColumnDefinition[] { mkplbidhistnum }, DbSpace.GeneralIndex);
				mkplbidhistory1.IsUnique = true;

			// Non-unique, since one bid can have many history rows; lets all entries for a bid be
			// read without a scan.
			IndexDefinition mkplbidhistory2 = new IndexDefinition("mkplbidhistory2", new ColumnDefinition[] { mkplbidnum }, DbSpace.GeneralIndex);

			IndexDefinition[] indexes = new IndexDefinition[] { mkplbidhistory1, mkplbidhistory2 };


			// Table and indexes are placed in the GeneralIndex space, unlike the other marketplace
			// tables which use GeneralData.
			return new TableDefinition("mkplbidhistory", columns, indexes, DbSpace.GeneralIndex, typeof(mkplbidhistory), "dranerel" );
		}
		#endregion

		/// <summary>
		/// Cache behind TableName; it stays null until TableName is first read.
		/// </summary>
		private static string _tableName;
	}
}
