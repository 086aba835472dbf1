/*
 * Grid cell of a header or footer, placed by row and column index with row and column spans,
 * holding content and a read-only localized form.
 */
namespace Meldanix.WorkView
{
    public interface IObjectHeaderFooterCell : ICoreObjectIndexedById
    {
        long ColumnIndex { get; set; }
        long ColumnSpan { get; set; }
        string Content { get; set; }
        string ContentLocalized { get; }
        long Flags { get; set; }
        long ObjectHeaderId { get; set; }
        long RowIndex { get; set; }
        long RowSpan { get; set; }
    }
}
