namespace Meldanix.Workflow {
  /// <summary>
  /// The graphical layout of a life cycle: its shapes and the queues and transitions drawn in
  /// it. Its members are internal to the implementation.
  /// </summary>
  public interface ILifeCycleGraphicalLayout {
  }
}
