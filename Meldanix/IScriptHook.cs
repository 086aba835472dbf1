/*
 * Read-only values of a script hook: UnityOperatorID, SequenceNumber and KeyKeyType.
 */
namespace Meldanix
{
    public interface IScriptHook
    {
        long UnityOperatorID { get; }
        long SequenceNumber { get; }
        long KeyKeyType { get; }
    }
}
