/*
 * Validates the 'Display HTML Form (UnityForm)' action by loading the raw configuration into a
 * typed Configuration. The chosen form type is then checked through UnityFormsCommon. Any issue is
 * tied to the "UnityFormID" setting, so it points at the same key the configuration uses. The
 * service also reports a single suspended task type, the same one the Service attribute declares.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.UnityForms.Actions.DisplayHTMLFormUnityForm
{
    /// <summary>
    /// Validation service for the Configuration module's ConfigurationService.
    /// </summary>
    internal class ValidationService : ValidationServiceBase
    {
        /// <summary>
        /// Equal to the key under which Configuration stores the form ID.
        /// </summary>
        private const string UnityFormHighlightContext = "UnityFormID";

        public ValidationService(ConfigurationModule module) : base(module)
        {
        }

        public async override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            var result = Create<IValidationResult>();

            Configuration config = new Configuration();
            // Reads the stored values into the typed object, so FormID is 0 when no form was
            // saved.
            config.ConvertFromStudioTaskConfiguration(TaskConfigurationSerializationContext.Instance, args.Configuration);

            // args.Repository must be the concrete Repository type, otherwise the cast throws.
            // ConfigureAwait(false) means the rest of the method does not return to the caller's
            // context.
            await UnityFormsCommon.ValidateFormTypeAsync(config.FormID, (Meldanix.Configuration.Repository.Repository)args.Repository, result, UnityFormHighlightContext).ConfigureAwait(false);

            return result;
        }

        public override Task<IEnumerable<SuspendedTaskType>> GetSuspendedTaskTypesImplAsync(ValidationArgs args, CancellationToken cancellation)
        {
            return Task.FromResult(new[]
            {
                SuspendedTaskType.AutoCreateDocumentWithRelationship
            }.AsEnumerable());
        }
    }
}
