/*
 * Deletes an API task by ID, either on its own or inside a transaction the caller supplies.
 */
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;

namespace Meldanix.Workflow.Cca.Data
{
  [SuppressMessage("Design", "CA1062:Validate arguments of public methods", Justification = "In internal class")]
  internal interface IApiTaskDataAccess
  {
    void Delete(long id);

    void Delete(DbTransaction transaction, long id);
  }
}
