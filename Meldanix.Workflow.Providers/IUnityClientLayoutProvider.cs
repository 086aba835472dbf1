/*
 * Creates layout settings either from a named-layout ID or from a user number and a layout type.
 */
using Meldanix.Workflow.Canvas;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Providers {
    public interface IUnityClientLayoutProvider {
        INamedLayoutSetting CreateNamedLayout(string dataSourceName, long id);
        IUserLayoutSetting CreateUserLayout(string dataSourceName, long usernum, LayoutType layoutType);
    }
}
