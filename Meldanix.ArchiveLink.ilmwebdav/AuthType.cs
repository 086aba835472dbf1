namespace Meldanix.ArchiveLink.ilmwebdav
{
    /// <summary>
    /// Authentication schemes a WebDAV client may use.
    /// </summary>
    public enum AuthType
    {
        /// <summary>
        /// The numeric values are stated explicitly so the order of the members can't change them.
        /// </summary>
        Basic = 0,
        Negotiate = 1,
        Anonymous = 2
    }
}
