/*
 * Declares one query: filter layout settings for a session, a filter ID and a LayoutType.
 */
namespace Meldanix.WorkView.Providers
{
    public interface IFilterUserOverrideModelProvider : IProviderBase
    {
        ICoreObjectList<IFilterUserOverrideModel> GetFilterLayoutSettings(ISession session, long filterID, LayoutType layoutType);
    }
}
