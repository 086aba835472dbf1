/*
 * Embedded frame settings: size, background and label strings, label visibility, and flags for
 * seamless display, refresh, full screen, advanced settings and URL encoding. It also has five
 * sandbox permissions for scripts, forms, top navigation, same origin and presentation, and its
 * WVResource loads asynchronously.
 */
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.WorkView;

namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    public interface IConfigIFrameComponent : IConfigComponent, INotifyPropertyChanged
    {
        string Width { get; set; }
        string Height { get; set; }
        string BackgroundColor { get; set; }
        string Label { get; set; }
        bool ShowLabel { get; set; }

        bool Seamless { get; set; }
        bool AllowRefresh { get; set; }
        bool AllowFullscreen { get; set; }
        bool AllowAdvancedSettings { get; set; }
        bool SandboxAllowScripts { get; set; }
        bool SandboxAllowForms { get; set; }
        bool SandboxAllowTopNavigation { get; set; }
        bool SandboxAllowSameOrigin { get; set; }
        bool SandboxAllowPresentation { get; set; }
        bool EnableUrlEncoding { get; set; }

        Task<WVResource> GetResourceAsync(CancellationToken cancellation = default);
    }
}
