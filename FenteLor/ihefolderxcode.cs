/*
 * Describes one row of the ihefolderxcode table, which links a registry object number to a coded
 * value number and an attribute number, all integers. The static initializer builds the table
 * definition once. The nested Columns class creates its typed columns from that definition, and
 * InitializeColumns gives the mapper each backing field with its column. There is no primary key
 * and no generated number, so a row is saved with whatever values the caller set.
 */
using Meldanix.Data;
using System;


namespace FenteLor
{
	[Serializable]
	public sealed class ihefolderxcode : DataObject
	{
        #region ObjectProperties

        long _iheregistryobjnum;
		long _ihecodedvaluenum;
		long _iheattributenum;
		#endregion
		#region Tables Definition
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #endregion
        #region Properties

        public long iheregistryobjnum
		{
			get { return _iheregistryobjnum; }
			set { setFieldIfDifferent(ref _iheregistryobjnum, value); }
		}
		public long ihecodedvaluenum
		{
			get { return _ihecodedvaluenum; }
			set { setFieldIfDifferent(ref _ihecodedvaluenum, value); }
		}
		public long iheattributenum
		{
			get { return _iheattributenum; }
			set { setFieldIfDifferent(ref _iheattributenum, value); }
		}
		#endregion
	
		/// <summary>
		/// Set lazily from the class name. It agrees with the literal "ihefolderxcode" in
		/// initTableDef only as long as the class is not renamed.
		/// </summary>
		private static string _tableName;
		/// <summary>
		/// Gets the name of the table this DataObject represents in the system database
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof (ihefolderxcode).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Fields are passed by ref, so loading writes the backing fields without going through
			// the setters. The order follows the column definitions.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _iheregistryobjnum, Columns.IHEREGISTRYOBJNUM);
				objectMapper.MapColumn(ref _ihecodedvaluenum, Columns.IHECODEDVALUENUM);
				objectMapper.MapColumn(ref _iheattributenum, Columns.IHEATTRIBUTENUM);
			});
		}

        /// <summary>
        /// Nothing to do, because no column here is primary or carries a MaxNumKey. A new row keeps
        /// whatever numbers the caller assigned.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {

        }

        public override bool UseNonStandardKeyGeneration => false;

        internal static TableDefinition initTableDef()
		{
			const DbSpace dbSpace = DbSpace.Object;
			var columns = new[]
								{
									new ColumnDefinition("iheregistryobjnum", DataType.Integer) { Property = "_iheregistryobjnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
									new ColumnDefinition("ihecodedvaluenum", DataType.Integer) { Property = "_ihecodedvaluenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
									new ColumnDefinition("iheattributenum", DataType.Integer) { Property = "_iheattributenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 } 
								};


			// Non-unique index on iheregistryobjnum, so one registry object can own several
			// coded-value rows.
			var indexes = new[]
							  {
								  new IndexDefinition("ihefolderxcode1", new[] {columns[0]}, dbSpace)
							  };

			return new TableDefinition("ihefolderxcode", columns, indexes, dbSpace, typeof(ihefolderxcode),
                "dranerel");

		}
        /// <summary>
        /// Columns reads this while its own fields are created. Keeping initTableDef free of any
        /// use of Columns stops them from being built against null.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        public static class Columns
        {
            /// <summary />
            public static readonly IntegerColumn IHEREGISTRYOBJNUM = DatabaseColumn.Create<IntegerColumn>("iheregistryobjnum", _tableDef);
            /// <summary />
            public static readonly IntegerColumn IHECODEDVALUENUM = DatabaseColumn.Create<IntegerColumn>("ihecodedvaluenum", _tableDef);
            /// <summary />
            public static readonly IntegerColumn IHEATTRIBUTENUM = DatabaseColumn.Create<IntegerColumn>("iheattributenum", _tableDef);

            /// <summary />
            public static readonly AllColumns All = DatabaseColumn.Create(IHEREGISTRYOBJNUM, IHECODEDVALUENUM, IHEATTRIBUTENUM);
        }

        /// <summary>
        /// Constants that define database column names for [ihefolderxcode]
        /// </summary>
        public static class ColumnNames
        {

            /// <summary>
            /// Must match the names in initTableDef and Columns, which are written out separately.
            /// </summary>
            public const string IHEREGISTRYOBJNUM = "iheregistryobjnum";
            public const string IHECODEDVALUENUM = "ihecodedvaluenum";
            public const string IHEATTRIBUTENUM = "iheattributenum";
        }


	}
}
