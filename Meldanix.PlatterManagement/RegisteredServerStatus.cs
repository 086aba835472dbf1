/*
 * Registered server run state: Stopped is 0, Running is 1.
 */
namespace Meldanix.PlatterManagement
{
    public enum RegisteredServerStatus : int
    {
        Stopped = 0,
        Running = 1
    }
}
