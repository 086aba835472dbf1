/*
 * Describes one row of the ihehl7fieldtemplate table: a template number key, a name of up to 50
 * characters, and a flags value. The static table definition is built once. The nested Columns
 * class takes its typed columns from that definition, and InitializeColumns maps each backing
 * field to one of them. When a new row still has a zero key, SetMaxnumKey draws one from the
 * HL7FieldTemplateNum legacy counter before it is saved.
 */
using Meldanix.Data;
using System;


namespace FenteLor
{
	[Serializable]
	public sealed class ihehl7fieldtemplate : DataObject
	{
        #region ObjectProperties

        long _hl7fldtemplatenum;
		/// <summary>
		/// Defaults to the shared default string rather than null.
		/// </summary>
		string _hl7fieldtemplatename = Common.Default.ONBASE_DEFAULT_STRING;
		long _flags;
		#endregion
		#region Tables Definition
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #endregion
        #region Properties

        public long hl7fldtemplatenum
		{
			get { return _hl7fldtemplatenum; }
			set { setFieldIfDifferent(ref _hl7fldtemplatenum, value); }
		}
		public string hl7fieldtemplatename
		{
			get { return _hl7fieldtemplatename; }
			set { setFieldIfDifferent(ref _hl7fieldtemplatename, value); }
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
					_tableName = typeof (ihehl7fieldtemplate).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// By-ref mapping writes the three fields directly when a row is read, skipping the
		/// setters, in column definition order.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _hl7fldtemplatenum, Columns.HL7FLDTEMPLATENUM);
				objectMapper.MapColumn(ref _hl7fieldtemplatename, Columns.HL7FIELDTEMPLATENAME);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

        /// <summary>
        /// A nonzero key is kept as it is. For example, a template loaded with key 12 stays 12,
        /// while a fresh object at 0 receives the next counter value through the property setter.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
					if (hl7fldtemplatenum == 0)
					{
						hl7fldtemplatenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.HL7FieldTemplateNum);
					}
        }

        public override bool UseNonStandardKeyGeneration => false;

        internal static TableDefinition initTableDef()
		{
			// Stored in the Document space, the same as ihehl7field, whose hl7fldtemplatenum
			// column shares this key's name.
			const DbSpace dbSpace = DbSpace.Document;
			var columns = new[]
								{
									new ColumnDefinition("hl7fldtemplatenum", DataType.Integer) { Property = "_hl7fldtemplatenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 1323 }, 
									new ColumnDefinition("hl7fieldtemplatename", DataType.Char, 50){ Property = "_hl7fieldtemplatename", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
									new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 } 
								};


			var indexes = new[]
							  {
								  new IndexDefinition("ihehl7fieldtemplate1", new[] {columns[0]}, dbSpace) { IsUnique = true}
							  };

			return new TableDefinition("ihehl7fieldtemplate", columns, indexes, dbSpace, typeof(ihehl7fieldtemplate),
                "dranerel");

		}
        /// <summary>
        /// Must be set before Columns is first used, since each column is created from it.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        public static class Columns
        {
            /// <summary />
            public static readonly IntegerColumn HL7FLDTEMPLATENUM = DatabaseColumn.Create<IntegerColumn>("hl7fldtemplatenum", _tableDef);
            /// <summary />
            public static readonly CharColumn HL7FIELDTEMPLATENAME = DatabaseColumn.Create<CharColumn>("hl7fieldtemplatename", _tableDef);
            /// <summary />
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary />
            public static readonly AllColumns All = DatabaseColumn.Create(HL7FLDTEMPLATENUM, HL7FIELDTEMPLATENAME, FLAGS);
        }

        /// <summary>
        /// Constants that define database column names for [ihehl7fieldtemplate]
        /// </summary>
        public static class ColumnNames
        {

            /// <summary>
            /// Kept in step by hand with the names in initTableDef and Columns.
            /// </summary>
            public const string HL7FLDTEMPLATENUM = "hl7fldtemplatenum";
            public const string HL7FIELDTEMPLATENAME = "hl7fieldtemplatename";
            public const string FLAGS = "flags";
        }


	}
}
