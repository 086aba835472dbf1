/*
 * Property-key constants for currency format elements; every value matches its constant's name
 * except IsoName.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
  internal static partial class ElementProperties
  {
    internal static class CurrencyFormat
    {
      public const string CurrencyFormatID = "CurrencyFormatID";
      public const string CurrencyFormatName = "CurrencyFormatName";
      public const string CurrencyMask = "CurrencyMask";
      public const string CurrencySymbol = "CurrencySymbol";
      public const string DecimalPlaces = "DecimalPlaces";
      public const string DecimalSymbol = "DecimalSymbol";
      public const string GroupDigits = "GroupDigits";
      public const string GroupSymbol = "GroupSymbol";
      /// <summary>
      /// The key is "ISOCurrencyName", longer than the constant name, so a search for one spelling
      /// will not find the other.
      /// </summary>
      public const string IsoName = "ISOCurrencyName";
    }
  }
}
