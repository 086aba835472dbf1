using System;
using System.Collections;
using System.Collections.Generic;

using Meldanix.Types;

namespace Meldanix.Applications.Web.Handlers
{
    /// <summary>
    /// The plain values of an element, keyed by their names, as the form results hand them to the
    /// form's script; lists and child elements are left out.
    /// </summary>
    internal static class ElementValues
    {
        internal static Dictionary<string, string> Read(Element element)
        {
            var values = new Dictionary<string, string>();
            if (element != null)
            {
                foreach (DictionaryEntry entry in element.Properties)
                {
                    if (!(entry.Value is ElementList) && !(entry.Value is Element))
                    {
                        values[Convert.ToString(entry.Key)] = Convert.ToString(entry.Value);
                    }
                }
            }
            return values;
        }
    }
}
