using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using ConfigurationTasks = Meldanix.Workflow.Tasks.Actions.RemoveUserAssignment;
using ApplicationStrings = Meldanix.Localization.Strings;
using WorkflowConfiguration = Meldanix.Configuration.Repository.Items.WFQueue;
using CommonTaskConfiguration = Meldanix.Common.Core.Workflow.TaskConfigurationExtensionMethods;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.RemoveUserAssignment
{
  /// <summary>
  /// Класс сервиса валидации.
  /// Сервис валидации отвечает за предоставление данных конфигурации задачи, чтобы убедиться, что данная конфигурация действительна.
  /// </summary>
  /// <remarks>
  /// Данный класс реализует контракт <see cref="ITaskTypeValidationService">ITaskTypeValidationService</see> в виде базового класса.
  /// ITaskTypeValidationService представляет службу валидации типа задачи.
  /// Отвечает за подтверждение конфигурации типа задачи для данного типа задачи.
  /// </remarks>
  internal class ValidationService : ValidationServiceBase
  {
    /// <summary>
    /// Конструктор класса <see cref="ValidationService">ValidationService</see>.
    /// </summary>
    /// <param name="ciModule">Экземпляр КИ-модуля конфигурации.</param>
    /// <remarks>
    /// Контракт <see cref="ITaskTypeService">ITaskTypeService</see> представляет службу типа задачи.
    /// Этот контракт описывает услуги, предоставляемые типа задачи.
    /// </remarks>
    public ValidationService(ConfigurationModule ciModule) : base(ciModule) { }

    /// <summary>
    /// Метод проверки конфигурации очереди.
    /// </summary>
    /// <param name="args">Контракт <see cref="ValidationArgs">ValidationArgs</see>.</param>
    /// <param name="result">Контракт  <see cref="IValidationResult">IValidationResult</see>.</param>
    /// <param name="cancellation">Контракт  <see cref="CancellationToken">CancellationToken</see>.</param>
    private static async Task ValidateQueueAsync(
      ValidationArgs args,
      IValidationResult result,
      System.Threading.CancellationToken cancellation)
    {
      // The queue check runs before the assignment check, so queue issues come first in the
      // result.
      Meldanix.Common.Core.Configuration.ItemID queueID;
      if (!CommonTaskConfiguration.TryGetValue(args.Configuration, "QueueID", out queueID))
      {
        result.AddIssue(new QueueNotConfiguredIssue("QueueID"));
      }
      else if (queueID != Service.CurrentQueueID)
      {
        var selectedQueue = await args.Repository.TryGetRepositoryItemAsync<Meldanix.Configuration.Repository.Items.RepositoryItem>(queueID, cancellation).ConfigureAwait(false);
        if (selectedQueue == null)
        {
          // Here the issue is created with a null property name, unlike the missing-key case
          // above.
          result.AddIssue(new QueueNotConfiguredIssue(null));
        }
        else
        {
          // This cast assumes the item is a WFQueue; any other repository item type throws
          // InvalidCastException.
          if (((WorkflowConfiguration)selectedQueue).LoadBalanceType == LoadBalanceType.None)
          {
            // A queue that is not load balanced is an Error, while the assignment issues below are
            // only Information.
            result.AddIssue(
              Meldanix.Configuration.Repository.ValidationCategories.TaskConfigurationIssue,
              ApplicationStrings.GetString("STR_RC_QUEUE_IS_NOT_LOAD_BALANCED"),
              ValidationIssueSeverity.Error,
              "QueueID");
          }
        }
      }
    }

    /// <summary>
    /// Метод проверки конфигурации назначения типа.
    /// </summary>
    /// <param name="args">Контракт <see cref="ValidationArgs">ValidationArgs</see>.</param>
    /// <param name="result">Контракт  <see cref="IValidationResult">IValidationResult</see>.</param>
    /// <param name="cancellation">Контракт  <see cref="CancellationToken">CancellationToken</see>.</param>
    private async Task ValidateAssignmentTypeAsync(
      ValidationArgs args,
      IValidationResult result,
      System.Threading.CancellationToken cancellation)
    {
      bool removeAll;
      // A missing flag counts as false, so the assignment type is then checked.
      args.Configuration.TryGetValue("RemoveAllAssignments", out removeAll);
      if (!removeAll)
      {
        long assignmentType;
        // A missing AssignmentType is reported only as Information, so validation does not block
        // on it.
        if (!args.Configuration.TryGetValue("AssignmentType", out assignmentType))
        {
          result.AddIssue(
            Meldanix.Configuration.Repository.ValidationCategories.TaskConfigurationIssue,
            ApplicationStrings.GetString("STR_RC_LOAD_BALANCE_ASSIGNMENT_TYPE_WAS_NOT_SPECIFIED"),
            ValidationIssueSeverity.Information,
            "AssignmentType");
        }
        else if ((UserAssignmentType)assignmentType == UserAssignmentType.User)
        {
          // The assignee must exist in the repository, not just be present as a key.
          if (!await DoesRepositoryItemExistAsync(args, "AssigneeID", cancellation))
            result.AddIssue(
              Meldanix.Configuration.Repository.ValidationCategories.TaskConfigurationIssue,
              ApplicationStrings.GetString("STR_RC_ASSIGNEE_WAS_NOT_SPECIFIED"),
              ValidationIssueSeverity.Information,
              "AssigneeID");
        }
      }
    }

    /// <summary>
    /// Метод проверки конфигурации.
    /// </summary>
    /// <param name="args">Контракт <see cref="ValidationArgs">ValidationArgs</see>.</param>
    /// <param name="cancellation">Контракт  <see cref="CancellationToken">CancellationToken</see>.</param>
    public override async Task<IValidationResult> ValidateAsync(
      ValidationArgs args,
      System.Threading.CancellationToken cancellation)
    {
      var result = this.Create<IValidationResult>();
      // The two checks run one after the other against the same result, so issues from both are
      // collected; the first check does not stop the second.
      await ValidateQueueAsync(args, result, cancellation).ConfigureAwait(false);
      await ValidateAssignmentTypeAsync(args, result, cancellation).ConfigureAwait(false);
      return result;
    }

    /// <summary>
    /// Метод возвращает типы приостановленных задач для конфигурации.
    /// </summary>
    /// <param name="args">Контракт  <see cref="ValidationArgs">ValidationArgs</see>.</param>
    /// <param name="cancellation">Контракт  <see cref="CancellationToken">CancellationToken</see>.</param>
    /// <returns> Список типов приостановленных задач  <see cref="SuspendedTaskType">SuspendedTaskType</see>.</returns>
    public override Task<IEnumerable<SuspendedTaskType>> GetSuspendedTaskTypesImplAsync(ValidationArgs args, System.Threading.CancellationToken cancellation)
    {
      // The list starts empty, so a missing or non-Group AssignmentType suspends nothing.
      List<SuspendedTaskType> suspendedTaskTypes = new List<SuspendedTaskType>();
      long assignmentType;
      if (args.Configuration.TryGetValue("AssignmentType", out assignmentType))
      {
        // Only Group assignment suspends Assign tasks. This is read even when RemoveAllAssignments
        // is set, unlike in ValidateAssignmentTypeAsync.
        if ((UserAssignmentType)assignmentType == UserAssignmentType.Group)
        {
          suspendedTaskTypes.Add(SuspendedTaskType.Assign);
        }
      }
      return Task.FromResult((IEnumerable<SuspendedTaskType>)suspendedTaskTypes);
    }
  } //ValidationService

}
