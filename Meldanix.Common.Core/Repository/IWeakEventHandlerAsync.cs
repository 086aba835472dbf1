using System.Threading.Tasks;

namespace Meldanix.Common.Core.Repository
{
    /// <summary>
    /// An event handler held without keeping its target alive.
    /// </summary>
    public interface IWeakEventHandlerAsync<TEventArgs>
    {
        /// <summary>
        /// Runs the handler and gives true, or gives false without running it when its target has
        /// been collected, so that the caller can drop it.
        /// </summary>
        Task<bool> TryInvokeAsync(object sender, TEventArgs args);
    }
}
