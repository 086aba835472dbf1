/*
 * Resolves a script's operation id to its project version, loads the WorkView script rows for that
 * version, and maps each row by objecttype to an Action, Application, Class or Filter location.
 * Each location takes its id and name from the fetched object, not from the row. The data access
 * object is created on first use and shared by every lookup on the instance. This is an iterator,
 * so a missing version, an unexpected object type or a missing object throws during enumeration,
 * after any earlier locations have been yielded.
 */
using System;
using System.Collections.Generic;
using Meldanix.Core.Unity.Data;
using FenteLor;
using Meldanix.Unity.Common;
using Meldanix.Unity.Common.ScriptLookup;

namespace Meldanix.Core.Unity.Configuration.ScriptLookup.Strategies
{
    internal class WorkviewScriptStrategy : ScriptLookupStrategy
    {
        /// <summary>
        /// Created lazily by DataAccess and then reused for the life of the instance.
        /// </summary>
        private ScriptLookupDataAccess _dataAccess;

        public WorkviewScriptStrategy(Session session) : base(session) { }

        private ScriptLookupDataAccess DataAccess => _dataAccess ?? (_dataAccess = new ScriptLookupDataAccess(Session.DataSourceName));

        public override IEnumerable<ScriptLocation> GetScriptLocations(long scriptID)
        {
            IEnumerable<rmunityscript> scripts = GetScripts(scriptID);

            foreach (rmunityscript script in scripts)
            {
                // Only types 0, 1, 3 and 8 are mapped. Type 2 and every other value throw.
                switch (script.objecttype)
                {
                    case 0: // Action
                        rmaction action = GetAction(script);
                        yield return new ScriptLocation(LocationType.Action, action.actionid, action.rmactionname);
                        break;

                    case 1: // Application
                        rmapplication application = GetApplication(script);
                        yield return new ScriptLocation(LocationType.Application, application.rmapplicationid, application.rmapplicationname);
                        break;

                    // Listed separately but handled the same way as default: it throws.
                    case 2:
                        throw new InvalidOperationException(string.Format("Unexpected workview object type for script {0}: {1}", scriptID, script.objecttype));

                    case 3: // Class
                        rmclass cls = GetClass(script);
                        yield return new ScriptLocation(LocationType.Class, cls.classid, cls.classname);
                        break;

                    case 8: // Filter
                        rmfilter filter = GetFilter(script);
                        yield return new ScriptLocation(LocationType.Filter, filter.filterid, filter.rmfiltername);
                        break;

                    default:
                        throw new InvalidOperationException(string.Format("Unexpected workview object type for script {0}: {1}", scriptID, script.objecttype));
                }
            }
        }

        protected virtual IEnumerable<rmunityscript> GetScripts(long scriptID)
        {
            // Throws when no project version holds the operation, before any rows are read.
            ProjectVersion version = Project.GetProjectVersionByOperationID(Session, scriptID);
            if (version == null)
                throw new InvalidOperationException(string.Format("Could not find project version with operation ID {0}", scriptID));

            return DataAccess.GetWorkviewUnityScripts(version.ID);
        }

        /// <summary>
        /// The row's objectkey selects the application, and a missing one throws instead of being
        /// skipped.
        /// </summary>
        protected virtual rmapplication GetApplication(rmunityscript script)
        {
            rmapplication application = DataAccess.GetWorkviewApplication(script.objectkey);
            if (application == null)
                throw new InvalidOperationException(string.Format("Could not find an Application with ID: {0}", script.objectkey));

            return application;
        }

        /// <summary>
        /// Same pattern as GetApplication: objectkey selects the class, and null throws.
        /// </summary>
        protected virtual rmclass GetClass(rmunityscript script)
        {
            rmclass cls = DataAccess.GetWorkviewClass(script.objectkey);
            if (cls == null)
                throw new InvalidOperationException(string.Format("Could not find a Class with ID: {0}", script.objectkey));

            return cls;
        }

        /// <summary>
        /// Same pattern: objectkey selects the action, and null throws.
        /// </summary>
        protected virtual rmaction GetAction(rmunityscript script)
        {
            rmaction action = DataAccess.GetWorkviewAction(script.objectkey);
            if (action == null)
                throw new InvalidOperationException(string.Format("Could not find Action with ID: {0}", script.objectkey));

            return action;
        }

        /// <summary>
        /// Same pattern: objectkey selects the filter, and null throws.
        /// </summary>
        protected virtual rmfilter GetFilter(rmunityscript script)
        {
            rmfilter filter = DataAccess.GetWorkviewFilter(script.objectkey);
            if (filter == null)
                throw new InvalidOperationException(string.Format("Could not find Filter with ID: {0}", script.objectkey));

            return filter;
        }
    }
}
