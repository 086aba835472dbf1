/*
 * Parameter collection whose own Remove and RemoveAt methods throw NotSupportedException, so
 * callers that use this type can add parameters but cannot take them out again.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Meldanix.Controls.Web.DataSources
{
    public class AddOnlyParameterCollection : ParameterCollection
    {
        public void Remove(Parameter parameter)
        {
            throw new NotSupportedException("Parameter collections derived from AddOnlyParameterCollection do not allow for the removal of parameters.");
        }

        public void RemoveAt(int index)
        {
            throw new NotSupportedException("Parameter collections derived from AddOnlyParameterCollection do not allow for the removal of parameters.");
        }
    }
}
