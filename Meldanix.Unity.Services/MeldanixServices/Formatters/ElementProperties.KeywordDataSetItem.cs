/*
 * Property keys for keyword data set items.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
  internal static partial class ElementProperties
  {
    internal static class KeywordDataSetItem
    {
      public const string AlphaNumValue = "AlphaNumValue";
      public const string DecimalValue = "DecimalValue";
      /// <summary>
      /// The key text is "KeywordType", matching Keyword.KeywordType, despite the ID suffix on this
      /// constant.
      /// </summary>
      public const string KeywordTypeID = "KeywordType";
      public const string SmallNumValue = "SmallNumValue";
    }
  }
}
