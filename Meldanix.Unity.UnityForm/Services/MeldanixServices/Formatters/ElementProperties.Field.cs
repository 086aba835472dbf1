/*
 * Property keys for a Unity Form field element: its name, one value key for each data kind, and
 * the currency format. SmallNumericValue and AlphaNumericValue differ in text from Keyword's
 * SmallNumValue and AlphaNumValue.
 */
namespace Meldanix.Unity.UnityForm.Services.MeldanixServices.Formatters
{
  internal static partial class ElementProperties
  {
    internal static class Field
    {
      public const string AlphaNumericValue = "AlphaNumericValue";
      public const string BooleanValue = "BooleanValue";
      public const string CurrencyFormat = "CurrencyFormat";
      public const string DateTimeValue = "DateTimeValue";
      public const string DecimalValue = "DecimalValue";
      public const string FloatValue = "FloatValue";
      public const string Name = "Name";
      public const string SmallNumericValue = "SmallNumericValue";
    }
  }
}
