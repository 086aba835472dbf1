using static Meldanix.Common.Core.WorkflowUtils;
using System;
using System.Collections.Generic;
using System.Linq;
using ApplicationTypeOwnership = Meldanix.Workflow.Tasks.TaskTypeOwner;
using ApplicationStrings = Meldanix.Localization.Strings;
using ApplicationWorkflowUtils = Meldanix.Common.Core.WorkflowUtils;
using CoreTasks = Meldanix.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.RemoveItemFromLifeCycle
{
  /// <summary>
  /// Класс сервиса типа задачи.
  /// Сервис типа задачи отвечает за обработку всех аспектов конфигурации для определенных типов задач.
  /// </summary>
  [TaskTypeSystemCategory()]
  [SupportsWorkItemContentType(WorkItemType.AnyItem | WorkItemType.Document)]

  [CoreTasks.TaskTypeOwner(ApplicationTypeOwnership.WorkItemsAndProcesses)]
  internal class Service : ServiceBase
  {
    /// <summary>
    /// Идентификатор задачи.
    /// </summary>
    public static readonly Guid ActionTypeID = ApplicationWorkflowUtils.GetActionTypeID(CoreTasks.ActionType.RemoveItemFromLifecycle);

    /// <summary>
    /// Конструктор класса <see cref="Service">Service</see>.
    /// </summary>
    /// <param name="ciModule">Экземпляр КИ-модуля конфигурации.</param>
    public Service(ConfigurationModule ciModule) : base(
         ciModule,
         ActionTypeID.ToString(),
         ApplicationStrings.GetString("STR_RC_WFACTION_DOC_REMOVE_DOCUMENT_FROM_LIFECYCLE"),
         TaskType.Action
        ) { }

    /// <summary>
    /// Свойство, возвращающее идентификатор раздела онлайн поддержки.
    /// </summary>
    public override long HelpTopicID => 1073;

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
      // The service passes itself as the task type service, so the configuration service is tied
      // to this task type.
      return new ConfigurationService(Module, this);
    }

    /// <summary>
    /// Метод возвращает службу проверки данного типа задачи.
    /// </summary>
    /// <returns>Контракт <see cref="ValidationService">ValidationService</see>.</returns>
    protected override ITaskTypeValidationService GetValidationService()
    {
      // Unlike the configuration and report services, the validation service receives only the
      // module.
      return new ValidationService(Module);
    }

    /// <summary>
    /// Метод возвращает информацию об отчетах о конфигурации типа задачи для данного типа задачи.
    /// </summary>
    /// <returns>Контракт <see cref="ConfigurationReportService">ConfigurationReportService</see>.</returns>
    protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
    {
      // A new report service instance is created on every call; no instance is cached.
      return new ConfigurationReportService(Module, this);
    }

    /// <summary>
    /// This type is linked to the RemoveDocumentFromLifecycle action ID, which is a different
    /// action type from the ActionTypeID above.
    /// </summary>
    protected override IEnumerable<Guid> GetRelatedTaskTypes() {
      // AsEnumerable wraps the single ID, so exactly one related task type is always returned.
      return Meldanix.EnumerableUtils.AsEnumerable(ApplicationWorkflowUtils.GetActionTypeID(CoreTasks.ActionType.RemoveDocumentFromLifecycle));
    }

    protected override ITaskTypeDependencyService GetDependencyService() {
      // Without this service, a property named in LifeCyclePropertyName would not be tracked as a
      // dependency.
      return new DependencyService(Module);
    }

  } //Service

}
