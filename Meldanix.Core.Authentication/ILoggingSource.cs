namespace Meldanix.Core.Authentication
{
    /// <summary>
    /// A source from which logging events can be pulled.
    /// </summary>
    public interface ILoggingSource
    {
        /// <summary>
        /// Returns the sink currently bound, if any.
        /// </summary>
        ILoggingSink GetLoggingSink();

        /// <summary>
        /// Log calls are meant to go to the sink bound here.
        /// </summary>
        void BindLoggingSink(ILoggingSink sink);

        /// <summary>
        /// Same signature as ILoggingSink.Log, so a source can pass messages through to its sink.
        /// </summary>
        void Log(string methodName, string message);
    }
}
