/*
 * Read-only mobile app record with name, active and draft flags, a linked application ID and
 * app-list visibility.
 */
namespace Meldanix.WorkView
{
    public interface IMobileApp : ICoreObjectIndexedById, INameLocalized
    {
        string Name { get; }
        bool IsActive { get; }
        bool IsDraft { get; }
        long RmApplicationId { get; }
        bool ShowInAppList { get; }
    }
}
