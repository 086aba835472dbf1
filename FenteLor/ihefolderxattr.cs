/*
 * Describes one row of the ihefolderxattr table, which holds a text attribute value against a
 * registry object number and an attribute number. The type's static initializer builds the table
 * definition once. The nested Columns class binds its typed column objects to that definition, and
 * InitializeColumns hands the mapper each backing field paired with its column. No column is a
 * primary key, so nothing is generated before a save.
 */
using Meldanix.Data;
using System;


namespace FenteLor
{
	[Serializable]
	public sealed class ihefolderxattr : DataObject
	{
        #region ObjectProperties

        long _iheregistryobjnum;
		/// <summary>
		/// Starts from the shared default string instead of null, like every string field in these
		/// row types.
		/// </summary>
		string _iheattributevalue = Common.Default.ONBASE_DEFAULT_STRING;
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
		public string iheattributevalue
		{
			get { return _iheattributevalue; }
			set { setFieldIfDifferent(ref _iheattributevalue, value); }
		}
		public long iheattributenum
		{
			get { return _iheattributenum; }
			set { setFieldIfDifferent(ref _iheattributenum, value); }
		}
		#endregion
	
		/// <summary>
		/// Filled on the first read of TableName from the class name, so it matches the literal
		/// table name in initTableDef only while the two stay spelled alike.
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
					_tableName = typeof (ihefolderxattr).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// Each field goes to the mapper by ref, so the mapper works on the backing field directly
		/// and bypasses the property setter. The three calls line up with the three
		/// ColumnDefinition entries.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _iheregistryobjnum, Columns.IHEREGISTRYOBJNUM);
				objectMapper.MapColumn(ref _iheattributevalue, Columns.IHEATTRIBUTEVALUE);
				objectMapper.MapColumn(ref _iheattributenum, Columns.IHEATTRIBUTENUM);
			});
		}

        /// <summary>
        /// Empty because no column in initTableDef is primary or has a MaxNumKey, so there is no
        /// key to draw.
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
									new ColumnDefinition("iheattributevalue", DataType.Char, 255){ Property = "_iheattributevalue", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
									new ColumnDefinition("iheattributenum", DataType.Integer) { Property = "_iheattributenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 } 
								};


			// The only index covers iheregistryobjnum and is not unique, so one registry object
			// may have many attribute rows.
			var indexes = new[]
							  {
								  new IndexDefinition("ihefolderxattr1", new[] {columns[0]}, dbSpace)
							  };

			return new TableDefinition("ihefolderxattr", columns, indexes, dbSpace, typeof(ihefolderxattr),
                "dranerel");

		}
        /// <summary>
        /// Every Columns field is built from this. If initTableDef ever read Columns, those fields
        /// would be created while this was still null.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        public static class Columns
        {
            /// <summary />
            public static readonly IntegerColumn IHEREGISTRYOBJNUM = DatabaseColumn.Create<IntegerColumn>("iheregistryobjnum", _tableDef);
            /// <summary />
            public static readonly CharColumn IHEATTRIBUTEVALUE = DatabaseColumn.Create<CharColumn>("iheattributevalue", _tableDef);
            /// <summary />
            public static readonly IntegerColumn IHEATTRIBUTENUM = DatabaseColumn.Create<IntegerColumn>("iheattributenum", _tableDef);

            /// <summary />
            public static readonly AllColumns All = DatabaseColumn.Create(IHEREGISTRYOBJNUM, IHEATTRIBUTEVALUE, IHEATTRIBUTENUM);
        }

        /// <summary>
        /// Constants that define database column names for [ihefolderxattr]
        /// </summary>
        public static class ColumnNames
        {

            /// <summary>
            /// Repeats the literals in initTableDef and Columns, so a column rename must change all
            /// three.
            /// </summary>
            public const string IHEREGISTRYOBJNUM = "iheregistryobjnum";
            public const string IHEATTRIBUTEVALUE = "iheattributevalue";
            public const string IHEATTRIBUTENUM = "iheattributenum";
        }


	}
}
