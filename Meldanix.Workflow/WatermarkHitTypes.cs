namespace Meldanix.Workflow {
  /// <summary>
  /// Kinds of queue watermark hits.
  /// </summary>
  public enum WatermarkHitTypes {
    /// <summary>
    /// Unknown is 0. The Back values report a return across the watermark.
    /// </summary>
    Unknown = 0,
    ExceedHigh = 1,
    BelowLow = 2,
    BackBelowHigh = 3,
    BackAboveLow = 4,
    BackAboveLowWatermark = 5,
    BackBelowHighWatermark = 6,
    HighWatermarkHit = 7,
    LowWatermarkHit = 8,
    // The queue's names (011 Queue.OnEnter and OnExit): entering past the high mark or up to the
    // low mark, leaving down to the high mark or below the low mark.
    None = Unknown,
    HighWatermarkExceeded = ExceedHigh,
    LowWatermarkMet = BackAboveLow,
    HighWatermarkMet = BackBelowHigh,
    LowWatermarkExceeded = BelowLow,
  }
}
