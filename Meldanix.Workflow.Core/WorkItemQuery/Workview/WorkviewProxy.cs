using System;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;
using Meldanix.Core;
using Meldanix.Workflow.Core;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.ChangeControl.Shared;
using Meldanix.Workflow;
using Meldanix.Types;

namespace Meldanix.Workflow.Core.WorkItemQuery.Workview
{
    /// <summary>
    /// Simple class with an internal call for getting a collection of related IWorkItem objects based on the called data collection 
    /// and the source of the query creation.
    /// </summary>
    internal class WorkviewProxy
    {
        /// <summary>
        /// Set last in resolveMethods, only after every lookup succeeds, so a failure leaves it
        /// false and the next call retries the load.
        /// </summary>
        private static bool _codeResolved = false;
        private static MethodInfo _getWorkItemCollectionForWorkflow;
        private static object _lockSync = new object();
      
        
        /// <summary>
        /// Gets a list of IWorkItem objects that is link to the current Session Prefix for the source (either Processes, Events, Functional Lists, Tasks, or Templates
        /// </summary>
        /// <param name="session">Used to call IWorkItemResults create method</param>
        /// <param name="source">IWorkItem object as referenced by either Processes, Events, Functional Lists, Tasks, or Templates</param>
        /// <param name="info">information pulled from the command box as generated from the WorkviewComponent object</param>
        /// <returns>An ordered list of work items.</returns>
        public static List<IWorkItem> GetWorkItemCollectionForWorkflow(Session session, IWorkItem source, object info)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(source);
            Guard.DoNotVerify(info);
            // Resolves the method on first use only; the double check under the lock keeps
            // concurrent first callers from loading the assembly twice.
            checkCodeResolved();
            // A static call, so the target is null. A result that is not a List<IWorkItem> comes
            // back as null instead of throwing; exceptions from the target arrive wrapped in
            // TargetInvocationException.
            return _getWorkItemCollectionForWorkflow.Invoke(null,new object[] { session, source, info}) as List<IWorkItem>;
        }

        /// <summary>
        /// Resolves the reflected method once, under a lock.
        /// </summary>
        private static void checkCodeResolved()
        {
            if (!_codeResolved)
            {
                lock (_lockSync)
                {
                    if (!_codeResolved)
                    {
                        resolveMethods();
                    }
                }
            }
        }

        /// <summary>
        /// Loads the Workview assembly from the folder of this assembly and resolves the method to call.
        /// </summary>
        private static void resolveMethods()
        {
                var path = Assembly.GetExecutingAssembly().CodeBase.Substring(8);
                // Keeps everything up to and including the last '/', so the Workview DLL is looked
                // up in the same folder as this assembly. For example, "C:/app/bin/X.dll" gives
                // "C:/app/bin/".
                var end = path.LastIndexOf('/');
                // Every part is built into this assembly, so where the WorkView add-on is no file of
                // its own its class is found here.
                string file = path.Substring(0, end + 1) + "Meldanix.WorkView.Core.dll";
                Assembly assembly = System.IO.File.Exists(file) ? Assembly.LoadFrom(file) : typeof(WorkviewProxy).Assembly;
                if (assembly == null)
                {
                    throw new Exception("Failed to load Meldanix.WorkView.Core.dll assembly");
                }
                var type = assembly.GetType("Meldanix.WorkView.Core.WorkflowUtility");
                if (type == null)
                {
                    throw new Exception("Failed to resolve WorkflowUtility class");
                }

                // The parameter types must match exactly (Session, IWorkItem, Object), or
                // GetMethod returns null.
                _getWorkItemCollectionForWorkflow = type.GetMethod("GetWorkItemCollectionForWorkflow", new Type[] { typeof(Session), typeof(IWorkItem), typeof(Object) });
                if (_getWorkItemCollectionForWorkflow == null)
                {
                    throw new Exception("Failed to resolve GetCollection method");
                }

                _codeResolved = true;
        }
    }
}
