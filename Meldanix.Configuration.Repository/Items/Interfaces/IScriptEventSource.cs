/*
 * Source of scripted component events. It reports supported and configured
 * ComponentScriptEventType values, reads, sets and clears the script for each event, lists custom
 * action types per event, returns a script key per event type, and loads a related WVClass.
 * Reading and clearing pick the custom action rule variant through a bool flag, while setting
 * takes a CustomActionType instead.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.WorkView;

namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    public interface IScriptEventSource
    {
        Repository Repository { get; }
        RepositoryItem Item { get; }

        string DisplayName { get; }

        string GetScriptKey(ComponentScriptEventType scriptType);

        Task<WVClass> GetWVClassRulesScopeToAsync(CancellationToken cancellation = default);
        Task<IEnumerable<ComponentScriptEventType>> GetSupportedEventTypesAsync(CancellationToken cancellation = default);
        Task<IEnumerable<ComponentScriptEventType>> GetConfiguredEventsAsync(CancellationToken cancellation = default);

        void ClearEvent(ComponentScriptEventType eventType, bool isCustomActionRule);

        List<CustomActionType> GetCustomActionTypes(ComponentScriptEventType eventType);

        string GetEventScript(ComponentScriptEventType type, bool isCustomActionRule);

        void SetEventScript(ComponentScriptEventType eventType, CustomActionType handlerType, string value);
    }
}
