/*
 * Workflow action that creates a collaboration workspace from a configured template for the
 * document behind a work item. Execute rejects a missing template or empty inheritance options,
 * splits the options value into plain flags and a top-bit subscriptions switch, and passes both to
 * the collaboration module. args.LastExecutionStatus starts as Failure and becomes Success only
 * when the module call returns; a module error is traced and turns into BreakAll.
 */
using System;
using Meldanix.Common;
using Meldanix.Core.Collaboration;
using Meldanix.Core.Workflow.Tasks.Configuration.Collaboration.Actions.CreateCollaborationWorkspace;
using Meldanix.Logging;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Collaboration.Actions.CreateCollaborationWorkspace
{
   using Configuration = Meldanix.Core.Workflow.Tasks.Configuration.Collaboration.Actions.CreateCollaborationWorkspace.Configuration;

   internal class Execution : ExecutionBase<Configuration, IWorkItem>
   {
      #region Fields

      private readonly Meldanix.Workflow.Tasks.ITaskExecutionUtils _taskExecutionUtils;

      #endregion

      public Execution(Meldanix.Workflow.Tasks.ITaskExecutionUtils taskExecutionUtils)
      {
         Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
         _taskExecutionUtils = taskExecutionUtils;
      }

      public override ExecutionResult Execute(ISession session, IWorkItem content, IQueue queue, Configuration configuration, ITaskExecutionArgs args)
      {
         Guard.VerifyArgumentNotNull(session, nameof(session));
         Guard.VerifyArgumentNotNull(content, nameof(content));
         Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
         Guard.VerifyArgumentNotNull(args, nameof(args));

         var result = ExecutionResult.None;
         // Set before any check so that a configuration exception or a failed call leaves the
         // status as Failure.
         args.LastExecutionStatus = LastExecutionStatus.Failure;

         if (configuration.TemplateID <= 0)
         {
            throw new TaskTypeConfigurationException("Template ID property was not configured for action");
         }

         if (configuration.InheritanceOptions == Meldanix.Core.Workflow.Tasks.Configuration.Collaboration.Actions.CreateCollaborationWorkspace.Configuration.WorkspaceInheritanceOptions.None)
         {
            throw new TaskTypeConfigurationException("Inheritance options flags was not configured for this action");
         }

         var document = (IDocument)_taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(content);

         var module = new Meldanix.Core.Collaboration.Module((Session)session);
         // Bit 31 carries a separate switch, so it is masked off here: an options value of
         // 0x80000005 yields flags 5 and includeSubscriptions true, while 0x00000005 yields flags
         // 5 and false.
         var cleanOptionFlags = (WorkspaceInheritanceOptions)((int)configuration.InheritanceOptions & 0x7FFFFFFF);
         var includeSubscriptions = ((long)configuration.InheritanceOptions & -2147483648L) != 0;

         try
         {
            module.CreateWorkspaceFromTemplate(configuration.TemplateID, cleanOptionFlags, document.ID, includeSubscriptions);
            args.LastExecutionStatus = LastExecutionStatus.Success;
         }
         catch (Exception e)
         {
            // Only the module call is guarded; exceptions from the checks or the casts above
            // propagate instead of producing BreakAll.
            result = ExecutionResult.BreakAll;
            string message = "SOA call failed with message: " + e.Message;
            args.WorkflowTrace.Write(WorkflowTraceLevel.Error, message);
            ErrorViewerWriter.Write(0, message, Microsoft.Extensions.Logging.LogLevel.Error);
         }

         return result;
      }
   }
}
