namespace Meldanix.Types
{
    /// <summary>
    /// Uninitialized is -1 so that 0 remains a real direction.
    /// </summary>
    public enum StreamingType
    {
        Uninitialized = -1,
        Downloading = 0,
        Uploading = 1,
        RemoveOnly = 2,
        Secured = 3,
        UploadExternal = 4,
        Upload = Uploading,
        // The disconnected synchronizer's name for a file sent up to the server.
        Outbound = Uploading,
        // The Unity API's names for bytes the server puts in the stream pool for the client to
        // read down.
        ByteStreamToServer = Downloading,
        FastBinary = Downloading,
        Out = Downloading,
        File = Downloading,
        // The briefcase's name for a page the client reads down over WCF.
        WCF = Downloading,
    }
}
