using Meldanix.Common.Core.Configuration;

namespace Meldanix.Common.Core.Workflow.Tasks
{
    /// <summary>
    /// A keyword type that a work item and its related documents have in common.
    /// </summary>
    public interface ICommonKeywordType
    {
        /// <summary>Gets the keyword type.</summary>
        ItemID KeywordTypeID { get; }

        /// <summary>Gets a value indicating whether each value of a multi-value keyword is searched on its own.</summary>
        bool SearchMultipleValuesIndependently { get; }
    }
}
