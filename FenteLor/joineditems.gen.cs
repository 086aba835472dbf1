/*
 * Describes one row of the dranerel.joineditems table as a pair of long values, itemnuml and
 * itemnumr. A shared static TableDefinition, built once by initTableDef, declares both integer
 * columns with no primary key and no indexes, in the HSIDATABASE_DEFAULT dbspace. The nested
 * Columns class creates column objects against that definition, and InitializeColumns maps each
 * field to its column.
 */
using System;
using Meldanix.Data;

namespace FenteLor {
	[System.Serializable]
	public sealed class joineditems : DataObject {
		private long _itemnuml;
		private long _itemnumr;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        
		public long itemnuml {
			get {return _itemnuml;}
			set {setFieldIfDifferent(ref _itemnuml, value, "itemnuml");}
		}
		public long itemnumr {
			get {return _itemnumr;}
			set {setFieldIfDifferent(ref _itemnumr, value, "itemnumr");}
		}
        static string _tableName;    
        public static string TableName
        {
            get
            {   
                if (_tableName == null)
                {
                    _tableName = typeof(joineditems).Name;
                }

                return _tableName;
            }
        }
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction(objectMapper =>
			{
					objectMapper.MapColumn(ref _itemnuml, joineditems.Columns.ITEMNUML);
					objectMapper.MapColumn(ref _itemnumr, joineditems.Columns.ITEMNUMR);
				
			});
		}

        
        public override void SetMaxnumKey(string dataSourceName)
        {
        }


        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
       
        internal static TableDefinition initTableDef() {
			// Neither column is primary and the index list is empty, so nothing in this definition
			// stops two rows from holding the same pair.
			ColumnDefinition[] columns=  {
				new ColumnDefinition("itemnuml", DataType.INTEGER) { Property="_itemnuml", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
				new ColumnDefinition("itemnumr", DataType.INTEGER) { Property="_itemnumr", IsPrimary=false, IsIdentity=false, MaxNumKey=0 }
			};
			IndexDefinition[] indexes= {
			};
			return new TableDefinition("joineditems",
				columns: columns,
				indexes: indexes,
				dbspace: DbSpace.HSIDATABASE_DEFAULT,
				schemaName: "dranerel",
				dataObjectType: typeof(joineditems)
			);
			}

        public

        joineditems() 
		{
        }
		[System.NonSerialized]
		static TableDefinition _tableDef = initTableDef();
        public static class Columns
        {
			public static readonly IntegerColumn ITEMNUML = 
				DatabaseColumn.Create<IntegerColumn>(ColumnNames.ITEMNUML, joineditems._tableDef);
			public static readonly IntegerColumn ITEMNUMR = 
				DatabaseColumn.Create<IntegerColumn>(ColumnNames.ITEMNUMR, joineditems._tableDef);

			/// <summary>
			/// All lists the two columns in the same order as the definition. It must stay below
			/// them: static initializers run in textual order, so an earlier All would capture
			/// nulls.
			/// </summary>
			public static readonly AllColumns All =
				 DatabaseColumn.Create(
				new DatabaseColumn[] { ITEMNUML, ITEMNUMR 	});
        }

        public static class ColumnNames
        {
			public const string ITEMNUML 	= "itemnuml";
			public const string ITEMNUMR 	= "itemnumr";
		}

	}
		
}
