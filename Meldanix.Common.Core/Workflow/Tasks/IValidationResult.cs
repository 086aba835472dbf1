using System.Collections.Generic;
using Meldanix.Common.Core.Repository;

namespace Meldanix.Common.Core.Workflow.Tasks
{
    /// <summary>
    /// The issues that a validation found, by configuration context.
    /// </summary>
    public interface IValidationResult
    {
        /// <summary>Gets the contexts that have issues.</summary>
        IEnumerable<IConfigurationContext> Contexts { get; }

        /// <summary>Adds the issues of another result.</summary>
        void AddFrom(IValidationResult other);

        void AddIssue(IValidationCategory category, string message);
        void AddIssue(IValidationCategory category, string message, object doctorHightlightContext);
        void AddIssue(IValidationCategory category, string message, ValidationIssueSeverity severity);
        void AddIssue(IValidationCategory category, string message, ValidationIssueSeverity severity, object doctorHightlightContext);
        void AddIssue(IValidationIssue issue);
        void AddIssue(IConfigurationContext context, IValidationCategory category, string message);
        void AddIssue(IConfigurationContext context, IValidationCategory category, string message, object doctorHightlightContext);
        void AddIssue(IConfigurationContext context, IValidationCategory category, string message, ValidationIssueSeverity severity);
        void AddIssue(IConfigurationContext context, IValidationCategory category, string message, ValidationIssueSeverity severity, object doctorHightlightContext);
        void AddIssue(IConfigurationContext context, IValidationIssue issue);
        void AddIssueRange(IConfigurationContext context, IEnumerable<IValidationIssue> issues);

        /// <summary>Gets the issues of one context.</summary>
        IEnumerable<IValidationIssue> GetIssuesForContext(IConfigurationContext context);

        /// <summary>
        /// Gets the issues by context, leaving out the issues of the excluded categories and the
        /// contexts left with none.
        /// </summary>
        Dictionary<IConfigurationContext, List<IValidationIssue>> ToDictionary(IEnumerable<long> exclueCategoryIDList);
    }
}
