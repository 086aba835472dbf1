namespace Meldanix.Workflow {
  /// <summary>
  /// Interface corresponding to WorkflowProperties.
  /// </summary>
  public interface IWorkflowProperties {
    /// <summary>
    /// Whether breakpoints can be set in Workflow.
    /// </summary>
    bool AllowBreakpoints { get; set; }
    /// <summary>
    /// Whether step-through breakpoints are allowed.
    /// </summary>
    bool StepBreakpoints { get; set; }
    /// <summary>
    /// The background image used by the client (graphical or HTML version).
    /// </summary>
    string BackgroundImageFile { get; set; }
    /// <summary>
    /// The color of the text in HTML.
    /// </summary>
    string HtmlTextColor { get; set; }
    /// <summary>
    /// 'Path trigging' trace level for the agent.
    /// </summary>
    WorkflowTraceLevel TraceLevel { get; set; }
    /// <summary>
    /// The Workflow client's platform.
    /// </summary>
    ClientPlatforms Platform { get; set; }
    /// <summary>
    /// Pause for a specified duration (in milliseconds) between actions and rules while a task list is executing, allowing the execution to be watched in real time.
    /// </summary>
    int TaskExecutionDelay { get; set; }
  }
}
