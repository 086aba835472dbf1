/*
 * Holds a column index value together with its line, page and offset.
 */
namespace Meldanix.Core.Text
{
    public interface IColumnIndexRecord
    {
        long Line { get; set; }
        long Page { get; set; }
        long Offset { get; set; }
        string Value { get; set; }
    }
}
