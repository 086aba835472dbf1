namespace Meldanix.Core.Workflow.Tasks.EPlan.Actions.OpenCloseProject;

using System;
using Meldanix.Common;
using Meldanix.Core.Workflow.Tasks.Configuration.EPlan.Actions.OpenCloseProject;
using Meldanix.Core.Workflow.Tasks.Entity;
using FenteLor;
using Meldanix.Workflow;
using Meldanix.Workflow.Core;
using Meldanix.Workflow.Tasks;
using Guard = Meldanix.Common.Guard;

/// <summary>Action execution for open or close ePlan project.</summary>
/// <seealso cref="Meldanix.Core.Workflow.Tasks.Entity.EntityExecutionBase{Configuration, IWorkItem}" />
internal class Execution : EntityExecutionBase<Configuration, IWorkItem>
{
    /// <summary>Initializes a new instance of the <see cref="Execution" /> class.</summary>
    /// <param name="taskExecutionUtils">The task execution utilities.</param>
    /// <exception cref="ArgumentNullException"><paramref name="taskExecutionUtils" /> is <see langword="null" />.</exception>
    public Execution(ITaskExecutionUtils taskExecutionUtils)
        : base(taskExecutionUtils)
    {
        // The base class also receives the argument; the check here keeps this type's documented
        // exception.
        Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
    }

    /// <inheritdoc />
    public override ExecutionResult Execute(ISession sessionIn, IWorkItem itemIn, IQueue queue, Configuration configuration, ITaskExecutionArgs args)
    {
        Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
        Guard.VerifyArgumentNotNull(itemIn, nameof(itemIn));
        Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
        Guard.VerifyArgumentNotNull(args, nameof(args));

        // The cast only asserts the session is a concrete Session; the result is not used.
        _ = (Session)sessionIn;
        var returnResult = ExecutionResult.None;

        // mark the item in error
        args.LastExecutionStatus = LastExecutionStatus.Errored;
        var eplanProject = GetEntityItem(itemIn);
        var status = eplanProject.EntityType.Fields.Find(eplanproject.Columns.STATUS);
        // "IsClose" is read as text and passed to Convert.ToBoolean, which accepts only "True" or
        // "False" in any case and throws otherwise.
        if (Convert.ToBoolean(configuration.TaskConfiguration["IsClose"].ToString()))
        {
            // Status 1 marks the project closed and 0 marks it open.
            eplanProject[status] = 1L;
        }
        else
        {
            eplanProject[status] = 0L;
        }

        eplanProject.Save();

        // All done, mark the item complete.

        args.LastExecutionStatus = LastExecutionStatus.Complete;

        return returnResult;
    }
}
