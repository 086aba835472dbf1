/*
 * Exposes a read-only name for a stream.
 */
namespace Meldanix.PlatterManagement
{
    public interface INamedStream
    {
        string Name { get; }
    }
}
