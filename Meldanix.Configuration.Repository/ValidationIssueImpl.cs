/*
 * Immutable record of one validation problem: its category, its message, its severity and an
 * optional context object passed through unchanged for highlighting.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;

namespace Meldanix.Configuration.Repository
{
	public class ValidationIssueImpl : IValidationIssue
	{
		private IValidationCategory _category;
		private string _description;
		private ValidationIssueSeverity _severity;
		private object _doctorHightlightContext;

		/// <summary>
		/// Takes the severity from category.DefaultSeverity, so a null category throws here,
		/// whereas the other constructor stores a null category without complaint.
		/// </summary>
		public ValidationIssueImpl(IValidationCategory category, string description, object doctorHightlightContext = null) :
			this(category, description, category.DefaultSeverity, doctorHightlightContext) {}

		public ValidationIssueImpl(IValidationCategory category, string description, ValidationIssueSeverity severity, object doctorHightlightContext = null)
		{
			_category = category;
			_description = description;
			_severity = severity;
			_doctorHightlightContext = doctorHightlightContext;
		}

		#region IValidationIssue Members

		public IValidationCategory Category
		{
			get { return _category; }
		}

		public string Description
		{
			get { return _description; }
		}

		public ValidationIssueSeverity Severity
		{
			get { return _severity; }
		}

		/// <summary>
		/// Returned exactly as given, or null when the caller omitted it.
		/// </summary>
		public object DoctorHightlightContext
		{
			get { return _doctorHightlightContext; }
		}

		#endregion
	}
}
