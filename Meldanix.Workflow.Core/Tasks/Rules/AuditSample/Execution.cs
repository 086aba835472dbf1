/*
 * Decides a sampling rule at random. The item passes when a draw from the random service is below
 * the configured percentage. Each thread uses its own Random instance, so concurrent executions
 * never share one generator.
 */
using Meldanix.Workflow.CLI.Services;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.AuditSample;
using System;
using System.Threading;

namespace Meldanix.Workflow.Core.Tasks.Rules.AuditSample
{
  internal class Execution
    : ExecutionBase<TaskConfiguration, IWorkItem>
  {
    private readonly IRandomService _randomService;

    public Execution(IRandomService randomService)
    {
      Guard.VerifyArgumentNotNull(randomService, nameof(randomService));
      _randomService = randomService;
    }

    public override ExecutionResult Execute(ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
    {
      Guard.VerifyArgumentNotNull(session, nameof(session));
      Guard.VerifyArgumentNotNull(item, nameof(item));
      Guard.DoNotVerify( queue );
      Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
      Guard.VerifyArgumentNotNull(args, nameof(args));

      // The percentage must lie in 0–100 inclusive; any other value is a configuration error, not
      // a False result.
      long percentageToPass = configuration.PercentageToPass;
      if (percentageToPass < 0 || percentageToPass > 100)
      {
        throw new TaskTypeConfigurationException("Percentage is out of range for action");
      }

      int rand = _randomService.Next(_random.Value, 0, 100);
      // Passing needs the draw to be strictly below the percentage: with 30, a draw of 29 gives
      // True and a draw of 30 gives False.
      if (percentageToPass <= rand)
      {
        return ExecutionResult.False;
      }
      return ExecutionResult.True;
    }

    // This random is local, per thread
    private static int _seed = Environment.TickCount;

    /// <summary>
    /// Each thread lazily builds its own Random, seeded by atomically incrementing a shared
    /// tick-based counter, so threads started within the same tick still get distinct seeds.
    /// </summary>
    private static readonly ThreadLocal<Random> _random = new ThreadLocal<Random>(() =>
    {
      return new Random(Interlocked.Increment(ref _seed));
    });
  }
}
