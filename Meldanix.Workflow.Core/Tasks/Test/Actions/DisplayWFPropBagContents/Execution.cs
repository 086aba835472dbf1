using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using Meldanix.Common.Core;
using Meldanix.Unity;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.SuspendedTasks;

namespace Meldanix.Workflow.Core.Tasks.Test.Actions.DisplayWFPropBagContents;

/// <summary>
/// Represents the task execution class for Display Workflow Property Bag Contents
/// </summary>
internal class Execution : ExecutionBase<Workflow.Tasks.Test.Actions.DisplayWFPropBagContents.TaskConfiguration, IWorkItem>
{
    /// <summary>
    /// Used to load each of the three property bags that the page displays.
    /// </summary>
    private readonly Workflow.Tasks.ITaskExecutionUtils _taskExecutionUtils;

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="Execution"/> class.
    /// </summary>
    /// <param name="taskExecutionUtils">The <see cref="Workflow.Tasks.ITaskExecutionUtils"/> to use for the task execution.</param>
    public Execution(Workflow.Tasks.ITaskExecutionUtils taskExecutionUtils)
    {
        Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));

        _taskExecutionUtils = taskExecutionUtils;
    }

    #endregion

    #region Base Class Overrides

    /// <summary>
    /// Executes the task, starting with the configuration data and work item, document, etc.
    /// </summary>
    /// <param name="session">Current session</param>
    /// <param name="item">Current work item</param>
    /// <param name="queue">Current queue</param>
    /// <param name="configuration">Task configuration</param>
    /// <param name="args">Task execution arguments</param>
    /// <returns>Result of the task execution</returns>
    public override Workflow.Tasks.ExecutionResult Execute(ISession session, IWorkItem item, IQueue queue,
        Workflow.Tasks.Test.Actions.DisplayWFPropBagContents.TaskConfiguration configuration,
        Workflow.Tasks.ITaskExecutionArgs args)
    {
        Guard.VerifyArgumentNotNull(session, nameof(session));
        Guard.VerifyArgumentNotNull(item, nameof(item));
        Guard.DoNotVerify(queue);
        Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
        Guard.VerifyArgumentNotNull(args, nameof(args));

        // This task requires the user to interact with the Workflow client to complete.
        // If the Workflow client is not supported, exit the task without executing.
        if (!args.IsSuspendedTaskTypeSupportedByClient(Workflow.Tasks.SuspendedTaskType.DisplayHtmlSuspendedTask))
        {
            // Returning None here skips the task without error for clients that cannot show the
            // HTML page, so no suspended task is created.
            return Workflow.Tasks.ExecutionResult.None;
        }

        // The page is built as one string and handed to the client inside a suspended task. The
        // style block and markup here are the only formatting the page has.
        var html = new StringBuilder();
        html.Append("<html>");
        html.AppendLine("<head><style>");
        html.AppendLine("default");
        html.AppendLine("{");
        html.AppendLine("    font-family: Verdana, Arial, Helvetica, sans-serif;");
        html.AppendLine("    font-size: 10px;");
        html.AppendLine("}");
        html.AppendLine("</style></head><body>");

        html.AppendLine("<form method='post'>");
        // The bags always appear in this order: session, then scoped, then persistent. Each gets
        // its own titled table.
        html.Append(GetHTMLForPropertyBagContents("Session Properties", _taskExecutionUtils.PropertyBags.GetPropertyBag(session, PropertyBagType.Session, item, args)));

        html.AppendLine("<br />");

        html.Append(GetHTMLForPropertyBagContents("Scoped Properties", _taskExecutionUtils.PropertyBags.GetPropertyBag(session, PropertyBagType.Scoped, item, args)));

        html.AppendLine("<br />");

        html.Append(GetHTMLForPropertyBagContents("Persistent Properties", _taskExecutionUtils.PropertyBags.GetPropertyBag(session, PropertyBagType.Persistent, item, args)));

        html.AppendLine("<br />");

        html.AppendLine("<input type='submit' value='OK' />");
        html.AppendLine("</form>");
        html.AppendLine("</body></html>");

        // Execution pauses here until the client submits the form. When it does, Resume is called.
        return new Workflow.Tasks.ExecutionResult(new DisplayHTMLSuspendedTask(item) { HTML = html.ToString() });
    }

    /// <summary>
    /// Resumes the execution of a task that was previously suspended. Additional processing and suspension is allowed.
    /// </summary>
    /// <param name="session">The current session</param>
    /// <param name="item">The current item</param>
    /// <param name="queue">The current queue</param>
    /// <param name="configuration">The task configuration</param>
    /// <param name="args">The task execution arguments</param>
    /// <param name="resumedTask">The suspended task that was resumed</param>
    /// <returns>The result of the task execution</returns>
    public override Workflow.Tasks.ExecutionResult Resume(ISession session, IWorkItem item, IQueue queue,
        Workflow.Tasks.Test.Actions.DisplayWFPropBagContents.TaskConfiguration configuration,
        Workflow.Tasks.ITaskExecutionArgs args, Workflow.Tasks.ISuspendedTask resumedTask)
    {
        Guard.VerifyArgumentNotNull(session, nameof(session));
        Guard.VerifyArgumentNotNull(item, nameof(item));
        Guard.DoNotVerify(queue);
        Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
        Guard.VerifyArgumentNotNull(args, nameof(args));
        Guard.VerifyArgumentNotNull(resumedTask, nameof(resumedTask));

        // The submitted form is never read. Pressing OK only ends the task, with no True/False
        // outcome.
        return Workflow.Tasks.ExecutionResult.None;
    }

    /// <summary>
    /// Builds the HTML to display a property bag's contents with a title.
    /// </summary>
    /// <param name="title">The title associated with the Property Bag contents</param>
    /// <param name="propertyBag">The property bag whose contents will be displayed</param>
    /// <returns>The HTML of the property bag (title included) as a string</returns>
    private string GetHTMLForPropertyBagContents(string title, IPropertyBag propertyBag)
    {
        Guard.StringIsNotNullOrWhitespace(title, nameof(title));
        Guard.VerifyArgumentNotNull(propertyBag, nameof(propertyBag));

        var html = new StringBuilder();

        // The title is HTML-encoded like every other value, so it always shows as literal text.
        html.AppendFormat("<b>{0}</b>", WebUtility.HtmlEncode(title));
        html.Append("<table border='1' width='100%'>");
        html.Append("<tr><th>Name</th><th>Data Type</th><th>Value</th></tr>");

        foreach (KeyValuePair<string, object> pair in propertyBag)
        {
            // A null value still produces a row: the key is shown, and the type and value cells
            // are left empty.
            var datatype = pair.Value != null ? pair.Value.GetType().ToString() : string.Empty;
            // Values are formatted with the current culture, so numbers and dates look the way
            // that culture prints them.
            var value = pair.Value != null ? WorkflowUtils.ConvertObjectValueToString(pair.Value, CultureInfo.CurrentCulture) : string.Empty;

            // Keys and values are HTML-encoded, so text containing markup or '<' shows as-is and
            // does not break the table.
            html.AppendFormat("<tr><td>{0}</td><td>{1}</td><td>{2}</td></tr>",
                WebUtility.HtmlEncode(pair.Key), WebUtility.HtmlEncode(datatype), WebUtility.HtmlEncode(value));
        }

        html.Append("</table>");

        return html.ToString();
    }

    #endregion
}
