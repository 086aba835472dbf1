/*
 * Declares reads of mobile component properties, either all of them or per component ID.
 */
namespace Meldanix.WorkView.Providers
{
    public interface IMobileComponentPropProvider
    {
        ICoreObjectList<IMobileComponentProp> GetMobileComponentProps(string dataSourceName);
        ICoreObjectList<IMobileComponentProp> GetMobileComponentPropsForComponent(string dataSourceName, long componentId);
        /// <summary>
        /// Adds an explicit IUser to the per-component query; the next overload has the same
        /// parameters without the user, under a NonCache name.
        /// </summary>
        ICoreObjectList<IMobileComponentProp> GetMobileComponentPropsForComponent(string dataSourceName, IUser user, long componentId);
        ICoreObjectList<IMobileComponentProp> GetMobileComponentPropsForComponentNonCache(string dataSourceName, long componentId);
    }
}
