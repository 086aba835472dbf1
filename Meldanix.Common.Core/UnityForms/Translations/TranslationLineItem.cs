using System.Collections.Generic;
using Meldanix.Common.Forms;

namespace Meldanix.Common.Core.UnityForms.Translations
{
    /// <summary>
    /// One line of a translation file: a form's string, the revisions that use it, its text and
    /// its translation.
    /// </summary>
    public class TranslationLineItem
    {
        public long FormId { get; set; }
        public UnityFormStringType StringType { get; set; }
        public string ID { get; set; }
        public List<long> Revisions { get; set; } = new List<long>();
        public string BaseValue { get; set; }
        public string TranslatedValue { get; set; }
    }
}
