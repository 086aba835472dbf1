/*
 * Compares the content type of a work item, or of its related items, with the configured content
 * type. When a related-items configuration is present, the item itself is not compared, and the
 * rule is True if any related item matches.
 */
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.CheckContentType;
using Meldanix.Workflow.WorkItemQuery;

namespace Meldanix.Workflow.Core.Tasks.Rules.CheckContentType
{
  internal class Execution
    : ExecutionBase<TaskConfiguration, IWorkItem>
  {
    private readonly ITaskExecutionUtils _taskExecutionUtils;

    /// <summary>
    /// Initializes a new instance of the <see cref="Execution" /> class.
    /// </summary>
    /// <param name="taskExecutionUtils">Utility classes required for task execution</param>
    public Execution(ITaskExecutionUtils taskExecutionUtils)
    {
      Guard.VerifyArgumentNotNull( taskExecutionUtils, nameof( taskExecutionUtils ) );

      _taskExecutionUtils = taskExecutionUtils;
    }

    public override ExecutionResult Execute(ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args )
    {
      Guard.VerifyArgumentNotNull(session, nameof(session));
      Guard.VerifyArgumentNotNull(item, nameof(item));
      Guard.DoNotVerify( queue );
      Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
      Guard.VerifyArgumentNotNull(args, nameof(args));

      ExecutionResult result = ExecutionResult.False;

      // Invalid is rejected as a configuration error, so the comparisons below always have a
      // concrete type to match.
      if (configuration.ContentType == WorkItemType.Invalid) throw new TaskTypeConfigurationException($"Unconfigured or Invalid Content Type {configuration.ContentType})");

      if (configuration.RelatedConfiguration is not null)
      {
        // Related items are gathered recursively using the related-items configuration. When there
        // are none, the result stays False.
        using (var relatedItems = _taskExecutionUtils.WorkItems.GetRelatedItems(session, item, /* recursive */ true, args, configuration.RelatedConfiguration))
        {
          while (relatedItems.MoveNext())
          {
            // The loop stops at the first related item whose type matches, and later items are not
            // examined.
            result = CheckContentType(relatedItems.Current, configuration.ContentType);
            if (result == ExecutionResult.True)
            {
              break;
            }
          }
        }
      }
      else
      {
        result = CheckContentType(item, configuration.ContentType);
      }

      return result;
    }

    /// <summary>
    /// Plain equality of the item's type with the configured type, mapped to True or False.
    /// </summary>
    private ExecutionResult CheckContentType(IWorkItem item, WorkItemType ruleContentType)
    {
      Guard.VerifyArgumentNotNull(item, nameof(item));

      ExecutionResult result = ExecutionResult.False;

      // Check to see if the Content Type is equal to the item's Content Type
      if (item.WorkItemType == ruleContentType)
      {
        result = ExecutionResult.True;
      }

      return result;
    }
  }
}
