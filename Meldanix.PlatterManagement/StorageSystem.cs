/*
 * Storage back-end codes: cloud kinds start at 1000, and ReplicationFake uses -1.
 */
namespace Meldanix.PlatterManagement
{
    public enum StorageSystem : long
    {
        ReplicationFake = -1,
        None = 0,
        ReplicationUNC = 1,

        // Cloud storage types "cloudish"
        CloudGCS = 1000,
        S3 = 1001,
    };
}
