using System;
using CoreTasks = Meldanix.Workflow.Tasks;
using ApplicationTypeOwnership = Meldanix.Workflow.Tasks.TaskTypeOwner;
using ApplicationStrings = Meldanix.Localization.Strings;
using ApplicationWorkflowUtils = Meldanix.Common.Core.WorkflowUtils;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.RemoveOwnership
{
  /// <summary>
  /// Класс сервиса типа задачи.
  /// Сервис типа задачи отвечает за обработку всех аспектов конфигурации для определенных типов задач.
  /// </summary>
  /// <remarks>
  /// Этот класс является точкой входа в систему всех аспектов обработки конфигурации для определенных типов задачи.
  /// Наследуется от класса <see cref="ServiceBase">ServiceBase</see>, который в конечном итоге 
  /// реализует контракт <see cref="ITaskTypeService">ITaskTypeService</see>, который представляет службу типа задачи.
  /// Этот контракт является основным контрактом между конфигурационным аддоном и ядром конфигурации.
  /// Он содержит аспекты обработки конфигурации для всех типов задач.
  /// </remarks>
  [TaskTypeSystemCategory()]
  [SupportsWorkItemContentType(WorkItemType.AnyItem | WorkItemType.Document)]

  [CoreTasks.TaskTypeOwner(ApplicationTypeOwnership.WorkItemsAndProcesses)]
  internal class Service : ServiceBase
  {
    /// <summary>
    /// Идентификатор текущей очереди.
    /// </summary>
    public static readonly ItemID CurrentQueueID = new ItemID(RepositoryItemType.WorkflowQueue, -1);
    /// <summary>
    /// Имя действия.
    /// </summary>
    public static string ActionName = ApplicationStrings.GetString("STR_RC_WF_REMOVE_OWNERSHIP");
    /// <summary>
    /// Уникальный идентификатор данного типа задачи.
    /// </summary>
    public const string ActionTypeID = "AA9BF830-CD82-4812-8319-2131B7026C81";

    /// <summary>
    /// Конструктор класса <see cref="Service">Service</see>.
    /// </summary>
    /// <param name="ciModule">Экземпляр КИ-модуля конфигурации.</param>
    public Service(ConfigurationModule ciModule) : base(
             ciModule,
             ActionTypeID,
             ActionName,
             TaskType.Action
            )
    { }

    /// <summary>
    /// Свойство, возвращающее идентификатор раздела онлайн поддержки.
    /// </summary>
    public override long HelpTopicID => 1112;

    /// <summary>
    /// Метод возвращает информацию о связанной конфигурации для данного типа задачи.
    /// </summary>
    /// <returns>Контракт <see cref="TaskTypeRelatedConfigurationInfo">TaskTypeRelatedConfigurationInfo</see>.<see cref="TaskTypeRelatedConfigurationInfo">TaskTypeRelatedConfigurationInfo</see>  Class.</returns>
    /// <remarks>
    /// Контракт TaskTypeRelatedConfigurationInfo представляет информацию, связанную с конфигурацией
    /// для данного типа задачи в конфигурации. Возвращает информацию, которая описывает сопоставления
    /// между другими конфигурациями и этой конфигурацией типа задачи.
    /// Класс TaskTypeRelatedConfigurationInfo используется для правильного разрешения задачи в начале
    /// процесса при миграции конфигурации, чтобы не допустить проблем с конфигурациями, между которыми существуют отношения зависимости.
    /// В этом классе указаны все зависимости, которые имеет данный тип задачи для всех других типов задач
    /// (в пределах текущей конфигурации), чтобы они были правильно обработаны до конфигурации этого типа задачи.
    /// Эта работа служит так называемой топологической сортировкой.
    /// </remarks>
    public override TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo =>
      TaskTypeRelatedConfigurationInfo.Create(
        CoreTasks.TaskTypeRelatedConfigurationInfoMode.RequireUnique,
        SupportedWorkItemContentTypes);
    /// <summary>
    /// Метод возвращает службу конфигурации для данного типа задачи.
    /// </summary>
    /// <returns>Контракт <see cref="ConfigurationService">ConfigurationService</see>.</returns>
    protected override ITaskTypeConfigurationService2 GetConfigurationService()
    {
      // This type has no dependency service override, so no property dependencies are reported for
      // it.
      return new ConfigurationService(Module, this);
    }

    /// <summary>
    /// Метод возвращает службу проверки данного типа задачи.
    /// </summary>
    /// <returns>Контракт <see cref="ValidationService">ValidationService</see>.</returns>
    protected override ITaskTypeValidationService GetValidationService()
    {
      return new ValidationService(Module);
    }

    /// <summary>
    /// Метод возвращает информацию об отчетах о конфигурации типа задачи для данного типа задачи.
    /// </summary>
    /// <returns>Контракт <see cref="ConfigurationReportService">ConfigurationReportService</see>.</returns>
    protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
    {
      return new ConfigurationReportService(Module, this);
    }

  } //Service

}
