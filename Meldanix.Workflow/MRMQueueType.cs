namespace Meldanix.Workflow {
  /// <summary>
  /// Type of an MRM queue.
  /// </summary>
  public enum MRMQueueType {
    /// <summary>
    /// Unknown is 0, the value an unset field takes.
    /// </summary>
    Unknown = 0,
    Regular = 1,
    Analysis = 2,
    Coding = 3,
    Reanalysis = 4,
    Charts = 5,
    MedicalRecords = 6,
    Workflow = 7,
    // The MRM queues' kinds as the workflow core names them; no caller or data gives their
    // numbers, so they take unused ones.
    None = Unknown,
    CoderInbox = 8,
    CodingCompletion = 9,
    MedicalChart = 10,
  }
}
