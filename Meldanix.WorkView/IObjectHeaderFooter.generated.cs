/*
 * Mutable header or footer rule for a class with name, type, rule type, sequence, color and flags,
 * comparing a dotted address to a value by operator, plus a filter ID; Class is read-only.
 */
namespace Meldanix.WorkView
{
    public interface IObjectHeaderFooter : ICoreObjectIndexedById
    {
        IClass Class { get; }
        long ClassId { get; set; }
        string Color { get; set; }
        string DottedAddress { get; set; }
        long FilterId { get; set; }
        long Flags { get; set; }
        string Name { get; set; }
        Meldanix.WorkView.wvOperator Operator { get; set; }
        Meldanix.WorkView.HeaderFooterRuleType RuleType { get; set; }
        long Sequence { get; set; }
        Meldanix.WorkView.HeaderFooterType Type { get; set; }
        string Value { get; set; }
    }
}
