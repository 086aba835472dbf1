using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.ADCU.Common;
using Meldanix.Data;
using Meldanix.Data.Database;
using Meldanix.Data.Exceptions;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

namespace Meldanix.ADCU.Migration
{
  /// <summary>   A Database migration manager. This is used to process database migrations and perform
  ///             database migrations depending on the state of the database. </summary>
  internal class MigrationManager
  {
    internal MigrationRepository Repository { get; }
    internal MigrationEventDispatcher EventDispatcher { get; }

    internal MigrationManager(MigrationRepository repository, MigrationEventDispatcher eventDispatcher)
    {
      Guard.VerifyArgumentNotNull(repository, nameof(repository));
      Guard.VerifyArgumentNotNull(eventDispatcher, nameof(eventDispatcher));

      Repository = repository;
      EventDispatcher = eventDispatcher;
    }

    /// <summary>   Checks if the system can be successfully migrated through the application endpoint which must be new. </summary>
    /// <returns></returns>
    internal virtual bool VerifyInitialMigration()
    {
      // A missing migration table means nothing has been created yet, which counts as a valid
      // start.
      if (Repository.DoesMigrationTableExist())
      {
        var stepcompletedcount = Repository.GetCountOfCompletedRows();
        //Check if the MIGRATION table contains completed rows
        if(stepcompletedcount > 0)
        {
          return false;
        }

        //Check if the MIGRATION table contains locked rows
        if (!VerifyNoInProgressMigrations())
        {
          // Only reached when there are no completed rows but some rows are locked.
          throw new InvalidOperationException("Cannot create a database when a migration is currently in progress.");
        }
      }


      return true;
    }

    /// <summary>   Verify migration setup from the application endpoint which must be when doing an update. </summary>
    /// <returns>   True if it succeeds, false if it fails. </returns>
    internal virtual bool VerifyMigrationSetup()
    {
      // Upgrade requires the table to exist and at least one completed row; otherwise creation has
      // not finished.
      if(Repository.DoesMigrationTableExist() == true)
      {
        // Check if the MIGRATION table contains completed rows
        var count = Repository.GetCountOfCompletedRows();
        return count > 0;
      }

      // The migration table does not exist, so the database has not been created yet.
      return false;     
    }

    internal virtual bool VerifyNoInProgressMigrations()
    {
      //Check if the MIGRATION table contains locked rows
      var count = Repository.GetCountOfLockedRows();
      return count == 0;
    }


    /// <summary>
    /// The tracking table is added to the same builder as the creation changes, so both are built
    /// together.
    /// </summary>
    internal bool ExecuteCreationInitialization(CreationMigration migration)
    {
      Guard.VerifyArgumentNotNull(migration, nameof(migration));

      DatabaseBuilder builder = Repository.CreateBuilder();

      migration.ExecuteCreationInitialization(builder);
      builder.AddTable(new Meldanix.ADCU.Migration.migration());

      return TryExecuteBuilder(builder);
    }

    /// <summary>   Gets the last completed migration name. </summary>
    /// <returns>   If the database has never been initialized, then the name will be the first migration.
    ///             If the database has been initialized, then it will return the last completed migration.</returns>
    internal string GetLastCompletedMigrationName()
    {
      // When nothing has completed yet, the repository maps the name to the first migration.
      return Repository.IsInitialMigration(Repository.GetLastCompletedMigrationName());
    }

    /// <summary>   Process all of the given migrations. </summary>
    /// <param name="databaseMigrations">   The database migrations. </param>
    /// <returns>   True if it succeeds, false if it fails. </returns>
    internal virtual bool ProcessAllMigrations(IEnumerable<DatabaseMigration> databaseMigrations)
    {
      bool completedSuccessfully = EventDispatcher.NotifyOnPreMigration();

      if (completedSuccessfully)
      {
        // Loads each migration's stored step and drops those already fully done, so a run that was
        // interrupted resumes where it stopped.
        var migrationItems = LoadMigrations(databaseMigrations);

        // Each stage runs only for migrations whose step is exactly the one before it, so a
        // migration that is already past a stage skips it.
        completedSuccessfully = ProcessPreMigrations(migrationItems);
        if (completedSuccessfully)
        {
          completedSuccessfully = ProcessMigrations(migrationItems);
        }

        if (completedSuccessfully)
        {
          completedSuccessfully = ProcessPostMigrations(migrationItems);
        }
      }

      if (completedSuccessfully)
      {
        completedSuccessfully = EventDispatcher.NotifyOnPostMigration();
      }

      return completedSuccessfully;
    }

    internal virtual bool ExecuteEvents()
    {
      bool completedSuccessfully = EventDispatcher.NotifyOnPreMigration();
      if (completedSuccessfully)
      {
        completedSuccessfully = EventDispatcher.NotifyOnPostMigration();
      }

      return completedSuccessfully;
    }

    /// <summary>   Load migrations from the database. </summary>
    /// <param name="databaseMigrations">   The database migrations. </param>
    /// <returns>   A list of database migrations . </returns>
    internal virtual IEnumerable<DatabaseMigration> LoadMigrations(IEnumerable<DatabaseMigration> databaseMigrations)
    { 
      List<DatabaseMigration> databaseMigrationsToReturn = new List<DatabaseMigration>();
      // LoadMigrationObject fills in StepCompleted from the tracking table before the check on the
      // next line.
      foreach (var migration in databaseMigrations)
      {
        Repository.LoadMigrationObject(migration);
        if (!IsMigrationComplete(migration))
        {
          databaseMigrationsToReturn.Add(migration);
        }
      }

      return databaseMigrationsToReturn;
    }

    /// <summary>   Processes the migrations to execute the pre-migration actions in the ADCU. </summary>
    /// <param name="databaseMigrations">   The migrations to process. </param>
    /// <returns>   True if it succeeds, false if it fails. </returns>
    internal virtual bool ProcessPreMigrations(IEnumerable<DatabaseMigration> databaseMigrations)
    {
      foreach (DatabaseMigration databaseMigration in databaseMigrations)
      {
        if (ShouldExecutePreMigration(databaseMigration) 
            && !ExecutePreMigration(databaseMigration))
        {
          return false;
        }
      }

      return true;
    }

    /// <summary>   Processes the migrations to execute the migration in the database. </summary>
    /// <param name="databaseMigrations">   The migrations to process. </param>
    /// <returns>   True if it succeeds, false if it fails. </returns>
    internal virtual bool ProcessMigrations(IEnumerable<DatabaseMigration> databaseMigrations)
    {
      foreach (DatabaseMigration databaseMigration in databaseMigrations)
      {
        if (ShouldExecuteMigration(databaseMigration) 
            && !ExecuteMigration(databaseMigration))
        {
          return false;
        }
      }

      return true;
    }

    /// <summary>   Processes the migrations to execute the post-migration in the database. </summary>
    /// <param name="databaseMigrations">   The migrations to process. </param>
    /// <returns>   True if it succeeds, false if it fails. </returns>
    internal virtual bool ProcessPostMigrations(IEnumerable<DatabaseMigration> databaseMigrations)
    {
      foreach (DatabaseMigration databaseMigration in databaseMigrations)
      {
        if (ShouldExecutePostMigration(databaseMigration) 
            && !ExecutePostMigration(databaseMigration))
        {
          return false;
        }
      }

      return true;
    }

    /// <summary>   Execute the pre-migration for the given migration. </summary>
    /// <param name="migration">    The migration to execute. </param>
    /// <returns>   True if the Migration was updated successfully, else False. </returns>
    internal virtual bool ExecutePreMigration(DatabaseMigration migration)
    {
      DatabaseBuilder builder = Repository.CreateBuilder();
      migration.ExecutePreMigration(builder);

      // Only a DatabaseException is turned into false; any other exception propagates to the
      // caller.
      return TryExecuteBuilder(builder);
    }

    /// <summary>   Execute the migration specified. </summary>
    /// <param name="migration">    The migration to execute. </param>
    /// <returns>   True if the Migration was updated successfully, else False. </returns>
    internal virtual bool ExecuteMigration(DatabaseMigration migration)
    {
      DatabaseBuilder builder = Repository.CreateBuilder();
      MigrationBuilder migrationBuilder = new MigrationBuilder(builder);
      migration.ExecuteMigration(migrationBuilder);

      return TryExecuteBuilder(builder);
    }

    /// <summary>   Execute the post migration item for this database migration. </summary>
    /// <param name="migration">
    /// The <see cref="DatabaseMigration"/> to use to get the <see cref="DatabaseBuilder"/>.
    /// </param>
    /// <returns>True if it succeeds, false if it fails.</returns>
    /// <seealso cref="DatabaseMigration.ExecutePostMigration(PostMigrationBuilder)"/>
    internal virtual bool ExecutePostMigration(DatabaseMigration migration)
    {
      DatabaseBuilder builder = Repository.CreateBuilder();
      migration.ExecutePostMigration(new PostMigrationBuilder(Repository.DatabaseContext, builder));

      // The completion callback below runs only when the build succeeds.
      bool successful = TryExecuteBuilder(builder);

      // Got to the end successfully, we should notify the migration it is complete
      if (successful)
      {
        migration.OnMigrationCompleted(EventDispatcher.PostMigrationContext);
      }

      return successful;
    }

    /// <summary>   Check if the migration step index is complete. </summary>
    /// <param name="migration">    The migration. </param>
    /// <returns>   True if the migration step is complete, false otherwise. </returns>
    internal virtual bool IsMigrationComplete(DatabaseMigration migration)
    {
      // Equal to step 3.
      return migration.StepCompleted == MigrationStatus.PostMigrationCompleted;
    }

    /// <summary>   Query if 'databaseMigration' should execute post migration. </summary>
    /// <param name="databaseMigration">    The database migration. </param>
    /// <returns>   True if it should execute post migration, false if not. </returns>
    internal virtual bool ShouldExecutePostMigration(DatabaseMigration databaseMigration)
    {
      return databaseMigration.StepCompleted == MigrationStatus.MigrationCompleted;
    }

    /// <summary>   Query if 'databaseMigration' should execute pre migration. </summary>
    /// <param name="databaseMigration">    The database migration. </param>
    /// <returns>   True if it should execute pre migration, false if not. </returns>
    internal virtual bool ShouldExecutePreMigration(DatabaseMigration databaseMigration)
    {
      return databaseMigration.StepCompleted == MigrationStatus.InitiatedMigration;
    }

    /// <summary>   Query if 'databaseMigration' should execute migration. </summary>
    /// <param name="databaseMigration">    The database migration. </param>
    /// <returns>   True if it should execute migration, false if not. </returns>
    internal virtual bool ShouldExecuteMigration(DatabaseMigration databaseMigration)
    {
      return databaseMigration.StepCompleted == MigrationStatus.PreMigrationCompleted;
    }

    /// <summary>   Executes the defined <see cref="DatabaseBuilder"/>. </summary>
    /// <param name="builder">  The builder with set commands to execute in the database. </param>
    internal virtual void ExecuteBuilder(DatabaseBuilder builder)
    {
      builder.Build();
    }

    /// <summary>   Executes the defined <see cref="DatabaseBuilder"/>. </summary>
    /// <param name="builder">  The builder with set commands to execute in the database. </param>
    internal virtual bool TryExecuteBuilder(DatabaseBuilder builder)
    {
      try
      {
        ExecuteBuilder(builder);
      }
      catch (Meldanix.Data.Exceptions.DatabaseException)
      {
        return false;
      }

      return true;
    }

    /// <summary>   Check required privileges whether this <see cref="MigrationManager"/> has permissions to
    ///             read and write to the database. </summary>
    /// <returns>   True if this <see cref="MigrationManager"/> has the correct permissions to the database. </returns>
    internal virtual  System.Text.StringBuilder CheckRequiredPrivileges(DatabaseBuilder builder)
    {
      return Repository.CheckRequiredPrivileges(builder);
    }
  }
}
