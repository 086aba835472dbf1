using System;
using Meldanix.Data;

namespace Meldanix.Core.ReportServices.Data;

/// <summary>
/// Represents a <see cref="DatabaseContext"/> wrapped in a <see cref="DatabaseTransaction"/> scope. Can be disposed, at which point its scoped
/// transaction will be defaulted to commit.
/// </summary>
public class DisposableDatabaseContext : IDisposable
{
    /// <summary>
    /// Gets the underlying <see cref="DatabaseContext"/>.
    /// </summary>
    public DatabaseContext DatabaseContext { get; }

    /// <summary>
    /// Gets or sets whether or not to commit the transaction scope when disposed. Defaulted to true.
    /// </summary>
    public bool CommitOnDispose { get; set; }

    private DatabaseTransaction _scope;
    private ConfigDataAccess _configDataAccess;

    /// <summary>
    /// The transaction is opened here, at construction, so all work done through DatabaseContext
    /// before Dispose belongs to this one scope.
    /// </summary>
    internal DisposableDatabaseContext(DatabaseContext dbContext, ConfigDataAccess configDataAccess)
    {
        DatabaseContext = dbContext;
        CommitOnDispose = true;
        // If BeginTransaction returns null, Commit and Dispose skip the scope through their null
        // checks.
        _scope = DatabaseContext.BeginTransaction();
        _configDataAccess = configDataAccess;
    }

    /// <summary>
    /// Commits the underlying <see cref="_scope"/> (if there is one)
    /// </summary>
    public void Commit()
    {
        _scope?.Commit();
    }

    /// <summary>
    /// Disposes this class and its underlying <see cref="_scope"/> (if there is one)
    /// </summary>
    public void Dispose()
    {
        // Set CommitOnDispose to false before disposing to end the scope without committing.
        if (CommitOnDispose)
        {
            Commit();
        }
        _scope?.Dispose();
        // Clears the owner's reference so that ConfigDataAccess stops handing out this disposed
        // context.
        _configDataAccess.DisposableDbContext = null;
    }
}
