namespace Meldanix.Common.Forms
{
    public abstract class FormFieldBase
    {
        /// <summary>The field key (uffieldkey) the form finds the field by.</summary>
        public string ID { get; set; }

        /// <summary>Where the field's value comes from (the uffield row's fieldsource column).</summary>
        public long FieldSource { get; set; }

        /// <summary>
        /// What the source names, such as the keyword type of a keyword field; some sources
        /// hold several parts separated by '|'.
        /// </summary>
        public string FieldSourceParameter { get; set; }
    }
}
