using Meldanix.Common.Forms;

namespace Meldanix.Common.Core.UnityForms.Translations
{
    /// <summary>
    /// A form string that cannot be written to a translation file because it holds the separator.
    /// </summary>
    public class UntranslatableItem
    {
        public string ID { get; set; }
        public UnityFormStringType StringType { get; set; }
        public long TemplateID { get; set; }
        public long TemplateRevision { get; set; }
        public string UntranslatableValue { get; set; }
    }
}
