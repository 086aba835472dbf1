using System;
using Meldanix.Common.Core.Workflow;

namespace Meldanix.Workflow.Core.Configuration
{
	/// <summary>
	/// Names of task configuration properties that workflow keeps for its own use. The property
	/// bag type is written only through SetPropertyBagType, never as a plain property.
	/// </summary>
	internal static class TaskConfigurationHelper
	{
		public static Boolean IsPropertyNameReserved(this String propertyName)
		{
			return String.Equals(propertyName, WorkflowCommonUtils.WFPropBagTypeKey, StringComparison.OrdinalIgnoreCase);
		}
	}
}
