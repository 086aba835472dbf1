namespace Meldanix.Common.Forms
{
    /// <summary>
    /// A form field that holds data of its own (a single field or a repeater of fields), as
    /// opposed to an attachment, signature or calculated field.
    /// </summary>
    public abstract class DataFormField : FormFieldBase
    {
        /// <summary>What a value that does not convert to the field's type becomes.</summary>
        public ConvertValueFallback ConvertFallback { get; set; }
    }
}
