/*
 * Maps the ptpquestions table, which holds a numeric key and a question text of up to 200
 * characters, onto a DataObject subclass. Its structure follows the other mapped tables: a static
 * definition built once by initTableDef, a Columns class built against it, ref-based field mapping
 * in InitializeColumns, and property setters that go through setFieldIfDifferent. SetMaxnumKey
 * generates the key through LegacyKeys.PTPQuestionNum when the key is still 0.
 */
namespace FenteLor
{
    using System;
	using Meldanix.Data;
	using FenteLor.Common;
	
	[Serializable]
	public sealed class ptpquestions : DataObject
	{
		/// <summary>
		/// Shared by all instances and by the Columns class; initTableDef has to complete without
		/// touching Columns.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Primary key; 0 means not yet assigned, and SetMaxnumKey checks for exactly that.
		/// </summary>
		private long _ptpquestionnum; 
		private string _ptpquestion = Default.ONBASE_DEFAULT_STRING; 
        private static string _tableName;

		/// <summary>
		/// Returns a table definition that represents the ptpquestions table.
		/// </summary>
		/// <returns>DataObjects.TableDefinition</returns>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
        
        /// <summary>
        /// The column name strings have to match those in initTableDef and ColumnNames.
        /// </summary>
        public static class Columns {
            public static readonly IntegerColumn PTPQUESTIONNUM = DatabaseColumn.Create<IntegerColumn>("ptpquestionnum", _tableDef);
			public static readonly CharColumn PTPQUESTION = DatabaseColumn.Create<CharColumn>("ptpquestion", _tableDef);

			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
			{
                PTPQUESTIONNUM,
				PTPQUESTION,
			});
        }
        // Retaining old ColumnNames to avoid breaking external code.
        public static class ColumnNames
        {
            public const string PTPQUESTIONNUM = "ptpquestionnum";
			public const string PTPQUESTION = "ptpquestion";
		}

		public long ptpquestionnum
		{
			get 
            {
                return _ptpquestionnum; 
            }

			set 
            {
                // Hands the field by ref and the column name to setFieldIfDifferent in the base
                // class.
                setFieldIfDifferent(ref _ptpquestionnum, value, "ptpquestionnum");
            }
        }

		public string ptpquestion
		{
			get 
            {
                return _ptpquestion; 
            }

			set 
            {
                setFieldIfDifferent(ref _ptpquestion, value, "ptpquestion");
            }
        }

        /// <summary>
        /// Name of the table that the object will be created against. 
        /// </summary>
		public static string TableName
		{
			get
			{
				// Caches the class name on first use; it matches the table name "ptpquestions"
				// passed in initTableDef.
				if ( _tableName == null )
				{
					_tableName = typeof( ptpquestions ).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// Initialize column mapping using supplied column builder.
		/// </summary>
		/// <param name="builder">DatabaseColumnBuilder</param>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Writes made through these ref arguments go straight into the fields and do not pass
			// through the property setters.
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
				objectMapper.MapColumn( ref _ptpquestionnum, Columns.PTPQUESTIONNUM );
				objectMapper.MapColumn( ref _ptpquestion, Columns.PTPQUESTION );
			});
		}

		public override void SetMaxnumKey(string dataSourceName)
		{
			// A nonzero key, whether loaded or set by a caller, is kept; only 0 triggers
			// generation.
			if ( ptpquestionnum == 0 )
			{
				ptpquestionnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.PTPQuestionNum);
			}
		}

		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}
	
		/// <summary>
		/// Creates a table definition for the ptpquestions table.
		/// </summary>
		/// <returns>TableDefinition</returns>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition colDef_ptpquestionnum_1 = new ColumnDefinition
			(
				"ptpquestionnum", 
				DataType.IntKeyType
			);
			colDef_ptpquestionnum_1.Property = "_ptpquestionnum";
			colDef_ptpquestionnum_1.IsPrimary = true;
			colDef_ptpquestionnum_1.IsIdentity = false;
			// Nonzero only on the key column. SetMaxnumKey uses the LegacyKeys member, not this
			// number.
			colDef_ptpquestionnum_1.MaxNumKey = 640;

			// Character column of length 200, the widest column in this table.
			ColumnDefinition colDef_ptpquestion_2 = new ColumnDefinition
			(
				"ptpquestion", 
				DataType.Character,
				200
			);
			colDef_ptpquestion_2.Property = "_ptpquestion";
			colDef_ptpquestion_2.IsPrimary = false;
			colDef_ptpquestion_2.IsIdentity = false;
			colDef_ptpquestion_2.MaxNumKey = 0;

			IndexDefinition[] indices = 
			{
				new IndexDefinition
				(
					"ptpquestions1",
					new ColumnDefinition[]
					{
						colDef_ptpquestionnum_1
					},
					DbSpace.Index
				)
			};
			// Makes the key index ptpquestions1 unique. It is the table's only index, so question
			// text is not indexed.
			indices[0].IsUnique = true;

			// Returned directly without a local variable. The column order matches Columns.All and
			// the map action.
			return new TableDefinition
			(
				"ptpquestions",
				new ColumnDefinition[] 
				{
					colDef_ptpquestionnum_1,
					colDef_ptpquestion_2
				},
				indices,
				DbSpace.Index,
				typeof(ptpquestions),
				"dranerel"
			);
		}
	}
}
