/*
 * Builds the ihecertificate schema: four column definitions, one index and the table definition,
 * all in DbSpace.ConfigStorage. The static _tableDef initializer in the other half of this partial
 * class builds it once, for GetTableDefinition and the Columns class.
 */
namespace FenteLor
{
  using System;
  using Meldanix.Data;

  /// <summary>
  /// ihecertificate
  /// </summary>
  public sealed partial class ihecertificate
  {
    internal static TableDefinition initTableDef()
    {
      // IsIdentity is false, so SetMaxnumKey fills this key from KeyGenerator, and only while it
      // is still 0.
      var ihecertificatenum = 
        new ColumnDefinition("ihecertificatenum", DataType.Integer)
        {
          Property = "_ihecertificatenum",
          IsPrimary = true,
          IsIdentity = false,
          MaxNumKey = 928,
        };

      var ihecommunitynum = 
        new ColumnDefinition("ihecommunitynum", DataType.Integer)
        {
          Property = "_ihecommunitynum",
          IsPrimary = false, 
          IsIdentity = false, 
        };

      var ihecertthumbprint = 
        new ColumnDefinition("ihecertthumbprint", DataType.Char, 200)
        {
          Property = "_ihecertthumbprint",
          IsPrimary = false, 
          IsIdentity = false, 
        };

      var ihecerttype = 
        new ColumnDefinition("ihecerttype", DataType.Integer)
        {
          Property = "_ihecerttype",
          IsPrimary = false, 
          IsIdentity = false, 
        };

      // The index lists ihecommunitynum before ihecerttype, following the order of this array.
      // IsUnique is not set here.
      var indexDefinition = new IndexDefinition("ihecertificate1", new[]{ihecommunitynum, ihecerttype}, DbSpace.ConfigStorage);

        return new TableDefinition(
          "ihecertificate", 
          new[]{ihecertificatenum, 
          ihecommunitynum, 
          ihecertthumbprint, 
          ihecerttype}, 
          new[]{indexDefinition}, 
          DbSpace.ConfigStorage, 
          typeof(ihecertificate),
          "dranerel");
    }
  }
}
