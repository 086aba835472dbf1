namespace Meldanix.Core.MedicalRecords.IHE.IHERules.Interfaces
{
    /// <summary>
    /// Groups the coding scheme, code and display name values produced by one code rule set.
    /// </summary>
    public interface ICodeRuleValueSet
    {
        ILocationRuleSet CoreRuleSet { get; }
        bool IsDocumentTypeRuleSet { get; }
        bool IsMappedCodedValueRuleSet { get; }
        IRuleValue CodingScheme { get; }
        IRuleValue Code { get; }
        IRuleValue DisplayName { get; }
    }
}
