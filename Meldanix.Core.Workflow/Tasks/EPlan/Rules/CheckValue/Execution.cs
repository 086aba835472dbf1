namespace Meldanix.Core.Workflow.Tasks.EPlan.Rules.CheckValue;

using System;
using Meldanix.Common;
using Meldanix.Core.Workflow.Tasks.Configuration.EPlan.Rules.CheckValue;
using Meldanix.Core.Workflow.Tasks.Entity.Rules.CheckValue;
using Meldanix.Workflow.Tasks;

/// <summary>Rule execution for eplan check value.</summary>
/// <seealso cref="Meldanix.Core.Workflow.Tasks.Entity.Rules.CheckValue.Execution{Configuration}" />
internal class Execution : Entity.Rules.CheckValue.Execution<Configuration>
{
    /// <summary>Initializes a new instance of the <see cref="Execution" /> class.</summary>
    /// <param name="taskExecutionUtils">The task execution utilities.</param>
    /// <exception cref="ArgumentNullException"><paramref name="taskExecutionUtils" /> is <see langword="null" />.</exception>
    public Execution(ITaskExecutionUtils taskExecutionUtils)
        : base(taskExecutionUtils)
    {
        // The argument is already forwarded to the base class; this check keeps the documented
        // null contract on this type.
        Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
    }
}
