/*
 * Hyperlink settings: size, label, alignment and background strings, a long tab index, a resource
 * ID, and flags for advanced settings, disabling no-opener and URL encoding. The WVResource is
 * loaded asynchronously, and text alignment has its own style displayer.
 */
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using static Meldanix.Configuration.Repository.Items.Helpers.WVStyleDisplayer;
using Meldanix.WorkView;

namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    public interface IConfigHyperlinkComponent : IConfigComponent, INotifyPropertyChanged, ICSSClass, IDesignStyleable
    {
        string Width { get; set; }
        string Height { get; set; }
        ItemID ResourceID { get; set; }
        string Label { get; set; }
        string TextAlignment { get; set; }
        string BackgroundColor { get; set; }
        long TabIndex { get; set; }

        bool AllowAdvancedSettings { get; set; }
        bool DisableNoOpener { get; set; }
        bool EnableUrlEncoding { get; set; }

        Task<WVResource> GetResourceAsync(CancellationToken cancellation = default);

        WVComboboxStyleDisplayer GetTextAlignmentStyleDisplayer();
    }
}
