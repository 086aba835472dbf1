using System;
using System.Reflection;
using System.Runtime.Remoting;

using Meldanix.Common.Core.Scheduler;
using Meldanix.Common.Core.Scheduler.Unity;
using Meldanix.Unity.Scripts.Engine.Core;
using Meldanix.Core.Scheduler.Interfaces;

namespace Meldanix.Core.Applications.Unity.Scheduler
{
    /// <summary>
    /// Represents a scheduled task that executes a Unity Script during service execution.
    /// </summary>
    public class SchedulableUnityScript : ISchedulable
    {
        bool _cancelExecution;
        ExecuteScriptTaskConfiguration _executeScriptTaskConfiguration;
        object _proxyObject;

        /// <summary>
        /// Instantiates a new instance of <see cref="SchedulableUnityScript"/>.
        /// </summary>
        /// <param name="scriptTaskConfiguration">The configuration that is consumed when running the schedulable event task.</param>
        public SchedulableUnityScript(ExecuteScriptTaskConfiguration scriptTaskConfiguration)
        {
            _executeScriptTaskConfiguration = scriptTaskConfiguration;
            // The proxy is created once per task instance, so every Execute of this instance
            // shares the same cancellation state.
            createProxyObject();
        }

        /// <inheritdoc />
        public long Execute(Session session, IProgress<ExecuteTaskProgressInfo> progress)
        {
            SchedulableScriptDescriptor scriptDescriptor = new SchedulableScriptDescriptor(session);
            scriptDescriptor.ProxyObject = _proxyObject;
            
            // The call runs synchronously. The status and counts read below are only valid after
            // the script has finished.
            UnityScriptServices.LegacyExecuteScript(session, _executeScriptTaskConfiguration.OperationID, scriptDescriptor);
            if (scriptDescriptor.SchedulableStatus == SchedulableStatus.Error)
            {
                // An Error status becomes an exception, so the scheduler records a failure and not
                // a count.
                throw new Exception(scriptDescriptor.ErrorMessage);
            }
            return scriptDescriptor.ItemsProcessed;
        }

        /// <summary>
        /// Gets a value that signifies whether or not this schedulable script has been cancelled.
        /// </summary>
        public bool WasCancelled
        {
            get
            {
                return _cancelExecution;
            }
        }

        /// <inheritdoc />
        public void OnCancel()
        {
            // The guard stops Cancel from being sent to the proxy twice. The flag is set only
            // after the call, so if the call throws, the flag stays false and a later cancel tries
            // again.
            if (!WasCancelled)
            {
                callCancelOnProxy();
                _cancelExecution = true;
            }
        }

        void createProxyObject()
        {
            //This has to be created in a different domain. Don't edit this as this is used inside our Unity program.
            // Meldanix.Unity is built into this one assembly with every other part.
            ObjectHandle objHandle = Activator.CreateInstance(typeof(SchedulableUnityScript).Assembly.FullName, "Meldanix.Unity.CancelExecuteProxy");
            _proxyObject = objHandle.Unwrap();
        }

        void callCancelOnProxy()
        {
            //Need to check if this is null since we add this invocation to a dictionary when we are given a guid. We use this guid to
            //find the correct CancelExecuteProxy, however it may never have been created since this is not a requirement for
            //executing scripts.
            if (_proxyObject != null)
            {
                // Cancel is found by reflection at run time. If the method were renamed, GetMethod
                // would return null and Invoke would throw a NullReferenceException.
                MethodBase cancelMethod = _proxyObject.GetType().GetMethod("Cancel");
                cancelMethod.Invoke(_proxyObject, null);
            }
        }
    }
}
