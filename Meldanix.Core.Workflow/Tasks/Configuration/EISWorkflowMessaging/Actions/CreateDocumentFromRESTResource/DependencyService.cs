/*
 * Lists the workflow property names the REST action refers to, for dependency tracking. Six
 * settings each hold a property name. A name is added when its key exists and its value is not
 * blank, in a fixed order and with no de-duplication.
 */
using Meldanix.Common.Core;
using Meldanix.Workflow.Tasks;

using System.Collections.Generic;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.CreateDocumentFromRESTResource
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
			var results = new List<string>();

			var customURLPropertyName = string.Empty;
			// The string.Empty initializers are overwritten through the out argument; only the
			// return value and the blank check decide whether a name is included.
			if (configuration.TryGetValue(PropertyNames.OverrideLocationUriProperty, out customURLPropertyName)
				&& !string.IsNullOrWhiteSpace(customURLPropertyName))
			{
				results.Add(customURLPropertyName);
			}

			var stagingLocationPropertyName = string.Empty;
			if (configuration.TryGetValue(PropertyNames.StagingLocationPropertyName, out stagingLocationPropertyName)
				&& !string.IsNullOrWhiteSpace(stagingLocationPropertyName))
			{
				results.Add(stagingLocationPropertyName);
			}

			// The value is treated as a property name here, which matches its use under the
			// Propertyvalue file type option in the report.
			var docFileExt = string.Empty;
			if (configuration.TryGetValue(PropertyNames.FileExtensionPropertyValue, out docFileExt)
				&& !string.IsNullOrWhiteSpace(docFileExt))
			{
				results.Add(docFileExt);
			}

			var docHandlePropertyName = string.Empty;
			if (configuration.TryGetValue(PropertyNames.DocumentHandleProperty, out docHandlePropertyName)
				&& !string.IsNullOrWhiteSpace(docHandlePropertyName))
			{
				results.Add(docHandlePropertyName);
			}

			var httpStatusPropertyName = string.Empty;
			if (configuration.TryGetValue(PropertyNames.HTTPStatusProperty, out httpStatusPropertyName)
				&& !string.IsNullOrWhiteSpace(httpStatusPropertyName))
			{
				results.Add(httpStatusPropertyName);
			}

			var errorMsgPropertyName = string.Empty;
			if (configuration.TryGetValue(PropertyNames.ErrorMessageProperty, out errorMsgPropertyName)
				&& !string.IsNullOrWhiteSpace(errorMsgPropertyName))
			{
				results.Add(errorMsgPropertyName);
			}

			return results;
		}
	}
}
