/*
 * Snippet component with width and height strings whose WVResource is fetched asynchronously, with
 * optional cancellation.
 */
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.WorkView;

namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    public interface IConfigSnippetComponent : IConfigComponent, INotifyPropertyChanged
    {
        string Width { get; set; }
        string Height { get; set; }

        Task<WVResource> GetResourceAsync(CancellationToken cancellation = default);
    }
}
