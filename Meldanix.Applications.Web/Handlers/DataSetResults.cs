using System.Collections.Generic;

using Meldanix.Types;

namespace Meldanix.Applications.Web.Handlers
{
    /// <summary>
    /// The values of a form field's data set, as the form's script reads them: one string for each
    /// element of the service's "values" list, its "value", in the service's order.
    /// </summary>
    public class DataSetResults
    {
        public DataSetResults(ElementList values)
        {
            Values = new List<string>();
            if (values != null)
            {
                foreach (Element value in values)
                {
                    Values.Add(value.GetRequestProperty("value", string.Empty));
                }
            }
        }

        public List<string> Values { get; private set; }
    }
}
