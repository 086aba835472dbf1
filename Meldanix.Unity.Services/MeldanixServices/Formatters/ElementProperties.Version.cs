/*
 * Property keys for version elements: ID, the revision and rendition it refers to, and the release
 * name, date and releasing user ID.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
  internal static partial class ElementProperties
  {
    internal static class Version
    {
      public const string ID = "ID";
      public const string ReleaseDate = "ReleaseDate";
      public const string ReleaseName = "ReleaseName";
      public const string ReleaseUserID = "ReleaseUserID";
      public const string RenditionID = "RenditionID";
      public const string RevisionID = "RevisionID";
    }
  }
}
