/*
 * Checks that the retrieve-from-Adobe-Sign action has both a keyword type and a document type. A
 * setting that is missing from the configuration, or whose DatabaseID is 0, adds the matching
 * not-configured issue. The check runs synchronously and returns a completed task.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Workflow.Tasks;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.SignatureIntegrations.Actions.RetrieveFromAdobeSign
{
    internal class ValidationService : ValidationServiceBase
    {
        /// <summary>
        /// Class instance constructor
        /// </summary>
        public ValidationService(ConfigurationModule module)
            : base(module)
        {
        }
       
        /// <summary>
        /// The cancellation token is not used; the result may hold zero, one or two issues.
        /// </summary>
        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            #region Initializations
            IValidationResult issues = Create<IValidationResult>();
            // Reused for both lookups; each TryGetValue overwrites it.
            ItemID itemID = null;
            #endregion

            #region Keyword Validation
            // Validate Keyword Exists
            if (!args.Configuration.TryGetValue("KeywordTypeID", out itemID) || itemID.DatabaseID == 0)
            {
                // The || short-circuits, so DatabaseID is read only when the key was found; a
                // found ID of 0 still counts as not configured.
                issues.AddIssue(new KeywordTypeNotConfiguredIssue("KeywordTypeID"));
            }
            #endregion

            #region DocType Validation
            // Validate Document Type Exists
            if (!args.Configuration.TryGetValue("DocTypeID", out itemID) || itemID.DatabaseID == 0)
            {
                // Checked independently of the keyword result, so an empty configuration yields
                // both issues.
                issues.AddIssue(new DocumentTypeIsNotConfiguredIssue("DocTypeID"));

            }
            #endregion
            // Returns the collected issues as an already completed task.
            return Task.FromResult(issues);
        }
       
    }
}
