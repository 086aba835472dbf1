/*
 * Collects validation issues grouped by configuration context, keeping one list per context in a
 * dictionary. Every add path ends in InternalGetIssueListForContext, which creates a context's
 * list on first use. Overloads without a context file their issues under
 * NullConfigurationContext.Instance, and overloads without a severity take the category's default.
 * ToDictionary later produces a filtered copy for callers.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;

namespace Meldanix.Configuration.Repository
{
	public class ValidationResultImpl : IValidationResult
	{
		/// <summary>
		/// Keys use the context's own equality. Lists are never removed, and a context can map to
		/// an empty list.
		/// </summary>
		private Dictionary<IConfigurationContext, List<IValidationIssue>> _context2IssueList = new Dictionary<IConfigurationContext, List<IValidationIssue>>();

		public ValidationResultImpl()
		{
		} //ctor

		#region IValidationResult Members

		public IEnumerable<IConfigurationContext> Contexts
		{
			// Returns the live key collection, which also includes contexts that were only queried
			// and so hold no issues.
			get { return _context2IssueList.Keys; }
		} //Contexts

		public void AddFrom(IValidationResult other)
		{
			// Reads the other object's dictionary directly, so other must be a
			// ValidationResultImpl or the cast throws InvalidCastException. The issue objects are
			// shared between both results, not copied.
			foreach (KeyValuePair<IConfigurationContext, List<IValidationIssue>> entry in ((ValidationResultImpl)other)._context2IssueList)
				InternalGetIssueListForContext(entry.Key).AddRange(entry.Value);
		} //AddFrom

		public void AddIssue(IValidationCategory category, string message)
		{
			Add(NullConfigurationContext.Instance, new ValidationIssueImpl(category, message));
		} //AddIssue

		public void AddIssue(IValidationCategory category, string message, object doctorHightlightContext)
		{
			Add(NullConfigurationContext.Instance, new ValidationIssueImpl(category, message, category.DefaultSeverity, doctorHightlightContext));
		} //AddIssue

		public void AddIssue(IValidationCategory category, string message, ValidationIssueSeverity severity)
		{
			Add(NullConfigurationContext.Instance, new ValidationIssueImpl(category, message, severity));
		} //AddIssue

		public void AddIssue(IValidationCategory category, string message, ValidationIssueSeverity severity, object doctorHightlightContext)
		{
			Add(NullConfigurationContext.Instance, new ValidationIssueImpl(category, message, severity, doctorHightlightContext));
		} //AddIssue

		public void AddIssue(IValidationIssue issue)
		{
			Add(NullConfigurationContext.Instance, issue);
		} //AddIssue

		public void AddIssue(IConfigurationContext context, IValidationCategory category, string message)
		{
			Add(context, new ValidationIssueImpl(category, message));
		} //AddIssue

		public void AddIssue(IConfigurationContext context, IValidationCategory category, string message, object doctorHightlightContext)
		{
			Add(context, new ValidationIssueImpl(category, message, category.DefaultSeverity, doctorHightlightContext));
		} //AddIssue

		public void AddIssue(IConfigurationContext context, IValidationCategory category, string message, ValidationIssueSeverity severity)
		{
			Add(context, new ValidationIssueImpl(category, message, severity));
		} //AddIssue

		public void AddIssue(IConfigurationContext context, IValidationCategory category, string message, ValidationIssueSeverity severity, object doctorHightlightContext)
		{
			Add(context, new ValidationIssueImpl(category, message, severity, doctorHightlightContext));
		} //AddIssue

		public void AddIssue(IConfigurationContext context, IValidationIssue issue)
		{
			Add(context, issue);
		} //AddIssue

		public void AddIssueRange(IConfigurationContext context, IEnumerable<IValidationIssue> issues)
		{
			InternalGetIssueListForContext(context).AddRange(issues);
		} //AddIssueRange

		public IEnumerable<IValidationIssue> GetIssuesForContext(IConfigurationContext context)
		{
			// Returns the stored list itself, and for an unknown context first adds an empty list,
			// so a lookup alone adds the context to Contexts.
			return InternalGetIssueListForContext(context);
		} //GetIssuesForContext

		public Dictionary<IConfigurationContext, List<IValidationIssue>> ToDictionary(IEnumerable<long> exclueCategoryIDList)
		{
			var retVal = new Dictionary<IConfigurationContext, List<IValidationIssue>>();
			foreach (var context in _context2IssueList.Keys)
			{
				// Keeps the issues whose category ID is not in the exclusion list. For example,
				// with issues of categories 7 and 9 and exclusions {7}, only the ID 9 issue stays;
				// with {7, 9} the context is left out entirely. Every key already has a list, so
				// this lookup does not change the dictionary while it is being enumerated.
				var issueList = GetIssuesForContext(context).Where(o => !exclueCategoryIDList.Contains(o.Category.ID)).ToList();
				if (issueList.Count > 0)
					retVal.Add(context, new List<IValidationIssue>(issueList));
			}
			return retVal;
		} //ToDictionary

		#endregion

		private void Add(IConfigurationContext context, IValidationIssue issue)
		{
			InternalGetIssueListForContext(context).Add(issue);
		} //Add

		private List<IValidationIssue> InternalGetIssueListForContext(IConfigurationContext context)
		{
			List<IValidationIssue> ret;
			if (!_context2IssueList.TryGetValue(context, out ret))
			{
				ret = new List<IValidationIssue>();
				_context2IssueList.Add(context, ret);
			}
			return ret;
		} //InternalGetIssueListForContext
			
	} //ValidationResultImpl
}
