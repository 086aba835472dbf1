/*
 * Extends the scope-migration data access with loading all system events keyed by long.
 */
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Workflow.Cca.Data
{
  internal interface ISystemEventScopeMigrationDataAccess : IScopeMigrationDataAccess
  {
    IReadOnlyDictionary<long, wfevent> GetSystemEvents();
  }
}
