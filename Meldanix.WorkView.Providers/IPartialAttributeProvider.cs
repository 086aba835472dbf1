/*
 * Declares lookups of partial attributes for a data source: one by its own ID, all of them, or
 * those of one partial given either as an ID or as an IPartial.
 */
namespace Meldanix.WorkView.Providers
{
    /// <summary>
    /// Looks up the attributes of partials.
    /// </summary>
    public interface IPartialAttributeProvider : IProviderBase
    {
        IPartialAttribute GetPartialAttributeByID(string dataSourceName, long partialAttributeID);
        ICoreObjectList<IPartialAttribute> GetPartialAttributesForPartial(string dataSourceName, long partialID);
        ICoreObjectList<IPartialAttribute> GetPartialAttributes(string dataSourceName);
        ICoreObjectList<IPartialAttribute> GetPartialAttributesForPartial(string dataSourceName, IPartial partial);
    }
}
