using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.OnDemandDiagnostics;
using Meldanix.Core.OnDemandDiagnostics;
using Meldanix.Core.Workflow.Tasks.Configuration.WorkView;
using Meldanix.Data;
using Meldanix.Logging;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Workflow.Core.Trace;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Tasks;
using Meldanix.WorkView;
using Meldanix.WorkView.Core;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.ResultObjects;
using Meldanix.WorkView.Services;

namespace Meldanix.Core.Workflow.Tasks
{
    /// <summary>
    /// Abstract class for executing all the WorkView actions and rules
    /// </summary>
    /// <typeparam name="Tconfig"></typeparam>
    /// <typeparam name="Tworkitem"></typeparam>
    internal abstract class WorkViewExecutionServiceBase<Tconfig, Tworkitem> : ExecutionBase<Tconfig, Tworkitem>
        where Tconfig : class, ITaskTypeConfiguration
        where Tworkitem : class, IWorkItem
    {
        /// <summary>
        /// Wrapper for the legacy string-based constant Message
        /// </summary>
        protected static readonly string MessagePropertyName =
            Meldanix.WorkView.WorkflowPropertyNamesForWorkView.MessagePropertyName;

        /// <summary>
        /// Wrapper for the legacy string-based constant ScreenActionSuppression
        /// </summary>
        protected static readonly string ScreenActionSuppressionPropertyName =
            Meldanix.WorkView.WorkflowPropertyNamesForWorkView.ScreenActionSuppressionPropertyName;

        /// <summary>
        /// Wrapper for the legacy string-based constant Docnum
        /// </summary>
        protected static readonly string DocNumPropertyName =
            Meldanix.WorkView.WorkflowPropertyNamesForWorkView.DocNumPropertyName;

        /// <summary>
        /// These dependencies are checked for null once in the constructor, so the helpers below
        /// never test them again.
        /// </summary>
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        private readonly IObjectProvider _objectProvider;
        private readonly IAttributeProvider _attributeProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkViewExecutionServiceBase&lt;Tconfig, Tworkitem&gt;"/> class.
        /// </summary>
        public WorkViewExecutionServiceBase(ITaskExecutionUtils taskExecutionUtils, IObjectProvider objectProvider, IAttributeProvider attributeProvider)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");
            Meldanix.Common.Guard.VerifyArgumentNotNull(objectProvider, "objectProvider");
            Meldanix.Common.Guard.VerifyArgumentNotNull(attributeProvider, "attributeProvider");
            _taskExecutionUtils = taskExecutionUtils;
            _objectProvider = objectProvider;
            _attributeProvider = attributeProvider;
        }

        /// <summary>
        /// Gets the default execution result for action.
        /// </summary>
        /// <param name="args">The historical execution result tracker</param>
        /// <returns>Always <c>None</c></returns>
        protected ExecutionResult GetDefaultExecutionResultForAction(ITaskExecutionArgs args)
        {
            args.LastExecutionStatus = LastExecutionStatus.ExecutionSuccess;
            return (ExecutionResult.None);
        }

        /// <summary>
        /// Gets the default execution result for rule.
        /// </summary>
        /// <param name="args">The historical execution result tracker</param>
        /// <returns>Always <c>True</c></returns>
        protected ExecutionResult GetDefaultExecutionResultForRule(ITaskExecutionArgs args)
        {
            args.LastExecutionStatus = LastExecutionStatus.ExecutionSuccess;
            return (ExecutionResult.True);
        }

        /// <summary>
        /// Returns true if the object hasn't been saved to WorkView yet.
        /// </summary>
        /// <param name="session">The session</param>
        /// <param name="content">The content/context.</param>
        /// <returns>
        ///   <c>true</c> if this instance is object new the specified content; otherwise, <c>false</c>.
        /// </returns>
        protected bool ObjectIsNew(Session session, IWorkItem content)
        {
            IWorkViewWorkItem wvWi;
            wvWi = content as IWorkViewWorkItem;
            // Work items of any other kind are never treated as new.
            return (wvWi != null) && wvWi.IsNewObject;
        }

        /// <summary>
        /// Returns true if executing in event mode. In event mode, all the object attributes are sent with the WaitTaskEvent we received from object save. If
        /// executing in event mode and the event does not contain an attribute we need, we will need to do a query to retrieve it based on the ID.
        /// </summary>
        /// <param name="content">The content/context.</param>
        /// <returns>
        ///   <c>true</c> if [is content executing in event] [the specified content]; otherwise, <c>false</c>.
        /// </returns>
        protected bool ExecutingInEventMode(IWorkItem content)
        {
            IWorkViewWorkItem wvWi;
            wvWi = content as IWorkViewWorkItem;
            return (wvWi != null) && (wvWi.ContextIsEvent);
        }

        /// <summary>
        /// Gets the task data logging helper.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="taskName">Name of the task.</param>
        /// <returns></returns>
        protected SessionDiagnosticsHelper GetLoggingHelper(ISession session, string taskName)
        {
            string logString = "Executing WorkView " + taskName;
            Trace(session, logString);
            SessionDiagnosticsHelper helper = new SessionDiagnosticsHelper((Session)session, SessionLoggingType.WorkflowTask);
            // The message is passed as a lambda so the string is only built when this logging
            // level is active.
            helper.WriteToLog(SessionDiagnosticsHelper.DEFAULT_LOGGING, () => logString);

            return helper;
        }

        /// <summary>
        /// Trace then log.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="helper">The logging helper.</param>
        /// <param name="message">The message to trace and log.</param>
        protected void TraceAndLog(Session session, SessionDiagnosticsHelper helper, string message)
        {
            Trace(session, message);
            helper.WriteToLog(SessionDiagnosticsHelper.NORMAL_LOGGING, () => message);
        }

        /// <summary>
        /// Traces the ex.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="loggingHelper">The logging helper.</param>
        /// <param name="message">The message.</param>
        /// <param name="args">The arguments.</param>
        protected void TraceEx(Session session, SessionDiagnosticsHelper loggingHelper, string message, params object[] args)
        {
            Trace(session, message, args);
            // The format uses the same arguments as the trace; a message with braces but no
            // arguments can make string.Format throw.
            loggingHelper.WriteToLog(SessionDiagnosticsHelper.DEFAULT_LOGGING, () => string.Format(message, args));
        }

        /// <summary>
        /// Gets the work view object in workflow.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="workItem">The work item.</param>
        /// <returns></returns>
        protected IObject GetWorkviewObject(Session session, IWorkItem workItem)
        {
            return WorkView.WorkViewExecutionServiceBaseUtils.GetWorkviewObject(session, _objectProvider, workItem);
        }

        /// <summary>
        /// Throws the error.
        /// </summary>
        /// <param name="baseMessage">The base message.</param>
        /// <param name="attrName">Name of the attr.</param>
        /// <param name="newValue">The new value.</param>
        /// <exception cref="System.Exception"></exception>
        protected void ThrowError(string baseMessage, string attrName, string newValue)
        {
            throw new Exception(string.Format("{0}: \"{1}\" is not valid for attribute {2}", baseMessage, newValue, attrName));
        }

        /// <summary>
        /// Gets the numeric property value.
        /// </summary>
        /// <param name="props">The props.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="minValue">The min value.</param>
        /// <returns></returns>
        /// <exception cref="System.Exception"></exception>
        protected long GetNumericPropertyValue(IPropertyBag props, string propertyName, long minValue)
        {
            object value = null;
            long num = 0;
            bool badValue = false;
            // A missing property throws a configuration error; it is never defaulted to zero.
            if (!props.TryGetValue(propertyName, out value))
            {
                ThrowPropertyNotFoundError(propertyName);
            }
            if(value is string)
            {
                // Strings are parsed strictly, so "5.0" or " 5 " is rejected, for example.
                if (!long.TryParse((value as string), out num))
                {
                    badValue = true;
                }
            }
            else
            {
                // Other types are converted directly; a value that cannot be converted throws from
                // Convert, not the message below, and null becomes 0.
                num = Convert.ToInt64(value);
            }
            // The bound is inclusive: with minValue 1, the value 0 is rejected and 1 is accepted.
            if (badValue || (num < minValue))
            {
                throw new Exception(string.Format("The property {0} must contain a numeric value >= {1} (\"{2}\" is an invalid value)", propertyName, minValue, value.ToString()));
            }
            return (long)num;
        }

        /// <summary>
        /// Validates the value for type.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="av">The av.</param>
        /// <param name="newValue">The new value.</param>
        /// <exception cref="System.Exception"></exception>
        protected void validateValueForType(Session session, IAttributeValue av, string newValue)
        {
            // Null or empty means clear the field, and that is accepted for every type.
            if (String.IsNullOrEmpty(newValue))
                return;

            Meldanix.WorkView.AttributeType t = av.Attribute.Type;
            string fieldName = av.Attribute.Name;
            Int64 probableID = 0;
            switch (t)
            {
                case Meldanix.WorkView.AttributeType.Relationship:
                    if (Int64.TryParse(newValue, out probableID) == false)
                        ThrowError("Relationship assignment must be a numeric value", fieldName, newValue);
                    break;

                case Meldanix.WorkView.AttributeType.Integer:
                    if (Int64.TryParse(newValue, out probableID) == false)
                        ThrowError("Integer assignment must be a numeric value", fieldName, newValue);
                    break;

                case Meldanix.WorkView.AttributeType.Boolean:
                    // The check ignores case, so "True" and "false" pass; "yes" or "2" do not.
                    switch (newValue.ToUpper())
                    {
                        case "0":
                        case "1":
                        case "TRUE":
                        case "FALSE":
                            break;

                        default:
                            ThrowError("Boolean assignment must be a value in the set (0, 1, true or false)", fieldName, newValue);
                            break;
                    }
                    break;

                case Meldanix.WorkView.AttributeType.DocumentHandle:
                    if (Int64.TryParse(newValue, out probableID) == false)
                        ThrowError("Document handle assignment must be a numeric value", fieldName, newValue);


                    // Checks that the document exists as well as that the ID is a well-formed
                    // number.
                    if (Document.FromID(session, probableID) == null)
                        ThrowError("Document with specified ID does not exist", fieldName, newValue);

                    break;

            }
        }

        /// <summary>
        /// Sets the attributes values from parameters.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="bagType">Type of the bag.</param>
        /// <param name="args">The arguments.</param>
        /// <param name="cls">The class.</param>
        /// <param name="attrs">The attribute values.</param>
        /// <param name="attributeValueParameters">The attribute value parameters.</param>
        protected void SetAttributesValuesFromParameters(Session session,
            PropertyBagType bagType, ITaskExecutionArgs args,
            IClass cls, IAttributeValueList attrs, List<AttributeValueParameters> attributeValueParameters, IWorkItem content)
        {
            foreach (AttributeValueParameters avp in attributeValueParameters)
            {
                string dataAddress = avp.DataAddress;
                SetterType setterType = avp.SourceType;
                // Stays empty when the source type is neither Resolver nor Property, which means
                // the attribute is cleared.
                string attrValue = "";
                switch (setterType)
                {
                    case SetterType.Resolver:
                        string resolverValue = avp.AttributeValue;
                        attrValue = ServiceProvider.GetRequiredService<IWorkViewUtility>().ResolveStringValue(session, resolverValue, false);
                        break;
                    case SetterType.Property:
                        IPropertyBag bag = _taskExecutionUtils.PropertyBags.GetPropertyBag(args.Session, bagType, content, args);
                        object theValue = null;
                        if (!bag.TryGetValue(avp.AttributeValue, out theValue))
                        {
                            // A property missing from the bag becomes an empty value rather than
                            // an error.
                            attrValue = String.Empty;
                        }
                        else
                        {
                            // For array properties only element 0 is used; an empty array throws
                            // here.
                            if (theValue.GetType().IsArray)
                            {
                                System.Reflection.PropertyInfo pi = theValue.GetType().GetProperty("Item");
                                if (pi != null)
                                {
                                    theValue = pi.GetValue(theValue, new object[] { 0 });
                                }
                                else
                                {
                                    theValue = ((Array)theValue).GetValue(0);
                                }
                            }
                            attrValue = theValue.ToString();
                        }
                        break;
                }

                // Attribute values are looked up by the data address with an underscore in front.
                IAttributeValue matchingAttributeValue = attrs.FindBy("_" + dataAddress);
                if (matchingAttributeValue == null)
                {
                    // The attribute is looked for on the class first and then, by ID, across the
                    // whole data source.
                    IAttribute objAtt = cls.Attributes.Find(Convert.ToInt64(dataAddress));
                    if (objAtt == null)
                    {
                        objAtt = _attributeProvider.FromID(session.DataSourceName, Convert.ToInt64(dataAddress));
                    }
                    if (objAtt == null)
                    {
                        string guardMessage = string.Format("Attribute \"{0}\" not found for class \"{1}\"",dataAddress, cls.Name);
                        // objAtt is always null at this point, so this line always throws, with
                        // the attribute and class in the message.
                        Meldanix.Types.Guard.VerifyArgumentNotNull(objAtt, guardMessage);
                    }
                    matchingAttributeValue = Meldanix.WorkView.Core.AttributeValue.CreateAttributeValue(session, objAtt, attrValue, 0);

                    // Sanity check the supplied value for the type of the attribute
                    validateValueForType(session, matchingAttributeValue, attrValue);
                    attrs.Add(matchingAttributeValue);
                }
                else
                {
                    // The value is checked before it is assigned, so a bad value leaves the
                    // existing one untouched.
                    validateValueForType(session, matchingAttributeValue, attrValue);
                    matchingAttributeValue.Value = attrValue;
                }
            }
        }

        /// <summary>
        /// Checks the context of the object for null.
        /// </summary>
        /// <param name="objectID">The object ID.</param>
        /// <param name="classID">The class ID.</param>
        protected void CheckObjectContextForNull(long objectID, long classID)
        {
            // Zero in either ID means there is no object context.
            if (objectID == 0 || classID == 0)
                throw new TaskTypeConfigurationException("Rule/Action requires an object context that does not exist");
        }

        /// <summary>
        /// Throws the property name not found error.
        /// </summary>
        /// <param name="propName">Name of the property.</param>
        /// <exception cref="Meldanix.Workflow.Tasks.TaskTypeConfigurationException"></exception>
        protected static void ThrowPropertyNotFoundError(string propName)
        {
            throw new TaskTypeConfigurationException(string.Format("Property Name \"{0}\" not found.", propName));
        }

        /// <summary>
        /// Gets the ID list.
        /// </summary>
        /// <param name="allParameterNode">All parameter node.</param>
        /// <param name="nodeName">Name of the node.</param>
        /// <returns></returns>
        protected static List<long> GetIDList(XmlNode allParameterNode, string nodeName)
        {
            List<long> idList = new List<long>();
            if (allParameterNode == null)
                return idList;

            XmlNodeList elementNode = allParameterNode.SelectNodes(nodeName);

            if (elementNode == null)
                return idList;

            for (int index = 0; index < elementNode.Count; index++)
            {
                XmlNode node = elementNode[index];
                if (node != null)
                {
                    XmlNode id = node.SelectSingleNode("@id");
                    // The first node without an id attribute ends the scan, so any later nodes are
                    // ignored even if they have IDs.
                    if (id == null)
                        break;
                    long idOut = System.Convert.ToInt64(id.InnerText);
                    idList.Add(idOut);
                }
            }
            return idList;
        }

        /// <summary>
        /// Handles the execution exception.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="queue">The queue.</param>
        /// <param name="args">The arguments.</param>
        /// <param name="ex">The exception.</param>
        /// <param name="loggingHelper">The logging helper.</param>
        /// <returns></returns>
        protected ExecutionResult HandleExecutionException(string message, IQueue queue, ITaskExecutionArgs args, Exception ex, SessionDiagnosticsHelper loggingHelper)
        {
            // The failure status is set before any other step, so it holds even if logging fails
            // below.
            args.LastExecutionStatus = LastExecutionStatus.InternalTaskExecutionFailure;
            string queueStr = "";
            if (queue != null)
            {
                queueStr = "Queue: " + queue.Name + ", ";
            }
            string taskName = "Unavailable";
            long taskID = 0;
            long classID = 0;
            long objectID = 0;
            if (args != null)
            {
                taskID = args.TaskID;
                taskName = args.TaskName;
                if (args.WorkItem != null)
                {
                    classID = args.WorkItem.ClassID;
                    objectID = args.WorkItem.ID;
                }
            }
            string errMessage = string.Format(
                "{0}: Task Name: {1}, TaskID: {2}, {3}ClassID: {4}, ObjectID: {5}\r\n{6}",
                message, taskName, taskID, queueStr, classID, objectID, ex.StackTrace);
            // The log records the stack trace and the identifying context together; ex.Message is
            // written by the next call.
            ErrorViewerWriter.Write(0, errMessage, Microsoft.Extensions.Logging.LogLevel.Error);
            ErrorViewerWriter.Write(ex, true, null, Microsoft.Extensions.Logging.LogLevel.Error);
            // A failure in the session log is swallowed so that the original exception is the one
            // that gets rethrown.
            try
            {
                loggingHelper.WriteToLog(SessionDiagnosticsHelper.NORMAL_LOGGING, () => errMessage);
                loggingHelper.LogException(ex, SessionDiagnosticsHelper.NORMAL_LOGGING);
            }
            catch { }
                // Rethrowing with "throw ex" resets the stack trace; the original is recorded in
                // the log above.
                throw ex;
        }

        protected void Trace(Meldanix.ISession session, string message, params object[] args)
        {
            // Every trace is written at Error level, so these messages appear at any trace
            // setting.
            WorkflowTrace.GetWorkflowTrace(session).Write(WorkflowTraceLevel.Error, message, args);
        }
    }
}
