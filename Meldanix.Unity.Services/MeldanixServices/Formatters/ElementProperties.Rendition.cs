/*
 * Property keys for rendition elements: comment, creator, creation date, file type, file extension
 * and page count.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
  internal static partial class ElementProperties
  {
    internal static class Rendition
    {
      public const string Comment = "Comment";
      public const string CreatedBy = "CreatedBy";
      public const string CreationDate = "CreationDate";
      public const string FileType = "FileType";
      /// <summary>
      /// Declared after FileType, breaking the alphabetical order, which does not change either
      /// value.
      /// </summary>
      public const string FileExtension = "FileExtension";
      public const string NumberOfPages = "NumberOfPages";
    }
  }
}
