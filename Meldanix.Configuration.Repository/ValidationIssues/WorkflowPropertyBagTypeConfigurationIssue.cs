/*
 * Carries a caller-given description as an information-level task-configuration issue. Each
 * instance is constructed with its own text, which is stored read-only and returned as given, even
 * if null. Every instance returns the same fixed highlight context string.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;

namespace Meldanix.Configuration.Repository.ValidationIssues
{
	public class WorkflowPropertyBagTypeConfigurationIssue : IValidationIssue
	{
		private readonly string _description;

		public WorkflowPropertyBagTypeConfigurationIssue(string description)
		{
			_description = description;
		}

		#region IValidationIssue Members

		public IValidationCategory Category
		{
			get { return ValidationCategories.TaskConfigurationIssue; }
		}

		public string Description
		{
			get { return _description; }
		}

		public ValidationIssueSeverity Severity
		{
			get { return ValidationIssueSeverity.Information; }
		}

		public object DoctorHightlightContext
		{
			get { return "WFPropertyBagType"; }
		}
		#endregion
	}
}
