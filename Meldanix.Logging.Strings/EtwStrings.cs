using Microsoft.Extensions.Logging;

namespace Meldanix.Logging.Strings
{
    /// <summary>
    /// Texts of the diagnostic events written by the core classes, with the writer they go to.
    /// </summary>
    public static class EtwStrings
    {
        /// <summary>
        /// {0}: the full name of the type whose finalizer ran.
        /// </summary>
        public const string DisposableFinalizerCalled = "The finalizer of {0} ran: the object was not disposed.";

        /// <summary>
        /// Writes these events as warnings.
        /// </summary>
        public static ContextualTraceLogWriter Logger { get; } = new ContextualTraceLogWriter("None", "Etw", string.Empty, false, LogLevel.Warning);
    }
}
