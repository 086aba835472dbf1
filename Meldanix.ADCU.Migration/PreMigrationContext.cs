namespace Meldanix.ADCU.Migration
{
  /// <summary>   A pre migration context, what is sent out is the logger. </summary>
  public class PreMigrationContext
  {
    /// <summary>   Constructor. </summary>
    /// <param name="logger">   The logger. </param>
    internal PreMigrationContext(LoggingAdapter logger)
    {
      // The only data given to pre-migration hooks is this logger.
      Guard.VerifyArgumentNotNull(logger, nameof(logger));

      Logger = logger;
    }

    /// <summary>   Gets the logger. Can be used inside an event to output log information. </summary>
    public LoggingAdapter Logger { get; }
  }
}
