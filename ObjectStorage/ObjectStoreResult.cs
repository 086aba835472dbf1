/*
 * Result codes and store kinds; zero means Unknown in both.
 */
namespace ObjectStorage
{
    public enum ResultCode
    {
        Unknown = 0,
        OK, Error, ObjectNotFound, BucketNotFound
    }

    public enum ObjectStoreType { Unknown = 0, S3 }
}
