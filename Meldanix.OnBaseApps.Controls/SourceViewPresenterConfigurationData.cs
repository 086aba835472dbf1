using Meldanix.OnBaseApps.Attributes;
using Meldanix.OnBaseApps.Operations;
namespace Meldanix.OnBaseApps.Controls
{
    /// <summary>
    /// Component for Source View Presenter's galaxy images and configuration data
    /// </summary>
    [ControlSelector("hy-source-view-presenter")]
    public class SourceViewPresenterConfigurationData  : IControlConfigurationData {}
}
