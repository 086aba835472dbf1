namespace Meldanix.ArchiveLink.ilmwebdav
{
    /// <summary>
    /// HTTP status codes the ArchiveLink WebDAV handlers answer with.
    /// </summary>
    public enum OnBaseArchiveLinkWebDavStatusCode
    {
        OK = 200,
    }
}
