using System.Collections.Generic;

namespace Meldanix.Common.Core.UnityForms.CustomActions
{
    /// <summary>One condition of a custom action (a ufusercondition row) with its options.</summary>
    public class FormUserCondition : IFormCondition
    {
        public long Connector { get; set; }
        public long ID { get; set; }
        /// <summary>The condition group the condition is in (ufparentnum); 0 at the top.</summary>
        public long Parentnum { get; set; }
        public long Type { get; set; }

        public List<KeyValuePair<string, string>> Options { get; } = new List<KeyValuePair<string, string>>();

        public IEnumerable<KeyValuePair<string, string>> GetOptions()
        {
            return Options;
        }
    }
}
