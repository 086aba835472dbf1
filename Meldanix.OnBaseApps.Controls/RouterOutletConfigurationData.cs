using Meldanix.OnBaseApps.Attributes;
using Meldanix.OnBaseApps.Operations;
namespace Meldanix.OnBaseApps.Controls
{
    /// <summary>
    /// Component for Router Outlet page layout component
    /// </summary>
    [ControlSelector("x-flex-router-outlet")]
    public class RouterOutletConfigurationData : IControlConfigurationData{}
}
