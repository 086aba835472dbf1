namespace Meldanix.Canvas.Services.BatchScanningIndexing
{
  /// <summary>
  /// Provides status information used by <see cref="BatchProcessService.StartProcess"/>.
  /// </summary>
  public class StartProcessResults
  {
    /// <summary>Lock status.</summary>
    public bool IsLocked { get; internal set; }

    /// <summary>If it is in a valid status to be started.</summary>
    public bool IsValidStatusForStart { get; internal set; }
  }
}
