/*
 * Declares partial attribute reads for a data source: all, or one by attribute id.
 */
namespace Meldanix.WorkView.Data
{
    internal interface IPartialAttributeDataAccess
    {
        ICoreObjectList<IPartialAttribute> GetPartialAttributes(string dataSourceName);
        IPartialAttribute GetPartialAttributeByID(string dataSourceName, long attributeID);
    }
}
