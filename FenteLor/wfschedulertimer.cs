/*
 * Maps rows of the wfschedulertimer table in the dranerel space onto a serializable DataObject
 * holding a numeric key, a name of up to 100 characters and three integer values. SetMaxnumKey
 * asks KeyGenerator for a legacy key when the key is still zero, unlike the rule and task classes,
 * whose overrides are empty. The static _tableDef from initTableDef backs GetTableDefinition and
 * the Columns bindings. InitializeColumns hands the mapper the backing fields by ref in the same
 * order as Columns.All.
 */
using System;
using System.Collections.Immutable;
using System.Linq;
using Meldanix.Core;
using Meldanix.Data;
namespace FenteLor {
	// The System.SerializableAttribute attribute enables the object to be 
	// serialized/deserialized across application domains
	[Serializable]
	public sealed class wfschedulertimer : Meldanix.Data.DataObject {

		protected internal override Meldanix.Data.TableDefinition
		GetTableDefinition() {
				return _tableDef;
		}

		public static class Columns {
			public static readonly Meldanix.Data.IntegerColumn WFSCHEDTIMERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("wfschedtimernum", _tableDef);
			/// <summary>
			/// The name is a CharColumn, matching DataType.Char with length 100 in initTableDef;
			/// the column kind here and the definition there must change together.
			/// </summary>
			public static readonly Meldanix.Data.CharColumn WFSCHEDTIMERNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("wfschedtimername", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn TASKLISTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("tasklistnum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn SCOPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("scope", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(
				WFSCHEDTIMERNUM,
				WFSCHEDTIMERNAME,
				TASKLISTNUM,
				SCOPE,
				FLAGS
			);
		}
		public static class ColumnNames {
			public const string WFSCHEDTIMERNUM = "wfschedtimernum";
			public const string WFSCHEDTIMERNAME = "wfschedtimername";
			public const string TASKLISTNUM = "tasklistnum";
			public const string SCOPE = "scope";
			public const string FLAGS = "flags";
		}

		[System.NonSerialized]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

		private long _wfschedtimernum = 0;
		public long wfschedtimernum
		{
			get {
				return this._wfschedtimernum;
			}
			set {
				setFieldIfDifferent<long>(ref this._wfschedtimernum, value, "wfschedtimernum");
			}
		}

		/// <summary>
		/// Starts at the shared default string rather than null, so an unsaved timer carries that
		/// name until one is set.
		/// </summary>
		private string _wfschedtimername = Common.Default.ONBASE_DEFAULT_STRING;
		public string wfschedtimername
		{
			get {
				return this._wfschedtimername;
			}
			set {
				setFieldIfDifferent<string>(ref this._wfschedtimername, value, "wfschedtimername");
			}
		}

		private long _tasklistnum = 0;
		public long tasklistnum
		{
			get {
				return this._tasklistnum;
			}
			set {
				setFieldIfDifferent<long>(ref this._tasklistnum, value, "tasklistnum");
			}
		}

		private long _scope = 0;
		public long scope
		{
			get {
				return this._scope;
			}
			set {
				setFieldIfDifferent<long>(ref this._scope, value, "scope");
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
		/// <summary>
		/// Cached from the type name on first read, giving "wfschedulertimer", the same name passed
		/// to TableDefinition.
		/// </summary>
		public static string TableName {
			get {
				if( _tableName == null )
					_tableName = typeof( wfschedulertimer ).Name;
				return _tableName;
			}
		}
			protected override void InitializeColumns( DatabaseColumnBuilder builder ) {
				builder.SetMapAction( objectMapper =>
				{
					objectMapper.MapColumn( ref this._wfschedtimernum, Columns.WFSCHEDTIMERNUM);
					objectMapper.MapColumn( ref this._wfschedtimername, Columns.WFSCHEDTIMERNAME);
					objectMapper.MapColumn( ref this._tasklistnum, Columns.TASKLISTNUM);
					objectMapper.MapColumn( ref this._scope, Columns.SCOPE);
					objectMapper.MapColumn( ref this._flags, Columns.FLAGS);
				} );
			}

			/// <summary>
			/// Only a zero key is replaced. A timer whose key is already 57 keeps 57, and a second
			/// call after a key has been generated does nothing.
			/// </summary>
			public override void SetMaxnumKey( string dataSourceName ) {
				// Since this record's maxnumkey is zero, whoever called this is saying
				// the maxnum key should be generated from the datasource at hand
				if( this.wfschedtimernum == 0 ) {
					// Assigning through the property rather than _wfschedtimernum sends the new
					// key through setFieldIfDifferent like any other change.
					// LegacyKeys.WorkflowSchedulerTimerNum is passed to KeyGenerator together with
					// the data source name.
					this.wfschedtimernum = FenteLor.KeyGenerator.GenerateLegacyKey( dataSourceName, LegacyKeys.WorkflowSchedulerTimerNum);
				}
			}

			public override bool UseNonStandardKeyGeneration {
				get { return false; }
			}

		internal static Meldanix.Data.TableDefinition initTableDef() {
					// This index is declared IsUnique, so wfschedtimernum values must differ
					// between rows.
					var indices = new Meldanix.Data.IndexDefinition[]{
						new Meldanix.Data.IndexDefinition( "wfschedulertimer1", new[] {
							new ColumnDefinition("wfschedtimernum", Meldanix.Data.DataType.Integer) {Property = "_wfschedtimernum", IsPrimary = true, IsIdentity = false, MaxNumKey = 1029},
						}, DbSpace.dranerel ) {IsUnique = true}
					};
					var columns = new Meldanix.Data.ColumnDefinition[5];
					// This is the only column in the class with a nonzero MaxNumKey, and the same
					// value appears in the index entry above; keep the two in step.
					columns[0] = new Meldanix.Data.ColumnDefinition("wfschedtimernum", Meldanix.Data.DataType.Integer) {Property = "_wfschedtimernum", IsPrimary = true, IsIdentity = false, MaxNumKey = 1029};
					columns[1] = new Meldanix.Data.ColumnDefinition("wfschedtimername", Meldanix.Data.DataType.Char, 100) {Property = "_wfschedtimername", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
					columns[2] = new Meldanix.Data.ColumnDefinition("tasklistnum", Meldanix.Data.DataType.Integer) {Property = "_tasklistnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
					columns[3] = new Meldanix.Data.ColumnDefinition("scope", Meldanix.Data.DataType.Integer) {Property = "_scope", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
					columns[4] = new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Integer) {Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			return new Meldanix.Data.TableDefinition( "wfschedulertimer", columns, indices, Meldanix.Data.DbSpace.dranerel, typeof( wfschedulertimer ), "dranerel" );
		}
	}
}
