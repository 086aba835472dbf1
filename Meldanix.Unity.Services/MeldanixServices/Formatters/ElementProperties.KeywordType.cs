/*
 * Property-key constants for keyword type elements, covering data type and length, mask, currency
 * format, default value, case sensitivity, full-field and data set rules, keyset, drop-down
 * support and translated name.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
  internal static partial class ElementProperties
  {
    internal static class KeywordType
    {
      public const string CaseSensitive = "CaseSensitive";
      public const string CurrencyFormat = "CurrencyFormat";
      public const string DataLength = "DataLength";
      public const string DataType = "DataType";
      public const string DefaultValue = "DefaultValue";
      public const string FullFieldRequired = "FullFieldRequired";
      public const string ID = "ID";
      public const string KeysetID = "KeysetID";
      public const string KeywordMustExistInDataSet = "KeywordMustExistInDataSet";
      public const string Mask = "Mask";
      public const string Name = "Name";
      public const string Static = "Static";
      public const string TranslatedName = "TranslatedName";
      public const string UseDataSet = "UseDataSet";
      /// <summary>
      /// Declared last, outside the alphabetical order of the other keys; its position does not
      /// affect its value.
      /// </summary>
      public const string AllowsDropDownList = "AllowsDropDownList";
    }
  }
}
