namespace FenteLor
{
	using System;
	using Meldanix.Data;

	/// <summary>
	/// Maps one row of tpcfserver. The table has no key and no index, so duplicate URLs are not
	/// prevented at the database level.
	/// </summary>
	[Serializable()]
	public sealed class tpcfserver : DataObject
	{
		/// <summary>
		/// Starts at the shared default string, so a new row never holds null here.
		/// </summary>
		private string _serverurl = Common.Default.ONBASE_DEFAULT_STRING;
		private long _flags;
		/// <summary>
		/// The definition is rebuilt per process, so it is not serialized.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
		private static string _tableName;

		public static class Columns
		{
			public static readonly CharColumn SERVERURL = DatabaseColumn.Create<CharColumn>
				(ColumnNames.SERVERURL, _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>
				(ColumnNames.FLAGS, _tableDef);

			/// <summary>Represents all columns in the tpcfserver table.</summary>
			public static readonly AllColumns All = DatabaseColumn.Create(SERVERURL, FLAGS);
		}

		public static class ColumnNames
		{
			public const string SERVERURL = "serverurl";
			public const string FLAGS = "flags";
		}

		/// <summary>
		/// This method is part of the DataObject inheritance and should not be called.
		/// </summary>
		/// <returns>A TableDefinition containing the columns needed to persist this object to the database.</returns>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		public tpcfserver()
		{
		}
		/// <summary>
		/// A CHAR value containing the server url used for getting document updates.
		/// </summary>
		public string serverurl 
		{
			get
			{
				return _serverurl; 
			}
			set
			{
				// The stored column is limited to 255 characters by initTableDef. Nothing in this
				// setter checks the length.
				setFieldIfDifferent(ref _serverurl, value, "serverurl");
			}
		}
		/// <summary>
		/// An INTEGER value containing the value for processing flag options for this server.
		/// </summary>
		public Int64 flags 
		{
			get
			{
				return _flags; 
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
				if (_tableName == null)
				{
					_tableName = typeof(tpcfserver).Name;
				}
				return _tableName;
			}
		}
		/// <summary>
		/// This method is called as part of the object's constructor and should not be called by users of this object.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
				{
					objectMapper.MapColumn(ref _serverurl, Columns.SERVERURL);
					objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				});
		}

		/// <summary>
		/// Left empty because no column here carries a generated key.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		/// <summary>
		/// This method exists as part of the DataObject contract but should not be called by consumers of the object.
		/// This method builds the TableDefinition object needed when persisting a DataObject.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// Create a new TableDefinition and return the object.
			ColumnDefinition[] columnDefinitions = 
				new ColumnDefinition[]{new ColumnDefinition("serverurl", DataType.StringFixedLength, 255L)
											{ Property = "_serverurl", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
									new ColumnDefinition("flags", DataType.Int64)
											{ Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }};
			IndexDefinition[] indexDefinitions =
				new IndexDefinition[]{};
			// The table is placed in the Index space, even though it has no indexes.
			return new TableDefinition("tpcfserver", columnDefinitions, indexDefinitions /* Indexes */, DbSpace.Index /* Force to the Index Space, override for Index Space */, typeof(tpcfserver), "dranerel" /* Schema */);
		}
	}
}
