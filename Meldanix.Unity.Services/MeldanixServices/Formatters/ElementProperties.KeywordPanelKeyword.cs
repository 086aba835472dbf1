/*
 * Property keys for keywords shown on a keyword panel, covering identity, data type and length,
 * mask, currency format, keyset, cascading data set, distribution type, the static and
 * IsSIKGMember flags, and the value.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
  internal static partial class ElementProperties
  {
    internal static class KeywordPanelKeyword
    {
      public const string CascadingDataSetID = "CascadingDataSetID";
      public const string CurrencyFormat = "CurrencyFormat";
      public const string DataLength = "DataLength";
      public const string DataType = "DataType";
      public const string DistributionType = "DistributionType";
      public const string ID = "ID";
      public const string IsSIKGMember = "IsSIKGMember";
      public const string KeysetID = "KeysetID";
      public const string Mask = "Mask";
      public const string Name = "Name";
      public const string Static = "Static";
      /// <summary>
      /// The same "Value" text is also used by Barcode, DisplayColumn and SecurityKeyword.
      /// </summary>
      public const string Value = "Value";
    }
  }
}
