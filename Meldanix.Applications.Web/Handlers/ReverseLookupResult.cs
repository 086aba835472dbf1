using System.Collections.Generic;

using Meldanix.Types;

namespace Meldanix.Applications.Web.Handlers
{
    /// <summary>
    /// What a reverse lookup found: one entry for each element of the service's result list, its
    /// values keyed by their names, for the form to fill its fields from.
    /// </summary>
    public class ReverseLookupResult
    {
        public List<Dictionary<string, string>> Results { get; set; } = new List<Dictionary<string, string>>();

        public static ReverseLookupResult DeserializeElementList(ElementList elementList)
        {
            var result = new ReverseLookupResult();
            if (elementList != null)
            {
                foreach (Element element in elementList)
                {
                    result.Results.Add(ElementValues.Read(element));
                }
            }
            return result;
        }
    }
}
