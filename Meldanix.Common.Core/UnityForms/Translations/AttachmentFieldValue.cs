namespace Meldanix.Common.Core.UnityForms.Translations
{
    public class AttachmentFieldValue
    {
        public object DocumentStatus { get; set; }
    }
}
