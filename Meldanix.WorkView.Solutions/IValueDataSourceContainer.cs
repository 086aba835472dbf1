/*
 * Pairs a value data source type with that source's ID.
 */
namespace Meldanix.WorkView.Solutions
{
    public interface IValueDataSourceContainer
    {
        ComponentDataSourceType ValueDataSourceType { get; }

        long ValueDataSourceID { get; }
    }
}
