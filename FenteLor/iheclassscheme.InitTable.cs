/*
 * Builds the iheclassscheme schema in DbSpace.ConfigStorage: five column definitions, a unique
 * index on iheclassschemenum, and the table definition. The static _tableDef initializer in the
 * other half of this partial class creates it once.
 */
namespace FenteLor
{
  using System;
  using Meldanix.Data;

  /// <summary>
  /// iheclassscheme
  /// </summary>
  public sealed partial class iheclassscheme
  {
    internal static TableDefinition initTableDef()
    {
      var iheclassschemenum = 
        new ColumnDefinition("iheclassschemenum", DataType.Integer)
        {
          Property = "_iheclassschemenum",
          IsPrimary = true,
          IsIdentity = false,
          MaxNumKey = 925,
        };

      // This column shares its name with the table and the class, and C# forbids a member named
      // like its enclosing type. So the property is iheclassscheme_, while the column name and the
      // Property field keep the plain name.
      var iheclassscheme = 
        new ColumnDefinition("iheclassscheme", DataType.Char, 80)
        {
          Property = "_iheclassscheme",
          IsPrimary = false, 
          IsIdentity = false, 
        };

      // The lengths 80 and 255 match the CHAR(80) and CHAR(255) remarks on the string properties.
      var description = 
        new ColumnDefinition("description", DataType.Char, 255)
        {
          Property = "_description",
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

      var iheclasstype = 
        new ColumnDefinition("iheclasstype", DataType.Integer)
        {
          Property = "_iheclasstype",
          IsPrimary = false, 
          IsIdentity = false, 
        };

      var indexDefinition = new IndexDefinition("iheclassscheme1", new[]{iheclassschemenum}, DbSpace.ConfigStorage)
      { 
        IsUnique = true,
      };

        return new TableDefinition(
          "iheclassscheme",
          new[]{iheclassschemenum, 
          iheclassscheme, 
          description, 
          flags, 
          iheclasstype}, 
          new[]{indexDefinition},
          DbSpace.ConfigStorage,
          typeof(iheclassscheme),
          "dranerel");
    }
  }
}
