using System.Collections.Generic;
using Meldanix.Common.Forms;

namespace Meldanix.Common.Core.UnityForms.Translations
{
    /// <summary>
    /// An exported string's translation and the form revisions that use it.
    /// </summary>
    public class TranslationUsage
    {
        public UnityFormStringType StringType { get; set; }
        public string ID { get; set; }
        public string TranslatedValue { get; set; }
        public List<long> Revisions { get; set; } = new List<long>();
    }
}
