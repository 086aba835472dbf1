/*
 * Property keys for file type elements: ID, display ID, name, file extension and MIME type, each
 * stored as its own name.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
  internal static partial class ElementProperties
  {
    internal static class FileType
    {
      public const string DisplayID = "DisplayID";
      public const string Extension = "Extension";
      public const string ID = "ID";
      public const string MIMEType = "MIMEType";
      public const string Name = "Name";
    }
  }
}
