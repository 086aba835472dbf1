/*
 * Short lowercase property keys for document history elements, each equal to its constant's name.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
  internal static partial class ElementProperties
  {
    internal static class DocumentHistory
    {
      public const string act = "act";
      public const string dt = "dt";
      public const string msg = "msg";
      public const string uID = "uID";
    }
  }
}
