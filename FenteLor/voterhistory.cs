/*
 * Maps rows of the voterhistory table to objects with six integer columns held as longs and one
 * fixed-length string column, precinctcode. The static table definition from initTableDef is
 * created once when the type initializes. It is shared by the Columns descriptors, by
 * GetTableDefinition and, through InitializeColumns, by the by-reference mapping of each private
 * field. No column is primary, identity or given a MaxNumKey, and the table has no index, so
 * SetMaxnumKey leaves the object unchanged.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor {
	[Serializable]
	public sealed class voterhistory : Meldanix.Data.DataObject {
		public static class Columns {
			/// <summary>
			/// The name strings here, in ColumnNames and in initTableDef describe the same columns
			/// and must stay identical when a column is renamed.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn VOTERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("voternum", _tableDef );
			public static readonly Meldanix.Data.IntegerColumn ELECTIONNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("electionnum", _tableDef );
			public static readonly Meldanix.Data.CharColumn PRECINCTCODE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("precinctcode", _tableDef );
			public static readonly Meldanix.Data.IntegerColumn LOCATIONNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("locationnum", _tableDef );
			public static readonly Meldanix.Data.IntegerColumn PARTYNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("partynum", _tableDef );
			public static readonly Meldanix.Data.IntegerColumn ISSUEONLY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("issueonly", _tableDef );
			public static readonly Meldanix.Data.IntegerColumn SIGNATUREITEMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("signatureitemnum", _tableDef );
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create( VOTERNUM, ELECTIONNUM, PRECINCTCODE, LOCATIONNUM, PARTYNUM, ISSUEONLY, SIGNATUREITEMNUM );
		}

		public static class ColumnNames {
			public const string VOTERNUM = "voternum";
			public const string ELECTIONNUM = "electionnum";
			public const string PRECINCTCODE = "precinctcode";
			public const string LOCATIONNUM = "locationnum";
			public const string PARTYNUM = "partynum";
			public const string ISSUEONLY = "issueonly";
			public const string SIGNATUREITEMNUM = "signatureitemnum";
		}

		#region Variables
		private long _voternum;
		private long _electionnum;
		/// <summary>
		/// Starts at the shared default string rather than null, so a new object carries that value
		/// into the fixed-length precinctcode column unless it is set.
		/// </summary>
		private string _precinctcode = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _locationnum;
		private long _partynum;
		private long _issueonly;
		private long _signatureitemnum;

		private static string _tableName = null;
		#endregion

		protected internal override Meldanix.Data.TableDefinition GetTableDefinition() {
			return _tableDef;
		}

		public long voternum {
			get {
				return _voternum;
			}
			set {
				setFieldIfDifferent( ref _voternum, value, "voternum" );
			}
		}

		public long electionnum {
			get {
				return _electionnum;
			}
			set {
				setFieldIfDifferent( ref _electionnum, value, "electionnum" );
			}
		}

		public string precinctcode {
			get {
				return _precinctcode;
			}
			set {
				// Like every setter in these types, it passes the field by reference together with
				// its column name to setFieldIfDifferent instead of assigning directly.
				setFieldIfDifferent( ref _precinctcode, value, "precinctcode" );
			}
		}

		public long locationnum {
			get {
				return _locationnum;
			}
			set {
				setFieldIfDifferent( ref _locationnum, value, "locationnum" );
			}
		}

		public long partynum {
			get {
				return _partynum;
			}
			set {
				setFieldIfDifferent( ref _partynum, value, "partynum" );
			}
		}

		public long issueonly {
			get {
				return _issueonly;
			}
			set {
				setFieldIfDifferent( ref _issueonly, value, "issueonly" );
			}
		}

		public long signatureitemnum {
			get {
				return _signatureitemnum;
			}
			set {
				setFieldIfDifferent( ref _signatureitemnum, value, "signatureitemnum" );
			}
		}

		public static string TableName {
			get {
				// Caches typeof(voterhistory).Name on first use, which is the same text as the
				// table name given to TableDefinition.
				if ( _tableName == null ) { _tableName = typeof( voterhistory ).Name; }
				return _tableName;
			}
		}

		protected override void InitializeColumns( DatabaseColumnBuilder builder ) {
			// Fields are bound by reference, so values the mapper writes land in the private
			// fields and bypass the property setters.
			builder.SetMapAction( objectMapper => {
				objectMapper.MapColumn( ref _voternum, Columns.VOTERNUM );
				objectMapper.MapColumn( ref _electionnum, Columns.ELECTIONNUM );
				objectMapper.MapColumn( ref _precinctcode, Columns.PRECINCTCODE );
				objectMapper.MapColumn( ref _locationnum, Columns.LOCATIONNUM );
				objectMapper.MapColumn( ref _partynum, Columns.PARTYNUM );
				objectMapper.MapColumn( ref _issueonly, Columns.ISSUEONLY );
				objectMapper.MapColumn( ref _signatureitemnum, Columns.SIGNATUREITEMNUM );
			 } );
		}

		/// <summary>
		/// Left empty because no column is primary or has a nonzero MaxNumKey, so there is no key
		/// value to generate here.
		/// </summary>
		public override void SetMaxnumKey( string dataSourceName ) {	}

		public override bool UseNonStandardKeyGeneration { get { return false;} }

		internal static TableDefinition initTableDef() {
			// precinctcode is StringFixedLength of 20. The table goes into DbSpace.DbSpace1 with
			// no indexes, while lbbulkitxkeyword and zipcodelookup use DbSpace.dranerel_default.
			return new TableDefinition( "voterhistory", new[] { new ColumnDefinition( "voternum", DataType.INTEGER ){ Property = "_voternum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, new ColumnDefinition( "electionnum", DataType.INTEGER ){ Property = "_electionnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, new ColumnDefinition( "precinctcode", DataType.StringFixedLength, 20L ){ Property = "_precinctcode", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, new ColumnDefinition( "locationnum", DataType.INTEGER ){ Property = "_locationnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, new ColumnDefinition( "partynum", DataType.INTEGER ){ Property = "_partynum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, new ColumnDefinition( "issueonly", DataType.INTEGER ){ Property = "_issueonly", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, new ColumnDefinition( "signatureitemnum", DataType.INTEGER ){ Property = "_signatureitemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 } }, new IndexDefinition[0], DbSpace.DbSpace1, typeof( voterhistory ), "dranerel" );
		}

		/// <summary>
		/// Built once during static initialization; every instance returns this same object from
		/// GetTableDefinition.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
	}
}
