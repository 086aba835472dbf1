namespace Meldanix.Integrations.Fax
{
    /// <summary>
    /// The result of pinging the fax server or the document management server.
    /// </summary>
    public enum ServerStatus
    {
        Valid,
        /// <summary>The fax server answered; the service treats it as valid.</summary>
        Running = Valid,
        /// <summary>The server could not be reached.</summary>
        DBServiceNotRunning
    }
}
