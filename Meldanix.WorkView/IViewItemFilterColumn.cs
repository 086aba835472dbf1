/*
 * An editable filter column, tied to its view item and filter by ID.
 */
namespace Meldanix.WorkView
{
    public interface IViewItemFilterColumn
    {
        long ID { get; }
        long ViewItemID { get; }
        long FilterID { get; }
        string DataAddress { get; }
        string Name { get; }
        FilterColOption Flags { get; }
    }
}
