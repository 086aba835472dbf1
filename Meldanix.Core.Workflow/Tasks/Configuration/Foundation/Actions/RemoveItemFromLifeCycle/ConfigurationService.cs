using ConfigurationTasks = Meldanix.Workflow.Tasks.Actions.RemoveItemFromLifeCycle;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.RemoveItemFromLifeCycle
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
    /// Свойство, определяющее, поддерживает ли данная задача объекты свойств.
    /// </summary>
    public override bool SupportsPropertyBags => true;

    /// <summary>
    /// Метод задает настройки по умолчанию для типа задачи.
    /// </summary>
    /// <param name="args">Сontract <see cref="ConfigurationArgs">ConfigurationArgs</see>.</param>
    public override void SetDefaultConfiguration(ConfigurationArgs args)
    {
      // Defaults are only the three flags, all set to false; no life cycle source and no BreakType
      // are set here.
      args.Configuration.Set("IsBreakProcessing", false);
      // This key and "RemovePersistProps" must match the names the report service reads, or the
      // report shows them unchecked.
      args.Configuration.Set("RemoveUserAssignments", false);
      args.Configuration.Set("RemovePersistProps", false);
    }

  } //ConfigurationService

}
