using System;
using System.Threading;
using Meldanix.Common.Core.Configuration;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    /// <summary>
    /// Contract shared by workflow actions and rules; combines task behaviour with lifecycle, API
    /// task and scoped-under placement.
    /// </summary>
    public interface IActionOrRule : ITaskItem, ILifeCycleScope, IApiTaskScope, IScopedUnder
    {
        /// <summary>
        /// Identifies the task type; changing it through SetTaskTypeIDAsync raises
        /// TaskTypeIDChanged.
        /// </summary>
        System.Guid TaskTypeID { get; }

        System.Threading.Tasks.Task<ITaskConfiguration> GetConfigurationAsync(CancellationToken cancellation);
        System.Threading.Tasks.Task<PropertyBagType> GetPropertyBagTypeAsync(CancellationToken cancellation);
        void SetPropertyBagType(PropertyBagType value);

        /// <summary>
        /// The optional path is null when the caller supplies none.
        /// </summary>
        System.Threading.Tasks.Task SetTaskTypeIDAsync(System.Guid id, RepositoryPath path = null);

        /// <summary>
        /// Synchronous, unlike most setters here, so it takes no cancellation token.
        /// </summary>
        void SetReadOnly(bool readOnly);
        /// <summary>
        /// Replaces the whole task configuration rather than merging into the existing one.
        /// </summary>
        System.Threading.Tasks.Task ReplaceTaskConfigurationAsync(ITaskConfiguration config, CancellationToken cancellation);

        event EventHandler TaskTypeIDChanged;

        /// <summary>
        /// Copies the action/rule to a target scope.
        /// Also copies the associated ScopedTo values if a Rule type.
        /// Copies associated Keys and/or Keyset values.
        /// </summary>
        /// <param name="targetScope">The target scope: Public or LifeCycle.</param>
        /// <param name="copyLifeCycleScopedItems">If the items being copied should be under the target Lifecycle; has no effect if copying to the Public scope.</param>
        /// <param name="context">An object which holds context around copy/paste Repository items.</param>
        System.Threading.Tasks.Task<IActionOrRule> CopyAsync(TargetScope targetScope, bool copyLifeCycleScopedItems, CopyContext context);
    }
}
