/*
 * Property-key constants for barcode field elements.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
  internal static partial class ElementProperties
  {
    internal static class BarcodeField
    {
      /// <summary>
      /// The key text is "DocumentType", without the ID suffix that the constant name carries.
      /// </summary>
      public const string DocumentTypeID = "DocumentType";
      public const string IDString = "IDString";
    }
  }
}
