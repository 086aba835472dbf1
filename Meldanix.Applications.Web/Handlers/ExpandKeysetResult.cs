using System.Collections.Generic;

using Meldanix.Types;

namespace Meldanix.Applications.Web.Handlers
{
    /// <summary>
    /// What expanding an autofill keyset on a primary value gave: the result element's values,
    /// keyed by their names, and one row for each element of its lists (the keyset rows found).
    /// </summary>
    public class ExpandKeysetResult
    {
        public ExpandKeysetResult(Element result)
        {
            Values = ElementValues.Read(result);
            Rows = new List<Dictionary<string, string>>();
            if (result != null)
            {
                foreach (System.Collections.DictionaryEntry entry in result.Properties)
                {
                    ElementList rows = entry.Value as ElementList;
                    if (rows != null)
                    {
                        foreach (Element row in rows)
                        {
                            Rows.Add(ElementValues.Read(row));
                        }
                    }
                }
            }
        }

        public Dictionary<string, string> Values { get; private set; }

        public List<Dictionary<string, string>> Rows { get; private set; }
    }
}
