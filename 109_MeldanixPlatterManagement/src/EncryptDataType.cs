namespace Meldanix.PlatterManagement
{
    public enum EncryptDataType : long
    {
        DiskGroup = 1L,
        Keyword = 2L,
        TempCache = 3L,
        DiskGroupFile = 4L,
        S3KMS = 5L
    };
}
