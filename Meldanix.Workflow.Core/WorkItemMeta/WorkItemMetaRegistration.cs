/*
 * Builds the singleton list of work item metas that workflow consults. The constructor first adds
 * the four local metas: document, folder, entity and JSON. It then loads each named add-on
 * assembly found on disk and adds every concrete IWorkItemMeta class it contains. When an add-on
 * has no file, it instead scans this assembly for concrete metas under that add-on's namespace.
 * Load failures are logged and skipped, so construction continues with whatever metas were found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Meldanix.Common.Core;
using Meldanix.Common.Diagnostics;
using Meldanix.Core;
using Meldanix.Logging;
using Meldanix.Workflow.Core.Trace;
using Meldanix.Workflow.Core.WorkItemMeta.Entity;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.WorkItemMeta;
using WorkItemTypeTableInfo = Meldanix.Workflow.WorkItemMeta.WorkItemTypeTableInfo;


namespace Meldanix.Workflow.Core.WorkItemMeta
{
    /// <summary>
    /// Registered as a singleton, so the reflection loading in the constructor runs once and all
    /// consumers share one list.
    /// </summary>
    [DependencyInjected(Microsoft.Extensions.DependencyInjection.ServiceLifetime.Singleton, typeof(IWorkItemMetaRegistration))]
    internal class WorkItemMetaRegistration: IWorkItemMetaRegistration
    {
        /// <summary>
        /// The list order follows the order of adds: the local metas first, then each add-on's
        /// metas in array order.
        /// </summary>
        public WorkItemMetaRegistration()
        {
            _workItemMetaList = new List<IWorkItemMeta>();

            //
            // List all assemblies that we want to load.  For efficiency sake, we don't want to load up all
            // loaded assemblies and try to see if they contain the new IWorkItemMeta.  Those assemblies
            // need to be loaded up in DownloadPersistentAssemblies
            //
            string[] persistentWorkItemMetaDlls = new[]
            {
                "Meldanix.Core.Workview.dll",
                "Meldanix.Integrations.EISWorkflowMessaging.dll",
                "Meldanix.ContentComposer.Core.dll",
                "Meldanix.Core.MedicalRecords.dll"
            };
            
            //
            // Create all the local IWorkItemMeta
            //
            AddWorkItemMeta(new DocumentWorkItemMeta());
            // The entity meta is a shared Instance, while the other local metas are new objects
            // owned by this list.
            AddWorkItemMeta(new FolderWorkItemMeta());
            AddWorkItemMeta(EntityWorkItemMeta.Instance);
            AddWorkItemMeta(new JsonWorkItemMeta());

            //
            // Load up all the IWorkItemMetas
            //
            IWorkflowTrace trace = WorkflowTrace.GetWorkflowTrace();

            foreach (string persistentWorkItemMetaDll in persistentWorkItemMetaDlls)
            {
                string fullPath;
                // A found file goes through TryGetWorkItemMetaImplementations. If that method
                // fails or finds nothing, it adds nothing and the loop moves on to the next file.
                if(AssemblyUtils.TryGetFullPathToAssembly(persistentWorkItemMetaDll, out fullPath))
                {
                    if(TryGetWorkItemMetaImplementations(fullPath, out IEnumerable<IWorkItemMeta> workItemMetaList))
                    {
                        foreach (IWorkItemMeta workItemMeta in workItemMetaList)
                        {
                            AddWorkItemMeta(workItemMeta);
                        }
                    }
                }
                else
                {
                    // Every part is built into this assembly, so an add-on that is no file of its
                    // own is found here, under its namespace.
                    string addOnNamespace = System.IO.Path.GetFileNameWithoutExtension(persistentWorkItemMetaDll) + ".";
                    // The prefix is the file name without ".dll", plus a dot. For example,
                    // "Meldanix.Core.Workview.dll" gives "Meldanix.Core.Workview.", which matches
                    // namespace "Meldanix.Core.Workview.Meta" but not
                    // "Meldanix.Core.WorkviewTools". A null namespace becomes empty and never
                    // matches.
                    foreach (Type workItemMetaClass in typeof(WorkItemMetaRegistration).Assembly.GetLoadableTypes()
                        .Where(t => typeof(IWorkItemMeta).IsAssignableFrom(t) && t.IsClass && !t.IsAbstract
                            && (t.Namespace ?? string.Empty).StartsWith(addOnNamespace, StringComparison.Ordinal)))
                    {
                        AddWorkItemMeta((IWorkItemMeta)Activator.CreateInstance(workItemMetaClass));
                    }
                }
            }
        }

        /// <summary>
        /// Filled only by the constructor; WorkItemMetas exposes this same list, not a copy.
        /// </summary>
        private readonly List<IWorkItemMeta> _workItemMetaList;

        public IEnumerable<IWorkItemMeta> WorkItemMetas => _workItemMetaList;

        /// <summary>
        /// Duplicates are not checked, so a meta added twice appears twice.
        /// </summary>
        private void AddWorkItemMeta(IWorkItemMeta workItemMeta)
        {
            Guard.DoNotVerify(workItemMeta);
            _workItemMetaList.Add(workItemMeta);
        }

        private bool TryGetWorkItemMetaImplementations(string workItemMetaDllName, out IEnumerable<IWorkItemMeta> workItemMetaList)
        {
            Guard.DoNotVerify(workItemMetaDllName);
            IWorkflowTrace trace = WorkflowTrace.GetWorkflowTrace();
            // Starts out empty, so an exception before the final assignment leaves the result
            // empty and the method returns false.
            workItemMetaList = Enumerable.Empty<IWorkItemMeta>();
            try
            {
                trace.WriteAlways(WorkflowTraceLevel.Integration, "Loading assembly " + workItemMetaDllName + "...");
                // The file path is turned into an AssemblyName and loaded by name, not loaded from
                // the path directly.
                Assembly currentWorkItemMetaAssembly = Assembly.Load(AssemblyName.GetAssemblyName(workItemMetaDllName));

                Type interfaceType = typeof(IWorkItemMeta);
                // IsAssignableFrom also matches interfaces and abstract classes, so only
                // concrete classes are kept for CreateInstance.
                var classes = currentWorkItemMetaAssembly.GetTypes()
                    .Where(o => interfaceType.IsAssignableFrom(o) && o.IsClass && !o.IsAbstract);

                // Finding no concrete meta class is logged as an error and returns false, but it
                // does not throw.
                if (classes == null || classes.Count() == 0)
                {
                    trace.WriteAlways(WorkflowTraceLevel.Error,
                        "Assembly " + workItemMetaDllName +
                        " does not contain a valid workflow routable object.  No implementation of IWorkItemMeta found");
                }
                else
                {
                    List<IWorkItemMeta> workItemMetaListInternal = new List<IWorkItemMeta>();
                    foreach (var workItemMetaClass in classes)
                    {
                        IWorkItemMeta workItemMeta = (IWorkItemMeta)Activator.CreateInstance(workItemMetaClass);
                        workItemMetaListInternal.Add(workItemMeta);
                    }
                    // The list is assigned only after every instance has been created, so a
                    // failing constructor discards the metas already built for this assembly.
                    workItemMetaList = workItemMetaListInternal;
                    trace.WriteAlways(WorkflowTraceLevel.Verbose, "Assembly " + workItemMetaDllName + " loaded");
                }
            }
            catch (ReflectionTypeLoadException e)
            {
                // GetTypes throws this when some types fail to load. It is caught before the
                // general handler so that each loader exception can be reported.
                string message = "ReflectionTypeLoadException: '" + e.Message + "' while loading Assembly " +
                                 workItemMetaDllName;
                trace.WriteAlways(WorkflowTraceLevel.Error, message);

                ErrorViewerWriter.WriteMessage(message);
                // With no loader exceptions to list, the whole exception is written instead.
                if (e.LoaderExceptions == null || e.LoaderExceptions.Any() == false)
                {
                    ErrorViewerWriter.WriteMessage("ReflectionTypeLoadException: No LoaderExceptions");
                    ErrorViewerWriter.Write(e);
                }
                else
                {
                    // Each loader exception is numbered from 1. For example, three failures are
                    // logged as "1 of 3", "2 of 3" and "3 of 3".
                    for (int i = 0; i < e.LoaderExceptions.Length; i++)
                    {
                        Exception loaderEx = e.LoaderExceptions[i];
                        ErrorViewerWriter.WriteMessage(
                            $"LoaderException: {i + 1} of {e.LoaderExceptions.Length} Type [{loaderEx.GetType()}] Message '{loaderEx.Message}'");
                    }
                }
            }
            catch (Exception e)
            {
                // Any other failure, such as a missing file, a bad image or a throwing
                // constructor, is logged with its type and message and then swallowed.
                string message =
                    $"Exception: Type [{e.GetType()}] Message '{e.Message}' while loading Assembly {workItemMetaDllName}";
                trace.WriteAlways(WorkflowTraceLevel.Error, message);
                ErrorViewerWriter.WriteMessage(message);
                ErrorViewerWriter.Write(e);
            }

            // True only when at least one meta was created, which is the case that makes the
            // caller add them.
            return workItemMetaList.Any();
        }
    }
}
