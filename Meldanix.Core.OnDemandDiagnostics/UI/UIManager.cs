/*
 * Builds the element tree the diagnostics console shows: one element per registered grouping,
 * holding its logging types with a current level and the levels to choose from. The singleton's
 * constructor registers the WorkView then the Workflow provider, so the registry is filled once
 * and in that order. Each GetElementList call reads the session's diagnostics, the user's newest
 * token privileges and the user's console access, and picks each type's level from them.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Meldanix.Common.Core.OnDemandDiagnostics;
using Meldanix.Common.Core.WorkView;
using Meldanix.Core.OnDemandDiagnostics.UI.Workflow;
using Meldanix.Core.OnDemandDiagnostics.UI.WorkView;
using Meldanix.Types;

namespace Meldanix.Core.OnDemandDiagnostics.UI
{
    public sealed class UIManager
    {
        public static UIManager Instance = new UIManager();

        private List<UIDiagnosticsGrouping> _registrar = new List<UIDiagnosticsGrouping>();

        private UIManager()
        {
            // Registration order is the order groupings appear in the element list.
            Register<WorkViewUIProvider>();
            Register<WorkflowUIProvider>();
        }

        public ElementList GetElementList(ISession session)
        {
            var sessionDiagnostics = SessionDiagnostics.GetSessionDiagnostics(session);
            var consolePrivileges = SessionDiagnosticsPrivilegeToken.GetUserConsoleTokenPrivileges(session);
            var consoleAccess = SessionDiagnostics.GetUserConsoleAccess(session, true);
            var elementList = new ElementList();

            foreach (var registered in Instance._registrar)
            {
                var groupingElement = new Element();
                var innerElementList = new ElementList();

                groupingElement.SetProperty("Name", registered.Name);
                groupingElement.SetProperty("Description", registered.Description);

                foreach (var loggingType in registered.LoggingTypes)
                {
                    // None types are left out entirely.
                    if (loggingType.LoggingType == SessionLoggingType.None)
                        continue;
                    var loggingTypeStr = loggingType.LoggingType.ToString();
                    var level = 0L;
                    // Read-only users see only types their newest token grants, keyed by enum
                    // name, with the token's level; {AllWorkflow:2} shows workflow at 2 and hides
                    // the rest. Others get the session's level, or 0 with no session diagnostics.
                    if (consoleAccess == ODDConsoleAccessRight.ReadOnly)
                    {
                        if (!consolePrivileges.ContainsKey(loggingTypeStr))
                            continue;
                        level = consolePrivileges[loggingTypeStr];
                    }
                    else if(sessionDiagnostics != null)
                    {
                        level = sessionDiagnostics.GetLoggingLevel(loggingType.LoggingType);
                    }
                    
                    // Key is the enum name, Value the current level, Levels the Name and Level
                    // pairs.
                    var elem = new Element();
                    elem.SetProperty("Key", loggingTypeStr);
                    elem.SetProperty("Value", level);
                    var levels = new ElementList();
                    foreach (var availableLevel in loggingType.AvailableLevels)
                    {
                        var innerElement = new Element();
                        innerElement.SetProperty("Name", availableLevel.Name);
                        innerElement.SetProperty("Level", availableLevel.Level);
                        levels.Add(innerElement);
                    }
                    elem.SetProperty("Levels", levels);
                    innerElementList.Add(elem);
                }

                groupingElement.SetProperty("Sources", innerElementList);

                elementList.Add(groupingElement);
            }

            return elementList;
        }

        /// <summary>
        /// GetGrouping runs once here, during singleton construction, so its localized names are
        /// fixed at that point.
        /// </summary>
        private void Register<T>() where T : IUIProvider, new()
        {
            var provider = new T();
            _registrar.Add(provider.GetGrouping());
        }
    }
}
