namespace Meldanix.Common.Forms
{
    /// <summary>
    /// The source of a keyword mapped onto an attached document.
    /// </summary>
    public class AttachmentMappingSource
    {
        public AttachmentKeywordMappingType Type { get; set; }

        /// <summary>
        /// The source's identifier: the field key of a form field, or the number of the keyword
        /// type or key set the type names.
        /// </summary>
        public string ID { get; set; }

        public string StaticValue { get; set; }

        /// <summary>The form field of a <see cref="AttachmentKeywordMappingType.FormField"/> source.</summary>
        public FormFieldBase Field { get; set; }
    }
}
