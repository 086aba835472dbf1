/*
 * Holds the string keys for barcode element properties as constants, nested in the partial
 * ElementProperties class that the compiler joins into one type.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
  internal static partial class ElementProperties
  {
    internal static class Barcode
    {
      public const string BarcodeTypeName = "BarcodeTypeName";
      public const string Height = "Height";
      public const string PositionX = "PositionX";
      public const string PositionY = "PositionY";
      public const string Value = "Value";
      public const string Width = "Width";
    }
  }
}
