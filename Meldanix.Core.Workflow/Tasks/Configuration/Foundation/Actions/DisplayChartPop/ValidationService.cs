/*
 * Checks a chart-pop configuration before use by parsing its XML into a Config. A blank server
 * name and a blank virtual root each add an error tied to that field. The service also names the
 * suspended task type for this action. Both results are returned as already completed tasks.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.DisplayMedicalRecordChartPop;
using Meldanix.Localization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.DisplayChartPop
{
    class ValidationService : Tasks.Configuration.ValidationServiceBase
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ValidationService"/> class.
        /// </summary>
        /// <param name="module">The module.</param>
        public ValidationService(ConfigurationModule module) :
            base(module)
        {
        }

        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// Validates the asynchronous.
        /// </summary>
        /// <param name="args">The arguments.</param>
        /// <param name="cancellation">The cancellation.</param>
        /// <returns></returns>
        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            var validationResult = this.Create<IValidationResult>();

            var config = new XmlDocument() { XmlResolver = null };
            // Parsing is not guarded. Malformed XML, or non-numeric Protocol, EnableCheckSum or
            // datatype text, throws from this method itself instead of becoming a validation
            // issue.
            Meldanix.SecureXmlDocument.SecureLoadXml(config, args.Configuration.Xml);
            var tempConfig = new Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.DisplayChartPop.Config(config);

            // A missing ServerName node leaves Config's empty default, so it is reported the same
            // way as a blank value.
            if (string.IsNullOrWhiteSpace(tempConfig.ServerName))
            {
                validationResult.AddIssue(
                        ValidationCategories.TaskConfigurationIssue
                        , Strings.GetString("STR_RC_SERVER_NAME_WAS_NOT_CONFIGURED")
                        , ValidationIssueSeverity.Error
                        , "ServerName");
            }

            // Checked independently of the server name, so both errors can appear on one result.
            if (string.IsNullOrWhiteSpace(tempConfig.VirtualRoot))
            {
                validationResult.AddIssue(
                        ValidationCategories.TaskConfigurationIssue
                        , Strings.GetString("STR_RC_VIRTUAL_ROOT_WAS_NOT_CONFIGURED")
                        , ValidationIssueSeverity.Error
                        , "VirtualRoot");
            }

            return Task.FromResult(validationResult);
        }

        /// <summary>
        /// Gets a collection of all task types which are suspended by the validity of the provided configuration.
        /// </summary>
        /// <param name="args">Validation arguments</param>
        /// <param name="cancellation">currently unused</param>
        /// <returns>The suspended task types</returns>
        public override Task<IEnumerable<SuspendedTaskType>> GetSuspendedTaskTypesImplAsync(ValidationArgs args, CancellationToken cancellation)
        {
            // Returns the same task type whatever args holds, so suspension does not depend on the
            // configuration content.
            return Task.FromResult(SuspendedTaskType.DisplayMedicalRecordChartPop.AsEnumerable());
        }
        #endregion Public Methods
    }
}
