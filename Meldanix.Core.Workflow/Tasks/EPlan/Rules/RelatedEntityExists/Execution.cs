namespace Meldanix.Core.Workflow.Tasks.EPlan.Rules.RelatedEntityExists;

using System;
using Meldanix.Common;
using Meldanix.Core.Workflow.Tasks.Configuration.EPlan.Rules.RelatedEntityExists;
using Meldanix.Workflow;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Tasks;

/// <summary>Rule execution for eplan related entity exists.</summary>
/// <seealso cref="Meldanix.Core.Workflow.Tasks.Entity.Rules.RelatedEntityExists.Execution{Configuration}" />
internal class Execution : Meldanix.Core.Workflow.Tasks.Entity.Rules.RelatedEntityExists.Execution<Configuration>
{
    /// <summary>Initializes a new instance of the <see cref="Execution" /> class.</summary>
    /// <param name="taskExecutionUtils">The task execution utilities.</param>
    /// <param name="propertyBagService">The property bag service.</param>
    /// <exception cref="ArgumentNullException">
    ///   Thrown when <paramref name="taskExecutionUtils" /> or <paramref name="propertyBagService" /> are <see langword="null" />.
    /// </exception>
    public Execution(ITaskExecutionUtils taskExecutionUtils, IPropertyBagService propertyBagService)
        : base(taskExecutionUtils, propertyBagService)
    {
        // The base constructor has already received both arguments; these checks keep the null
        // contract visible on this type.
        Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
        Guard.VerifyArgumentNotNull(propertyBagService, nameof(propertyBagService));
    }
}
