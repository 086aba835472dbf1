using System;

namespace Meldanix.Workflow {
  /// <summary>
  /// Interface corresponding to WorkflowTrace, which represents a WFWorkflowTrace in the workflow object model.
  /// </summary>
  public interface IWorkflowTrace {
    /// <summary>
    /// Workflow's trace level.
    /// </summary>
    WorkflowTraceLevel TraceLevel { get; set; }
    /// <summary>
    /// Whether to override trace level.
    /// </summary>
    bool Override { get; set; }
    /// <summary>
    /// Returns whether trace is overridden in an action in this method. Does not take rule overrides into account.
    /// </summary>
    bool ActionOverride { get; set; }
    /// <summary>
    /// Writes a logging message for this trace level.
    /// </summary>
    /// <param name="message">The message to write.</param>
    /// <param name="args">list of format arguments to be applied to the formatting string. Default is null.</param>
    void Write(string message, params object[] args);
    /// <summary>
    /// Writes a logging message pertaining to a specific tracing level.
    /// </summary>
    /// <param name="level">The desired logging level.</param>
    /// <param name="message">The message to write.</param>
    /// <param name="args">list of format arguments to be applied to the formatting string. Default is null.</param>
    void Write(WorkflowTraceLevel level, string message, params object[] args);

    /// <summary>
    /// Writes a logging message pertaining to a specific tracing level.
    /// </summary>
    /// <param name="level">The desired logging level.</param>
    /// <param name="skipStackFrames">For logs hosted in utility methods that are not interested in
    /// where the utility method was called, using this utility method allows you to skip stack frames to
    /// see the first relevant stack frame)</param>
    /// <param name="message">The message to write.</param>
    /// <param name="args">List of formatting arguments to be applied to the message string.</param>
    void Write(WorkflowTraceLevel level, int skipStackFrames, string message, params object[] args);

    /// <summary>
    /// Writes a logging message at least for Warning level.
    /// </summary>
    /// <param name="message">The message to write.</param>
    /// <param name="args">list of format arguments to be applied to the formatting string. Default is null.</param>
    void WriteAlways(string message, params object[] args);

    /// <summary>
    /// Writes a logging message for this trace level but at minimum to Warning.
    /// WriteAlways(WorkflowTraceLevel.Error,..) will write to any level of the Logger.
    /// WriteAlways(WorkflowTraceLevel.Info,..) will only write to the Logger if Logger is set to Profiler.
    /// </summary>
    /// <param name="level">The desired logging level.</param>
    /// <param name="message">The message to write.</param>
    /// <param name="args">list of format arguments to be applied to the formatting string. Default is null.</param>
    void WriteAlways(WorkflowTraceLevel level, string message, params object[] args);

    /// <summary>
    /// Writes a logging message pertaining to a specific tracing level but at minimum to Warning. 
    /// WriteAlways(WorkflowTraceLevel.Error,..) will write to any level of the Logger.
    /// WriteAlways(WorkflowTraceLevel.Info,..) will only write to the Logger if Logger is set to Profiler.
    /// </summary>
    /// <param name="level">The desired logging level.</param>
    /// <param name="skipStackFrames">For logs hosted in utility methods that are not interested in
    /// where the utility method was called, using this utility method allows you to skip stack frames to
    /// see the first relevant stack frame)</param>
    /// <param name="message">The message to write.</param>
    /// <param name="args">List of formatting arguments to be applied to the message string.</param>
    void WriteAlways(WorkflowTraceLevel level, int skipStackFrames, string message, params object[] args);

    /// <summary>
    /// Writes a logging message at least for Warning level and includes exception details with the correct stack trace.
    /// </summary>
    /// <param name="e">The exception.</param>
    void WriteAlways(Exception e);

    /// <summary>
    /// Writes a logging message at least for Warning level and includes exception details with the correct stack trace.
    /// </summary>
    /// <param name="skipStackFrames">The number of frames that should be skipped when determining if the log should be written.<br/>E.g., if you are hosting
    /// this logging member in utility methods, you should pass in more than 0 (the default) so that the stack
    /// frame at the time of invocation is found when determining if the log should be written.</param>
    /// <param name="e">The exception.</param>
    void WriteAlways(int skipStackFrames, Exception e);

    /// <summary>
    /// Writes a given trace message into the work flow log.
    /// This method also understands scoped logging which allows you to
    /// support nested execution contexts.
    /// </summary>
    /// <param name="level">Trace log level (like info, error)</param>
    /// <param name="entrymessage">Log message expression being executed at the start of a code block.<br/>E.g., "Executing InsertQueueItemToQueue()".</param>
    /// <param name="exitmessage">Log message at the end of a expected scoped code block.<br/>E.g., "Done executing InsertQueueItemToQueue()".</param>
    /// <returns>Scope object that should be disposed to end the scoped log operation.</returns>
    IDisposable WriteScoped(WorkflowTraceLevel level, Func<string> entrymessage, Func<string> exitmessage);

    /// <summary>
    /// Writes an explicit entry log message to mark the beginning of a code block whose exit is indicated by <see cref="WriteEndScoped(WorkflowTraceLevel, Func{string})"/>.
    /// </summary>
    /// <param name="level">Trace log level (like info, error)</param>
    /// <param name="entrymessage">Log message expression being executed at the start of a code block.<br/>E.g., "Executing InsertQueueItemToQueue()".</param>
    void WriteBeginScoped(WorkflowTraceLevel level, Func<string> entrymessage);

    /// <summary>
    /// Writes a log message to mark the exit of a code block whose start was indicated by <see cref="WriteBeginScoped(WorkflowTraceLevel, Func{string})"/>.
    /// </summary>
    /// <param name="level">Trace log level (like info, error)</param>
    /// <param name="exitmessage">Log message at the end of a expected code block.<br/>E.g., "Done executing InsertQueueItemToQueue()".</param>
    void WriteEndScoped(WorkflowTraceLevel level, Func<string> exitmessage);
  }
}
