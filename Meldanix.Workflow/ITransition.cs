namespace Meldanix.Workflow {
  /// <summary>
  /// Interface for WFTransition.
  /// </summary>
  public interface ITransition {
    /// <summary>
    /// Task list that will be executed before the item is transitioned.<br />
    /// This task list will always get executed before the transition. If this task list fails, the transition will not
    /// occur.<br />
    /// </summary>
    /// <seealso cref="ILifeCycle.LifeCycleTransition"/>
    ITaskList PreTransitionTaskList { get; }

    /// <summary>
    /// Rule that will be evaluated before the transition.<br />
    /// If this rule is <code>null</code>, it will allow the transition by default.<br />
    /// </summary>
    /// <example>
    /// If this rule returns true, the item either will be moved to a new lifecycle or queue.<br />
    /// If this rule returns false, the background processor might not pick the item up.<br />
    /// Even if the item is picked up, we don't need to execute this rule again until other events trigger evaluating it again. 
    /// This appears as "the rule failed" in Workflow Logs.
    /// </example>
    /// <seealso cref="ILifeCycle.LifeCycleTransition"/>
    IRule Rule { get; }

    /// <summary>
    /// Task list that will be executed after the item is transitioned.
    /// </summary>
    /// <seealso cref="ILifeCycle.LifeCycleTransition"/>
    ITaskList PostTransitionTaskList { get; }
  }
}
