using System;




using Meldanix.Data;






namespace FenteLor
{
	/// <summary>
	/// GENERATED CODE... DO NOT MODIFY
	/// </summary>
	[Serializable]
	public sealed class blaqapplication
		: DataObject
	{
		/// <summary>
		/// Properties that can be used in queries
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Column for blaqappnum
			/// </summary>
			public static readonly IntegerColumn BLAQAPPNUM = DatabaseColumn.Create<IntegerColumn>(blaqapplication.ColumnNames.BLAQAPPNUM, _tableDef);

			/// <summary>
			/// Column for blaqappname
			/// </summary>
			public static readonly CharColumn BLAQAPPNAME = DatabaseColumn.Create<CharColumn>(blaqapplication.ColumnNames.BLAQAPPNAME, _tableDef);

			/// <summary>
			/// Column for flags
			/// </summary>
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(blaqapplication.ColumnNames.FLAGS, _tableDef);

			/// <summary>
			/// AllColumns.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
				{
					BLAQAPPNUM
					, BLAQAPPNAME
					, FLAGS
				});
		}
		/// <summary>
		/// GENERATED CODE... DO NOT MODIFY
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// blaqappnum
			/// </summary>
			public const string BLAQAPPNUM = "blaqappnum";

			/// <summary>
			/// blaqappname
			/// </summary>
			public const string BLAQAPPNAME = "blaqappname";

			/// <summary>
			/// flags
			/// </summary>
			public const string FLAGS = "flags";
		}

		#region Construction
		/// <summary>
		/// Public parameterless constructor; blaqappnum starts at 0, which SetMaxnumKey reads as
		/// "no key yet".
		/// </summary>
		public blaqapplication()
		{
		}
		#endregion

		#region Properties.
		/// <summary>
		/// Zero is the "unassigned" marker: SetMaxnumKey replaces only a zero key.
		/// </summary>
		private long _blaqappnum;
		/// <summary>
		/// GENERATED CODE... DO NOT MODIFY
		/// </summary>
		public long blaqappnum
		{
			get { return _blaqappnum; }
			set { base.setFieldIfDifferent(ref _blaqappnum, value, ColumnNames.BLAQAPPNUM); }
		}

		/// <summary>
		/// Char(255); the name defaults to the shared default string, not null.
		/// </summary>
		private string _blaqappname = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// GENERATED CODE... DO NOT MODIFY
		/// </summary>
		public string blaqappname
		{
			get { return _blaqappname; }
			set { base.setFieldIfDifferent(ref _blaqappname, value, ColumnNames.BLAQAPPNAME); }
		}

		private long _flags;
		/// <summary>
		/// GENERATED CODE... DO NOT MODIFY
		/// </summary>
		public long flags
		{
			get { return _flags; }
			set { base.setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS); }
		}
		#endregion

		#region Standard Methods.
		/// <summary>
		/// Table name constant.  Links DataObject name to real database table name.
		/// </summary>
		/// <example>
		/// <code>blaqapplication.TableName // "blaqapplication"</code>
		/// </example>
		public static string TableName
		{
			get
			{
				// The lazy name must match the fixed "blaqapplication" in initTableDef.
				if (_tableName == null)
				{
					// Pulled from the object so easy to rename
					_tableName = typeof(blaqapplication).Name;
				}
				return _tableName;
			}
		}
		// Needed for the Table Name
		private static string _tableName = null;

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The key field is bound like the rest. A key read from the database is nonzero, so
			// SetMaxnumKey leaves it alone.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _blaqappnum, Columns.BLAQAPPNUM);
				objectMapper.MapColumn(ref _blaqappname, Columns.BLAQAPPNAME);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);

			});
		}
		/// <summary>
		/// Idempotent: a row that already has a key keeps it, so calling this twice or on a loaded
		/// row makes no new key.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if (blaqappnum == 0L)
			{
				// Draws the next value from the legacy key source for this data source.
				// Assigned through the property, not the field, so the new key is tracked as a
				// change and gets saved.
				blaqappnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.BlaqAppNum);
			}
		}

		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}
		#endregion

		#region Table Definition
		/// <summary>
		/// Columns depends on this field, so it is built first by the static initializer.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		internal static TableDefinition initTableDef()
		{
			TableDefinition tableDef;
			ColumnDefinition[] columns;
			IndexDefinition[] indexes;
			columns = new ColumnDefinition[3]
				{
				new ColumnDefinition("blaqappnum", DataType.Integer)
					{
						// This is the only column with a nonzero MaxNumKey, matching the key that
						// SetMaxnumKey generates for this column.
						Property = "_blaqappnum"
						,IsPrimary = true
						,IsIdentity = false
						,MaxNumKey = 329
					}
				,new ColumnDefinition("blaqappname", DataType.Char, 255)
					{
						Property = "_blaqappname"
						,IsPrimary = false
						,IsIdentity = false
						,MaxNumKey = 0
					}
				,new ColumnDefinition("flags", DataType.Integer)
					{
						Property = "_flags"
						,IsPrimary = false
						,IsIdentity = false
						,MaxNumKey = 0
					}
				};
			// The unique index on blaqappnum rejects a duplicate key at the database even if two
			// generated keys were ever to collide.
			indexes = new IndexDefinition[1]
				{new IndexDefinition(
					"blaqapplication1",
					new ColumnDefinition[] {
		columns[0] // blaqappnum
					},
					DbSpace.Default
					){IsUnique = true}};
			tableDef = new TableDefinition(
				"blaqapplication",
				columns,
				indexes,
				DbSpace.Default,
				typeof(blaqapplication),
				"dranerel"
				);
			return tableDef;
		}
		#endregion
	}
}
