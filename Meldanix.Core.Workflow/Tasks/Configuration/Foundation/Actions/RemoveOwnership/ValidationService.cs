using System;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Common.Core.Workflow.Tasks;
using ConfigurationTasks = Meldanix.Workflow.Tasks.Actions.RemoveOwnership;
using CommonTaskConfiguration = Meldanix.Common.Core.Workflow.TaskConfigurationExtensionMethods;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.RemoveOwnership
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
    /// Метод проверки конфигурации.
    /// </summary>
    /// <param name="args">Контракт <see cref="ValidationArgs">ValidationArgs</see>.</param>
    /// <param name="cancellation">Контракт  <see cref="CancellationToken">CancellationToken</see>.</param>
    public override async Task<IValidationResult> ValidateAsync(ValidationArgs args, System.Threading.CancellationToken cancellation)
    {
      var validationResult = this.Create<IValidationResult>();

      Meldanix.Common.Core.Configuration.ItemID lcID;
      // A life cycle is always required; the key must be present and must resolve to an existing
      // repository item.
      if (!CommonTaskConfiguration.TryGetValue(args.Configuration, "LifeCycleID", out lcID))
      {
        validationResult.AddIssue(new LifeCycleNotConfiguredIssue("LifeCycleID"));
      }
      else
      {
        // ConfigureAwait(false) means the code after this await may resume on another thread.
        var lcRepItem = await args.Repository.TryGetRepositoryItemAsync<Meldanix.Configuration.Repository.Items.RepositoryItem>(lcID, cancellation).ConfigureAwait(false);
        if (lcRepItem == null)
        {
          validationResult.AddIssue(new LifeCycleNotConfiguredIssue("LifeCycleID"));
        }
      }

      Meldanix.Common.Core.Configuration.ItemID queueID;
      // A missing QueueID is an error, but the -1 placeholder is allowed.
      if (!CommonTaskConfiguration.TryGetValue(args.Configuration, "QueueID", out queueID))
      {
        validationResult.AddIssue(new QueueNotConfiguredIssue("QueueID"));
      }
      else if (queueID.DatabaseID > 0)
      {
        var queueRepItem = await args.Repository.TryGetRepositoryItemAsync<Meldanix.Configuration.Repository.Items.RepositoryItem>(queueID, cancellation).ConfigureAwait(false);
        if (queueRepItem == null)
        {
          validationResult.AddIssue(new QueueNotConfiguredIssue("QueueID"));
        }
      }

      return validationResult;
    }
  } //ValidationService

}
