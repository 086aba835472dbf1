/*
 * Validates the SOAP call action's edited configuration and collects every issue found instead of
 * stopping at the first. A missing off-ramp repository item gives a warning. The service, port and
 * operation checks run only when a service name is set.
 */
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.CallSoapService
{
	internal class ValidationService
		: ValidationServiceBase
	{
		public ValidationService(ConfigurationModule module) : base(module) { }

		public override async Task<IValidationResult> ValidateAsync(
			ValidationArgs args,
			CancellationToken cancellation)
		{
			var result = Create<IValidationResult>();
			if (!await DoesRepositoryItemExistAsync(args, CallSoapServiceHelper.OffRampIDPropertyName, cancellation))
			{
				result.AddIssue(ValidationCategories.TaskConfigurationIssue,
								Strings.GetString("STR_RC_SOAP_OFFRAMP_NOT_CONFIGURED"),
								ValidationIssueSeverity.Warning,
								CallSoapServiceHelper.OffRampIDPropertyName);
			}

			var config = new Configuration();
			await config.ReadAsync(args.SerializationContext, args.EditedConfiguration);

			if (!string.IsNullOrWhiteSpace(config.ServiceName))
			{
				// A service or port name that matches CallSoapServiceHelper.PropertyRegEx adds a
				// SoapServicePropertyIssue; if both match, two such issues are added.
				if (Regex.IsMatch(config.ServiceName, CallSoapServiceHelper.PropertyRegEx))
				{
					result.AddIssue(new SoapServicePropertyIssue());
				}
				if (!string.IsNullOrWhiteSpace(config.PortName)
					&& Regex.IsMatch(config.PortName, CallSoapServiceHelper.PropertyRegEx))
				{
					result.AddIssue(new SoapServicePropertyIssue());
				}

				// When a service name is set but the operation name is blank, a warning is
				// attached to the operation name property. A blank service name skips this check
				// even when a port or operation is set.
				if (string.IsNullOrWhiteSpace(config.OperationName))
				{
					result.AddIssue(ValidationCategories.TaskConfigurationIssue,
									Strings.GetString("STR_RC_SOAP_SERVICE_PORT_OP_NAMES_INCOMPLETE"),
									ValidationIssueSeverity.Warning,
									CallSoapServiceHelper.OperationNamePropertyName);
				}
			}

			return result;
		}
	}
}
