/*
 * Describes the Workflow console group: a single AllWorkflow logging type with six localized
 * levels from none at 0 to debug at 5.
 */
using Meldanix.Common.Core.OnDemandDiagnostics;
using Meldanix.Localization;
namespace Meldanix.Core.OnDemandDiagnostics.UI.Workflow
{
    public class WorkflowUIProvider : IUIProvider
    {
        public UIDiagnosticsGrouping GetGrouping()
        {
            // These numbers become each choice's Level in the console element and run 0 to 5 in
            // array order.
            var wfLevels = new[]
            {
                new UIDiagnosticsLoggingLevel(Strings.GetString("STR_ODD_NONE"), 0),
                new UIDiagnosticsLoggingLevel(Strings.GetString("STR_ODD_ERROR"), 1),
                new UIDiagnosticsLoggingLevel(Strings.GetString("STR_ODD_WARN"), 2),
                new UIDiagnosticsLoggingLevel(Strings.GetString("STR_ODD_INFO"), 3),
                new UIDiagnosticsLoggingLevel(Strings.GetString("STR_ODD_TRACE"), 4),
                new UIDiagnosticsLoggingLevel(Strings.GetString("STR_ODD_DEBUG"), 5),
            };

            // No subgroups are passed, so SubGroups is empty and the group shows a single logging
            // type.
            return new UIDiagnosticsGrouping(
                Strings.GetString("STR_RC_WORKFLOW"),
                Strings.GetString("STR_RC_ODD_WORKFLOW"),
                new[]
                {
                    new UIDiagnosticsLoggingType(SessionLoggingType.AllWorkflow, wfLevels), 
                });
        }
    }
}
