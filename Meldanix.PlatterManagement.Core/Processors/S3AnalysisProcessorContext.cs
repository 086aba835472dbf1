/*
 * Wraps a plain message in a TaskProgressInfo so callers can report text through any IProgress of
 * ExecuteTaskProgressInfo.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Meldanix.Common.Core.Scheduler;

namespace Meldanix.PlatterManagement.Core.Processors
{
  [ExcludeFromCodeCoverage]
  internal class TaskProgressInfo : ExecuteTaskProgressInfo
  {
    internal TaskProgressInfo(string progressText) : base(progressText)
    {
    }
  }

  internal static class IProgressExtensions
  {
    public static void Report(this IProgress<ExecuteTaskProgressInfo> @this, string message)
    {
      // If there is no progress sink, this does nothing.
      @this?.Report(new TaskProgressInfo(message));
    }
  }
}
