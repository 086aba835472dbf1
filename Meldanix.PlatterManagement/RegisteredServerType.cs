/*
 * Registered server kind; PlatterManagement (1) is the only value defined.
 */
namespace Meldanix.PlatterManagement
{
    public enum RegisteredServerType : int
    {
        PlatterManagement = 1
    }
}
