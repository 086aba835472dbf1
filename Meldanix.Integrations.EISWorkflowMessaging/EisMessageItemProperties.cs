/*
 * Holds the property rows of one message item. LoadProperties fills the list through the data
 * access for the given item ID and usage, which EISMessageItem does lazily.
 */
using Meldanix.Data.Legacy;

namespace Meldanix.Integrations.EISWorkflowMessaging
{
    public class EisMessageItemProperties : DataObjectList<EisMessageItemProperty>
    {
        public static EisMessageItemProperties LoadProperties(string dataSourceName, long msgItemID, EisMessageItemProperty.MessageItemPropertyUsage propertyUsage)
        {
            EISMessageItemDataAccess eisMessageItemDataAccess = new EISMessageItemDataAccess(dataSourceName);
            return eisMessageItemDataAccess.GetPropertyList(msgItemID, propertyUsage);
        }
    }
}
