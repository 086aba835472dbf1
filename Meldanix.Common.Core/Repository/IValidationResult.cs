using System.Collections.Generic;
using Meldanix.Common.Core.Workflow.Tasks;

namespace Meldanix.Common.Core.Repository
{
    /// <summary>
    /// The issues that validation found, kept per configuration context. Issues added without a
    /// context belong to the null context.
    /// </summary>
    public interface IValidationResult
    {
        IEnumerable<IConfigurationContext> Contexts { get; }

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

        IEnumerable<IValidationIssue> GetIssuesForContext(IConfigurationContext context);

        Dictionary<IConfigurationContext, List<IValidationIssue>> ToDictionary(IEnumerable<long> exclueCategoryIDList);
    }
}
