namespace Meldanix.ArchiveLink.ilmwebdav
{
    /// <summary>
    /// The HTTP methods the ArchiveLink WebDAV handlers register under; each name is spelled as
    /// the method, since handlers are matched on ToString().
    /// </summary>
    public enum OnBaseArchiveLinkMethod
    {
        GET,
        DELETE,
    }
}
