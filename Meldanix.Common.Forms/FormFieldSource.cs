namespace Meldanix.Common.Forms
{
    /// <summary>
    /// The stored fieldsource values (<see cref="FormFieldBase.FieldSource"/>) under the names the
    /// form handlers compare them by.
    /// </summary>
    public static class FormFieldSource
    {
        public const long UserInput = (long)Forms.FieldSource.Data;
        public const long Static = (long)Forms.FieldSource.Keywords;
        public const long Keyword = (long)Forms.FieldSource.Keywords;
        public const long Property = (long)Forms.FieldSource.DocumentProperty;
    }
}
