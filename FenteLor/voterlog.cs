/*
 * Maps rows of the voterlog table to objects holding five integer columns, a datetime logdate and
 * three fixed-length strings, changecolumn, oldvalue and newvalue. A single static table
 * definition from initTableDef backs the Columns descriptors and GetTableDefinition, and
 * InitializeColumns binds each private field by reference to its column. Unlike the other three
 * tables, voterlognum is a primary key. SetMaxnumKey fills it from KeyGenerator.GenerateLegacyKey
 * only while it is still zero, so that call must come before any other code assigns the key.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor {
	[Serializable]
	public sealed class voterlog : Meldanix.Data.DataObject {
		public static class Columns {
			/// <summary>
			/// Each descriptor reads _tableDef, so touching Columns first runs the outer type
			/// initializer; initTableDef must not refer to Columns, or these fields would read
			/// _tableDef while it is still null.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn VOTERLOGNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("voterlognum", _tableDef );
			public static readonly Meldanix.Data.IntegerColumn VOTERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("voternum", _tableDef );
			public static readonly Meldanix.Data.DateTimeColumn LOGDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("logdate", _tableDef );
			public static readonly Meldanix.Data.CharColumn CHANGECOLUMN = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("changecolumn", _tableDef );
			public static readonly Meldanix.Data.CharColumn OLDVALUE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("oldvalue", _tableDef );
			public static readonly Meldanix.Data.CharColumn NEWVALUE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("newvalue", _tableDef );
			public static readonly Meldanix.Data.IntegerColumn CHANGEUSERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("changeusernum", _tableDef );
			public static readonly Meldanix.Data.IntegerColumn CHANGEINITIATOR = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("changeinitiator", _tableDef );
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create( VOTERLOGNUM, VOTERNUM, LOGDATE, CHANGECOLUMN, OLDVALUE, NEWVALUE, CHANGEUSERNUM, CHANGEINITIATOR );
		}

		public static class ColumnNames {
			public const string VOTERLOGNUM = "voterlognum";
			public const string VOTERNUM = "voternum";
			public const string LOGDATE = "logdate";
			public const string CHANGECOLUMN = "changecolumn";
			public const string OLDVALUE = "oldvalue";
			public const string NEWVALUE = "newvalue";
			public const string CHANGEUSERNUM = "changeusernum";
			public const string CHANGEINITIATOR = "changeinitiator";
		}

		#region Variables
		private long _voterlognum;
		private long _voternum;
		 /// <summary>
		 /// Starts at Common.Default.ONBASE_DEFAULT_DATETIME instead of default(DateTime), so a
		 /// logdate that is never set carries that value.
		 /// </summary>
		 private System.DateTime _logdate = Common.Default.ONBASE_DEFAULT_DATETIME;
		/// <summary>
		/// The three string fields start at the shared default string instead of null.
		/// </summary>
		private string _changecolumn = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _oldvalue = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _newvalue = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _changeusernum;
		private long _changeinitiator;

		private static string _tableName = null;
		#endregion

		protected internal override Meldanix.Data.TableDefinition GetTableDefinition() {
			return _tableDef;
		}

		public long voterlognum {
			get {
				return _voterlognum;
			}
			set {
				setFieldIfDifferent( ref _voterlognum, value, "voterlognum" );
			}
		}

		public long voternum {
			get {
				return _voternum;
			}
			set {
				setFieldIfDifferent( ref _voternum, value, "voternum" );
			}
		}

		public DateTime logdate {
			get {
				return _logdate;
			}
			set {
				setFieldIfDifferent( ref _logdate, value, "logdate" );
			}
		}

		public string changecolumn {
			get {
				return _changecolumn;
			}
			set {
				setFieldIfDifferent( ref _changecolumn, value, "changecolumn" );
			}
		}

		public string oldvalue {
			get {
				return _oldvalue;
			}
			set {
				setFieldIfDifferent( ref _oldvalue, value, "oldvalue" );
			}
		}

		public string newvalue {
			get {
				return _newvalue;
			}
			set {
				setFieldIfDifferent( ref _newvalue, value, "newvalue" );
			}
		}

		public long changeusernum {
			get {
				return _changeusernum;
			}
			set {
				setFieldIfDifferent( ref _changeusernum, value, "changeusernum" );
			}
		}

		public long changeinitiator {
			get {
				return _changeinitiator;
			}
			set {
				setFieldIfDifferent( ref _changeinitiator, value, "changeinitiator" );
			}
		}

		public static string TableName {
			get {
				// Cached class name, which is the same text as the voterlog table name in
				// initTableDef.
				if ( _tableName == null ) { _tableName = typeof( voterlog ).Name; }
				return _tableName;
			}
		}

		protected override void InitializeColumns( DatabaseColumnBuilder builder ) {
			builder.SetMapAction( objectMapper => {
				// voterlognum is mapped first, matching its place in Columns.All and in the column
				// array of initTableDef.
				objectMapper.MapColumn( ref _voterlognum, Columns.VOTERLOGNUM );
				objectMapper.MapColumn( ref _voternum, Columns.VOTERNUM );
				objectMapper.MapColumn( ref _logdate, Columns.LOGDATE );
				objectMapper.MapColumn( ref _changecolumn, Columns.CHANGECOLUMN );
				objectMapper.MapColumn( ref _oldvalue, Columns.OLDVALUE );
				objectMapper.MapColumn( ref _newvalue, Columns.NEWVALUE );
				objectMapper.MapColumn( ref _changeusernum, Columns.CHANGEUSERNUM );
				objectMapper.MapColumn( ref _changeinitiator, Columns.CHANGEINITIATOR );
			 } );
		}

		/// <summary>
		/// Generates a key only when voterlognum is 0. For example, a new object holding 0 gets a
		/// value from GenerateLegacyKey for dataSourceName, while an object already holding 57 is
		/// left alone, so repeated calls never replace an existing key.
		/// </summary>
		public override void SetMaxnumKey( string dataSourceName ) {
			if ( this.voterlognum == 0 ) {
				// Assigning through the property sends the generated key through
				// setFieldIfDifferent like any other change.
				this.voterlognum = KeyGenerator.GenerateLegacyKey( dataSourceName, LegacyKeys.VoterLogNum );
			}
		}

		/// <summary>
		/// Returns false, as the other three types do, even though this type generates its key in
		/// SetMaxnumKey.
		/// </summary>
		public override bool UseNonStandardKeyGeneration { get { return false;} }

		internal static TableDefinition initTableDef() {
			// voterlognum is the only primary column and the only one with a nonzero MaxNumKey,
			// 208. changecolumn is fixed at 30 characters and oldvalue at 255, while newvalue is
			// fixed at 250, so a 252-character text fits oldvalue's declared length but not
			// newvalue's.
			return new TableDefinition( "voterlog", new[] { new ColumnDefinition( "voterlognum", DataType.INTEGER ){ Property = "_voterlognum", IsPrimary = true, IsIdentity = false, MaxNumKey = 208 }, new ColumnDefinition( "voternum", DataType.INTEGER ){ Property = "_voternum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, new ColumnDefinition( "logdate", DataType.DATETIME ){ Property = "_logdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, new ColumnDefinition( "changecolumn", DataType.StringFixedLength, 30L ){ Property = "_changecolumn", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, new ColumnDefinition( "oldvalue", DataType.StringFixedLength, 255L ){ Property = "_oldvalue", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, new ColumnDefinition( "newvalue", DataType.StringFixedLength, 250L ){ Property = "_newvalue", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, new ColumnDefinition( "changeusernum", DataType.INTEGER ){ Property = "_changeusernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, new ColumnDefinition( "changeinitiator", DataType.INTEGER ){ Property = "_changeinitiator", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 } }, new IndexDefinition[0], DbSpace.hspEvaAdminDataSpace, typeof( voterlog ), "dranerel" );
		}

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
	}
}
