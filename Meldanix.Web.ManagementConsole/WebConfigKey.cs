/*
 * Pairs a configuration key name with its section and an optional value; equality and hashing use
 * only name and section, ignoring case, so Value never affects a match.
 */
using System;

namespace Meldanix.Web.ManagementConsole
{
    public class WebConfigKey
    {
        public string KeyName { get; set; }
        public string Section { get; set; }
        public string Value { get; set; }

        public WebConfigKey(string name, string section)
        {
            KeyName = name;
            Section = section;
        }

        public WebConfigKey(string name, string section, string value)
        {
            KeyName = name;
            Section = section;
            Value = value;
        }

        public override int GetHashCode()
        {
            // Null parts hash as empty strings, using the same case-insensitive comparison as
            // Equals so equal keys hash alike.
            return StringComparer.InvariantCultureIgnoreCase.GetHashCode(KeyName ?? string.Empty)
                ^ StringComparer.InvariantCultureIgnoreCase.GetHashCode(Section ?? string.Empty);
        }

        public override bool Equals(object obj)
        {
            WebConfigKey other = obj as WebConfigKey;
            if (other != null)
            {
                return KeyName.Equals(other.KeyName, StringComparison.InvariantCultureIgnoreCase)
                    && Section.Equals(other.Section, StringComparison.InvariantCultureIgnoreCase);
            }
            // Other types and null fall to reference equality, which is false here.
            return base.Equals(obj);
        }
    }
}
