using Meldanix.ADCU.Common;
using Meldanix.ADCU.Migration;
using FenteLor.Attributes;
using FenteLor.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace FenteLor.DatabaseUpgrade
{
  /// <summary>
  /// Loads every migration type in this assembly, keyed and ordered by migration name, so the
  /// ordinal string order of the names is the order in which migrations run.
  /// </summary>
  internal class OnBaseMigrationLoader : MigrationLoader
  {
    private static Version _assemblyVersion = Assembly.GetExecutingAssembly().GetName().Version;

    private SortedList<string, OnBaseDatabaseMigration> _migrations;
    /// <summary>
    /// Built once on first access and cached for the lifetime of the loader; later calls never
    /// rescan the assembly.
    /// </summary>
    private SortedList<string, OnBaseDatabaseMigration> AllMigrations
    {
      get
      {
        if (_migrations == null)
        {
          _migrations = LoadAllMigrations();
        }
        return _migrations;
      }
    }

    protected internal override IEnumerable<DatabaseMigration> LoadMigrations(string lastCompletedName)
    {
      var allMigrations = AllMigrations;    //Cache the value of all of the migrations
      var migrationFrom = checkMigrationExists(lastCompletedName);

      // When the last completed migration is already the final one, nothing is left to run, so an
      // empty sequence is returned instead of calling GetLastFromIndex.
      if (isLastMigration(migrationFrom, allMigrations.Count)) //if the lastmigrationindex is the last DatabaseMigration, return empty list
      {
        return Enumerable.Empty<DatabaseMigration>();
      }

      //Load the migrations after the starting point
      var migrations = allMigrations.Values.GetLastFromIndex(migrationFrom);

      //Mark the last database migration as being the last
      var lastMigration = migrations.LastOrDefault() as OnBaseDatabaseMigration;
      if (lastMigration != null)
      {
        // Only the last migration of the returned batch is flagged, so work tied to
        // IsFinalMigration runs once per upgrade.
        lastMigration.IsFinalMigration = true;
      }

      return migrations;
    }

    /// <summary>
    /// Determines the last migration in the assembly based on the alphabetical DateTime
    /// in the migration class name.
    /// </summary>
    /// <returns>The last DatabaseMigration object created</returns>
    public DatabaseMigration GetLastMigration()
    {
      // LastOrDefault on an empty SortedList gives a default pair whose Value is null, and that
      // null is what is checked below.
      var lastMigrationSet = AllMigrations.LastOrDefault();
      if (lastMigrationSet.Value == null)// No migrations will exist if this class is used in a re-upgrade event
      {
        throw new InvalidOperationException("Unable to determine the last migration.");
      }
      return lastMigrationSet.Value;
    }

    internal virtual SortedList<string, OnBaseDatabaseMigration> LoadAllMigrations()
    {
      // Reflection only yields types that MigrationsToExecute accepts, and each type must have a
      // public parameterless constructor for Activator.CreateInstance to succeed.
      Type[] types;
      try
      {
        types = typeof(OnBaseMigrationLoader).Assembly.GetTypes();
      }
      catch (ReflectionTypeLoadException e)
      {
        // The assembly holds every part; types that name framework pieces this runtime lacks are passed over.
        types = e.Types.Where(x => x != null).ToArray();
      }
      var migrations = types.Where(x => MigrationsToExecute(x));
      SortedList<string, OnBaseDatabaseMigration> databaseMigrationList = new SortedList<string, OnBaseDatabaseMigration>();
      foreach (var migration in migrations)
      {
        OnBaseDatabaseMigration instance = (OnBaseDatabaseMigration)Activator.CreateInstance(migration);
        // SortedList.Add throws when two migrations share a Name, so migration names must be
        // unique.
        databaseMigrationList.Add(instance.Name, instance);
      }
      return databaseMigrationList;
    }

    /// <summary>
    /// returns if an Meldanix.ADCU.Migration.DatabaseMigration is one that should be executed
    /// </summary>
    /// <param name="type">The type to check</param>
    /// <returns>true if the type is an Meldanix.ADCU.Migration.DatabaseMigration is one that should be executed</returns>
    internal bool MigrationsToExecute(Type type)
    {
      // Only direct subclasses of OnBaseDatabaseMigration in exactly this namespace count, and any
      // type marked with PendingMigrationAttribute is left out.
      return "FenteLor.Migrations".Equals(type.Namespace) &&
                type.BaseType == typeof(OnBaseDatabaseMigration) &&
                !type.IsDefined(typeof(PendingMigrationAttribute));
    }

    private int checkMigrationExists(string migrationName)
    {
      Guard.StringIsNotNullOrEmpty(migrationName, nameof(migrationName), "The last completed migration name cannot be null or empty");
      var migrationFrom = AllMigrations.IndexOfKey(migrationName);
      // An unknown name means the database was upgraded by a set of migrations this assembly does
      // not contain.
      if (migrationFrom == -1)
      {
        throw new InvalidOperationException(string.Format("Unable to find the migration with name '{0}' in FenteLor (version: {1}). This can occur when attempting to upgrade a database with an older version of FenteLor.", migrationName, _assemblyVersion));
      }
      return migrationFrom;
    }

    /// <summary>
    /// Example: with 5 migrations, index 4 is the last one, because 4 + 1 == 5.
    /// </summary>
    private bool isLastMigration(int migrationIndex, int count)
    {
      // if the migrationIndex (which is relative to a 0-based index)
      // is 1 less than the total count of elements in the migrations list
      // return true, otherwise return false
      return migrationIndex + 1 == count;
    }

    /// <summary>
    /// Determines if the migration is the last known migration in FenteLor.
    /// </summary>
    /// <param name="migrationName">The name of the migration to look for.</param>
    /// <returns>True if the migration is the last migration in FenteLor; false otherwise.</returns>
    internal virtual bool IsLastMigration(string migrationName)
    {
      var migrationFrom = checkMigrationExists(migrationName);
      return isLastMigration(migrationFrom, AllMigrations.Count);
    }

    /// <summary>
    /// Retrieve all the instances of OnBaseMigration implementations starting at the supplied name.
    /// </summary>
    /// <param name="startingMigrationName">The name of the migration to start from.</param>
    /// <returns>An IEnumerable of OnBaseDatabaseMigration.</returns>
    internal virtual IEnumerable<OnBaseDatabaseMigration> GetOnBaseDatabaseMigrationsFrom(string startingMigrationName)
    {
      var migrationFrom = checkMigrationExists(startingMigrationName);
      // Passing migrationFrom - 1 makes the named migration itself part of the result, so a
      // re-upgrade runs it again. LoadMigrations passes migrationFrom and so starts after the
      // completed migration.
      var allMigrations = AllMigrations.Values.GetLastFromIndex(migrationFrom - 1);

      return allMigrations;
    }
  }
}
