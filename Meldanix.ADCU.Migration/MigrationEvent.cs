using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;

namespace Meldanix.ADCU.Migration
{
  /// <summary>   A migration event specifies which methods should be called for different points on
  ///             the timeline for the migration. This is a single unit corresponding to a migration
  ///             in the database. This consists of various lifecycle events and migrations.
  ///             This is the base implementation of the <see cref="MigrationEvent"/> hierarchy based on
  ///             <a href="https://developer.mozilla.org/en-US/docs/Web/JavaScript/Reference/Global_Objects/Event">
  ///             JavaScript Events</a>. </summary>
  public class MigrationEvent
  {
    /// <summary>
    /// Hooks run in the order they were registered.
    /// </summary>
    private List<Func<PreMigrationContext, bool>> _onPreMigration = new List<Func<PreMigrationContext, bool>>();
    private List<Func<PostMigrationContext, bool>> _onPostMigration = new List<Func<PostMigrationContext, bool>>();

    internal MigrationEvent(string name)
    {
      Guard.StringIsNotNullOrEmpty(name, nameof(name));

      Name = name;
    }

    /// <summary>   Gets the name of this migration distance migration or option. </summary>
    public string Name { get; }
       
    /// <summary>   Register an event to be executed on the pre migration of the <see cref="DatabaseMigration"/>. </summary>
    /// <param name="func"> An event that processes the <see cref="PreMigrationContext"/>. </param>
    /// <returns>   A reference to the current <see cref="MigrationEvent"/>. </returns>
    public MigrationEvent RegisterOnPreMigrationEvent(Func<PreMigrationContext, bool> func)
    {
      Guard.VerifyArgumentNotNull(func, nameof(func));

      _onPreMigration.Add(func);
      return this;
    }

    /// <summary>   Register an event to be executed on the post migration of the <see cref="DatabaseMigration"/>. </summary>
    /// <param name="func"> An event that processes the <see cref="PostMigrationContext"/>. </param>
    /// <returns>   A reference to the current <see cref="MigrationEvent"/>. </returns>
    public MigrationEvent RegisterOnPostMigrationEvent(Func<PostMigrationContext, bool> func)
    {
      Guard.VerifyArgumentNotNull(func, nameof(func));

      _onPostMigration.Add(func);
      return this;
    }

    /// <summary>
    /// Runs the post hooks in order and stops at the first one that returns false; the remaining
    /// hooks are skipped but the loop still runs through to the end.
    /// </summary>
    internal bool ExecuteOnPostMigration(MigrationManager migrationManager, PostMigrationContext context, LoggingAdapter loggingAdapter)
    {
      Guard.VerifyArgumentNotNull(migrationManager, nameof(migrationManager));
      Guard.VerifyArgumentNotNull(loggingAdapter, nameof(loggingAdapter));

      bool execute = true;
      if(_onPostMigration.Any())
      {
        loggingAdapter.LogInformation(LoggingEvents.Creation, $"Executing PostMigration step '{Name}'");

        // After each hook, any migrations it added to the context are processed at once through
        // the given manager. The list is never cleared, so a migration added earlier is passed in
        // again; already completed ones are filtered out by LoadMigrations.
        foreach (var function in _onPostMigration)
        {
          if (execute)
          {
            execute = function.Invoke(context);

            // Process any DatabaseMigrations that were added in the processing of the Post Migration.
            if (execute)
            {
              execute = migrationManager.ProcessAllMigrations(context.DatabaseMigrations);
            }
          }
        }

        if (execute)
        {
          loggingAdapter.LogInformation(LoggingEvents.Creation, $"PostMigration step '{Name}' completed successfully");
        }
        else
        {
          loggingAdapter.LogError(LoggingEvents.Creation, $"An error occurred during PostMigration step '{Name}'");
        }
      }

      // Returns true when no hooks are registered.
      return execute;
    }

    /// <summary>
    /// Same short-circuit rule as the post phase, but with no nested migrations and logged at debug
    /// level.
    /// </summary>
    internal bool ExecuteOnPreMigration(PreMigrationContext preCreationContext, LoggingAdapter loggingAdapter)
    {
      Guard.VerifyArgumentNotNull(preCreationContext, nameof(preCreationContext));
      Guard.VerifyArgumentNotNull(loggingAdapter, nameof(loggingAdapter));

      bool execute = true;
      if (_onPreMigration.Any())
      {
        loggingAdapter.LogDebug(LoggingEvents.Creation, $"Executing PreMigration step '{Name}'");

        foreach (var function in _onPreMigration)
        {
          if (execute)
          {
            execute = function.Invoke(preCreationContext);
          }
        }

        if (execute)
        {
          loggingAdapter.LogDebug(LoggingEvents.Creation, $"PreMigration step '{Name}' completed successfully");
        }
        else
        {
          loggingAdapter.LogError(LoggingEvents.Creation, $"An error occurred during PreMigration step '{Name}'");
        }
      }

      return execute;
    }
  }
}
