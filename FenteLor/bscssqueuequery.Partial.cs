/*
 * Builds the static schema for bscssqueuequery, a four-column table in DbSpace.Data whose first
 * three integer columns together form the primary key. The definition is created once into
 * _tableDef, and Columns binds a typed column object to each ColumnNames constant through it.
 */
using Meldanix.Data;
using System;
namespace FenteLor
{
	public sealed partial class bscssqueuequery
	{
	  #region TableDef
	  [NonSerialized]
    static TableDefinition _tableDef = initTableDef();

    internal static TableDefinition initTableDef()
    {
			// bscsnapshotdefnum, statenum and cqnum are all marked primary, so a row is identified
			// by the three values together; flags is the only non-key column. No MaxNumKey is set,
			// so none of the key parts is generated.
			ColumnDefinition[] columns = new ColumnDefinition[] {
				new ColumnDefinition("bscsnapshotdefnum", DataType.Integer){Property = ("_bscsnapshotdefnum"), IsPrimary = true, IsIdentity = (false), MaxNumKey = (0)},
				new ColumnDefinition("statenum", DataType.Integer){Property = ("_statenum"), IsPrimary = true, IsIdentity = (false), MaxNumKey = (0)},
				new ColumnDefinition("cqnum", DataType.Integer){Property = ("_cqnum"), IsPrimary = true, IsIdentity = (false), MaxNumKey = (0)},
				new ColumnDefinition("flags", DataType.Integer){Property = ("_flags"), IsPrimary = false, IsIdentity = (false), MaxNumKey = (0)}
			};
			
			// Only columns[0] is indexed, and the index is not marked unique, so it covers lookups
			// by bscsnapshotdefnum alone while many rows may share one value.
			IndexDefinition[] indices = new IndexDefinition[] {
				new IndexDefinition("bscssqueuequery1", new []{ columns[0]}, DbSpace.Data)
			};
			
          return new TableDefinition("bscssqueuequery", columns, indices, DbSpace.Data, typeof(FenteLor.bscssqueuequery), "dranerel");
    }
		public static class Columns
		{
			/// <summary>
			/// Reading _tableDef triggers the outer class's initializer first, so the definition
			/// exists before the column objects.
			/// </summary>
			public static readonly IntegerColumn BSCSNAPSHOTDEFNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.BSCSNAPSHOTDEFNUM, _tableDef);
			public static readonly IntegerColumn STATENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.STATENUM, _tableDef);
			public static readonly IntegerColumn CQNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CQNUM, _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
			
			public static readonly AllColumns All = DatabaseColumn.Create(BSCSNAPSHOTDEFNUM, STATENUM, CQNUM, FLAGS);
		}
		public static class ColumnNames
		{/// <summary>
     /// The column name for the bscsnapshotdefnum column
     ///</summary>
			public const string BSCSNAPSHOTDEFNUM = "bscsnapshotdefnum";/// <summary>
     /// The column name for the statenum column
     ///</summary>
			public const string STATENUM = "statenum";/// <summary>
     /// The column name for the cqnum column
     ///</summary>
			public const string CQNUM = "cqnum";/// <summary>
     /// The column name for the flags column
     ///</summary>
			public const string FLAGS = "flags";		
		}	
		#endregion

	}
}
