namespace Meldanix.Common.Forms
{
    public abstract class FormFieldBase
    {
        /// <summary>The field key (uffieldkey) the form finds the field by.</summary>
        public string ID { get; set; }
    }
}
