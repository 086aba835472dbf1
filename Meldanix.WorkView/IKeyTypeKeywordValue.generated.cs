/*
 * Mutable value that pairs a key type number and data address with an operator and a string value.
 */
namespace Meldanix.WorkView
{
    public interface IKeyTypeKeywordValue
    {
        string DataAddress { get; set; }
        long KeyTypeNum { get; set; }
        Meldanix.WorkView.wvOperator Operator { get; set; }
        string Value { get; set; }
    }
}
