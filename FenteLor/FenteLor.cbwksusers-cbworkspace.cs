/*
 * Maps two tables, cbwksusers and cbworkspace, onto Meldanix.Data DataObject subclasses that
 * follow one pattern. Each class builds its TableDefinition once through initTableDef, its nested
 * Columns class creates typed column handles against that definition, and InitializeColumns binds
 * every private field by reference to its column for the object mapper. Property setters route
 * through setFieldIfDifferent instead of assigning fields directly. SetMaxnumKey draws a workspace
 * number from the legacy key sequence for cbworkspace when none is set, and does nothing for
 * cbwksusers, whose two-part key is never generated here.
 */
using Meldanix.Data;
using System;

/// <summary>
/// The Schema namespace contains the data object definitions
/// for dranerel tables referenced within Onbase Ecm architecture.
/// </summary>

namespace FenteLor
{
	/// <summary>
	/// One row per pairing of a workspace number and a user number, keyed on both together; the
	/// other six columns are integers held as long.
	/// </summary>
	[global::System.Serializable()]
	public sealed class cbwksusers
		: Meldanix.Data.DataObject
    {

		#region Column Name Classes

		/// <summary>
		/// Every handle here is built from _tableDef, so first use of Columns forces cbwksusers'
		/// static initializer, and with it initTableDef, to run beforehand. initTableDef must stay
		/// clear of Columns: if it touched them, Columns would initialize while _tableDef is still
		/// null.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn WORKSPACENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.WORKSPACENUM, _tableDef);
			public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERNUM, _tableDef);
			public static readonly IntegerColumn WKSRIGHTS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.WKSRIGHTS, _tableDef);
			public static readonly IntegerColumn DOCRIGHTS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DOCRIGHTS, _tableDef);
			public static readonly IntegerColumn WVRIGHTS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.WVRIGHTS, _tableDef);
			public static readonly IntegerColumn THREADRIGHTS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.THREADRIGHTS, _tableDef);
			public static readonly IntegerColumn WKSOPTIONS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.WKSOPTIONS, _tableDef);
			public static readonly IntegerColumn MEETINGRIGHTS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MEETINGRIGHTS, _tableDef);

			/// <summary>
			/// Lists the eight columns in the same order as the column array in initTableDef and
			/// the map action in InitializeColumns; keep all three in step when adding a column.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(
				WORKSPACENUM,
				USERNUM,
				WKSRIGHTS,
				DOCRIGHTS,
				WVRIGHTS,
				THREADRIGHTS,
				WKSOPTIONS,
				MEETINGRIGHTS
	        );
		}

		/// <summary>
		/// These names reappear as string literals in initTableDef and in the property setters, so
		/// a renamed column must be changed in all three places.
		/// </summary>
		public static class ColumnNames
		{
			public const string WORKSPACENUM = "workspacenum";
			public const string USERNUM = "usernum";
			public const string WKSRIGHTS = "wksrights";
			public const string DOCRIGHTS = "docrights";
			public const string WVRIGHTS = "wvrights";
			public const string THREADRIGHTS = "threadrights";
			public const string WKSOPTIONS = "wksoptions";
			public const string MEETINGRIGHTS = "meetingrights";
		}

		#endregion Column Name Classes

		/// <summary>
		/// Built once for the type on first use; every instance hands back this same definition
		/// from GetTableDefinition.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Backing fields named by each ColumnDefinition's Property string and bound by ref in
		/// InitializeColumns; each starts at 0 until set or mapped.
		/// </summary>
		private long _workspacenum;
		private long _usernum;
		private long _wksrights;
		private long _docrights;
		private long _wvrights;
		private long _threadrights;
		private long _wksoptions;
		private long _meetingrights;
		private static string _tableName;

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		public long workspacenum
		{
			get { return this._workspacenum; }
			set { this.setFieldIfDifferent<long>(ref this._workspacenum, value, "workspacenum"); }
		}

        public long usernum
        {
            get { return this._usernum; }
            set { this.setFieldIfDifferent<long>(ref this._usernum, value, "usernum"); }
        }

        public long wksrights
        {
            get { return this._wksrights; }
            set { this.setFieldIfDifferent<long>(ref this._wksrights, value, "wksrights"); }
        }

        public long docrights
        {
            get { return this._docrights; }
            set { this.setFieldIfDifferent<long>(ref this._docrights, value, "docrights"); }
        }

        public long wvrights
        {
            get { return this._wvrights; }
            set { this.setFieldIfDifferent<long>(ref this._wvrights, value, "wvrights"); }
        }

        public long threadrights
        {
            get { return this._threadrights; }
            set { this.setFieldIfDifferent<long>(ref this._threadrights, value, "threadrights"); }
        }

        public long wksoptions
        {
            get { return this._wksoptions; }
            set { this.setFieldIfDifferent<long>(ref this._wksoptions, value, "wksoptions"); }
        }

        public long meetingrights
        {
            get { return this._meetingrights; }
            set { this.setFieldIfDifferent<long>(ref this._meetingrights, value, "meetingrights"); }
        }

        /// <summary>
        /// Taken from the class name, which is the same text as the table name passed in
        /// initTableDef; renaming the class would change this value but not the definition. Cached
        /// after the first read, and concurrent first reads all compute the same string.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(cbwksusers).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Registers a callback instead of mapping at once. The lambda passes this instance's
        /// fields by ref, so any value written through those refs lands in the fields directly
        /// rather than through setFieldIfDifferent.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _workspacenum, Columns.WORKSPACENUM);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _wksrights, Columns.WKSRIGHTS);
                objectMapper.MapColumn(ref _docrights, Columns.DOCRIGHTS);
                objectMapper.MapColumn(ref _wvrights, Columns.WVRIGHTS);
                objectMapper.MapColumn(ref _threadrights, Columns.THREADRIGHTS);
                objectMapper.MapColumn(ref _wksoptions, Columns.WKSOPTIONS);
                objectMapper.MapColumn(ref _meetingrights, Columns.MEETINGRIGHTS);
            });
        }

        /// <summary>
        /// Left empty: both key columns have MaxNumKey 0 and neither is an identity, so
        /// workspacenum and usernum keep whatever was assigned, and an unset key part stays 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

		/// <summary>
		/// Builds the metadata from literals. The array size of 8 must match the entries filled in,
		/// each Property string names the private backing field, and the order matches Columns.All.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columns = new ColumnDefinition[8];
			// workspacenum and usernum are both marked primary, forming a composite key: workspace
			// 7 with user 3 names one row, while workspace 7 may appear with many different users.
			columns[0] = new ColumnDefinition("workspacenum", DataType.Integer)
			{
				Property = "_workspacenum",
				IsPrimary = true,
				IsIdentity = false,
				MaxNumKey = 0
			};
			columns[1] = new ColumnDefinition("usernum", DataType.Integer)
			{
				Property = "_usernum",
				IsPrimary = true,
				IsIdentity = false,
				MaxNumKey = 0
			};
			columns[2] = new ColumnDefinition("wksrights", DataType.Integer)
			{
				Property = "_wksrights",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			columns[3] = new ColumnDefinition("docrights", DataType.Integer)
			{
				Property = "_docrights",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			columns[4] = new ColumnDefinition("wvrights", DataType.Integer)
			{
				Property = "_wvrights",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			columns[5] = new ColumnDefinition("threadrights", DataType.Integer)
			{
				Property = "_threadrights",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			columns[6] = new ColumnDefinition("wksoptions", DataType.Integer)
			{
				Property = "_wksoptions",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			columns[7] = new ColumnDefinition("meetingrights", DataType.Integer)
			{
				Property = "_meetingrights",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			// The single index spans both key columns in key order and sets no IsUnique, unlike
			// cbworkspace1.
			IndexDefinition[] indexes = new IndexDefinition[]
			{
				new IndexDefinition
				(
					"cbwksusers1",
					new ColumnDefinition[] { columns[0], columns[1]},
					DbSpace.Table
				)
			};
			return new TableDefinition(
				"cbwksusers",
				columns,
				indexes,
				DbSpace.Table,
				typeof(cbwksusers),
				"dranerel"
			);
		}
    }


	/// <summary>
	/// One row per workspace, keyed by workspacenum alone; it holds the same integer columns as
	/// cbwksusers except usernum, plus name, description, template number, owner, creation date,
	/// active and a long welcome message.
	/// </summary>
	[global::System.Serializable()]
	public sealed class cbworkspace
		: Meldanix.Data.DataObject
    {

		#region Column Name Classes

		/// <summary>
		/// Same initialization rule as cbwksusers.Columns: these handles read
		/// cbworkspace._tableDef, so initTableDef must not reference this class. Each handle type
		/// follows the DataType of its ColumnDefinition: Integer to IntegerColumn, Char to
		/// CharColumn, DateTime to DateTimeColumn, Var to VarcharColumn.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn WORKSPACENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.WORKSPACENUM, _tableDef);
			public static readonly CharColumn WORKSPACENAME = DatabaseColumn.Create<CharColumn>(ColumnNames.WORKSPACENAME, _tableDef);
			public static readonly CharColumn WKSDESCRIPTION = DatabaseColumn.Create<CharColumn>(ColumnNames.WKSDESCRIPTION, _tableDef);
			public static readonly IntegerColumn WKSOPTIONS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.WKSOPTIONS, _tableDef);
			public static readonly IntegerColumn WKSTEMPLATENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.WKSTEMPLATENUM, _tableDef);
			public static readonly IntegerColumn WKSOWNER = DatabaseColumn.Create<IntegerColumn>(ColumnNames.WKSOWNER, _tableDef);
			public static readonly DateTimeColumn CREATIONDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.CREATIONDATE, _tableDef);
			public static readonly IntegerColumn ACTIVE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ACTIVE, _tableDef);
			public static readonly IntegerColumn WKSRIGHTS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.WKSRIGHTS, _tableDef);
			public static readonly IntegerColumn DOCRIGHTS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DOCRIGHTS, _tableDef);
			public static readonly IntegerColumn WVRIGHTS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.WVRIGHTS, _tableDef);
			public static readonly IntegerColumn THREADRIGHTS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.THREADRIGHTS, _tableDef);
			public static readonly IntegerColumn MEETINGRIGHTS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MEETINGRIGHTS, _tableDef);
			public static readonly VarcharColumn WELCOMEMSG = DatabaseColumn.Create<VarcharColumn>(ColumnNames.WELCOMEMSG, _tableDef);

			/// <summary>
			/// All fourteen columns in the order used by initTableDef and InitializeColumns.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(
				WORKSPACENUM,
				WORKSPACENAME,
				WKSDESCRIPTION,
				WKSOPTIONS,
				WKSTEMPLATENUM,
				WKSOWNER,
				CREATIONDATE,
				ACTIVE,
				WKSRIGHTS,
				DOCRIGHTS,
				WVRIGHTS,
				THREADRIGHTS,
				MEETINGRIGHTS,
				WELCOMEMSG
	        );
		}

		/// <summary>
		/// Repeated as literals in initTableDef and the setters, so a rename must touch every copy.
		/// </summary>
		public static class ColumnNames
		{
			public const string WORKSPACENUM = "workspacenum";
			public const string WORKSPACENAME = "workspacename";
			public const string WKSDESCRIPTION = "wksdescription";
			public const string WKSOPTIONS = "wksoptions";
			public const string WKSTEMPLATENUM = "wkstemplatenum";
			public const string WKSOWNER = "wksowner";
			public const string CREATIONDATE = "creationdate";
			public const string ACTIVE = "active";
			public const string WKSRIGHTS = "wksrights";
			public const string DOCRIGHTS = "docrights";
			public const string WVRIGHTS = "wvrights";
			public const string THREADRIGHTS = "threadrights";
			public const string MEETINGRIGHTS = "meetingrights";
			public const string WELCOMEMSG = "welcomemsg";
		}

		#endregion Column Name Classes

		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Starts at 0, the value SetMaxnumKey reads as not yet assigned.
		/// </summary>
		private long _workspacenum;
		/// <summary>
		/// String and date fields start at the shared Common.Default values instead of null or the
		/// DateTime default, so a new object that never sets them still carries those values into
		/// the mapper.
		/// </summary>
		private string _workspacename = Common.Default.ONBASE_DEFAULT_STRING;
		private string _wksdescription = Common.Default.ONBASE_DEFAULT_STRING;
		private long _wksoptions;
		private long _wkstemplatenum;
		private long _wksowner;
		private System.DateTime _creationdate = Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _active;
		private long _wksrights;
		private long _docrights;
		private long _wvrights;
		private long _threadrights;
		private long _meetingrights;
		private string _welcomemsg = Common.Default.ONBASE_DEFAULT_STRING;
		private static string _tableName;

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		public long workspacenum
		{
			get { return this._workspacenum; }
			set { this.setFieldIfDifferent<long>(ref this._workspacenum, value, "workspacenum"); }
		}

        public string workspacename
        {
            get { return this._workspacename; }
            set { this.setFieldIfDifferent<string>(ref this._workspacename, value, "workspacename"); }
        }

        public string wksdescription
        {
            get { return this._wksdescription; }
            set { this.setFieldIfDifferent<string>(ref this._wksdescription, value, "wksdescription"); }
        }

        public long wksoptions
        {
            get { return this._wksoptions; }
            set { this.setFieldIfDifferent<long>(ref this._wksoptions, value, "wksoptions"); }
        }

        public long wkstemplatenum
        {
            get { return this._wkstemplatenum; }
            set { this.setFieldIfDifferent<long>(ref this._wkstemplatenum, value, "wkstemplatenum"); }
        }

        public long wksowner
        {
            get { return this._wksowner; }
            set { this.setFieldIfDifferent<long>(ref this._wksowner, value, "wksowner"); }
        }

        public System.DateTime creationdate
        {
            get { return this._creationdate; }
            set { this.setFieldIfDifferent<System.DateTime>(ref this._creationdate, value, "creationdate"); }
        }

        public long active
        {
            get { return this._active; }
            set { this.setFieldIfDifferent<long>(ref this._active, value, "active"); }
        }

        public long wksrights
        {
            get { return this._wksrights; }
            set { this.setFieldIfDifferent<long>(ref this._wksrights, value, "wksrights"); }
        }

        public long docrights
        {
            get { return this._docrights; }
            set { this.setFieldIfDifferent<long>(ref this._docrights, value, "docrights"); }
        }

        public long wvrights
        {
            get { return this._wvrights; }
            set { this.setFieldIfDifferent<long>(ref this._wvrights, value, "wvrights"); }
        }

        public long threadrights
        {
            get { return this._threadrights; }
            set { this.setFieldIfDifferent<long>(ref this._threadrights, value, "threadrights"); }
        }

        public long meetingrights
        {
            get { return this._meetingrights; }
            set { this.setFieldIfDifferent<long>(ref this._meetingrights, value, "meetingrights"); }
        }

        public string welcomemsg
        {
            get { return this._welcomemsg; }
            set { this.setFieldIfDifferent<string>(ref this._welcomemsg, value, "welcomemsg"); }
        }

        /// <summary>
        /// Yields the text of the class name, which matches the table name in initTableDef; cached
        /// like cbwksusers.TableName.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(cbworkspace).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Binds all fourteen fields in Columns.All order; as in cbwksusers, writes through these
        /// refs skip setFieldIfDifferent.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _workspacenum, Columns.WORKSPACENUM);
                objectMapper.MapColumn(ref _workspacename, Columns.WORKSPACENAME);
                objectMapper.MapColumn(ref _wksdescription, Columns.WKSDESCRIPTION);
                objectMapper.MapColumn(ref _wksoptions, Columns.WKSOPTIONS);
                objectMapper.MapColumn(ref _wkstemplatenum, Columns.WKSTEMPLATENUM);
                objectMapper.MapColumn(ref _wksowner, Columns.WKSOWNER);
                objectMapper.MapColumn(ref _creationdate, Columns.CREATIONDATE);
                objectMapper.MapColumn(ref _active, Columns.ACTIVE);
                objectMapper.MapColumn(ref _wksrights, Columns.WKSRIGHTS);
                objectMapper.MapColumn(ref _docrights, Columns.DOCRIGHTS);
                objectMapper.MapColumn(ref _wvrights, Columns.WVRIGHTS);
                objectMapper.MapColumn(ref _threadrights, Columns.THREADRIGHTS);
                objectMapper.MapColumn(ref _meetingrights, Columns.MEETINGRIGHTS);
                objectMapper.MapColumn(ref _welcomemsg, Columns.WELCOMEMSG);
            });
        }

        /// <summary>
        /// Any nonzero workspacenum is kept, so a caller can supply its own number: with
        /// workspacenum 42 nothing happens, with 0 a new number is fetched for dataSourceName.
        /// Negative values are kept as well, since only 0 is tested.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (workspacenum == 0)
            {
                // The workspace number comes from the legacy key sequence of the given data
                // source, not from a database identity column; IsIdentity is false.
                // Assigned through the property so the change is recorded like any other field
                // edit.
                workspacenum = KeyGenerator.GenerateLegacyKey(dataSourceName,
                    LegacyKeys.WorkspaceNum);
            }
        }

        /// <summary>
        /// Returns false, as cbwksusers does.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

		/// <summary>
		/// Fourteen entries in Columns.All order. workspacenum is the only primary column and the
		/// only one with a nonzero MaxNumKey, and it is the column SetMaxnumKey fills.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columns = new ColumnDefinition[14];
			columns[0] = new ColumnDefinition("workspacenum", DataType.Integer)
			{
				Property = "_workspacenum",
				IsPrimary = true,
				IsIdentity = false,
				MaxNumKey = 215
			};
			// workspacename and wksdescription are fixed Char columns of length 255, while
			// welcomemsg further down is a Var column of length 64000, matching its VarcharColumn
			// handle.
			columns[1] = new ColumnDefinition("workspacename", DataType.Char, 255L)
			{
				Property = "_workspacename",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			columns[2] = new ColumnDefinition("wksdescription", DataType.Char, 255L)
			{
				Property = "_wksdescription",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			columns[3] = new ColumnDefinition("wksoptions", DataType.Integer)
			{
				Property = "_wksoptions",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			columns[4] = new ColumnDefinition("wkstemplatenum", DataType.Integer)
			{
				Property = "_wkstemplatenum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			columns[5] = new ColumnDefinition("wksowner", DataType.Integer)
			{
				Property = "_wksowner",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			// Nothing in this class sets creationdate; it keeps its field-initializer default
			// until a caller or the mapper assigns it.
			columns[6] = new ColumnDefinition("creationdate", DataType.DateTime)
			{
				Property = "_creationdate",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			columns[7] = new ColumnDefinition("active", DataType.Integer)
			{
				Property = "_active",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			columns[8] = new ColumnDefinition("wksrights", DataType.Integer)
			{
				Property = "_wksrights",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			columns[9] = new ColumnDefinition("docrights", DataType.Integer)
			{
				Property = "_docrights",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			columns[10] = new ColumnDefinition("wvrights", DataType.Integer)
			{
				Property = "_wvrights",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			columns[11] = new ColumnDefinition("threadrights", DataType.Integer)
			{
				Property = "_threadrights",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			columns[12] = new ColumnDefinition("meetingrights", DataType.Integer)
			{
				Property = "_meetingrights",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			columns[13] = new ColumnDefinition("welcomemsg", DataType.Var, 64000L)
			{
				Property = "_welcomemsg",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			// Unique index on workspacenum alone, matching its single-column primary key, so two
			// rows can never share a workspace number.
			IndexDefinition[] indexes = new IndexDefinition[]
			{
				new IndexDefinition
				(
					"cbworkspace1",
					new ColumnDefinition[] { columns[0]},
					DbSpace.Table
				)
				{
					IsUnique = true
				}
			};
			// Both tables pass the same "dranerel" argument and DbSpace.Table as their index entries.
			return new TableDefinition(
				"cbworkspace",
				columns,
				indexes,
				DbSpace.Table,
				typeof(cbworkspace),
				"dranerel"
			);
		}
    }
}
