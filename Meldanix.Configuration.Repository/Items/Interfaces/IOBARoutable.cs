/*
 * Exposes a single settable route string.
 */
namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    public interface IOBARoutable
    {
        string Route { get; set; }
    }
}
