/*
 * Writes an ePlan history row for the work item's project, then hands control to the
 * related-entity creation base class. Execute reduces the configured source value to one
 * event-details value through getSingleSourceValue and takes the event type from the task
 * configuration. It stamps the row with the data source time, resolves the acting user from the
 * UserID setting, creates the eplanhistory item and then returns the result of base.Execute.
 */
namespace Meldanix.Core.Workflow.Tasks.EPlan.Actions.LogEvent;

using System;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Core.Workflow.Tasks.Configuration.EPlan.Actions.LogEvent;
using Meldanix.Core.Workflow.Tasks.Entity.Actions.CreateRelatedEntity;
using Meldanix.Data;
using FenteLor;
using Meldanix.Workflow;
using Meldanix.Workflow.Core;
using Meldanix.Workflow.Tasks;
using Array = System.Array;
using Guard = Meldanix.Common.Guard;

/// <summary>Action execution for eplan log event.</summary>
/// <seealso cref="Meldanix.Core.Workflow.Tasks.Entity.Actions.CreateRelatedEntity.Execution{Configuration}" />
internal class Execution : Meldanix.Core.Workflow.Tasks.Entity.Actions.CreateRelatedEntity.Execution<Configuration>
{
    /// <summary>
    /// Kept so Execute can reach the property bags when the user comes from a property; the same
    /// instance is also passed to the base class.
    /// </summary>
    private readonly ITaskExecutionUtils _taskExecutionUtils;

    /// <summary>Initializes a new instance of the <see cref="Execution" /> class.</summary>
    /// <param name="taskExecutionUtils">The task execution utilities.</param>
    public Execution(ITaskExecutionUtils taskExecutionUtils)
        : base(taskExecutionUtils)
    {
        Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
        _taskExecutionUtils = taskExecutionUtils;
    }

    /// <inheritdoc />
    public override ExecutionResult Execute(ISession sessionIn, IWorkItem itemIn, IQueue queue, Configuration configuration, ITaskExecutionArgs args)
    {
        Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
        Guard.VerifyArgumentNotNull(itemIn, nameof(itemIn));
        Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
        Guard.VerifyArgumentNotNull(args, nameof(args));

        // Execute needs the concrete Session for DataSourceName and User; an ISession of another
        // type makes this cast throw InvalidCastException.
        var session = (Session)sessionIn;
        var returnResult = ExecutionResult.None;

        var details = getSingleSourceValue(session, args, configuration.TaskConfiguration, configuration.PropertyBagType, itemIn);

        // Create an entity item for eplan history
        var eplanProject = GetEntityItem(itemIn);
        var values = new Dictionary<string, object>();
        values[eplanhistory.Columns.EPPROJECTNUM] = eplanProject.ID;
        values[eplanhistory.Columns.EPEVENTID] = configuration.TaskConfiguration["EventType"];
        values[eplanhistory.Columns.EPEVENTDETAILS] = details;
        // The creation time comes from the data source's clock through GetDataSourceTime, keyed by
        // the session's data source name.
        values[eplanhistory.Columns.DATECREATED] = DataSource.GetDataSourceTime(session.DataSourceName);

        // update the user ID in their history
        var userID = (long)configuration.TaskConfiguration["UserID"];

        // UserID selects the user: -1 uses the session's own user, -2 reads a user name from the
        // property named by UserProperty, and any other value is written as the user ID unchanged.
        // For example, UserID -1 with a session user whose ID is 42 stores 42 in USERNUM.
        if (userID == -1)
        {
            userID = session.User.ID;
        }
        else if (userID == -2)
        {
            // Get the user ID from user property.
            var userPropertyName = configuration.TaskConfiguration["UserProperty"].ToString();
            var userProperties = this._taskExecutionUtils.PropertyBags.GetPropertyBag(args.Session, configuration.PropertyBagType, eplanProject, args);
            // A property name missing from the bag is treated as a configuration error, so no
            // history row is written.
            if (!userProperties.TryGetValue(userPropertyName, out string userPropObj))
            {
                // throw an exception if the specified field is not present
                throw new TaskTypeConfigurationException("Task not correctly configured:  invalid property name " + userPropertyName);
            }

            var username = userPropObj as string;
            User user = null;
            // On an institutional system the name lookup is narrowed to the institution of the
            // session's user.
            if (WorkflowUtils.IsInstitutionalSystem(session.DataSourceName))
            {
                // Get the institution ID associated with the passed-in user or with the user associated with the session.
                var institutionIdForUser = WorkflowUtils.GetInstitutionIDForUser(session, session.User, 0);
                user = User.FromName(session.DataSourceName, username, UserType.Normal, institutionIdForUser);
            }
            else
            {
                user = User.FromName(session.DataSourceName, username, UserType.Normal);
            }

            // A name that matches no Normal user stops the task before the history row is created.
            if (user == null)
            {
                throw new InvalidOperationException($"User {username} does not exist");
            }

            userID = user.ID;
        }

        values[eplanhistory.Columns.USERNUM] = userID;

        CreateItem(session, "eplanhistory", values);
        // The history row already exists when the base execution runs; if CreateItem throws, the
        // base is never reached.
        return base.Execute(session, itemIn, queue, configuration, args);
    }

    private object getSingleSourceValue(Session session, ITaskExecutionArgs args, ITaskConfiguration configuration, PropertyBagType propertyBagType, IWorkItem content)
    {
        var sourceValue = GetSourceValue(session, args, configuration, propertyBagType, content);
        // Only a non-empty array is reduced, to its element at index 0; an empty array and any
        // non-array value are returned as they are.
        if (sourceValue is Array arr)
        {
            if (arr.Length > 0)
            {
                sourceValue = arr.GetValue(0);
            }
        }

        return sourceValue;
    }
}
