/*
 * Platter backup states stored as codes, not bits: values run from 0 to 8, 9 is unused, and
 * BackupUndefined is 10.
 */
namespace Meldanix.PlatterManagement
{
    public enum PlatterBackup : long
    {
        OffBackupQueue = 0x00000000,
        OnBackupQueue = 0x00000001,
        BackupMissingFiles = 0x00000002,
        BackupTooLarge = 0x00000003,
        BackupNotMounted = 0x00000004,
        BackupImageError = 0x00000005,
        BackupProdError = 0x00000006,
        BackupDisabled = 0x00000007,
        NeedsVerification = 0x00000008,
        BackupUndefined = 0x0000000A
    };
}
