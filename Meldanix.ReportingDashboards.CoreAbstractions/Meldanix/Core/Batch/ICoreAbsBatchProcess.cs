/*
 * Batch process abstraction whose only member reports whether the process is locked.
 */
namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core.Batch
{
   internal interface ICoreAbsBatchProcess
   {
      bool IsLocked();
   }
}
