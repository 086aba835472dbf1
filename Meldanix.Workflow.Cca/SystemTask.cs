/*
 * Wraps a tasklist row and its property rows as a system task, exposing its settings decoded from
 * the flags value, and creates or deletes system tasks through ISystemTaskDataAccess. Create
 * checks workflow configuration rights, validates the model and allocates an id. It then builds
 * the tasklist row, an optional shortcut property row and, for entity item routing, a work item
 * type association, and hands all three to the data access in one call.
 */
using System;
using System.Linq;
using FenteLor;
using Meldanix.Workflow.Cca.Api.Models;
using Meldanix.Workflow.Cca.Data;
using Meldanix.Workflow.Cca.Data.Flags;
using Meldanix.Workflow.Cca.ExternalDependencies;

namespace Meldanix.Workflow.Cca
{
    internal class SystemTask
    {
        public const int MaxNameLength = 50;
        public const int MaxDisplayNameLength = 250;
        public const int MaxHelpTextLength = 250;

        private readonly tasklist _dataObject;
        private readonly string _shortcut;

        public SystemTask(tasklist dataObject, System.Collections.Generic.IEnumerable<tasklistprops> dbProps)
        {
            _dataObject = dataObject;
            // Only the first property row named exactly Shortcut, compared ordinally and
            // case-sensitively, counts; with no match the result is an empty string, never null.
            _shortcut = dbProps.Where(o => string.Equals(o.propertyname, PropertyNames.Shortcut, StringComparison.Ordinal))
                .Select(o => o.propertyvalue).FirstOrDefault() ?? string.Empty;
        }

        public long Id => _dataObject.tasklistnum;

        public string Name => _dataObject.tasklistname;

        public string DisplayName => _dataObject.taskdisplayname;

        public string HelpText => _dataObject.helptext;

        public string Shortcut => _shortcut;

        /// <summary>
        /// BreakOn and the booleans below are all read from bits of the single flags value.
        /// </summary>
        public BreakOn BreakOn => BreakOnUtils.GetBreakOnFromFlags(_dataObject.flags);

        public bool IsUnity => FlagUtils.IsFlagSet(_dataObject.flags, TaskListFlags.UnitySystemTask);

        /// <summary>
        /// Only unity tasks use the stored content type; any other task reports Document, whatever
        /// wfcontenttype holds.
        /// </summary>
        public WorkItemKind Routes => IsUnity ? (WorkItemKind)_dataObject.wfcontenttype : WorkItemKind.Document;

        public bool IsEnabled => !FlagUtils.IsFlagSet(_dataObject.flags, TaskListFlags.Disabled);

        public bool IsDebugBreakpointEnabled => FlagUtils.IsFlagSet(_dataObject.flags, TaskListFlags.Breakpoint);

        public bool IsLogExecutionEnabled => FlagUtils.IsFlagSet(_dataObject.flags, TaskListFlags.LogExecution);

        public static bool CanUserConfigure(IPermissionsService permissions) => permissions.CanConfigureWorkflow();

        public static SystemTask Create(IPermissionsService permissions, IOnBaseInformation onbaseInfo,
            ISystemTaskDataAccess dataAccess, CreateSystemTaskModel model)
        {
            if (!CanUserConfigure(permissions))
            {
                throw new Exception("You do not have rights to configure workflow");
            }

            // Validation runs before AllocateSystemTaskId, so a rejected model never reaches the
            // allocation.
            Validate(dataAccess, model);

            var id = dataAccess.AllocateSystemTaskId();
            // subscope is set to the task's own new id. A null name, display name or help text is
            // stored as an empty string, and wfcontenttype stays 0 unless the task is unity.
            var dbObject = new tasklist
                                {
                                    tasklistnum = id,
                                    tasklistname = model.Name ?? string.Empty,
                                    taskdisplayname = model.DisplayName ?? string.Empty,
                                    helptext = model.HelpText ?? string.Empty,
                                    subscope = id,
                                    wfcontenttype = 0,
                                    flags = 1073741888L,
                                    configversion = onbaseInfo.GetOnBaseVersionAsPackedInt32(),
                                };

            // Validate has already rejected non-Document routing for a non-unity task, so Routes
            // is stored only for unity tasks.
            if (model.IsUnity)
            {
                dbObject.wfcontenttype = (long)model.Routes;
                dbObject.flags = FlagUtils.SetFlag(dbObject.flags, TaskListFlags.UnitySystemTask, true);
            }

            // Each call returns the updated flags value, so the result is assigned back every
            // time.
            dbObject.flags = BreakOnUtils.SetBreakOnFlags(dbObject.flags, model.BreakOn);
            dbObject.flags = FlagUtils.SetFlag(dbObject.flags, TaskListFlags.Disabled, !model.IsEnabled);
            dbObject.flags = FlagUtils.SetFlag(dbObject.flags, TaskListFlags.Breakpoint, model.IsDebugBreakpointEnabled);
            dbObject.flags = FlagUtils.SetFlag(dbObject.flags, TaskListFlags.LogExecution, model.IsLogExecutionEnabled);

            var properties = new System.Collections.Generic.List<tasklistprops>();
            // A shortcut row is written only when a shortcut was given, matching the empty-string
            // default the constructor reads back.
            if (!string.IsNullOrEmpty(model.Shortcut))
            {
                properties.Add(new tasklistprops
                {
                    propertyname = PropertyNames.Shortcut,
                    propertyvalue = model.Shortcut,
                    propertytype = 2,
                    elementloc = 0,
                    flags = 0,
                });
            }

            workitemtypextasklist entityAssoc = null;
            // Only entity item routing gets an association to a work item type; Validate has
            // ensured its id is nonzero. For any other kind null is passed.
            if (model.Routes == WorkItemKind.EntityItem)
            {
                entityAssoc = new workitemtypextasklist
                {
                    itemtypenum = model.EntityItemTypeId,
                    wfcontenttype = (int)model.Routes,
                };
            }

            return dataAccess.CreateSystemTask(dbObject, properties, entityAssoc);
        }

        /// <summary>
        /// Checks run in order and the first failure throws. The name-in-use lookup, the only data
        /// access call, comes last. Example: Name "Review", Routes Folder and IsUnity false pass
        /// the name and kind checks, then throw "Only unity system tasks support Folder".
        /// </summary>
        private static void Validate(ISystemTaskDataAccess dataAccess, CreateSystemTaskModel model)
        {
            if (string.IsNullOrEmpty(model.Name))
            {
                throw new Exception("A name is required");
            }

            if (model.Name.Length > MaxNameLength)
            {
                throw new Exception(string.Format("The name cannot exceed {0} characters", MaxNameLength));
            }

            if (!IsValidWorkItemKind(model.Routes))
            {
                throw new Exception(string.Format("System tasks do not support '{0}' work items", model.Routes));
            }

            if ((model.Routes != WorkItemKind.Document) && !model.IsUnity)
            {
                throw new Exception(string.Format("Only unity system tasks support {0}", model.Routes));
            }

            // An EntityItemTypeId of 0 counts as no type chosen.
            if (model.Routes == WorkItemKind.EntityItem && model.EntityItemTypeId == 0)
            {
                throw new Exception("Entity item type is required");
            }

            // DisplayName and HelpText may be null, which counts as empty here, as Create stores
            // an empty string for them.
            if ((model.DisplayName?.Length ?? 0) > MaxDisplayNameLength)
            {
                throw new Exception(string.Format("The display name cannot exceed {0} characters", MaxDisplayNameLength));
            }

            if ((model.HelpText?.Length ?? 0) > MaxHelpTextLength)
            {
                throw new Exception(string.Format("The help text cannot exceed {0} characters", MaxHelpTextLength));
            }

            // A null or empty shortcut is allowed and skips the validator.
            if (!string.IsNullOrEmpty(model.Shortcut) && !ShortcutKeyValidator.IsValid(model.Shortcut))
            {
                throw new Exception("The shortcut '" + model.Shortcut + "' is not valid");
            }

            if (dataAccess.IsSystemTaskNameInUse(model.Name))
            {
                throw new Exception("The name '" + model.Name + "' is already in use");
            }
        }
        /// <summary>
        /// Six work item kinds are accepted; any other value, including one outside the enum's
        /// defined values, is rejected.
        /// </summary>
        private static bool IsValidWorkItemKind(WorkItemKind kind)
        {
            switch (kind)
            {
                case WorkItemKind.Document:
                case WorkItemKind.Folder:
                case WorkItemKind.Form:
                case WorkItemKind.File:
                case WorkItemKind.EntityItem:
                case WorkItemKind.MultiTypeWorkItem:
                    return true;

                default:
                    return false;
            }
        }
        /// <summary>
        /// Both overloads pass straight to the data access; the second runs the delete in the
        /// caller's transaction.
        /// </summary>
        public static void Delete(ISystemTaskDataAccess dataAccess, long id) => dataAccess.Delete(id);

        public static void Delete(ISystemTaskDataAccess dataAccess, System.Data.Common.DbTransaction transaction, long id) => dataAccess.Delete(transaction, id);

        public static class PropertyNames
        {
            public const string Shortcut = "Shortcut";
        }
    }
}
