/*
 * Forwards mobile component lookups to the component property data access with no caching or
 * validation added. One call returns a stored property string for a component; the other returns
 * the class ID tied to a component.
 */
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Services;

namespace Meldanix.WorkView.Core.Services
{
    internal class MobileComponentService : IMobileComponentService
    {
        private readonly IMobileComponentPropDataAccess _mobileComponentPropDataAccess;

        public MobileComponentService(IMobileComponentPropDataAccess mobileComponentPropDataAccess)
        {
            _mobileComponentPropDataAccess = mobileComponentPropDataAccess;
        }

        public string GetComponentPropertyFromComponentAndComponentProperty(string dataSourceName, ComponentProperty componentProperty, long mobileComponentId)
        {
            // The data access takes the component ID before the property, the reverse of this
            // method's parameter order.
            return _mobileComponentPropDataAccess.GetComponentPropertyFromComponentAndComponentProperty(dataSourceName, mobileComponentId, componentProperty);
        }

        public long GetClassIdFromComponent(string dataSourceName, long mobileComponentId)
        {
            return _mobileComponentPropDataAccess.GetClassIdFromComponent(dataSourceName, mobileComponentId);
        }
    }
}
