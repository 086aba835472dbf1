/*
 * Maps rows of the wfschedulertask table in the dranerel space onto a serializable DataObject that
 * holds four integer values, each exposed as long, keyed by schedtasknum. The static _tableDef,
 * built once by initTableDef, is what GetTableDefinition returns and what every Columns entry
 * binds to. Writes go through setFieldIfDifferent under each column's name, and InitializeColumns
 * gives the mapper ref access to the same backing fields. Each property, its ColumnNames constant
 * and its ColumnDefinition must therefore use one spelling.
 */
using System;
using System.Collections.Immutable;
using Meldanix.Core;
using Meldanix.Data;
namespace FenteLor {
	// The System.SerializableAttribute attribute enables the object to be 
	// serialized/deserialized across application domains
	[Serializable]
	public sealed class wfschedulertask : Meldanix.Data.DataObject {

		protected internal override Meldanix.Data.TableDefinition
		GetTableDefinition() {
				return _tableDef;
		}

		public static class Columns {
			/// <summary>
			/// Binding to _tableDef here means that the first access triggers the outer static
			/// initializer. initTableDef must not reach into Columns, or these entries would
			/// capture a null definition.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn SCHEDTASKNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("schedtasknum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn TIMERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("timernum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn STATENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("statenum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(
				SCHEDTASKNUM,
				TIMERNUM,
				STATENUM,
				FLAGS
			);
		}
		public static class ColumnNames {
			public const string SCHEDTASKNUM = "schedtasknum";
			public const string TIMERNUM = "timernum";
			public const string STATENUM = "statenum";
			public const string FLAGS = "flags";
		}

		[System.NonSerialized]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Zero is the starting key value. Nothing in this class assigns a key, since SetMaxnumKey
		/// is empty, so callers must supply schedtasknum themselves.
		/// </summary>
		private long _schedtasknum = 0;
		public long schedtasknum
		{
			get {
				return this._schedtasknum;
			}
			set {
				setFieldIfDifferent<long>(ref this._schedtasknum, value, "schedtasknum");
			}
		}

		private long _timernum = 0;
		public long timernum
		{
			get {
				return this._timernum;
			}
			set {
				setFieldIfDifferent<long>(ref this._timernum, value, "timernum");
			}
		}

		private long _statenum = 0;
		public long statenum
		{
			get {
				return this._statenum;
			}
			set {
				setFieldIfDifferent<long>(ref this._statenum, value, "statenum");
			}
		}

		private long _flags = 0;
		public long flags
		{
			get {
				return this._flags;
			}
			set {
				setFieldIfDifferent<long>(ref this._flags, value, "flags");
			}
		}

		private static string _tableName;
		public static string TableName {
			get {
				if( _tableName == null )
					_tableName = typeof( wfschedulertask ).Name;
				return _tableName;
			}
		}
			/// <summary>
			/// The map action captures this instance, so the mapper reads and writes its fields
			/// directly by ref and does not go through the property setters.
			/// </summary>
			protected override void InitializeColumns( DatabaseColumnBuilder builder ) {
				builder.SetMapAction( objectMapper =>
				{
					objectMapper.MapColumn( ref this._schedtasknum, Columns.SCHEDTASKNUM);
					objectMapper.MapColumn( ref this._timernum, Columns.TIMERNUM);
					objectMapper.MapColumn( ref this._statenum, Columns.STATENUM);
					objectMapper.MapColumn( ref this._flags, Columns.FLAGS);
				} );
			}

			/// <summary>
			/// Every column has MaxNumKey 0, so no key is drawn from dataSourceName, and a
			/// schedtasknum set by the caller is left as it is.
			/// </summary>
			public override void SetMaxnumKey( string dataSourceName ) {
			}

			public override bool UseNonStandardKeyGeneration {
				get { return false; }
			}

		internal static Meldanix.Data.TableDefinition initTableDef() {
					var indices = new Meldanix.Data.IndexDefinition[]{
						new Meldanix.Data.IndexDefinition( "wfschedulertask1", new[] {
							new ColumnDefinition("schedtasknum", Meldanix.Data.DataType.Integer) {Property = "_schedtasknum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
						}, DbSpace.dranerel )
					};
					// The array length must equal the number of assignments below. A fifth column
					// would need a larger array and matching entries in Columns, ColumnNames, the
					// properties and InitializeColumns.
					var columns = new Meldanix.Data.ColumnDefinition[4];
					columns[0] = new Meldanix.Data.ColumnDefinition("schedtasknum", Meldanix.Data.DataType.Integer) {Property = "_schedtasknum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0};
					columns[1] = new Meldanix.Data.ColumnDefinition("timernum", Meldanix.Data.DataType.Integer) {Property = "_timernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
					columns[2] = new Meldanix.Data.ColumnDefinition("statenum", Meldanix.Data.DataType.Integer) {Property = "_statenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
					columns[3] = new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Integer) {Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			return new Meldanix.Data.TableDefinition( "wfschedulertask", columns, indices, Meldanix.Data.DbSpace.dranerel, typeof( wfschedulertask ), "dranerel" );
		}
	}
}
