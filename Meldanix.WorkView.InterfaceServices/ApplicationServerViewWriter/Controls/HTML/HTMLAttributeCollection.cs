/*
 * Keyed collections hold an element's attributes, data-* values, class names and inline styles,
 * and each replaces an earlier entry instead of throwing on a duplicate. The three dictionaries
 * lower-case their keys with the invariant culture, so "Title" and "title" address one entry. The
 * attribute and data collections also drop empty values.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML
{
    public class HTMLAttributeCollection : Dictionary<string, object>
    {
        /// <summary>
        /// A value whose ToString is null or empty removes any existing entry and adds nothing,
        /// unless byPassEmptyValueCheck is set. For example, Add("ID", "x") followed by Add("id",
        /// "") leaves no id key. A null key throws from ToLowerInvariant.
        /// </summary>
        public void Add(string key, object value, bool byPassEmptyValueCheck = false)
        {
            string lowerCaseKey = key.ToLowerInvariant();

            if (Keys.Contains(lowerCaseKey))
            {
                Remove(lowerCaseKey);
            }

            if (byPassEmptyValueCheck || (value != null && value.ToString().IsNotNullOrEmpty()))
                base.Add(lowerCaseKey, value);
        }

        /// <summary>
        /// Adds each attribute through Add, with its lower-casing and empty-value rule.
        /// </summary>
        public void AddRange(IEnumerable<KeyValuePair<string, object>> attributes)
        {
            foreach (KeyValuePair<string, object> attribute in attributes)
            {
                Add(attribute.Key, attribute.Value);
            }
        }
    }

    public class HTMLDataAttributeCollection : Dictionary<string, string>
    {
        /// <summary>
        /// Declared new, so this replace-and-skip-empty rule applies only when called through this
        /// type; through a Dictionary reference the base Add runs and throws on a duplicate key.
        /// </summary>
        public new void Add(string key, string value)
        {
            string lowerCaseKey = key.ToLowerInvariant();

            if (Keys.Contains(lowerCaseKey))
            {
                Remove(lowerCaseKey);
            }

            if (value.IsNotNullOrEmpty())
                base.Add(lowerCaseKey, value);
        }
    }

    public class HTMLClassCollection : List<string>
    {
        /// <summary>
        /// Re-adding an existing name moves it to the end, so ["a","b"] plus "a" gives ["b","a"].
        /// Matching is case-sensitive.
        /// </summary>
        public new void Add(string classname)
        {
            if (Contains(classname))
            {
                Remove(classname);
            }

            base.Add(classname);
        }
    }

    public class HTMLStyleCollection : Dictionary<string, string>
    {
        public new void Add(string key, string value)
        {
            string lowerCaseKey = key.ToLowerInvariant();

            if (Keys.Contains(lowerCaseKey))
            {
                Remove(lowerCaseKey);
            }

            base.Add(lowerCaseKey, value);
        }

        /// <summary>
        /// Adds each declaration through Add, so a later one replaces an earlier one of the same
        /// key. A null source adds nothing.
        /// </summary>
        public void AddRange(IEnumerable<KeyValuePair<string, string>> styles)
        {
            if (styles == null)
            {
                return;
            }

            foreach (KeyValuePair<string, string> style in styles)
            {
                Add(style.Key, style.Value);
            }
        }
    }
}
