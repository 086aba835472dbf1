namespace FenteLor
{
    using System;
    using Meldanix.Data;

    /// <summary>
	/// Data object used for managing internal program state and information in the imaging database.
	/// </summary>
    /// <remarks>
    /// Contains code for working with the
    /// codingqueuexuser table.
    /// </remarks>
	[Serializable]
	public sealed class codingqueuexuser : DataObject
	{
		public static class Columns
		{
			/// <summary>
			/// Each string passed here must equal the matching ColumnNames constant and the name
			/// given in initTableDef, or the column will not line up with the table definition.
			/// </summary>
			public static readonly IntegerColumn CODINGQUEUENUM = DatabaseColumn.Create<IntegerColumn>("codingqueuenum", _tableDef);
			public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
			public static readonly IntegerColumn USERPRIVILEGE = DatabaseColumn.Create<IntegerColumn>("userprivilege", _tableDef);
			/// <summary>
			/// Keeps the same order as the cda array in initTableDef, so index i here and cda[i]
			/// name the same column.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{ CODINGQUEUENUM, USERNUM, USERPRIVILEGE });
		}

		/// <summary>
		/// These constants are what the setters pass to setFieldIfDifferent, so a column rename has
		/// to change them together with Columns and initTableDef.
		/// </summary>
		public static class ColumnNames
		{
			public const string CODINGQUEUENUM = "codingqueuenum";
			public const string USERNUM = "usernum";
			public const string USERPRIVILEGE = "userprivilege";
		}

		/// <summary>
		/// Gets the table definition used for the current object.
		/// </summary>
		/// <returns>The <see cref="TableDefinition"/> for the <see cref="DataObject"/>.</returns>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		private long _codingqueuenum;
		private long _usernum;
		private long _userprivilege;
		/// <summary>
		/// Filled on first read of TableName. It stays null until then.
		/// </summary>
		private static string _tableName;

		/// <summary>
		/// Gets or sets the codingqueuenum value in an instance of this class.
		/// </summary>
		/// <value>The codingqueuenum value in the <see cref="codingqueuexuser"/>.</value>
		public long codingqueuenum
		{
			get
			{
				return _codingqueuenum;
			}
			set
			{
				// The constant names the column whose value changed. Passing the wrong constant
				// would tag the change against another column.
				setFieldIfDifferent(ref _codingqueuenum, value, ColumnNames.CODINGQUEUENUM);
			}
		}
		
		/// <summary>
		/// Gets or sets the usernum value in an instance of this class.
		/// </summary>
		/// <value>The usernum value in the <see cref="codingqueuexuser"/>.</value>
		public long usernum
		{
			get
			{
				return _usernum;
			}
			set
			{
				setFieldIfDifferent(ref _usernum, value, ColumnNames.USERNUM);
			}
		}
		
		/// <summary>
		/// Gets or sets the userprivilege value in an instance of this class.
		/// </summary>
		/// <value>The userprivilege value in the <see cref="codingqueuexuser"/>.</value>
		public long userprivilege
		{
			get
			{
				return _userprivilege;
			}
			set
			{
				setFieldIfDifferent(ref _userprivilege, value, ColumnNames.USERPRIVILEGE);
			}
		}
		
		/// <summary>
		/// Property that returns the name of the table to target for the DataObject. Pass this
		/// value in the second argument to DataObject's Attach(DbX, long, bool) method.
		/// </summary>
		/// <value>A string that is the name of the object's table.</value>
		public static string TableName
		{
			get
			{
				// Two threads may both see null and both assign. Each assigns the same type name,
				// so the result is the same.
				if ( _tableName == null )
				{
					// Returns the class name, which matches the table name given in initTableDef.
					// Renaming the class changes this value.
					_tableName = typeof(codingqueuexuser).Name;
				}
				return _tableName;
			}
		}
		
		/// <inheritdoc />
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Each MapColumn ties a private field to its column by reference. A new column needs a
			// line here as well as an entry in cda.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _codingqueuenum, Columns.CODINGQUEUENUM);
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref _userprivilege, Columns.USERPRIVILEGE);
			});
		}

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <inheritdoc />
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		/// <inheritdoc />
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] cda = new ColumnDefinition[3];
			cda[0] = new ColumnDefinition("codingqueuenum", Meldanix.Data.DataType.Integer);
			// Property must be the exact private field name, including the underscore. Renaming
			// the field without changing this string breaks the mapping.
			cda[0].Property = "_codingqueuenum";
			cda[0].IsPrimary = false;
			cda[0].IsIdentity = false;
			cda[0].MaxNumKey = 0;
			cda[1] = new ColumnDefinition("usernum", Meldanix.Data.DataType.Integer);
			cda[1].Property = "_usernum";
			cda[1].IsPrimary = false;
			cda[1].IsIdentity = false;
			cda[1].MaxNumKey = 0;
			cda[2] = new ColumnDefinition("userprivilege", Meldanix.Data.DataType.Integer);
			cda[2].Property = "_userprivilege";
			cda[2].IsPrimary = false;
			cda[2].IsIdentity = false;
			cda[2].MaxNumKey = 0;
            // Each index covers one column and none is unique. The same queue and user pair can
            // appear more than once unless something else prevents it.
            IndexDefinition[] indexDefinitions = new IndexDefinition[]
            {
                new IndexDefinition("codingqueuexuser1", new ColumnDefinition[]{cda[0]}, DbSpace.Default),
                new IndexDefinition("codingqueuexuser2", new ColumnDefinition[]{cda[1]}, DbSpace.Default),
            };

            // The table name string must match TableName, which comes from the class name.
		    return new TableDefinition("codingqueuexuser", cda, indexDefinitions, DbSpace.Default, typeof(codingqueuexuser), "dranerel");
		}
		// Empty constructor.
		public codingqueuexuser() { }	}
}
