namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core
{
    /// <summary>
    /// Represents a CoreAbs interface for an OnBase object of type <see cref="ISession" />.
    /// </summary>
    public interface ICoreAbsSession : ISession
    {
        /// <summary>
        /// Gets the temporary cache data for a server instance.
        /// </summary>
        ICoreAbsServerCache Cache { get; }
        /// <summary>
        /// Gets the session ID associated with a session.
        /// </summary>
        /// <remarks>
        /// <para>
        /// You can associate infomation with a session id, and use it throughout
        /// your web service method invocations. This session data will be maintained
        /// for the duration of the session.
        /// </para><para>
        /// Accessing Session ID Information</para><para>
        /// When you access the session data, we persist that data on the middle tier
        /// for you. The data will not be persisted to the client or the data server.
        /// If there is session data in the middle tier, we will include a session ID
        /// on the Data and Module Services context and on the session.
        /// </para>
        /// </remarks>
        long SessionID { get; }
    }
}
