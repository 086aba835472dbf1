using System.Collections.Generic;

namespace Meldanix.Common.Core.UnityForms.CustomActions
{
    /// <summary>One action of a custom action (a ufuseraction row) with its options (ufuseractionoption rows).</summary>
    public class FormUserAction : IFormAction
    {
        public long ID { get; set; }
        public long Type { get; set; }

        /// <summary>The options by name, in stored order.</summary>
        public List<KeyValuePair<string, string>> Options { get; } = new List<KeyValuePair<string, string>>();

        public IEnumerable<KeyValuePair<string, string>> GetOptions()
        {
            return Options;
        }

        /// <summary>
        /// The text of the first option the action holds (its name and value), which is the text a
        /// translation replaces; false when it has none.
        /// </summary>
        public bool GetTranslatableText(ref string optionType, ref string optionText)
        {
            foreach (KeyValuePair<string, string> option in Options)
            {
                if (!string.IsNullOrEmpty(option.Value))
                {
                    optionType = option.Key;
                    optionText = option.Value;
                    return true;
                }
            }
            return false;
        }
    }
}
