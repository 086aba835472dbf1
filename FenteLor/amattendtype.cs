/*
 * Maps rows of the amattendtype table: a primary key number, a description of up to 50 characters
 * and a status number. initTableDef builds the shared TableDefinition once, and
 * GetTableDefinition, the Columns descriptors and the property setters all work from it and its
 * names. SetMaxnumKey gives a new object its amattendtypenum from KeyGenerator while the key is
 * still zero. InitializeColumns binds all three fields by reference for the mapper.
 */
using System.Collections.Generic;
using Meldanix.Data;
using FenteLor.Common;
namespace FenteLor
{
	/// <summary>
// Table Description : Agenda Item Attendee Types
// 
// Column : amattendtypenum bigint PRIMARY KEY
// Column : amattenddescription char(50)
// Column : amattendstatus bigint FOREIGN KEY
// 	</summary>
	[System.SerializableAttribute()]
	public sealed class amattendtype : Meldanix.Data.DataObject
	{

		[System.NonSerialized]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
		
		private long _amattendtypenum;
		
		/// <summary>
		/// Initialised from the Default constant in FenteLor.Common rather than left unassigned, so
		/// a new object carries that value until it is set or loaded.
		/// </summary>
		private string _amattenddescription = Default.ONBASE_DEFAULT_STRING;
		
		private long _amattendstatus;
		
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		
		public long amattendtypenum
		{
			get
			{
				return _amattendtypenum;
			}
			set
			{
				setFieldIfDifferent(ref _amattendtypenum, value, ColumnNames.AMATTENDTYPENUM);
			}
		}
		
		public string amattenddescription
		{
			get
			{
				return _amattenddescription;
			}
			set
			{
				setFieldIfDifferent(ref _amattenddescription, value, ColumnNames.AMATTENDDESCRIPTION);
			}
		}
		
		public long amattendstatus
		{
			get
			{
				return _amattendstatus;
			}
			set
			{
				setFieldIfDifferent(ref _amattendstatus, value, ColumnNames.AMATTENDSTATUS);
			}
		}
		
		private static string _tableName;
		
		public static string TableName
		{
            get
            {
                return _tableName ?? (_tableName = typeof(amattendtype).Name);
            }
		}
		
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
				objectMapper.MapColumn(ref _amattendtypenum, Columns.AMATTENDTYPENUM);
				objectMapper.MapColumn(ref _amattenddescription, Columns.AMATTENDDESCRIPTION);
				objectMapper.MapColumn(ref _amattendstatus, Columns.AMATTENDSTATUS);
#region SchemaEditor

#endregion
			});
		}
		
		public override void SetMaxnumKey(string dataSourceName)
		{
#region SchemaEditor - do not modify 
    // Zero marks an unassigned key; a nonzero value, whether loaded or set by the caller, is kept.
    if (this.amattendtypenum == 0) {
        // Goes through the property setter, so setFieldIfDifferent receives the new key like any
        // other change.
        this.amattendtypenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AMAttenTypeNum);
    }

#endregion
		}
		
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}
		
		internal static TableDefinition initTableDef()
		{
			var columns = new List<Meldanix.Data.ColumnDefinition>
			{
				new ColumnDefinition("amattendtypenum", DataType.INT64)
				{
					// The only primary column and the only one with a nonzero MaxNumKey; this is
					// the column SetMaxnumKey fills.
					Property = "_amattendtypenum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 835,
				},
				new ColumnDefinition("amattenddescription", DataType.STRING, 50)
				{
					Property = "_amattenddescription",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("amattendstatus", DataType.INT64)
				{
					Property = "_amattendstatus",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				}
			};

			// Unique index on columns[0], the key; it refers to the column by list position.
			var indexes = new List<Meldanix.Data.IndexDefinition>
			{
				new IndexDefinition("amattendtype1", new List<Meldanix.Data.ColumnDefinition> { columns[0] }, DbSpace.SYSTEMAPP) 
				{
					IsUnique = true
				}
			};

			return new TableDefinition(
				tableName: "amattendtype",
				columns: columns,
				indexes: indexes,
				dbspace: DbSpace.SYSTEMAPP,
				dataObjectType: typeof(amattendtype),
				schemaName: "dranerel");
		}
		
		public static class Columns
		{
			public static readonly IntegerColumn AMATTENDTYPENUM = DatabaseColumn.Create<IntegerColumn>("amattendtypenum", _tableDef);
		
			/// <summary>
			/// CharColumn pairs with the STRING column of length 50 in initTableDef; the other two
			/// columns are integers.
			/// </summary>
			public static readonly CharColumn AMATTENDDESCRIPTION = DatabaseColumn.Create<CharColumn>("amattenddescription", _tableDef);
		
			public static readonly IntegerColumn AMATTENDSTATUS = DatabaseColumn.Create<IntegerColumn>("amattendstatus", _tableDef);
		
			public static readonly AllColumns All = DatabaseColumn.Create(AMATTENDTYPENUM, AMATTENDDESCRIPTION, AMATTENDSTATUS);
			
		}

		/// <summary>
		/// The setters pass these names; keep them equal to the names in initTableDef.
		/// </summary>
		public static class ColumnNames
		{
			public const string AMATTENDTYPENUM = "amattendtypenum";
			
			public const string AMATTENDDESCRIPTION = "amattenddescription";
			
			public const string AMATTENDSTATUS = "amattendstatus";
			
		}
	}
}
