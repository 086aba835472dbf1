/*
 * Runs the registered migration events at the two ends of a migration pass. Pre-migration handlers
 * share one context and stop at the first failing option; each post-migration option gets a fresh
 * context and a newly wrapped manager that processes whatever migrations its handlers queue. Until
 * RegisterEvents runs, both notifications loop over nothing and return true.
 */
using Meldanix.ADCU.Common;
using System.Linq;
using System.Collections.Generic;

namespace Meldanix.ADCU.Migration
{
  /// <summary>   A Migration Event Dispatcher is a holder used to perform <see cref="MigrationEvent"/> </summary>
  internal class MigrationEventDispatcher
  {
    private MigrationRepository _repository;
    private LoggingAdapter _loggingAdapter;
    private LockOperationFactory _lockFactory;
    /// <summary>
    /// Empty by default, which the nested dispatchers created in NotifyOnPostMigration rely on.
    /// </summary>
    private IEnumerable<MigrationEvent> _migrationOptions = Enumerable.Empty<MigrationEvent>();

    /// <summary>   Constructor. </summary>
    /// <param name="repository">   The repository. </param>
    internal MigrationEventDispatcher(MigrationRepository repository, LockOperationFactory lockFactory, LoggingAdapter logger)
    {
      Guard.VerifyArgumentNotNull(repository, nameof(repository));
      Guard.VerifyArgumentNotNull(logger, nameof(logger));
      Guard.VerifyArgumentNotNull(lockFactory, nameof(lockFactory));

      _repository = repository;
      _loggingAdapter = logger;
      _lockFactory = lockFactory;
    }

    protected MigrationEventDispatcher()
    {
    }

    /// <summary>
    /// A new context on every read, so each option starts with an empty queue of migrations.
    /// </summary>
    internal PostMigrationContext PostMigrationContext => new PostMigrationContext(_repository.DatabaseContext, _loggingAdapter);

    internal void RegisterEvents(IEnumerable<MigrationEvent> migrationOptions)
    {
      Guard.VerifyArgumentNotNull(migrationOptions, nameof(migrationOptions));

      _migrationOptions = migrationOptions;
    }

    internal bool NotifyOnPreMigration()
    {
      // One context is shared by every option in this pass.
      var context = new PreMigrationContext(_loggingAdapter);
      foreach (var option in _migrationOptions)
      {
        if (!option.ExecuteOnPreMigration(context, _loggingAdapter))
        {
          return false;
        }
      }

      return true;
    }

    internal bool NotifyOnPostMigration()
    {
      foreach (var option in _migrationOptions)
      {
        // The new dispatcher has no registered events, so the migrations a handler queues run
        // without re-entering these options.
        MigrationManager manager = new LoggedMigrationManager(new LockingMigrationManager(new MigrationManager(_repository, new MigrationEventDispatcher(_repository, _lockFactory, _loggingAdapter)), _lockFactory), _loggingAdapter);

        if (!option.ExecuteOnPostMigration(manager, PostMigrationContext, _loggingAdapter))
        {
          return false;
        }
      }

      return true;
    }
  }
}
