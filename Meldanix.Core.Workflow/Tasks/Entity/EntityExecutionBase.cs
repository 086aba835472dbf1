/*
 * Shared base for entity workflow tasks. It keeps the task execution utilities, checks that a work
 * item is a RoutableEntityItem, and resolves a value according to the "SourceType" configuration
 * key. GetSourceValue turns that number into an EntityValueSourceType and dispatches to one of
 * five sources: a configured constant, the current local time, the current user's name, a user
 * group name, or a workflow property bag value. Each source reads its own configuration keys and
 * throws TaskTypeConfigurationException when a required key is missing. A source type with no case
 * throws NotImplementedException.
 */
using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow;
using Meldanix.Core.Workflow.Common.Enumerations;
using Meldanix.Data.Legacy;
using Meldanix.Entity;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Workflow.Core;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Tasks;
using System;

namespace Meldanix.Core.Workflow.Tasks.Entity
{
    internal abstract class EntityExecutionBase<Tconfig, Tworkitem> : ExecutionBase<Tconfig, Tworkitem>
       where Tconfig : class, ITaskTypeConfiguration where Tworkitem : class, IWorkItem
    {
        /// <summary>
        /// Kept only so getPropertyValue can reach the property bag service; subclasses cannot see
        /// this private field.
        /// </summary>
        private readonly ITaskExecutionUtils _taskExecutionUtils;

        protected EntityExecutionBase(ITaskExecutionUtils taskExecutionUtils)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");
            _taskExecutionUtils = taskExecutionUtils;
        }

        protected RoutableEntityItem GetEntityItem(IWorkItem content)
        {
            // A null work item also fails this type test, so null and non-entity items get the
            // same exception.
            if (!(content is RoutableEntityItem entity))
            {
                throw new InvalidOperationException("Workflow is using the Entity Add-in against a non-Entity work item");
            }

            return entity;
        }

        protected object GetSourceValue(
           Session session, ITaskExecutionArgs args, ITaskConfiguration configuration, PropertyBagType propertyBagType, IWorkItem content)
        {
            // SourceType must be present and at least 1. A missing key, 0 or a negative value all
            // throw before the enum cast.
            if (!configuration.TryGetValue("SourceType", out long sourceType) || sourceType < 1)
            {
                throw new TaskTypeConfigurationException("Task not correctly configured:  no source type");
            }

            // A number with no matching enum member still casts successfully and falls through to
            // the default branch.
            EntityValueSourceType sourceTypeEnum = (EntityValueSourceType)sourceType;
            switch (sourceTypeEnum)
            {
                case EntityValueSourceType.Constant:
                    return getConstantValue(configuration);
                case EntityValueSourceType.SystemDatetime:
                    // Local server time, not UTC.
                    return DateTime.Now;
                case EntityValueSourceType.SystemUser:
                    return getCurrentUserName(session, configuration);
                case EntityValueSourceType.UserPrimaryGroup:
                    // createArray keeps its default of false, so this source gives a single group
                    // name rather than an array.
                    return getValueFromUserGroups(session);
                case EntityValueSourceType.WfPropertyBag:
                    return getPropertyValue(args, configuration, propertyBagType, content);
                default:
                    throw new NotImplementedException("Source type " + sourceType.ToString() + " needs code to support it");
            }
        }

        private static object getConstantValue(ITaskConfiguration config)
        {
            if (!config.TryGetValue("ConstantValue", out string constant))
            {
                throw new TaskTypeConfigurationException("Task not correctly configured:  no ConstantValue");
            }

            return constant;
        }

        private static string getCurrentUserName(Session session, ITaskConfiguration configuration)
        {
            // UseRealName is required even though it is a flag. True returns User.RealName; false
            // returns User.Name.
            if (!configuration.TryGetValue("UseRealName", out bool useRealName))
            {
                throw new TaskTypeConfigurationException("Task not correctly configured:  no UseRealName");
            }

            if (!useRealName)
            {
                return session.User.Name;
            }

            return session.User.RealName;
        }

        /// <summary>
        /// Returns null when the user has no groups. With createArray set, it returns a string
        /// array of every group name in list order. Otherwise it returns the primary group's name,
        /// falling back to the first group; for example, with no primary group and groups [Sales,
        /// Support], the result is "Sales".
        /// </summary>
        private static object getValueFromUserGroups(Session session, bool createArray = false)
        {
            object value = null;

            UserGroupList groups = session.User.GetUserGroups();
            if (groups.Count > 0)
            {
                if (createArray)
                {
                    Array array = Array.CreateInstance(typeof(string), groups.Count);

                    for (int i = 0; i < groups.Count; i++)
                    {
                        array.SetValue(groups[i].Name, i);
                    }

                    value = array;
                }
                else
                {
                    UserGroup group = session.User.PrimaryUserGroup ?? groups[0];
                    // Also covers the case where there is no primary group and the first list
                    // entry is null, which leaves the value null.
                    if (group != null)
                    {
                        value = group.Name;
                    }
                }
            }

            return value;
        }

        private object getPropertyValue(
           ITaskExecutionArgs args, ITaskConfiguration configuration, PropertyBagType propertyBagType, IWorkItem content)
        {
            if (!configuration.TryGetValue("WorkItemProperty", out string propertyName))
            {
                throw new TaskTypeConfigurationException("Task not correctly configured:  no WorkItemProperty");
            }

            // The bag is fetched with args.Session, not with the Session passed to GetSourceValue.
            IPropertyBag propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(args.Session, propertyBagType, content, args);
            // A property name that is not in the bag is a configuration error. A property that is
            // present but holds null returns null.
            if (!propertyBag.TryGetValue(propertyName, out object value))
            {
                throw new TaskTypeConfigurationException("Task not correctly configured:  invalid property name " + propertyName);
            }

            return value;
        }
    }
}
