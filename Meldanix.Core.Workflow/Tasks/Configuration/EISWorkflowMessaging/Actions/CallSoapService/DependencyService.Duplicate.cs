/*
 * Lists the workflow property names the SOAP call action refers to, for dependency tracking. The
 * two document type reference names from CallSoapServiceHelper are always included. Each optional
 * property setting adds one entry when the parsed Configuration holds non-blank text for it.
 */
using Meldanix.Common.Core;
using Meldanix.Common.Core.Integrations;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Configuration;

using System;
using System.Collections.Generic;
using System.Text;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.CallSoapService
{
	internal class DependencyService
		: DependencyServiceBase
	{
		public DependencyService(
			ConfigurationModule module)
			: base(module)
		{
		}

		public override IEnumerable<string> GetPropertyNames(
			ITaskConfiguration configuration)
		{
			var taskConfig = new Configuration();
			taskConfig.Read(
				new TaskConfigurationSerializationContext(),
				configuration);

			var docGroupIDPropertyName = CallSoapServiceHelper.PropRefDocumentTypeGroupID.PropertyName;
			var docTypeIDPropertyName = CallSoapServiceHelper.PropRefDocumentTypeID.PropertyName;
			var result = new List<string>()
			{
				docGroupIDPropertyName,
				docTypeIDPropertyName
			};

			// The blank check uses the parsed Configuration, but the name that is added is read
			// again from configuration through the helper's key. Nothing stops the same name from
			// being added twice.
			if (!String.IsNullOrWhiteSpace(taskConfig.ReceiveContainerName))
			{
				result.Add(configuration.GetString(CallSoapServiceHelper.ResponseContainerItemName));
			}
			if (!String.IsNullOrWhiteSpace(taskConfig.ErrorMessageProperty))
			{
				result.Add(configuration.GetString(CallSoapServiceHelper.ErrorMessagePropertyName));
			}
			if (!String.IsNullOrWhiteSpace(taskConfig.HTTPStatusProperty))
			{
				result.Add(configuration.GetString(CallSoapServiceHelper.HTTPStatusPropertyName));
			}
			if (!String.IsNullOrWhiteSpace(taskConfig.MessageStatusProperty))
			{
				result.Add(configuration.GetString(CallSoapServiceHelper.MessageStatusPropertyName));
			}

			return result;
		}
	}
}
