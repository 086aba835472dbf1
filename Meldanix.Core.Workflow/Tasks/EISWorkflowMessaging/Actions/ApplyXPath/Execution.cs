/*
 * Evaluates a set of configured XPath expressions against the work item's current message item and
 * writes each result into a workflow property. Execute first resolves every configured XPath
 * through its message item type, keeping unique ones that match the message item's type and
 * tracing the rest. The handler evaluates them in one call and returns results keyed by XPath ID.
 * The configured entries are then walked again, copying each result through SetProperty or
 * SetPropertyasArray according to the runtime type of the values. Failures fold into one success
 * flag, and a caught exception's message can be stored in a configured error property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.ApplyXPath;
using Meldanix.Integrations;
using Meldanix.Integrations.EISWorkflowMessaging;
using Meldanix.Integrations.EISWorkflowMessaging.Workflow;
using Meldanix.Workflow;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.EISWorkflowMessaging.Actions.ApplyXPath
{
    using Configuration = Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.ApplyXPath.Configuration;

    class Execution : ExecutionBase<Configuration, IWorkItem>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;

        public Execution(ITaskExecutionUtils taskExecutionUtils)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");
            _taskExecutionUtils = taskExecutionUtils;
        }

        public override ExecutionResult Execute(ISession sessionIn, IWorkItem item, IQueue queue, Configuration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(sessionIn, "sessionIn");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");

            // Error is set before any checks so that an exception thrown outside the try block
            // leaves the action failed; the final status is assigned only at the end.
            args.LastExecutionStatus = LastExecutionStatus.Error;
            var session = (Session)sessionIn;

            // Stays empty unless the try block below catches an exception, and only then is the
            // error property written.
            string errorMessage = string.Empty;

            var currentWorkItem = item as MessageItemWorkItem;
            Meldanix.Integrations.MessagingUtilities.VerifyArgumentNotNull(currentWorkItem, "MessageItemWorkItem");

            var msgItem = currentWorkItem.MessageItem;
            Meldanix.Integrations.MessagingUtilities.VerifyArgumentNotNull(msgItem, "EISMessageItem");

            // The property bag is loaded unconditionally, since every evaluated result is written
            // into it.
            var props = _taskExecutionUtils.PropertyBags.GetPropertyBag(args.Session, configuration.PropertyBagType, item, args);

            // Starts true and only ever turns false: when a property could not be set, when an
            // XPath returns several values without IncludeAllInstances, or when an exception is
            // caught.
            bool logSuccess = true;

            var xPathInfo = new System.Collections.Generic.List<EISMessageItemXPath>();
            // Resolution errors here throw outside the try block, so an unknown type or XPath ID
            // fails the action without setting the error property.
            foreach (var info in configuration.XPathInfoCollection.XPaths)
            {
                var msgItemType = EISMessageItemType.FromID(session.DataSourceName, info.MsgItemTypeID);
                Meldanix.Integrations.MessagingUtilities.VerifyArgumentNotNull(msgItemType, "EISMessageItemType", info.MsgItemTypeID);

                var xPath = msgItemType.GetXPath(info.XPathID);
                Meldanix.Integrations.MessagingUtilities.VerifyArgumentNotNull(xPath, "EISMessageItemXPath", info.XPathID);
                // XPaths for a different message item type are traced and left out of the
                // evaluation, so their configured properties are not written later.
                if (msgItem.MessageItemTypeId == xPath.MessageItemTypeId)
                {
                    // Avoid duplicate XPaths and get unique ones for all messgae item types
                    if (xPathInfo.Find(x => x.ID == xPath.ID) == null)
                    {
                        // For example, two configured entries pointing to XPath 7 add it here
                        // once; both entries still receive its result in the second loop, because
                        // that loop reads the configuration again.
                        xPathInfo.Add(xPath);
                    }
                }
                else
                {
                    args.WorkflowTrace.Write("XPath " + xPath.Name + " does not belong to the Active Message Item's Item Type - " + msgItemType.NameLocalized + ".");
                }
            }

            try
            {
                // The handler evaluates all kept XPaths in one pass and returns each XPath ID with
                // its list of values; the callback passes the handler's trace messages into the
                // workflow trace and ignores the session argument.
                Dictionary<long, List<object>> XPathInfoDictionary = EISMessageItemHandler.GetMessageItemHandler(session.DataSourceName).ApplyMultipleXPathsToMessageItem(session, msgItem, xPathInfo, props,
                    (Session s, string m, object[] a) =>
                    {
                        args.WorkflowTrace.Write(m, a);
                    });

                // if dictionary count is 0 that means no successful evaluation or XPath applied

                foreach (var info in configuration.XPathInfoCollection.XPaths)
                {
                    bool onlyLogPropertySuccess = true;
                    if (XPathInfoDictionary.ContainsKey(info.XPathID))
                    {
                        var value = XPathInfoDictionary[info.XPathID];
                        // The result count picks the path: more than one value needs
                        // IncludeAllInstances and is stored as an array, exactly one is stored as
                        // a scalar, and none stores an empty string.
                        if (value.Count > 1)
                        {
                            if (info.IncludeAllInstances)
                            {
                                onlyLogPropertySuccess = SetPropertyasArray(info.PropertyName, value, props, args);
                            }
                            else
                            {
                                // Several values without IncludeAllInstances leave the property
                                // unchanged and mark the run as failed.
                                onlyLogPropertySuccess = false;
                                args.WorkflowTrace.Write(string.Format("XPath {0} returned multiple results but Workflow action is configured to handle single result.", info.XPathItemID));
                            }
                        }
                        else if (value.Count == 1)
                        {
                            onlyLogPropertySuccess = SetProperty(info.PropertyName, value[0], props, args);
                        }
                        else
                        {
                            // An empty result still counts as success for this entry.
                            props.Set(info.PropertyName, string.Empty);
                            args.WorkflowTrace.Write(string.Format("XPath {0} did not return any results. Setting \"{1}\" to Empty.", info.XPathItemID, info.PropertyName));
                        }

                        if (!(onlyLogPropertySuccess) && logSuccess)
                            logSuccess = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception from evaluation or from setting a property stops the remaining
                // entries, so properties set before it stay set while later ones are skipped.
                logSuccess = false;
                errorMessage = ex.Message;
                args.WorkflowTrace.Write(errorMessage);
            }

            var xpathProps = _taskExecutionUtils.PropertyBags.GetPropertyBag(args.Session, configuration.PropertyBagType, item, args);
            // The error property is written only when an exception was caught and a property name
            // is configured, using a property bag fetched again for this write.
            if (!String.IsNullOrEmpty(errorMessage) && !String.IsNullOrWhiteSpace(configuration.ErrorMessageProperty))
            {
                xpathProps.Set(configuration.ErrorMessageProperty, errorMessage);
                var value = errorMessage;
                // The property keeps the full message, but the trace gets SubstringOfByteSize(100)
                // plus "..." once the message is longer than 100 characters; a 100-character
                // message is traced whole.
                if (value.Length > 100)
                {
                    value = value.SubstringOfByteSize(100) + "...";
                }
                args.WorkflowTrace.Write("Setting property " + configuration.ErrorMessageProperty + " to '" + value + "'.");
            }

            // Success needs every entry that has a result to be set, with no exception; otherwise
            // the action ends in Error, though it still returns ExecutionResult.None.
            args.LastExecutionStatus = (logSuccess) ? LastExecutionStatus.Success : LastExecutionStatus.Error;
            return ExecutionResult.None;
        }

        /// <summary>
        /// Stores a multi-value result as a typed array chosen from the first element's runtime
        /// type. Cast then unboxes every element to that type, so a list mixing an int and a string
        /// throws InvalidCastException, which Execute's catch records as an error. A first element
        /// of any type outside the six listed returns false without setting anything.
        /// </summary>
        private static bool SetPropertyasArray(string propName, System.Collections.Generic.List<object> value, IPropertyBag props, ITaskExecutionArgs args)
        {
            bool onlyLogPropertySuccess = true;

            if (value[0].GetType() == typeof(bool))
            {
                props.Set(propName, value.Cast<bool>().ToArray());
                args.WorkflowTrace.Write(String.Format("Setting property {0} to '{1}'.", propName, value.Cast<bool>().ToArray()));
            }
            else if (value[0].GetType() == typeof(int))
            {
                props.Set(propName, value.Cast<int>().ToArray());
                args.WorkflowTrace.Write(String.Format("Setting property {0} to '{1}'.", propName, value.Cast<int>().ToArray()));
            }
            else if (value[0].GetType() == typeof(long))
            {
                props.Set(propName, value.Cast<long>().ToArray());
                args.WorkflowTrace.Write(String.Format("Setting property {0} to '{1}'.", propName, value.Cast<long>().ToArray()));
            }
            else if (value[0].GetType() == typeof(float))
            {
                props.Set(propName, value.Cast<float>().ToArray());
                args.WorkflowTrace.Write(String.Format("Setting property {0} to '{1}'.", propName, value.Cast<float>().ToArray()));
            }
            else if (value[0].GetType() == typeof(double))
            {
                props.Set(propName, value.Cast<double>().ToArray());
                args.WorkflowTrace.Write(String.Format("Setting property {0} to '{1}'.", propName, value.Cast<double>().ToArray()));
            }
            else if (value[0].GetType() == typeof(string))
            {
                props.Set(propName, value.Cast<string>().ToArray());
                args.WorkflowTrace.Write(String.Format("Setting property {0} to '{1}'.", propName, value.Cast<string>().ToArray()));
            }
            else
            {
                onlyLogPropertySuccess = false;
            }
            return onlyLogPropertySuccess;
        }

        /// <summary>
        /// Stores a single value under its exact runtime type; a value of any other type, such as
        /// decimal, returns false without setting the property or writing a trace line.
        /// </summary>
        private static bool SetProperty(string propName, object value, IPropertyBag props, ITaskExecutionArgs args)
        {
            bool onlyLogPropertySuccess = true;

            if (value.GetType() == typeof(bool))
            {
                props.Set(propName, (bool)value);
                args.WorkflowTrace.Write(String.Format("Setting property {0} to '{1}'.", propName, value));
            }
            else if (value.GetType() == typeof(int))
            {
                props.Set(propName, (int)value);
                args.WorkflowTrace.Write(String.Format("Setting property {0} to '{1}'.", propName, value));
            }
            else if (value.GetType() == typeof(long))
            {
                props.Set(propName, (long)value);
                args.WorkflowTrace.Write(String.Format("Setting property {0} to '{1}'.", propName, value));
            }
            else if (value.GetType() == typeof(float))
            {
                props.Set(propName, (float)value);
                args.WorkflowTrace.Write(String.Format("Setting property {0} to '{1}'.", propName, value));
            }
            else if (value.GetType() == typeof(double))
            {
                props.Set(propName, (double)value);
                args.WorkflowTrace.Write(String.Format("Setting property {0} to '{1}'.", propName, value));
            }
            else if (value.GetType() == typeof(string))
            {
                props.Set(propName, (string)value);
                var strValue = (string)value;
                // Only string values are shortened for the trace: text over 100 characters is
                // traced as SubstringOfByteSize(100) plus "...", while the property gets the full
                // string.
                if (strValue.Length > 100)
                {
                    strValue = strValue.SubstringOfByteSize(100) + "...";
                }
                args.WorkflowTrace.Write("Setting property " + propName + " to '" + strValue + "'.");
            }
            else
            {
                onlyLogPropertySuccess = false;
            }

            return onlyLogPropertySuccess;
        }
    }
}
