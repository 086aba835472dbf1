using Meldanix.Keywords;

namespace Meldanix.Workflow
{
    /// <summary>
    /// One keyword type linked to an action or a rule (an actionxkeytype or rulexkeytype row).
    /// </summary>
    public interface IActionOrRulexKeywordType
    {
        /// <summary>The action or rule id the row belongs to.</summary>
        long ID { get; }

        long KeywordTypeID { get; }

        IKeywordType KeywordType { get; }

        string KeyValueChar { get; }

        bool UseOr { get; }

        /// <summary>True when the keyword type belongs to the task's second set.</summary>
        bool SecondSet { get; }

        /// <summary>The rule row's notblank value (2 marks a check keyword value).</summary>
        long NotBlank { get; }
    }
}
