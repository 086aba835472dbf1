/*
 * Base for the task-configuration validation issues, holding a category, a severity, a description
 * key and a highlight context, all fixed at construction.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Localization;
namespace Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues
{
	internal abstract class ValidationIssueBase : IValidationIssue
	{
		private readonly IValidationCategory _category;
		private readonly ValidationIssueSeverity _severity;
		private readonly string _description;
		private readonly object _doctorHightlightContext;
		public IValidationCategory Category => _category;
		/// <summary>
		/// The stored value is a resource key, resolved through Strings.GetString on every read
		/// rather than once at construction.
		/// </summary>
		public string Description => Strings.GetString(_description);
		public ValidationIssueSeverity Severity => _severity;
		public object DoctorHightlightContext => _doctorHightlightContext;
		public ValidationIssueBase(IValidationCategory category, string description, ValidationIssueSeverity severity, object doctorHightlightContext)
		{
			_category = category;
			_description = description;
			_severity = severity;
			_doctorHightlightContext = doctorHightlightContext;
		}
	}
}
