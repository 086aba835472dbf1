/*
 * Property keys for keyset elements.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
  internal static partial class ElementProperties
  {
    internal static class Keyset
    {
      public const string ID = "ID";
      /// <summary>
      /// This is the only key in this class whose name and value start with a lowercase letter.
      /// </summary>
      public const string isExternal = "isExternal";
      public const string KeywordTypes = "KeywordTypes";
      public const string Name = "Name";
      public const string PrimaryKeywordType = "PrimaryKeywordType";
    }
  }
}
