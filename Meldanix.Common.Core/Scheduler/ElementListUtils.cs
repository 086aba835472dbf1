using System;
using System.Collections.Generic;
using Meldanix.Types;

namespace Meldanix.Common.Core.Scheduler {
    /// <summary>Turns lists of values into element lists for a service request.</summary>
    public static class ElementListUtils {
        /// <summary>One "ID" element per id, in order; an empty or null list gives an empty element list.</summary>
        public static ElementList ConvertInt64ListToElementList(IEnumerable<long> idList) {
            var elementList = new ElementList("ID");
            foreach (long id in idList ?? new long[0]) {
                var element = new Element();
                element["ID"] = id;
                elementList.Add(element);
            }
            return elementList;
        }
    }
}
