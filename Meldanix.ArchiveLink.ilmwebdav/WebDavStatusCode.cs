namespace Meldanix.ArchiveLink.ilmwebdav
{
    /// <summary>
    /// WebDAV status codes not defined by the MS Http library.
    /// </summary>
    enum WebDavStatusCode
    {
        // Success
        MultiStatus = 207,

        // Failure
        UnprocessableEntity = 422,
        /// <summary>
        /// Status codes from the WebDAV extensions to HTTP, which have no named value in
        /// HttpStatusCode.
        /// </summary>
        Locked = 423,
        FailedDependency = 424,
        InsufficientStorage = 507
    }
}
