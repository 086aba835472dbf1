/*
 * Property-key constants for folder elements, covering ID, name, type, parent folder, creator,
 * create and modified dates and keyword records; each value matches its constant's name.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
  internal static partial class ElementProperties
  {
    internal static class Folder
    {
      public const string CreateDate = "CreateDate";
      public const string CreatedBy = "CreatedBy";
      public const string FolderType = "FolderType";
      public const string ID = "ID";
      public const string KeywordRecords = "KeywordRecords";
      public const string ModifiedDate = "ModifiedDate";
      public const string Name = "Name";
      public const string ParentFolderID = "ParentFolderID";
    }
  }
}
