/*
 * Two sealed row classes map database tables to typed fields through the Meldanix.Data layer:
 * rmnotification with twenty columns and rmnotificationbaritem with nine. Each class builds one
 * static TableDefinition. The nested Columns class creates typed column objects from that
 * definition, and ColumnNames repeats the same names as string constants. Property setters pass
 * every change, with its column name, to the base class's setFieldIfDifferent, while
 * InitializeColumns registers a map action that binds each backing field by reference to its
 * column. Adding or renaming a column means changing the field, the Columns entry and All list,
 * the ColumnNames constant, the property, the MapColumn line and the ColumnDefinition array
 * together.
 */
#pragma warning disable CS1591

namespace FenteLor
{

	/// <summary>
	/// Row object for the rmnotification table, keyed on notificationid. That is the only primary
	/// column and the only column with an index, which is unique; no column is identity or has a
	/// MaxNumKey other than 0.
	/// </summary>
	[System.SerializableAttribute()]
	public sealed class rmnotification : Meldanix.Data.DataObject
	{
		/// <summary>
		/// Primary key value. It starts at 0, and nothing in this class assigns it: SetMaxnumKey is
		/// empty and the column definition is neither identity nor max-num keyed.
		/// </summary>
		private long _notificationid;
		private long _deliveryflags;
		/// <summary>
		/// Text fields start at the shared ONBASE_DEFAULT_STRING rather than at null, so an
		/// instance that is never loaded carries that default in every string column.
		/// </summary>
		private string _rmdescription = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _iterationflags;
		private long _longevitytype;
		private string _rmname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _notificationflags;
		private long _notificationtype;
		private string _outputcontenttype = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _outputformat;
		private long _outputmergemode;
		private long _ownerobjectid;
		private long _ownerobjecttype;
		private string _parameters = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _rmrecipients = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _testid;
		private long _testop;
		private long _testtype;
		private string _testvalue = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _templateresourceid;
		/// <summary>
		/// Built once per type by initTableDef when the static fields initialize. Columns reads it
		/// when creating each column object, so it has to be assigned before any of those objects
		/// exist.
		/// </summary>
		[System.NonSerializedAttribute()]
		static private Meldanix.Data.TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Stays null until TableName first reads it.
		/// </summary>
		static private string _tableName;

		/// <summary>
		/// Reading any member here runs this nested class's initializers. Their reads of _tableDef
		/// trigger the outer class's static setup, so the definition is already built when each
		/// DatabaseColumn.Create call receives it.
		/// </summary>
		public static class Columns
		{
			public static readonly Meldanix.Data.IntegerColumn NOTIFICATIONID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("notificationid", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn DELIVERYFLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("deliveryflags", _tableDef);
			public static readonly Meldanix.Data.VarcharColumn RMDESCRIPTION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.VarcharColumn>("rmdescription", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ITERATIONFLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("iterationflags", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn LONGEVITYTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("longevitytype", _tableDef);
			/// <summary>
			/// RMNAME, OUTPUTCONTENTTYPE and TESTVALUE are CharColumn, while the other text columns
			/// are VarcharColumn. This matches the Char and Varchar types declared for them in
			/// initTableDef, so a type change must be made in both places.
			/// </summary>
			public static readonly Meldanix.Data.CharColumn RMNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("rmname", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn NOTIFICATIONFLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("notificationflags", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn NOTIFICATIONTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("notificationtype", _tableDef);
			public static readonly Meldanix.Data.CharColumn OUTPUTCONTENTTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("outputcontenttype", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn OUTPUTFORMAT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("outputformat", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn OUTPUTMERGEMODE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("outputmergemode", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn OWNEROBJECTID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ownerobjectid", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn OWNEROBJECTTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ownerobjecttype", _tableDef);
			public static readonly Meldanix.Data.VarcharColumn PARAMETERS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.VarcharColumn>("parameters", _tableDef);
			public static readonly Meldanix.Data.VarcharColumn RMRECIPIENTS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.VarcharColumn>("rmrecipients", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn TESTID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("testid", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn TESTOP = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("testop", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn TESTTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("testtype", _tableDef);
			public static readonly Meldanix.Data.CharColumn TESTVALUE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("testvalue", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn TEMPLATERESOURCEID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("templateresourceid", _tableDef);
			/// <summary>
			/// Bundles all twenty columns in the same order as the definition array. A new column
			/// has to be added here as well as above, or it is left out of this set.
			/// </summary>
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(
				NOTIFICATIONID,
				DELIVERYFLAGS,
				RMDESCRIPTION,
				ITERATIONFLAGS,
				LONGEVITYTYPE,
				RMNAME,
				NOTIFICATIONFLAGS,
				NOTIFICATIONTYPE,
				OUTPUTCONTENTTYPE,
				OUTPUTFORMAT,
				OUTPUTMERGEMODE,
				OWNEROBJECTID,
				OWNEROBJECTTYPE,
				PARAMETERS,
				RMRECIPIENTS,
				TESTID,
				TESTOP,
				TESTTYPE,
				TESTVALUE,
				TEMPLATERESOURCEID);
		}

		/// <summary>
		/// The same column names as compile-time constants, usable wherever a constant is required.
		/// Each value must equal the name given in Columns, in the property setter and in
		/// initTableDef.
		/// </summary>
		public static class ColumnNames
		{
			public const string NOTIFICATIONID = "notificationid";
			public const string DELIVERYFLAGS = "deliveryflags";
			public const string RMDESCRIPTION = "rmdescription";
			public const string ITERATIONFLAGS = "iterationflags";
			public const string LONGEVITYTYPE = "longevitytype";
			public const string RMNAME = "rmname";
			public const string NOTIFICATIONFLAGS = "notificationflags";
			public const string NOTIFICATIONTYPE = "notificationtype";
			public const string OUTPUTCONTENTTYPE = "outputcontenttype";
			public const string OUTPUTFORMAT = "outputformat";
			public const string OUTPUTMERGEMODE = "outputmergemode";
			public const string OWNEROBJECTID = "ownerobjectid";
			public const string OWNEROBJECTTYPE = "ownerobjecttype";
			public const string PARAMETERS = "parameters";
			public const string RMRECIPIENTS = "rmrecipients";
			public const string TESTID = "testid";
			public const string TESTOP = "testop";
			public const string TESTTYPE = "testtype";
			public const string TESTVALUE = "testvalue";
			public const string TEMPLATERESOURCEID = "templateresourceid";
		}

		/// <summary>
		/// Hands the data layer the shared static definition, so every instance reports the same
		/// table, columns and index.
		/// </summary>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		/// <summary>
		/// Each setter passes the backing field by reference, the new value and the column name to
		/// the base class's setFieldIfDifferent rather than assigning directly. The decision
		/// whether the value differs, and any change handling, happens in the base class. The name
		/// string must match the column name exactly.
		/// </summary>
		public long notificationid
		{
			get { return _notificationid; }
			set { base.setFieldIfDifferent<long>(ref _notificationid, value, "notificationid"); }
		}

		public long deliveryflags
		{
			get { return _deliveryflags; }
			set { base.setFieldIfDifferent<long>(ref _deliveryflags, value, "deliveryflags"); }
		}

		/// <summary>
		/// String setters accept whatever value is given, including null; there is no length check
		/// here against the definition's sizes, such as 1024 for rmdescription.
		/// </summary>
		public string rmdescription
		{
			get { return _rmdescription; }
			set { base.setFieldIfDifferent<string>(ref _rmdescription, value, "rmdescription"); }
		}

		public long iterationflags
		{
			get { return _iterationflags; }
			set { base.setFieldIfDifferent<long>(ref _iterationflags, value, "iterationflags"); }
		}

		public long longevitytype
		{
			get { return _longevitytype; }
			set { base.setFieldIfDifferent<long>(ref _longevitytype, value, "longevitytype"); }
		}

		public string rmname
		{
			get { return _rmname; }
			set { base.setFieldIfDifferent<string>(ref _rmname, value, "rmname"); }
		}

		public long notificationflags
		{
			get { return _notificationflags; }
			set { base.setFieldIfDifferent<long>(ref _notificationflags, value, "notificationflags"); }
		}

		public long notificationtype
		{
			get { return _notificationtype; }
			set { base.setFieldIfDifferent<long>(ref _notificationtype, value, "notificationtype"); }
		}

		public string outputcontenttype
		{
			get { return _outputcontenttype; }
			set { base.setFieldIfDifferent<string>(ref _outputcontenttype, value, "outputcontenttype"); }
		}

		public long outputformat
		{
			get { return _outputformat; }
			set { base.setFieldIfDifferent<long>(ref _outputformat, value, "outputformat"); }
		}

		public long outputmergemode
		{
			get { return _outputmergemode; }
			set { base.setFieldIfDifferent<long>(ref _outputmergemode, value, "outputmergemode"); }
		}

		public long ownerobjectid
		{
			get { return _ownerobjectid; }
			set { base.setFieldIfDifferent<long>(ref _ownerobjectid, value, "ownerobjectid"); }
		}

		public long ownerobjecttype
		{
			get { return _ownerobjecttype; }
			set { base.setFieldIfDifferent<long>(ref _ownerobjecttype, value, "ownerobjecttype"); }
		}

		public string parameters
		{
			get { return _parameters; }
			set { base.setFieldIfDifferent<string>(ref _parameters, value, "parameters"); }
		}

		public string rmrecipients
		{
			get { return _rmrecipients; }
			set { base.setFieldIfDifferent<string>(ref _rmrecipients, value, "rmrecipients"); }
		}

		public long testid
		{
			get { return _testid; }
			set { base.setFieldIfDifferent<long>(ref _testid, value, "testid"); }
		}

		public long testop
		{
			get { return _testop; }
			set { base.setFieldIfDifferent<long>(ref _testop, value, "testop"); }
		}

		public long testtype
		{
			get { return _testtype; }
			set { base.setFieldIfDifferent<long>(ref _testtype, value, "testtype"); }
		}

		public string testvalue
		{
			get { return _testvalue; }
			set { base.setFieldIfDifferent<string>(ref _testvalue, value, "testvalue"); }
		}

		public long templateresourceid
		{
			get { return _templateresourceid; }
			set { base.setFieldIfDifferent<long>(ref _templateresourceid, value, "templateresourceid"); }
		}

		/// <summary>
		/// Caches the type's own name on first read, which is the same text as the table name
		/// passed in initTableDef. Renaming the class would change this value but not the
		/// definition's name. Concurrent first reads simply compute the same string.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (null == _tableName)
				{
					_tableName = typeof(rmnotification).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// Registers one map action covering all twenty fields. The lambda captures this instance,
		/// so the mapper reads and writes this object's backing fields directly by reference, not
		/// through the property setters or setFieldIfDifferent.
		/// </summary>
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(
				objectMapper =>
				{
					// The order follows Columns and the definition array. Each long field is
					// paired with an IntegerColumn, and each string field with a CharColumn or
					// VarcharColumn.
					objectMapper.MapColumn(ref _notificationid, Columns.NOTIFICATIONID);
					objectMapper.MapColumn(ref _deliveryflags, Columns.DELIVERYFLAGS);
					objectMapper.MapColumn(ref _rmdescription, Columns.RMDESCRIPTION);
					objectMapper.MapColumn(ref _iterationflags, Columns.ITERATIONFLAGS);
					objectMapper.MapColumn(ref _longevitytype, Columns.LONGEVITYTYPE);
					objectMapper.MapColumn(ref _rmname, Columns.RMNAME);
					objectMapper.MapColumn(ref _notificationflags, Columns.NOTIFICATIONFLAGS);
					objectMapper.MapColumn(ref _notificationtype, Columns.NOTIFICATIONTYPE);
					objectMapper.MapColumn(ref _outputcontenttype, Columns.OUTPUTCONTENTTYPE);
					objectMapper.MapColumn(ref _outputformat, Columns.OUTPUTFORMAT);
					objectMapper.MapColumn(ref _outputmergemode, Columns.OUTPUTMERGEMODE);
					objectMapper.MapColumn(ref _ownerobjectid, Columns.OWNEROBJECTID);
					objectMapper.MapColumn(ref _ownerobjecttype, Columns.OWNEROBJECTTYPE);
					objectMapper.MapColumn(ref _parameters, Columns.PARAMETERS);
					objectMapper.MapColumn(ref _rmrecipients, Columns.RMRECIPIENTS);
					objectMapper.MapColumn(ref _testid, Columns.TESTID);
					objectMapper.MapColumn(ref _testop, Columns.TESTOP);
					objectMapper.MapColumn(ref _testtype, Columns.TESTTYPE);
					objectMapper.MapColumn(ref _testvalue, Columns.TESTVALUE);
					objectMapper.MapColumn(ref _templateresourceid, Columns.TEMPLATERESOURCEID);
			});
		}

		/// <summary>
		/// Does nothing for this table, which fits every column definition here having MaxNumKey
		/// set to 0.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) { }

		/// <summary>
		/// Always returns true, telling the base class that keys for this table are not produced by
		/// the standard path.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get { return true; }
		}

		/// <summary>
		/// Runs once, from the static field initializer, and builds twenty column definitions, a
		/// unique index on notificationid alone, and the table definition that ties them to this
		/// type. The array size must equal the number of initializers or the code will not compile,
		/// so it changes with every added or removed column.
		/// </summary>
		internal static new Meldanix.Data.TableDefinition initTableDef()
		{
			// Property holds each backing field's name as plain text, which a field rename will
			// not update. Only notificationid is marked primary. The given lengths size the text
			// columns: rmdescription 1024, rmname 255, outputcontenttype 100, parameters 1000,
			// rmrecipients 768 and testvalue 255.
			var columns = new Meldanix.Data.ColumnDefinition[20]
			{
				new Meldanix.Data.ColumnDefinition("notificationid", Meldanix.Data.DataType.Integer) { Property = "_notificationid", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("deliveryflags", Meldanix.Data.DataType.Integer) { Property = "_deliveryflags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("rmdescription", Meldanix.Data.DataType.Varchar, 1024L) { Property = "_rmdescription", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("iterationflags", Meldanix.Data.DataType.Integer) { Property = "_iterationflags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("longevitytype", Meldanix.Data.DataType.Integer) { Property = "_longevitytype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("rmname", Meldanix.Data.DataType.Char, 255L) { Property = "_rmname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("notificationflags", Meldanix.Data.DataType.Integer) { Property = "_notificationflags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("notificationtype", Meldanix.Data.DataType.Integer) { Property = "_notificationtype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("outputcontenttype", Meldanix.Data.DataType.Char, 100L) { Property = "_outputcontenttype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("outputformat", Meldanix.Data.DataType.Integer) { Property = "_outputformat", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("outputmergemode", Meldanix.Data.DataType.Integer) { Property = "_outputmergemode", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("ownerobjectid", Meldanix.Data.DataType.Integer) { Property = "_ownerobjectid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("ownerobjecttype", Meldanix.Data.DataType.Integer) { Property = "_ownerobjecttype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("parameters", Meldanix.Data.DataType.Varchar, 1000L) { Property = "_parameters", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("rmrecipients", Meldanix.Data.DataType.Varchar, 768L) { Property = "_rmrecipients", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("testid", Meldanix.Data.DataType.Integer) { Property = "_testid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("testop", Meldanix.Data.DataType.Integer) { Property = "_testop", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("testtype", Meldanix.Data.DataType.Integer) { Property = "_testtype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("testvalue", Meldanix.Data.DataType.Char, 255L) { Property = "_testvalue", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("templateresourceid", Meldanix.Data.DataType.Integer) { Property = "_templateresourceid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
			};
			// One unique index, rmnotification1, built over columns[0], which is the
			// notificationid definition. Moving another entry to the front of the array would
			// silently shift the index to that column.
			var indices = new Meldanix.Data.IndexDefinition[1]
			{
				(new Meldanix.Data.IndexDefinition("rmnotification1", new Meldanix.Data.ColumnDefinition[]{columns[0]}, Meldanix.Data.DbSpace.Default) { IsUnique = true })
			};
			// Names the table rmnotification, places it and its index in the default space, binds
			// it to this type, and passes the last string argument as it stands.
			return new Meldanix.Data.TableDefinition("rmnotification", columns, indices, Meldanix.Data.DbSpace.Default, typeof(rmnotification), "dranerel");
		}
	}

	/// <summary>
	/// Row object for the rmnotificationbaritem table, built on the same pattern as rmnotification:
	/// nine columns, with nbiid as the single primary key and the only indexed column.
	/// </summary>
	[System.SerializableAttribute()]
	public sealed class rmnotificationbaritem : Meldanix.Data.DataObject
	{
		/// <summary>
		/// Primary key value. It stays 0 until set, because SetMaxnumKey is empty and no column is
		/// identity or max-num keyed.
		/// </summary>
		private long _nbiid;
		/// <summary>
		/// The date starts at the shared ONBASE_DEFAULT_DATETIME rather than DateTime's own
		/// default. The description starts at ONBASE_DEFAULT_STRING, and the long fields start at
		/// 0.
		/// </summary>
		private System.DateTime _createddate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _fromusernum;
		private long _tousernum;
		private long _objecttype;
		private long _objectkey;
		private long _objectsubkey;
		private string _rmdescription = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _applicationid;
		/// <summary>
		/// Shared definition, built by initTableDef during type initialization and read by Columns
		/// when it creates each column object.
		/// </summary>
		[System.NonSerializedAttribute()]
		static private Meldanix.Data.TableDefinition _tableDef = initTableDef();
		static private string _tableName;

		/// <summary>
		/// Typed columns created from _tableDef. CREATEDDATE is the only DateTimeColumn, matching
		/// its DateTime type in initTableDef. RMDESCRIPTION is a VarcharColumn, as in
		/// rmnotification.
		/// </summary>
		public static class Columns
		{
			public static readonly Meldanix.Data.IntegerColumn NBIID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("nbiid", _tableDef);
			public static readonly Meldanix.Data.DateTimeColumn CREATEDDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("createddate", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn FROMUSERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("fromusernum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn TOUSERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("tousernum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn OBJECTTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("objecttype", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn OBJECTKEY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("objectkey", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn OBJECTSUBKEY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("objectsubkey", _tableDef);
			public static readonly Meldanix.Data.VarcharColumn RMDESCRIPTION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.VarcharColumn>("rmdescription", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn APPLICATIONID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("applicationid", _tableDef);
			/// <summary>
			/// All nine columns in definition order. A new column must be appended here too.
			/// </summary>
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(
				NBIID,
				CREATEDDATE,
				FROMUSERNUM,
				TOUSERNUM,
				OBJECTTYPE,
				OBJECTKEY,
				OBJECTSUBKEY,
				RMDESCRIPTION,
				APPLICATIONID);
		}

		/// <summary>
		/// String constants whose values must equal the names used in Columns, the setters and
		/// initTableDef.
		/// </summary>
		public static class ColumnNames
		{
			public const string NBIID = "nbiid";
			public const string CREATEDDATE = "createddate";
			public const string FROMUSERNUM = "fromusernum";
			public const string TOUSERNUM = "tousernum";
			public const string OBJECTTYPE = "objecttype";
			public const string OBJECTKEY = "objectkey";
			public const string OBJECTSUBKEY = "objectsubkey";
			public const string RMDESCRIPTION = "rmdescription";
			public const string APPLICATIONID = "applicationid";
		}

		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		public long nbiid
		{
			get { return _nbiid; }
			set { base.setFieldIfDifferent<long>(ref _nbiid, value, "nbiid"); }
		}

		/// <summary>
		/// Uses the same setter pattern as the long and string properties, with DateTime as the
		/// type argument so the helper receives the field's own type.
		/// </summary>
		public System.DateTime createddate
		{
			get { return _createddate; }
			set { base.setFieldIfDifferent<System.DateTime>(ref _createddate, value, "createddate"); }
		}

		public long fromusernum
		{
			get { return _fromusernum; }
			set { base.setFieldIfDifferent<long>(ref _fromusernum, value, "fromusernum"); }
		}

		public long tousernum
		{
			get { return _tousernum; }
			set { base.setFieldIfDifferent<long>(ref _tousernum, value, "tousernum"); }
		}

		public long objecttype
		{
			get { return _objecttype; }
			set { base.setFieldIfDifferent<long>(ref _objecttype, value, "objecttype"); }
		}

		public long objectkey
		{
			get { return _objectkey; }
			set { base.setFieldIfDifferent<long>(ref _objectkey, value, "objectkey"); }
		}

		public long objectsubkey
		{
			get { return _objectsubkey; }
			set { base.setFieldIfDifferent<long>(ref _objectsubkey, value, "objectsubkey"); }
		}

		public string rmdescription
		{
			get { return _rmdescription; }
			set { base.setFieldIfDifferent<string>(ref _rmdescription, value, "rmdescription"); }
		}

		public long applicationid
		{
			get { return _applicationid; }
			set { base.setFieldIfDifferent<long>(ref _applicationid, value, "applicationid"); }
		}

		/// <summary>
		/// Caches typeof(rmnotificationbaritem).Name, which equals the table name passed in
		/// initTableDef, as long as the class keeps this name.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (null == _tableName)
				{
					_tableName = typeof(rmnotificationbaritem).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// One map action binds all nine backing fields of this instance by reference, in the same
		/// order as Columns. The mapper works on the fields directly, not through the setters.
		/// </summary>
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(
				objectMapper =>
				{
					objectMapper.MapColumn(ref _nbiid, Columns.NBIID);
					objectMapper.MapColumn(ref _createddate, Columns.CREATEDDATE);
					objectMapper.MapColumn(ref _fromusernum, Columns.FROMUSERNUM);
					objectMapper.MapColumn(ref _tousernum, Columns.TOUSERNUM);
					objectMapper.MapColumn(ref _objecttype, Columns.OBJECTTYPE);
					objectMapper.MapColumn(ref _objectkey, Columns.OBJECTKEY);
					objectMapper.MapColumn(ref _objectsubkey, Columns.OBJECTSUBKEY);
					objectMapper.MapColumn(ref _rmdescription, Columns.RMDESCRIPTION);
					objectMapper.MapColumn(ref _applicationid, Columns.APPLICATIONID);
			});
		}

		/// <summary>
		/// Empty, which fits every column here having MaxNumKey 0.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) { }

		/// <summary>
		/// Always true, so this table also opts out of the standard key path.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get { return true; }
		}

		/// <summary>
		/// Builds nine column definitions and a unique index on nbiid. The array size of nine must
		/// track the initializer count. The rmdescription column keeps the same Varchar length of
		/// 1024 as in rmnotification.
		/// </summary>
		internal static new Meldanix.Data.TableDefinition initTableDef()
		{
			var columns = new Meldanix.Data.ColumnDefinition[9]
			{
				new Meldanix.Data.ColumnDefinition("nbiid", Meldanix.Data.DataType.Integer) { Property = "_nbiid", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("createddate", Meldanix.Data.DataType.DateTime) { Property = "_createddate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("fromusernum", Meldanix.Data.DataType.Integer) { Property = "_fromusernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("tousernum", Meldanix.Data.DataType.Integer) { Property = "_tousernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("objecttype", Meldanix.Data.DataType.Integer) { Property = "_objecttype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("objectkey", Meldanix.Data.DataType.Integer) { Property = "_objectkey", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("objectsubkey", Meldanix.Data.DataType.Integer) { Property = "_objectsubkey", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("rmdescription", Meldanix.Data.DataType.Varchar, 1024L) { Property = "_rmdescription", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("applicationid", Meldanix.Data.DataType.Integer) { Property = "_applicationid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
			};
			// Unique index rmnotificationbaritem1 over columns[0], the nbiid definition. It
			// depends on nbiid staying first in the array.
			var indices = new Meldanix.Data.IndexDefinition[1]
			{
				(new Meldanix.Data.IndexDefinition("rmnotificationbaritem1", new Meldanix.Data.ColumnDefinition[]{columns[0]}, Meldanix.Data.DbSpace.Default) { IsUnique = true })
			};
			// Names the table rmnotificationbaritem in the default space, bound to this type, with
			// the same final string argument as rmnotification.
			return new Meldanix.Data.TableDefinition("rmnotificationbaritem", columns, indices, Meldanix.Data.DbSpace.Default, typeof(rmnotificationbaritem), "dranerel");
		}
	}
}
