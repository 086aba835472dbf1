/*
 * Builds the static schema for the bscsnapshotdef table: six column definitions, one unique index
 * on the key column, and a table definition placed in DbSpace.Data. The definition is created
 * once, when the class is first initialized, and kept in _tableDef. The Columns fields and the
 * mapping half of this partial class both read _tableDef. Columns turns each ColumnNames constant
 * into a typed column object bound to that definition, so the names used there must match the ones
 * given in initTableDef.
 */
using Meldanix.Data;
using System;
namespace FenteLor
{
	public sealed partial class bscsnapshotdef
	{
	  #region TableDef
	  /// <summary>
	  /// Filled once by the type initializer; every instance, GetTableDefinition and the Columns
	  /// class all read this same object.
	  /// </summary>
	  [NonSerialized]
    static TableDefinition _tableDef = initTableDef();

    internal static TableDefinition initTableDef()
    {
			// Each Property string names the private field in the other half of this class that
			// holds the column's value, so renaming a field means changing the string too. The key
			// column is the only one here with a nonzero MaxNumKey.
			ColumnDefinition[] columns = new ColumnDefinition[] {
				new ColumnDefinition("bscsnapshotdefnum", DataType.Integer){Property = ("_bscsnapshotdefnum"), IsPrimary = true, IsIdentity = (false), MaxNumKey = (331)},
				new ColumnDefinition("bscsnapshotname", DataType.Char, 60){Property = ("_bscsnapshotname"), IsPrimary = false, IsIdentity = (false), MaxNumKey = (0)},
				new ColumnDefinition("odbcdatasource", DataType.Char, 100){Property = ("_odbcdatasource"), IsPrimary = false, IsIdentity = (false), MaxNumKey = (0)},
				new ColumnDefinition("odbcusername", DataType.Char, 75){Property = ("_odbcusername"), IsPrimary = false, IsIdentity = (false), MaxNumKey = (0)},
				new ColumnDefinition("odbcencyptedpw", DataType.Char, 255){Property = ("_odbcencyptedpw"), IsPrimary = false, IsIdentity = (false), MaxNumKey = (0)},
				new ColumnDefinition("flags", DataType.Integer){Property = ("_flags"), IsPrimary = false, IsIdentity = (false), MaxNumKey = (0)}
			};
			
			// The index refers to columns[0] by position, so reordering the array would move the
			// unique index onto a different column.
			IndexDefinition[] indices = new IndexDefinition[] {
				new IndexDefinition("bscsnapshotdef1", new []{ columns[0]}, DbSpace.Data){IsUnique = (true)}
			};
			
          return new TableDefinition("bscsnapshotdef", columns, indices, DbSpace.Data, typeof(FenteLor.bscsnapshotdef), "dranerel");
    }
		public static class Columns
		{
			/// <summary>
			/// Create receives the column name and _tableDef; reading _tableDef here first runs the
			/// outer class's initializer, so the definition exists before these fields are built.
			/// </summary>
			public static readonly IntegerColumn BSCSNAPSHOTDEFNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.BSCSNAPSHOTDEFNUM, _tableDef);
			public static readonly CharColumn BSCSNAPSHOTNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.BSCSNAPSHOTNAME, _tableDef);
			public static readonly CharColumn ODBCDATASOURCE = DatabaseColumn.Create<CharColumn>(ColumnNames.ODBCDATASOURCE, _tableDef);
			public static readonly CharColumn ODBCUSERNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.ODBCUSERNAME, _tableDef);
			public static readonly CharColumn ODBCENCYPTEDPW = DatabaseColumn.Create<CharColumn>(ColumnNames.ODBCENCYPTEDPW, _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
			
			/// <summary>
			/// All lists the six columns in the same order as the definition array.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(BSCSNAPSHOTDEFNUM, BSCSNAPSHOTNAME, ODBCDATASOURCE, ODBCUSERNAME, ODBCENCYPTEDPW, FLAGS);
		}
		public static class ColumnNames
		{/// <summary>
     /// The column name for the bscsnapshotdefnum column
     ///</summary>
			public const string BSCSNAPSHOTDEFNUM = "bscsnapshotdefnum";/// <summary>
     /// The column name for the bscsnapshotname column
     ///</summary>
			public const string BSCSNAPSHOTNAME = "bscsnapshotname";/// <summary>
     /// The column name for the odbcdatasource column
     ///</summary>
			public const string ODBCDATASOURCE = "odbcdatasource";/// <summary>
     /// The column name for the odbcusername column
     ///</summary>
			public const string ODBCUSERNAME = "odbcusername";/// <summary>
     /// The column name for the odbcencyptedpw column
     ///</summary>
			public const string ODBCENCYPTEDPW = "odbcencyptedpw";/// <summary>
     /// The column name for the flags column
     ///</summary>
			public const string FLAGS = "flags";		
		}	
		#endregion

	}
}
