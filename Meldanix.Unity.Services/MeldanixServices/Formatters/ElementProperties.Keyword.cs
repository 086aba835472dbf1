/*
 * Property keys for keyword elements. There is a separate value key for each value kind, plus keys
 * for the keyword type, currency format, blank flag, mask and LzdStr.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
  internal static partial class ElementProperties
  {
    internal static class Keyword
    {
      public const string AlphaNumValue = "AlphaNumValue";
      public const string CurrencyFormat = "CurrencyFormat";
      public const string DateTimeValue = "DateTimeValue";
      public const string DecimalValue = "DecimalValue";
      public const string FloatValue = "FloatValue";
      public const string IsBlank = "IsBlank";
      public const string KeywordType = "KeywordType";
      public const string LzdStr = "LzdStr";
      public const string SmallNumValue = "SmallNumValue";
      /// <summary>
      /// Declared after SmallNumValue, outside the alphabetical order the other keys follow; the
      /// order has no effect on const values.
      /// </summary>
      public const string MaskValue = "MaskValue";
    }
  }
}
