/*
 * Adds an extension that passes a property list and a message item ID to the data access's
 * DeleteAndOverwritePreviousProperties, creating a new data access for the given data source on
 * each call.
 */
using FenteLor;

namespace Meldanix.Integrations.EISWorkflowMessaging
{
    public static class EisMessageItemPropertiesExtension
    {
        public static void DeleteAndOverwritePreviousProperties(this EisMessageItemProperties properties, string dataSourceName, long msgItemID)
        {
            EISMessageItemDataAccess eisMessageItemDataAccess = new EISMessageItemDataAccess(dataSourceName);
            eisMessageItemDataAccess.DeleteAndOverwritePreviousProperties(msgItemID, properties);
        }
    }
}
