using System.Threading.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Common.Core.Workflow.Tasks;
using ConfigurationTasks = Meldanix.Workflow.Tasks.Actions.RemoveItemFromLifeCycle;
using CommonTaskConfiguration = Meldanix.Common.Core.Workflow.TaskConfigurationExtensionMethods;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.RemoveItemFromLifeCycle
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
    public override Task<IValidationResult> ValidateAsync(ValidationArgs args, System.Threading.CancellationToken cancellation)
    {
      // Every issue is gathered into a single result, and no await is needed, so the result is
      // wrapped with Task.FromResult.
      var validationResult = this.Create<IValidationResult>();

      bool mustSelectProp;
      // A missing flag counts as false, so validation then expects a fixed LifeCycleID.
      args.Configuration.TryGetValue("GetLifeCycleFromProperty", out mustSelectProp);
      if (mustSelectProp)
      {
        string propname = string.Empty;
        // When the key is missing, TryGetValue can overwrite the string.Empty initial value, and
        // the check below must then treat null as empty.
        args.Configuration.TryGetValue("LifeCyclePropertyName", out propname);
        // Only an empty name is rejected here; the name is not checked against real properties.
        if (propname.IsNullOrEmpty())
        {
          validationResult.AddIssue(new LifeCycleNotConfiguredIssue("LifeCyclePropertyName"));
        }
      }
      else
      {
        Meldanix.Common.Core.Configuration.ItemID lcID;
        // Three cases count as not configured: a missing key, a null ID, and DatabaseID -1. For
        // example, an ID with DatabaseID -1 is rejected.
        if (!CommonTaskConfiguration.TryGetValue(args.Configuration, "LifeCycleID", out lcID) || lcID == null || lcID.DatabaseID == -1)
        {
          validationResult.AddIssue(new LifeCycleNotConfiguredIssue("LifeCycleID"));
        }
      }

      return Task.FromResult(validationResult);
    }
  } //ValidationService

}
