namespace Meldanix.PlatterManagement
{
    public enum EncryptDataType : long
    {
        DiskGroup = 1L,
        Keyword = 2L,
        TempCache = 3L,
        DiskGroupFile = 4L,
        S3KMS = 5L,
        // The key of a disk group volume: read as DiskGroup by (disk group, logical platter).
        MEDIAVOLUME = DiskGroup,
        // The key of a temp cache file: read as TempCache by (temp cache, key identifier).
        TEMP_CACHE_FILE = TempCache,
        DOCUMENTPAGE = 6L,
        DG_TO_DIRECT_STORED_ITEMS = 7L,
        DG_TO_DIRECT_STORED_FILES = 8L,
        // The KMS key of a disk group's S3 bucket: read by (disk group, bucket).
        S3 = S3KMS
    };
}
