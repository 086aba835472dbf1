namespace Meldanix.Core
{
    /// <summary>
    /// Extension methods that turn a caller's <see cref="ISession"/> into the core
    /// <see cref="Session"/>.
    /// </summary>
    public static class SessionExtensions
    {
        /// <summary>
        /// Returns the session itself when it is a <see cref="Session"/>, or the session a report
        /// services wrapper holds; any other session throws <see cref="System.ArgumentException"/>.
        /// </summary>
        public static Session SafelyCastToSession(this ISession session)
        {
            return global::Meldanix.Core.ReportServices.CoreAbstractions.Meldanix.Core.CoreAbsSession.SafelyCastToSession(session);
        }
    }
}
