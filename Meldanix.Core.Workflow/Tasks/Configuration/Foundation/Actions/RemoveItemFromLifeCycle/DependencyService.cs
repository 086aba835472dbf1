using System.Collections.Generic;
using ConfigurationTasks = Meldanix.Workflow.Tasks.Actions.RemoveItemFromLifeCycle;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.RemoveItemFromLifeCycle
{
  /// <summary>
  /// Класс сервиса зависимостей.
  /// Сервис зависимостей отвечает за отслеживание зависимостей задачи для предотвращения удаления КИ-объекта,
  /// которая может нарушить логику работы задачи.
  /// </summary>
  internal class DependencyService : DependencyServiceBase
  {
    /// <summary>
    /// Конструктор класса <see cref="DependencyService">DependencyService</see>.
    /// </summary>
    /// <param name="ciModule">Экземпляр КИ-модуля конфигурации.</param>
    public DependencyService(ConfigurationModule ciModule) : base(ciModule) { }

    /// <summary>
    /// Метод получения имён свойств, от которых зависит конфигурация задачи.
    /// </summary>
    /// <param name="configuration">Контракт  <see cref="ITaskConfiguration">ITaskConfiguration</see>.</param>
    public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
    {
      // Only a property-based life cycle creates a property dependency; a fixed LifeCycleID yields
      // nothing here.
      string lcProp;
      // The name is read even when GetLifeCycleFromProperty is false, so a leftover property name
      // is still reported as a dependency.
      if (configuration.TryGetValue("LifeCyclePropertyName", out lcProp)
        && !string.IsNullOrWhiteSpace(lcProp))
      {
        yield return lcProp;
      }
    }
  } //DependencyService

}
