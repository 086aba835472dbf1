/*
 * Describes one row of the ihehl7field table, keyed by ihehl7fieldnum and carrying a template
 * number, group id, field id and name, table number, static value, cardinality, key type number
 * and flags. Type initialization builds the table definition once, and the nested Columns class
 * binds typed column objects to it. InitializeColumns lets the mapper move values straight into
 * the backing fields. Before a new row is saved, SetMaxnumKey fills in the primary key from a
 * legacy counter if it is still zero, so callers need not assign it.
 */
using Meldanix.Data;
using System;


namespace FenteLor
{
	[Serializable]
	public sealed class ihehl7field : DataObject
	{
        #region ObjectProperties

        /// <summary>
        /// Zero means no key has been assigned yet, and SetMaxnumKey tests for exactly that value.
        /// </summary>
        long _ihehl7fieldnum;
		long _hl7fldtemplatenum;
		long _hl7fieldgroupid;
		/// <summary>
		/// The three string fields start from the shared default string, not null, so a row that
		/// never sets them still maps a string.
		/// </summary>
		string _hl7fieldid = Common.Default.ONBASE_DEFAULT_STRING;
		string _hl7fieldname = Common.Default.ONBASE_DEFAULT_STRING;
		long _hl7tablenum;
		string _ihestaticvalue = Common.Default.ONBASE_DEFAULT_STRING;
		long _ihecardinality;
		long _keytypenum;
		long _flags;
		#endregion
		#region Tables Definition
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #endregion
        #region Properties

        public long ihehl7fieldnum
		{
			get { return _ihehl7fieldnum; }
			set { setFieldIfDifferent(ref _ihehl7fieldnum, value); }
		}
		public long hl7fldtemplatenum
		{
			get { return _hl7fldtemplatenum; }
			set { setFieldIfDifferent(ref _hl7fldtemplatenum, value); }
		}
		public long hl7fieldgroupid
		{
			get { return _hl7fieldgroupid; }
			set { setFieldIfDifferent(ref _hl7fieldgroupid, value); }
		}
		public string hl7fieldid
		{
			get { return _hl7fieldid; }
			set { setFieldIfDifferent(ref _hl7fieldid, value); }
		}
		public string hl7fieldname
		{
			get { return _hl7fieldname; }
			set { setFieldIfDifferent(ref _hl7fieldname, value); }
		}
		public long hl7tablenum
		{
			get { return _hl7tablenum; }
			set { setFieldIfDifferent(ref _hl7tablenum, value); }
		}
		public string ihestaticvalue
		{
			get { return _ihestaticvalue; }
			set { setFieldIfDifferent(ref _ihestaticvalue, value); }
		}
		public long ihecardinality
		{
			get { return _ihecardinality; }
			set { setFieldIfDifferent(ref _ihecardinality, value); }
		}
		public long keytypenum
		{
			get { return _keytypenum; }
			set { setFieldIfDifferent(ref _keytypenum, value); }
		}
		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value); }
		}
		#endregion
	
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
					_tableName = typeof (ihehl7field).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// The ten ref mappings follow the column definition order, and each writes the backing
		/// field directly. Loading a row therefore never goes through setFieldIfDifferent.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _ihehl7fieldnum, Columns.IHEHL7FIELDNUM);
				objectMapper.MapColumn(ref _hl7fldtemplatenum, Columns.HL7FLDTEMPLATENUM);
				objectMapper.MapColumn(ref _hl7fieldgroupid, Columns.HL7FIELDGROUPID);
				objectMapper.MapColumn(ref _hl7fieldid, Columns.HL7FIELDID);
				objectMapper.MapColumn(ref _hl7fieldname, Columns.HL7FIELDNAME);
				objectMapper.MapColumn(ref _hl7tablenum, Columns.HL7TABLENUM);
				objectMapper.MapColumn(ref _ihestaticvalue, Columns.IHESTATICVALUE);
				objectMapper.MapColumn(ref _ihecardinality, Columns.IHECARDINALITY);
				objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

        public override void SetMaxnumKey(string dataSourceName)
        {
					// Only a zero key is replaced, so repeated calls draw at most once. For
					// example, a new row with ihehl7fieldnum 0 gets the next counter value, while
					// a loaded row with 57 keeps 57.
					if (ihehl7fieldnum == 0)
					{
						// Draws from the IHEHL7FieldNum counter, which belongs to this table
						// alone; sharing a counter with another table would give out overlapping
						// keys.
						// Goes through the property setter, so the new key is recorded as a change
						// like any other field.
						ihehl7fieldnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.IHEHL7FieldNum);
					}
        }

        public override bool UseNonStandardKeyGeneration => false;

        internal static TableDefinition initTableDef()
		{
			// Unlike the two folder tables, this table and ihehl7fieldtemplate are placed in the
			// Document space. The indexes take the same space.
			const DbSpace dbSpace = DbSpace.Document;
			var columns = new[]
								{
									new ColumnDefinition("ihehl7fieldnum", DataType.Integer) { Property = "_ihehl7fieldnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 1322 }, 
									new ColumnDefinition("hl7fldtemplatenum", DataType.Integer) { Property = "_hl7fldtemplatenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
									new ColumnDefinition("hl7fieldgroupid", DataType.Integer) { Property = "_hl7fieldgroupid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
									new ColumnDefinition("hl7fieldid", DataType.Char, 50){ Property = "_hl7fieldid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
									new ColumnDefinition("hl7fieldname", DataType.Char, 32){ Property = "_hl7fieldname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
									new ColumnDefinition("hl7tablenum", DataType.Integer) { Property = "_hl7tablenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
									new ColumnDefinition("ihestaticvalue", DataType.Char, 255){ Property = "_ihestaticvalue", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
									new ColumnDefinition("ihecardinality", DataType.Integer) { Property = "_ihecardinality", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
									new ColumnDefinition("keytypenum", DataType.Integer) { Property = "_keytypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
									new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 } 
								};


			// The first index makes the key unique. The second, on hl7fldtemplatenum, is
			// non-unique, so many field rows may share one template number, and that column has
			// the same name as ihehl7fieldtemplate's key.
			var indexes = new[]
							  {
								  new IndexDefinition("ihehl7field1", new[] {columns[0]}, dbSpace) { IsUnique = true},
								  new IndexDefinition("ihehl7field2", new[] {columns[1]}, dbSpace)
							  };

			return new TableDefinition("ihehl7field", columns, indexes, dbSpace, typeof(ihehl7field),
                "dranerel");

		}
        /// <summary>
        /// Columns builds every typed column from this field. initTableDef must not read Columns,
        /// or those columns would be created while this is still null.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        public static class Columns
        {
            /// <summary />
            public static readonly IntegerColumn IHEHL7FIELDNUM = DatabaseColumn.Create<IntegerColumn>("ihehl7fieldnum", _tableDef);
            /// <summary />
            public static readonly IntegerColumn HL7FLDTEMPLATENUM = DatabaseColumn.Create<IntegerColumn>("hl7fldtemplatenum", _tableDef);
            /// <summary />
            public static readonly IntegerColumn HL7FIELDGROUPID = DatabaseColumn.Create<IntegerColumn>("hl7fieldgroupid", _tableDef);
            /// <summary />
            public static readonly CharColumn HL7FIELDID = DatabaseColumn.Create<CharColumn>("hl7fieldid", _tableDef);
            /// <summary />
            public static readonly CharColumn HL7FIELDNAME = DatabaseColumn.Create<CharColumn>("hl7fieldname", _tableDef);
            /// <summary />
            public static readonly IntegerColumn HL7TABLENUM = DatabaseColumn.Create<IntegerColumn>("hl7tablenum", _tableDef);
            /// <summary />
            public static readonly CharColumn IHESTATICVALUE = DatabaseColumn.Create<CharColumn>("ihestaticvalue", _tableDef);
            /// <summary />
            public static readonly IntegerColumn IHECARDINALITY = DatabaseColumn.Create<IntegerColumn>("ihecardinality", _tableDef);
            /// <summary />
            public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
            /// <summary />
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary />
            public static readonly AllColumns All = DatabaseColumn.Create(IHEHL7FIELDNUM, HL7FLDTEMPLATENUM, HL7FIELDGROUPID, HL7FIELDID, HL7FIELDNAME, HL7TABLENUM, IHESTATICVALUE, IHECARDINALITY, KEYTYPENUM, FLAGS);
        }

        /// <summary>
        /// Constants that define database column names for [ihehl7field]
        /// </summary>
        public static class ColumnNames
        {

            /// <summary>
            /// The same names appear as literals in initTableDef and Columns, so a rename touches
            /// all three.
            /// </summary>
            public const string IHEHL7FIELDNUM = "ihehl7fieldnum";
            public const string HL7FLDTEMPLATENUM = "hl7fldtemplatenum";
            public const string HL7FIELDGROUPID = "hl7fieldgroupid";
            public const string HL7FIELDID = "hl7fieldid";
            public const string HL7FIELDNAME = "hl7fieldname";
            public const string HL7TABLENUM = "hl7tablenum";
            public const string IHESTATICVALUE = "ihestaticvalue";
            public const string IHECARDINALITY = "ihecardinality";
            public const string KEYTYPENUM = "keytypenum";
            public const string FLAGS = "flags";
        }


	}
}
