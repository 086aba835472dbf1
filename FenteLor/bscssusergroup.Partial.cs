/*
 * Builds the static schema for bscssusergroup, a three-column table in DbSpace.Data keyed by the
 * pair bscsnapshotdefnum and usergroupnum. The definition is created once into _tableDef, and
 * Columns binds typed column objects to it through the ColumnNames constants.
 */
using Meldanix.Data;
using System;
namespace FenteLor
{
	public sealed partial class bscssusergroup
	{
	  #region TableDef
	  [NonSerialized]
    static TableDefinition _tableDef = initTableDef();

    internal static TableDefinition initTableDef()
    {
			// Both id columns are marked primary, so a row stands for one pairing, and the same
			// pair twice would repeat the key; flags is the only other column.
			ColumnDefinition[] columns = new ColumnDefinition[] {
				new ColumnDefinition("bscsnapshotdefnum", DataType.Integer){Property = ("_bscsnapshotdefnum"), IsPrimary = true, IsIdentity = (false), MaxNumKey = (0)},
				new ColumnDefinition("usergroupnum", DataType.Integer){Property = ("_usergroupnum"), IsPrimary = true, IsIdentity = (false), MaxNumKey = (0)},
				new ColumnDefinition("flags", DataType.Integer){Property = ("_flags"), IsPrimary = false, IsIdentity = (false), MaxNumKey = (0)}
			};
			
			// One non-unique index per key column covers lookups from either side of the pair;
			// each index refers to its column by array position.
			IndexDefinition[] indices = new IndexDefinition[] {
				new IndexDefinition("bscssusergroup1", new []{ columns[0]}, DbSpace.Data)
				, new IndexDefinition("bscssusergroup2", new []{ columns[1]}, DbSpace.Data)
			};
			
          return new TableDefinition("bscssusergroup", columns, indices, DbSpace.Data, typeof(FenteLor.bscssusergroup), "dranerel");
    }
		public static class Columns
		{
			public static readonly IntegerColumn BSCSNAPSHOTDEFNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.BSCSNAPSHOTDEFNUM, _tableDef);
			public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERGROUPNUM, _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
			
			/// <summary>
			/// All holds the three columns in definition order.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(BSCSNAPSHOTDEFNUM, USERGROUPNUM, FLAGS);
		}
		public static class ColumnNames
		{/// <summary>
     /// The column name for the bscsnapshotdefnum column
     ///</summary>
			public const string BSCSNAPSHOTDEFNUM = "bscsnapshotdefnum";/// <summary>
     /// The column name for the usergroupnum column
     ///</summary>
			public const string USERGROUPNUM = "usergroupnum";/// <summary>
     /// The column name for the flags column
     ///</summary>
			public const string FLAGS = "flags";		
		}	
		#endregion

	}
}
