/*
 * Builds the iheclassificationrule schema in DbSpace.ConfigStorage: five integer column
 * definitions, a unique index on iherulenum, and the table definition. The other half of this
 * partial class stores that definition once in the static _tableDef field and returns it from
 * GetTableDefinition.
 */
namespace FenteLor
{
  using Meldanix.Data;

  /// <summary>
  /// iheclassificationrule
  /// </summary>
  public sealed partial class iheclassificationrule
  {
    internal static TableDefinition initTableDef()
    {
      // Because IsIdentity is false, the database does not assign iherulenum; SetMaxnumKey takes
      // one from KeyGenerator only when the field is still 0.
      var iherulenum = 
        new ColumnDefinition("iherulenum", DataType.Integer)
        {
          Property = "_iherulenum",
          IsPrimary = true,
          IsIdentity = false,
          MaxNumKey = 929,
        };

      var methodtype = 
        new ColumnDefinition("methodtype", DataType.Integer)
        {
          Property = "_methodtype",
          IsPrimary = false, 
          IsIdentity = false, 
        };

      var keywordnum = 
        new ColumnDefinition("keywordnum", DataType.Integer)
        {
          Property = "_keywordnum",
          IsPrimary = false, 
          IsIdentity = false, 
        };

      var ihecodedvaluenum = 
        new ColumnDefinition("ihecodedvaluenum", DataType.Integer)
        {
          Property = "_ihecodedvaluenum",
          IsPrimary = false, 
          IsIdentity = false, 
        };

      var flags = 
        new ColumnDefinition("flags", DataType.Integer)
        {
          Property = "_flags",
          IsPrimary = false, 
          IsIdentity = false, 
        };

      var indexDefinition = new IndexDefinition("iheclassificationrule1", new[]{iherulenum}, DbSpace.ConfigStorage)
      { 
        IsUnique = true,
      };

        // The column order matches the order of Columns.All and of the map action in
        // InitializeColumns.
        return new TableDefinition(
          "iheclassificationrule",
          new[]{iherulenum, 
          methodtype, 
          keywordnum, 
          ihecodedvaluenum, 
          flags}, 
          new[]{indexDefinition},
          DbSpace.ConfigStorage,
          typeof(iheclassificationrule),
          "dranerel");
    }
  }
}
