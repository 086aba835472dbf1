namespace Meldanix.Common.Forms
{
    /// <summary>
    /// Names of the stored form values as the keyword panel adapters compare them.
    /// </summary>
    public static class FormKeyName
    {
        /// <summary>The stored fieldsource values (<see cref="FormFieldBase.FieldSource"/>).</summary>
        public static class FieldSourceType
        {
            public const long KEYWORD = FormFieldSource.Keyword;
            // The briefcase's name for a field with no keyword or property source: a value the
            // user enters.
            public const long Undefined = FormFieldSource.UserInput;
        }
    }
}
