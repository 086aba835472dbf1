/*
 * Maps rows of the wfrulecfg table in the dranerel space onto a serializable DataObject with three
 * integer values held as long and one text value of up to 64000 characters. initTableDef builds
 * the schema once into the static _tableDef, which GetTableDefinition returns and to which the
 * Columns objects are bound. Each setter passes its backing field by ref to setFieldIfDifferent
 * under the column's name, and InitializeColumns gives the mapper the same fields by ref. The name
 * strings in Columns, ColumnNames, the setters and initTableDef must stay spelled alike.
 */
using System;
using System.Collections.Immutable;
using Meldanix.Core;
using Meldanix.Data;
namespace FenteLor {
	// The System.SerializableAttribute attribute enables the object to be 
	// serialized/deserialized across application domains
	[Serializable]
	public sealed class wfrulecfg : Meldanix.Data.DataObject {

		protected internal override Meldanix.Data.TableDefinition
		GetTableDefinition() {
				return _tableDef;
		}

		/// <summary>
		/// Each column object is created against _tableDef, so the first read of any member here
		/// forces the outer class's static initializer to run initTableDef. initTableDef must
		/// therefore never refer to Columns, or these would be built while _tableDef is still null.
		/// </summary>
		public static class Columns {
			public static readonly Meldanix.Data.IntegerColumn RULENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rulenum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
			public static readonly Meldanix.Data.VarcharColumn CONFIGXML = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.VarcharColumn>("configxml", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn SEQNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("seqnum", _tableDef);
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(
				RULENUM,
				FLAGS,
				CONFIGXML,
				SEQNUM
			);
		}
		public static class ColumnNames {
			public const string RULENUM = "rulenum";
			public const string FLAGS = "flags";
			public const string CONFIGXML = "configxml";
			public const string SEQNUM = "seqnum";
		}

		/// <summary>
		/// Built once by initTableDef when the class is first used, and shared by every instance
		/// through GetTableDefinition.
		/// </summary>
		[System.NonSerialized]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

		private long _rulenum = 0;
		public long rulenum
		{
			get {
				return this._rulenum;
			}
			set {
				setFieldIfDifferent<long>(ref this._rulenum, value, "rulenum");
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

		/// <summary>
		/// Starts at the shared default string rather than null, so a new object carries that value
		/// until it is set or loaded.
		/// </summary>
		private string _configxml = Common.Default.ONBASE_DEFAULT_STRING;
		public string configxml
		{
			get {
				return this._configxml;
			}
			set {
				setFieldIfDifferent<string>(ref this._configxml, value, "configxml");
			}
		}

		private long _seqnum = 0;
		public long seqnum
		{
			get {
				return this._seqnum;
			}
			set {
				setFieldIfDifferent<long>(ref this._seqnum, value, "seqnum");
			}
		}

		private static string _tableName;
		/// <summary>
		/// Resolved from the type name on first read and cached, yielding "wfrulecfg", the same
		/// name passed to TableDefinition in initTableDef.
		/// </summary>
		public static string TableName {
			get {
				if( _tableName == null )
					_tableName = typeof( wfrulecfg ).Name;
				return _tableName;
			}
		}
			protected override void InitializeColumns( DatabaseColumnBuilder builder ) {
				builder.SetMapAction( objectMapper =>
				{
					objectMapper.MapColumn( ref this._rulenum, Columns.RULENUM);
					objectMapper.MapColumn( ref this._flags, Columns.FLAGS);
					objectMapper.MapColumn( ref this._configxml, Columns.CONFIGXML);
					objectMapper.MapColumn( ref this._seqnum, Columns.SEQNUM);
				} );
			}

			/// <summary>
			/// Every column here has MaxNumKey 0, so there is no key to draw from dataSourceName,
			/// and the key values stay as the caller set them.
			/// </summary>
			public override void SetMaxnumKey( string dataSourceName ) {
			}

			public override bool UseNonStandardKeyGeneration {
				get { return false; }
			}

		internal static Meldanix.Data.TableDefinition initTableDef() {
					var indices = new Meldanix.Data.IndexDefinition[]{
						new Meldanix.Data.IndexDefinition( "wfrulecfg1", new[] {
							new ColumnDefinition("rulenum", Meldanix.Data.DataType.Integer) {Property = "_rulenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
						}, DbSpace.dranerel )
					};
					var columns = new Meldanix.Data.ColumnDefinition[4];
					columns[0] = new Meldanix.Data.ColumnDefinition("rulenum", Meldanix.Data.DataType.Integer) {Property = "_rulenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0};
					columns[1] = new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Integer) {Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
					columns[2] = new Meldanix.Data.ColumnDefinition("configxml", Meldanix.Data.DataType.String, 64000) {Property = "_configxml", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
					// seqnum is flagged IsPrimary just as rulenum is in columns[0], while index
					// wfrulecfg1 lists rulenum alone.
					columns[3] = new Meldanix.Data.ColumnDefinition("seqnum", Meldanix.Data.DataType.Integer) {Property = "_seqnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0};
			return new Meldanix.Data.TableDefinition( "wfrulecfg", columns, indices, Meldanix.Data.DbSpace.dranerel, typeof( wfrulecfg ), "dranerel" );
		}
	}
}
