/*
 * Links an action to a screen and a view, with a sequence ID and a data source name.
 */
namespace Meldanix.WorkView
{
    public interface IScreenAction : ICoreObjectIndexedById
    {
        long ActionID { get; }
        string DataSourceName { get; }
        long ID { get; }
        long ScreenID { get; }
        long SequenceID { get; }
        long ViewID { get; }
    }
}
