/*
 * Property keys for Unity Form field definitions: identity, data type, mask, maximum length,
 * default value, required flag, data set, currency format, and the source and source parameter of
 * the value.
 */
namespace Meldanix.Unity.UnityForm.Services.MeldanixServices.Formatters
{
  internal static partial class ElementProperties
  {
    internal static class FieldDefinition
    {
      /// <summary>
      /// Spelled with "Id", unlike the "ID" in DataSetID; the exact casing is part of the key text.
      /// </summary>
      public const string CurrencyFormatId = "CurrencyFormatId";
      public const string DataSetID = "DataSetID";
      public const string DataType = "DataType";
      public const string DefaultValue = "DefaultValue";
      public const string ID = "ID";
      public const string Mask = "Mask";
      public const string MaximumLength = "MaximumLength";
      public const string Name = "Name";
      public const string Required = "Required";
      /// <summary>
      /// Source and SourceParam are separate keys, and the InternalFieldSource comments describe
      /// the value as read from what SourceParam names.
      /// </summary>
      public const string Source = "Source";
      public const string SourceParam = "SourceParam";
      public const string ValueMustExistInDatabase = "ValueMustExistInDatabase";
    }
  }
}
