/*
 * Holds a set of masks and exports them as an ElementList named 'TemplateFieldMask', one element
 * per mask from its ToElement, in list order.
 */
using System.Collections.Generic;
using Meldanix.Types;

namespace Meldanix.DocumentComposition.Shared.Data
{
    public class TemplateFieldMaskList : List<TemplateFieldMask>
    {
        public ElementList ToElementList()
        {
            var maskList = new ElementList("TemplateFieldMask");
            foreach (var mask in this)
            {
                maskList.Add(mask.ToElement());
            }
            return maskList;
        }
        
    }
}
