/*
 * Numbers cloud file actions; UploadFile and PutS3 alias Upload (1) and S3Upload (1001).
 */
namespace Meldanix.PlatterManagement
{
    public enum CloudFileActionType
    {
        Upload = 1,
        ReUpload = 2,
        Scrub = 3,
        Purge = 4,
        S3Upload = 1001,
        UploadFile = Upload,
        PutFile = 5,
        PutS3 = S3Upload,
        ManualS3UploadWaitingForChecksum = 1002
    };
}
