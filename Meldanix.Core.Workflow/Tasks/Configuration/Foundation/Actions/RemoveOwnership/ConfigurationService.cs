using ConfigurationTasks = Meldanix.Workflow.Tasks.Actions.RemoveOwnership;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.RemoveOwnership
{
  /// <summary>
  /// Класс сервиса конфигурации.
  /// Сервис конфигурации отвечает за получение новой конфигурации.
  /// </summary>
  /// <remarks>
  /// Данный класс реализует контракт <see cref="ITaskTypeConfigurationService">ITaskTypeConfigurationService</see>,
  /// который представляет службу конфигурации типа задачи.
  /// Отвечает за обработку конфигурации.
  /// Например, упрощает сеттеры конфигурации. Возвращает контракт <see cref="ITaskConfigurationArgs">ITaskConfigurationArgs</see>.
  /// </remarks>
  internal class ConfigurationService : ConfigurationServiceBase<ConfigurationTasks.TaskConfiguration>
  {
    /// <summary>
    /// Конструктор класса <see cref="ConfigurationService">ConfigurationService</see>.
    /// </summary>
    /// <param name="ciModule">Экземпляр КИ-модуля конфигурации.</param>
    /// <param name="taskTypeService">Контракт  <see cref="ITaskTypeService">ITaskTypeService</see>.</param>
    /// <remarks>
    /// Контракт <see cref="ITaskTypeService">ITaskTypeService</see> представляет службу типа задачи.
    /// Этот контракт описывает услуги, предоставляемые типа задачи.
    /// </remarks>
    public ConfigurationService(
      ConfigurationModule ciModule,
      ITaskTypeService taskTypeService) : base(ciModule, taskTypeService) { }

    /// <summary>
    /// Метод задает настройки по умолчанию для типа задачи.
    /// </summary>
    /// <param name="args">Сontract <see cref="ConfigurationArgs">ConfigurationArgs</see>.</param>
    public override void SetDefaultConfiguration(ConfigurationArgs args)
    {
      // The queue defaults to the current-queue placeholder, which validation accepts without a
      // repository lookup.
      args.Configuration.Set("QueueID", Service.CurrentQueueID);
      // A life cycle is preset only when it is a WFLifeCycle that supports ownership; otherwise
      // LifeCycleID stays unset, and validation then reports it.
      if (args.LifeCycle != null)
      {
        var wfLifeCyle = args.LifeCycle as Meldanix.Configuration.Repository.Items.WFLifeCycle;
        if (wfLifeCyle != null && wfLifeCyle.SupportsOwnership)
        {
          args.Configuration.Set("LifeCycleID", args.LifeCycle.ID);
        }
      }
    }

  } //ConfigurationService

}
