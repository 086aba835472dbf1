using System;
using System.Collections.Generic;
using System.Reflection;
using Meldanix.Common.Core.Scheduler.Enumerations;
using Meldanix.Core;
using Meldanix.Core.Registration;
using Meldanix.Core.Scheduler.Meta;
using Xunit;

namespace Meldanix.Tests.Workflow
{
    /// <summary>
    /// How the program starts workflow's listeners and its timer task: RegistrationManager's
    /// registrars name the listeners by "class, assembly" strings that its assembly scan resolves,
    /// and the scheduler finds a task's runner by its task type. Workflow's parts are no files of
    /// their own here, so each name must resolve in the one assembly.
    /// </summary>
    public class WorkflowRegistrationTests
    {
        private static readonly Assembly Core = typeof(RegistrationManager).Assembly;

        /// <summary>The program's assembly scan with one registrar, then that registrar's lookup of a name.</summary>
        private static Type Find(string registrarName, string listener)
        {
            object registrar = Activator.CreateInstance(Core.GetType(registrarName, true), true);
            Activator.CreateInstance(Core.GetType("Meldanix.Core.Registration.AssemblyRegistration", true),
                BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { new[] { (ITypeIdentifier)registrar } }, null);
            Type type = (Type)Core.GetType("Meldanix.Core.Registration.Registrar")
                .GetMethod("GetType", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(string) }, null)
                .Invoke(registrar, new object[] { listener });
            Assert.True(type != null, listener + " is not found by the scan");
            return type;
        }

        [Fact]
        public void TheDocumentEntityAndFolderListenersAreFoundAndHandTheirHandlers()
        {
            // What each registrar hands to the event manager for the workflow products.
            var document = (IDocumentListener)Activator.CreateInstance(Find("Meldanix.Core.Registration.DocumentEventListenerRegistrar",
                "Meldanix.Workflow.Core.DocumentListener, Meldanix.Workflow.Core"), true);
            Assert.NotNull(document.GetDocumentEventHandler());

            var entity = (IEntityListener)Activator.CreateInstance(Find("Meldanix.Core.Registration.EntityEventListenerRegistrar",
                "Meldanix.Workflow.Core.WorkItemMeta.Entity.EntityListener, Meldanix.Workflow.Core"), true);
            Assert.NotNull(entity.GetEntityEventHandler());

            var folder = (IFolderListener)Activator.CreateInstance(Find("Meldanix.Core.Registration.FolderEventListenerRegistrar",
                "Meldanix.Workflow.Core.WorkItemMeta.Folder.FolderListener, Meldanix.Workflow.Core"), true);
            Assert.NotNull(folder.GetFolderEventHandler());
        }

        [Fact]
        public void TheSchedulerFindsTheWorkflowTimerTask()
        {
            Assert.Equal("Meldanix.Workflow.Core.Scheduler.WorkflowSchedulerTaskMeta",
                SchedulerTaskMetaController.GetSchedulerTaskMetaForTaskType(SchedulerTaskType.WorkflowTask)?.GetType().FullName);
        }

        [Fact]
        public void ARelatedItemQueryOfAWorkViewItemReachesWorkViewsCollection()
        {
            // RelatedDocumentWorkItemQuery asks WorkView, through WorkviewProxy, for the work items
            // a WorkView object's collection holds; collection info that WorkView does not know
            // gives an empty list.
            MethodInfo collect = Core.GetType("Meldanix.Workflow.Core.WorkItemQuery.Workview.WorkviewProxy", true)
                .GetMethod("GetWorkItemCollectionForWorkflow", BindingFlags.Static | BindingFlags.Public);
            var items = (List<Meldanix.Workflow.IWorkItem>)collect.Invoke(null, new object[] { null, null, new object() });
            Assert.Empty(items);
        }
    }
}
