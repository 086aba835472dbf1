using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Workflow.Tasks;
using ApplicationStrings = Meldanix.Localization.Strings;
using CommonTaskConfiguration = Meldanix.Common.Core.Workflow.TaskConfigurationExtensionMethods;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.RemoveOwnership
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
      var settingItems = new List<ConfigReportSetting>();

      // The life cycle is looked up without checking whether the key is present; an unresolved
      // item is reported as an empty name.
      var lcRepItem = await GetRepositoryItemFromConfigItemIDAsync(args, "LifeCycleID");

      settingItems.Add(new ConfigReportSettingNameValuePair(
        ApplicationStrings.GetString("STR_RC_LIFECYCLE"),
        lcRepItem != null ? await lcRepItem.GetDisplayNameAsync() : string.Empty
      ));

      Meldanix.Common.Core.Configuration.ItemID queueID;
      // A missing QueueID key gives an empty queue row rather than leaving the row out, so the
      // Queue row always appears.
      if (CommonTaskConfiguration.TryGetValue(args.Configuration, "QueueID", out queueID))
      {
        // DatabaseID -1 marks the "current queue" placeholder (Service.CurrentQueueID), so it is
        // shown as a fixed label and is not looked up.
        if (queueID.DatabaseID == -1)
        {
          settingItems.Add(new ConfigReportSettingNameValuePair(
           ApplicationStrings.GetString("STR_RC_QUEUE"),
           ApplicationStrings.GetString("STR_RC_CURRENT_QUEUE_ANGLE_BRACKETS")
          ));
        }
        else
        {
          // The ID is read again by key here, and a queue that cannot be resolved shows as an
          // empty name.
          var item = await GetRepositoryItemFromConfigItemIDAsync(args, "QueueID");
          settingItems.Add(new ConfigReportSettingNameValuePair(
            ApplicationStrings.GetString("STR_RC_QUEUE"),
            item != null ? await item.GetDisplayNameAsync() : string.Empty
          ));
        }
      }
      else
      {
        settingItems.Add(new ConfigReportSettingNameValuePair(
          ApplicationStrings.GetString("STR_RC_QUEUE"),
          string.Empty
        ));
      }

      return settingItems;
    }

  } //ConfigurationReportService

}
