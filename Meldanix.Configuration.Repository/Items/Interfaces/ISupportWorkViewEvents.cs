/*
 * Contract for a repository item that carries WorkView event hooks: it lists the event types it
 * supports, returns its workflow events asynchronously, and exposes Unity script hooks that
 * callers can switch active or delete.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.WorkView;
using Meldanix.Workflow;

namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    public interface ISupportWorkViewEvents : IRepositoryItem
    {
        IEnumerable<WorkViewSupportedEventType> SupportedEventTypes { get; }

        Task<IEnumerable<WFEvent>> GetWorkflowEventsAsync(CancellationToken cancellation);

        IEnumerable<WVUnityScriptHookInfo> UnityScriptEvents { get; }

        WorkflowEventSource WorkflowEventSource { get; }

        Task SetUnityScriptEventActiveStatusAsync(UnityScriptType scriptType, bool setActive, CancellationToken cancellation);

        /// <summary>
        /// The script type together with a Unity project ID selects which hook to delete.
        /// </summary>
        Task DeleteUnityScriptEventAsync(UnityScriptType scriptType, long unityProjectID, CancellationToken cancellation);
    }
}
