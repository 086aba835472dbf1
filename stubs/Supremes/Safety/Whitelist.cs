// Stand-in for Supremes.Safety.Whitelist: the allowed tags, and the attributes allowed per tag
// (":all" for every tag).
using System;
using System.Collections.Generic;

namespace Supremes.Safety
{
    public class Whitelist
    {
        private const string AllTags = ":all";

        private readonly HashSet<string> tagNames = new HashSet<string>(StringComparer.Ordinal);
        private readonly Dictionary<string, HashSet<string>> attributes = new Dictionary<string, HashSet<string>>(StringComparer.Ordinal);

        /// <summary>A new whitelist that allows no tag and no attribute, only text.</summary>
        public static Whitelist None
        {
            get { return new Whitelist(); }
        }

        public Whitelist AddTags(params string[] tags)
        {
            if (tags == null)
                throw new ArgumentNullException(nameof(tags));
            foreach (string tagName in tags)
            {
                if (string.IsNullOrEmpty(tagName))
                    throw new ArgumentException("Tag name must not be empty.", nameof(tags));
                tagNames.Add(tagName);
            }
            return this;
        }

        /// <summary>Allows the attributes on the tag (which is allowed with them), or on every tag for ":all".</summary>
        public Whitelist AddAttributes(string tag, params string[] keys)
        {
            if (string.IsNullOrEmpty(tag))
                throw new ArgumentException("Tag name must not be empty.", nameof(tag));
            if (keys == null || keys.Length == 0)
                throw new ArgumentException("No attributes supplied.", nameof(keys));
            tagNames.Add(tag);
            if (!attributes.TryGetValue(tag, out HashSet<string> allowed))
            {
                allowed = new HashSet<string>(StringComparer.Ordinal);
                attributes.Add(tag, allowed);
            }
            foreach (string key in keys)
            {
                if (string.IsNullOrEmpty(key))
                    throw new ArgumentException("Attribute key must not be empty.", nameof(keys));
                allowed.Add(key);
            }
            return this;
        }

        internal bool IsSafeTag(string tag)
        {
            return tagNames.Contains(tag);
        }

        internal bool IsSafeAttribute(string tagName, string key)
        {
            if (attributes.TryGetValue(tagName, out HashSet<string> allowed) && allowed.Contains(key))
                return true;
            return tagName != AllTags && IsSafeAttribute(AllTags, key);
        }
    }
}
