using System.Collections.Generic;

namespace Meldanix.ADCU.Migration
{
  /// <summary>   The basic migration event, this can represent a timeline event in the Database Creation,
  ///             Initialization or Update phases. </summary>
  public class MigrationEventBuilder
  {
    /// <summary>
    /// Migration options and plain events are kept in separate lists; options also carry a
    /// description.
    /// </summary>
    public MigrationEventBuilder()
    {
      MigrationOptions = new List<MigrationOption>();
      MigrationEvents = new List<MigrationEvent>();
    }

    internal List<MigrationOption> MigrationOptions { get; }

    internal List<MigrationEvent> MigrationEvents { get; }

    /// <summary>   Adds an optional event to be processed for Database changes. </summary>
    /// <param name="name">         The name. </param>
    /// <param name="description">  The description. </param>
    /// <returns>   A reference to this <see cref="MigrationOption"/> for inline configuration. </returns>
    public MigrationOption AddOptionalEvent(string name, string description)
    {
      // Both the name and the description must be non-empty.
      Guard.StringIsNotNullOrEmpty(name, nameof(name));
      Guard.StringIsNotNullOrEmpty(description, nameof(description));

      var migrationOption = new MigrationOption(name, description);
      MigrationOptions.Add(migrationOption);
      return migrationOption;
    }

    /// <summary>   Adds an event. </summary>
    /// <param name="name"> The name. </param>
    /// <returns>   A reference to the specified <see cref="MigrationEvent"/> for inline configuration. </returns>
    public MigrationEvent AddEvent(string name)
    {
      Guard.StringIsNotNullOrEmpty(name, nameof(name));

      var migrationEvent = new MigrationEvent(name);
      MigrationEvents.Add(migrationEvent);
      return migrationEvent;
    }

    /// <summary>   Gets migration options to be processed. </summary>
    /// <returns>   An enumerable collection of migration options. </returns>
    public IEnumerable<MigrationOption> GetMigrationOptions()
    {
      // Returns the live list rather than a copy, so later additions are visible to the caller.
      return MigrationOptions;
    }

    /// <summary>   Gets migration events. </summary>
    /// <returns>   The migration events. </returns>
    public IEnumerable<MigrationEvent> GetMigrationEvents()
    {
      return MigrationEvents;
    }
  }
}
