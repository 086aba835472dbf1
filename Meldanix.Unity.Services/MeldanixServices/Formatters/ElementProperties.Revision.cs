/*
 * Property keys for revision elements; renditions is lowercase in both name and value, unlike the
 * other two keys.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
  internal static partial class ElementProperties
  {
    internal static class Revision
    {
      public const string DefaultRenditionFileType = "DefaultRenditionFileType";
      public const string ID = "ID";
      public const string renditions = "renditions";
    }
  }
}
