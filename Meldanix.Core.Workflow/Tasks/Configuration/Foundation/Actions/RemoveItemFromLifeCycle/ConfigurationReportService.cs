using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Workflow.Tasks;
using ApplicationStrings = Meldanix.Localization.Strings;
using CommonTaskConfiguration = Meldanix.Common.Core.Workflow.TaskConfigurationExtensionMethods;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.RemoveItemFromLifeCycle
{
  /// <summary>
  /// Класс провайдера информации о настройках задачи.
  /// Провайдер информации о настройках задачи отвечает за получение "человекочитаемого" представления конфигурации задачи.
  /// </summary>
  /// <remarks>
  /// Данный класс реализует контракт <see cref="ITaskTypeConfigurationReportService">ITaskTypeConfigurationReportService</see> в виде базового класса.
  /// ITaskTypeConfigurationReportService - представляет службу отчетов конфигурации типа задачи.
  /// Отвечает за возвращение настроек, производящих экземпляр отчета для данного экземпляра конфигурации типа задачи.
  /// </remarks>
  internal class ConfigurationReportService : ConfigurationReportServiceBase
  {
    /// <summary>
    /// Конструктор класса <see cref="ConfigurationReportService">ConfigurationReportService</see>.
    /// </summary>
    /// <param name="ciModule">Экземпляр КИ-модуля конфигурации.</param>
    /// <param name="taskTypeService">Контракт  <see cref="ITaskTypeService">ITaskTypeService</see>.</param>
    /// <remarks>
    /// Контракт <see cref="ITaskTypeService">ITaskTypeService</see> представляет службу типа задачи.
    /// Этот контракт описывает услуги, предоставляемые типа задачи.
    /// </remarks>
    public ConfigurationReportService(
      ConfigurationModule ciModule,
      ITaskTypeService taskTypeService) : base(ciModule, taskTypeService) { }

    /// <summary>
    /// Метод получает список настроек для экземпляра отчета о конфигурации типа задачи. 
    /// </summary>
    /// <param name="args">Arguments of Configuration</param> 
    /// <returns>Контракт  <see cref="ConfigReportSetting">ConfigReportSetting</see>, представляющий отчет по настройке типа задачи.</returns>
    public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
    {
      // Settings are added in a fixed order: life cycle, break type, then the two check boxes, and
      // the report shows them in that order.
      var settingItems = new List<ConfigReportSetting>();

      bool useLC;
      // The result of TryGetValue is ignored, so a missing flag leaves useLC false and the report
      // falls through to the fixed LifeCycleID branch.
      args.Configuration.TryGetValue<bool>("GetLifeCycleFromProperty", out useLC);
      if (useLC)
      {
        string lcProp;
        // If the property name is missing, lcProp is null and is still passed into the formatted
        // "from property" string.
        args.Configuration.TryGetValue<string>("LifeCyclePropertyName", out lcProp);

        settingItems.Add(new ConfigReportSettingNameValuePair(
          ApplicationStrings.GetString("STR_RC_LIFECYCLE"),
          ApplicationStrings.GetString("STR_FROM_PROPERTY_PARAM", lcProp)
        ));
      }
      else
      {
        Meldanix.Common.Core.Configuration.ItemID lcID;
        // A missing LifeCycleID leaves lcID at its default value, and that value is passed on to
        // CreateAsync.
        CommonTaskConfiguration.TryGetValue(args.Configuration, "LifeCycleID", out lcID);
        settingItems.Add(await ConfigReportSettingNameValuePair.CreateAsync(
          ApplicationStrings.GetString("STR_RC_LIFECYCLE"),
          args.Repository,
          lcID));
      }

      long breakType;
      // A missing BreakType leaves breakType at 0, and that value is cast to the enum as it is.
      args.Configuration.TryGetValue("BreakType", out breakType);
      BreakProcessingType breakProcType = (BreakProcessingType)breakType;
      // A value outside the four listed cases adds no break type row, so the report then has one
      // setting fewer.
      switch (breakProcType)
      {
        case BreakProcessingType.None:
          settingItems.Add(
            new ConfigReportSettingNameValuePair(
              ApplicationStrings.GetString("STR_BREAK_TYPE"),
              ApplicationStrings.GetString("STR_OS_WF_DONOT_BREAK_PROC")));
          break;
        // These two break kinds share one report string, so the report does not tell them apart.
        case BreakProcessingType.BreakConfigurationProcess:
        case BreakProcessingType.BreakWorkItemProcess:
          settingItems.Add(
            new ConfigReportSettingNameValuePair(
              ApplicationStrings.GetString("STR_BREAK_TYPE"),
              ApplicationStrings.GetString("STR_RC_BREAK_PROCESSING")));
          break;
        case BreakProcessingType.BreakAllProcessesForTopLevelWorkItem:
          settingItems.Add(
            new ConfigReportSettingNameValuePair(
              ApplicationStrings.GetString("STR_BREAK_TYPE"),
              ApplicationStrings.GetString("STR_RC_BREAK_ALL_RPOCESS_FOR_TOP_LEVEL_DOCUMENT")));
          break;
      }

      bool removeApl;
      // The check boxes are always added, and a missing key shows as unchecked.
      args.Configuration.TryGetValue<bool>("RemoveUserAssignments", out removeApl);
      settingItems.Add(
        new ConfigReportSettingCheckBox(
          ApplicationStrings.GetString("STR_RC_REMOVEALLUSERASSIGNMENTS"),
          removeApl
          )
      );

      bool removePersistProps;
      args.Configuration.TryGetValue<bool>("RemovePersistProps", out removePersistProps);
      settingItems.Add(
        new ConfigReportSettingCheckBox(
          ApplicationStrings.GetString("STR_OS_REMOVE_PERSISTENT_PROPERTIES"),
          removePersistProps
          )
      );

      return settingItems;
    }

  } //ConfigurationReportService

}
