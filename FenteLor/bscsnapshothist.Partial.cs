/*
 * Builds the static schema for bscsnapshothist: six columns, including two DateTime columns, one
 * index on bscsnapshotnum, and a table definition placed in DbSpace.History rather than
 * DbSpace.Data. As in the other table classes, the definition is created once into _tableDef.
 * Columns binds typed column objects to it by the ColumnNames constants, and the mapping half of
 * the class reads both.
 */
using Meldanix.Data;
using System;
namespace FenteLor
{
	public sealed partial class bscsnapshothist
	{
	  #region TableDef
	  [NonSerialized]
    static TableDefinition _tableDef = initTableDef();

    internal static TableDefinition initTableDef()
    {
			// No column is marked primary and every MaxNumKey is zero, so the definition names no
			// key column and asks for no generated value. The bscsnapshotdefnum column carries the
			// same name as the key column of bscsnapshotdef.
			ColumnDefinition[] columns = new ColumnDefinition[] {
				new ColumnDefinition("bscsnapshotnum", DataType.Integer){Property = ("_bscsnapshotnum"), IsPrimary = (false), IsIdentity = (false), MaxNumKey = (0)},
				new ColumnDefinition("bscsnapshotdefnum", DataType.Integer){Property = ("_bscsnapshotdefnum"), IsPrimary = (false), IsIdentity = (false), MaxNumKey = (0)},
				new ColumnDefinition("datestarted", DataType.DateTime){Property = ("_datestarted"), IsPrimary = false, IsIdentity = (false), MaxNumKey = (0)},
				new ColumnDefinition("dateended", DataType.DateTime){Property = ("_dateended"), IsPrimary = false, IsIdentity = (false), MaxNumKey = (0)},
				new ColumnDefinition("usernum", DataType.Integer){Property = ("_usernum"), IsPrimary = (false), IsIdentity = (false), MaxNumKey = (0)},
				new ColumnDefinition("status", DataType.Integer){Property = ("_status"), IsPrimary = (false), IsIdentity = (false), MaxNumKey = (0)}
			};
			
			// The index on columns[0], bscsnapshotnum, has no IsUnique setting, unlike the
			// bscsnapshotdef index, and it sits in the History space along with the table.
			IndexDefinition[] indices = new IndexDefinition[] {
				new IndexDefinition("bscsnapshothist1", new []{ columns[0]}, DbSpace.History)
			};
			
          return new TableDefinition("bscsnapshothist", columns, indices, DbSpace.History, typeof(FenteLor.bscsnapshothist), "dranerel");
    }
		public static class Columns
		{
			/// <summary>
			/// Reading _tableDef here triggers the outer class's initializer first, so the
			/// definition is built before any column object.
			/// </summary>
			public static readonly IntegerColumn BSCSNAPSHOTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.BSCSNAPSHOTNUM, _tableDef);
			public static readonly IntegerColumn BSCSNAPSHOTDEFNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.BSCSNAPSHOTDEFNUM, _tableDef);
			public static readonly DateTimeColumn DATESTARTED = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.DATESTARTED, _tableDef);
			public static readonly DateTimeColumn DATEENDED = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.DATEENDED, _tableDef);
			public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERNUM, _tableDef);
			public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.STATUS, _tableDef);
			
			/// <summary>
			/// The same six columns, in the same order as the definition array.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(BSCSNAPSHOTNUM, BSCSNAPSHOTDEFNUM, DATESTARTED, DATEENDED, USERNUM, STATUS);
		}
		public static class ColumnNames
		{/// <summary>
     /// The column name for the bscsnapshotnum column
     ///</summary>
			public const string BSCSNAPSHOTNUM = "bscsnapshotnum";/// <summary>
     /// The column name for the bscsnapshotdefnum column
     ///</summary>
			public const string BSCSNAPSHOTDEFNUM = "bscsnapshotdefnum";/// <summary>
     /// The column name for the datestarted column
     ///</summary>
			public const string DATESTARTED = "datestarted";/// <summary>
     /// The column name for the dateended column
     ///</summary>
			public const string DATEENDED = "dateended";/// <summary>
     /// The column name for the usernum column
     ///</summary>
			public const string USERNUM = "usernum";/// <summary>
     /// The column name for the status column
     ///</summary>
			public const string STATUS = "status";		
		}	
		#endregion

	}
}
