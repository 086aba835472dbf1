using Meldanix.Data.Legacy;
using Meldanix.Types;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    /// <summary>
    /// Typed list of the per level numbering items of a number type.
    /// </summary>
    public class NumberTypeItemList : DataObjectList<NumberTypeItem>
    {
        /// <summary>
        /// Converts this list member class to an element list (to be used in the HandlerPlugin)
        /// </summary>
        /// <returns>The list of number type items converted to an element list</returns>
        public ElementList ToElementList()
        {
            // Each entry is named "NumberTypeItem", the same as the element each item builds.
            var elementList = new ElementList("NumberTypeItem");

            // Keeps the list order, so levels come out in the order the data access layer returned
            // them.
            foreach (NumberTypeItem numberTypeItem in this)
            {
                elementList.Add(numberTypeItem.ToElement());
            }

            return elementList;
        }

    }
}
