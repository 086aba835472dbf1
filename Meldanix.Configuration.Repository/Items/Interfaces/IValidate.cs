using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Workflow.Tasks;

namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    /// <summary>
    /// Item that can check its own configuration and report problems.
    /// </summary>
    public interface IValidate
    {
        /// <summary>
        /// Perform validation.
        /// </summary>
        /// <param name="settings">The validate settings that specify validation requirements.</param>
        /// <param name="cancellation">A cancellation token that can be used to cancel the operation.</param>
        /// <returns>The result of the validation.</returns>
        Task<IValidationResult> ValidateAsync(IValidateSettings settings, CancellationToken cancellation);
    }

    /// <summary>
    /// Options that control how strictly validation runs.
    /// </summary>
    public interface IValidateSettings
    {
        /// <summary>
        /// The workflow client types the item must be valid for; checks depend on which clients are
        /// targeted.
        /// </summary>
        WorkflowClientType TargetWorkflowClients { get; }
    }
}
