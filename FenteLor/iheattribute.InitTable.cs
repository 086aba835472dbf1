/*
 * Builds the schema that the iheattribute data object maps onto: eight column definitions, a
 * unique index on the key column, and the table definition that holds both, all placed in
 * DbSpace.Default. The other half of this partial class calls initTableDef once, from the
 * initializer of the static _tableDef field. Its Columns class then creates each typed column from
 * a ColumnNames constant and that same definition, so every name string here matches one of those
 * constants.
 */
namespace FenteLor
{
  using System;
  using Meldanix.Data;

  /// <summary>
  /// iheattribute
  /// </summary>
  public sealed partial class iheattribute
  {
    internal static TableDefinition initTableDef()
    {
      // Each Property string names the private field in the other partial that holds the value.
      // IsIdentity is false, so the database does not assign the key; SetMaxnumKey fills it from
      // KeyGenerator only while it is still 0.
      var iheattributenum = 
        new ColumnDefinition("iheattributenum", DataType.Integer)
        {
          Property = "_iheattributenum",
          IsPrimary = true,
          IsIdentity = false,
          MaxNumKey = 1278,
        };

      var iheattributedisplayname = 
        new ColumnDefinition("iheattributedisplayname", DataType.Char, 80)
        {
          Property = "_iheattributedisplayname",
          IsPrimary = false, 
          IsIdentity = false, 
        };

      var iheattributename = 
        new ColumnDefinition("iheattributename", DataType.Char, 80)
        {
          Property = "_iheattributename",
          IsPrimary = false, 
          IsIdentity = false, 
        };

      var iheparentattribute = 
        new ColumnDefinition("iheparentattribute", DataType.Integer)
        {
          Property = "_iheparentattribute",
          IsPrimary = false, 
          IsIdentity = false, 
        };

      var ihecontext = 
        new ColumnDefinition("ihecontext", DataType.Integer)
        {
          Property = "_ihecontext",
          IsPrimary = false, 
          IsIdentity = false, 
        };

      var iheattributetype = 
        new ColumnDefinition("iheattributetype", DataType.Integer)
        {
          Property = "_iheattributetype",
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

      // The lengths 80 and 255 match the CHAR(80) and CHAR(255) remarks on the string properties.
      var iheattributevalue = 
        new ColumnDefinition("iheattributevalue", DataType.Char, 255)
        {
          Property = "_iheattributevalue",
          IsPrimary = false, 
          IsIdentity = false, 
        };

      var indexDefinition = new IndexDefinition("iheattribute1", new[]{iheattributenum}, DbSpace.Default)
      { 
        IsUnique = true,
      };

      var tableDefinition =
        new TableDefinition(
          "iheattribute",
          new[]{iheattributenum, 
          iheattributedisplayname, 
          iheattributename, 
          iheparentattribute, 
          ihecontext, 
          iheattributetype, 
          flags, 
          iheattributevalue}, 
          new[]{indexDefinition},
          DbSpace.Default,
          typeof(iheattribute),
          "dranerel");

        return tableDefinition;
    }
  }
}
