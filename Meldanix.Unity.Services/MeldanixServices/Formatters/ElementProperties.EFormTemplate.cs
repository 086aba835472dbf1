/*
 * Short camel-case property keys for e-form template elements, each equal to its constant's name.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
  internal static partial class ElementProperties
  {
    internal static class EFormTemplate
    {
      public const string docID = "docID";
      public const string dtID = "dtID";
      public const string revID = "revID";
    }
  }
}
