/*
 * Sets up the workflow task-type module for this assembly's configuration tasks. In the
 * constructor it adds the task-type categories to the category provider when one resolves, picks
 * up optional UI, factory and content-type services, and registers a task-type provider built over
 * the executing assembly and this module. A service that fails to resolve is not an error:
 * UIService and ContentTypeProviderService may then return null, and Create returns null without a
 * factory.
 */
using Meldanix.Common.Core.Integrations;
using Meldanix.Common.Core.Studio.Services;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Implementation;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Core.Workflow.Tasks.Configuration.AgendaManager;
using Meldanix.Core.Workflow.Tasks.Configuration.EPlan;
using Meldanix.Core.Workflow.Tasks.Configuration.ExternalAccess;
using Meldanix.Core.Workflow.Tasks.Configuration.Foldering;
using Meldanix.Core.Workflow.Tasks.Configuration.Test;
using Meldanix.Core.Workflow.Tasks.Configuration.WorkView;
using Meldanix.Workflow;
using System.Reflection;

namespace Meldanix.Core.Workflow.Tasks.Configuration
{
    public class ConfigurationModule : WorkflowTaskTypeModuleImpl
    {
        /// <summary>
        /// The enterprise healthcare product that licenses the medical chart tasks.
        /// </summary>
        public const Meldanix.ProductType ProductTypeIDEnterpriseHealthCare = Meldanix.ProductType.Healthcare;

        /// <summary>
        /// Filled only through TryResolve in the constructor; any of them can remain null, so every
        /// consumer must allow for that.
        /// </summary>
        private readonly IUIService _uiService;
        private readonly IFactoryService _factoryService;
        private readonly IContentTypeProviderService _contentTypeProviderService;

        public ConfigurationModule(IWorkflowModule workflowModule) : base(workflowModule)
        {
            // Categories are added only when a category provider resolves; otherwise none are
            // registered and construction continues.
            if (workflowModule.TryResolve(out ITaskTypeCategoryProviderService taskTypeCategoryProvider))
            {
                taskTypeCategoryProvider.AddCategory(WorkviewTaskTypeCategory.Instance);
                taskTypeCategoryProvider.AddCategory(AgendaManagerTaskTypeCategory.Instance);
                taskTypeCategoryProvider.AddCategory(ExternalAccessTaskTypeCatagory.Instance);
                taskTypeCategoryProvider.AddCategory(EPlanTaskTypeCategory.Instance);
                taskTypeCategoryProvider.AddCategory(FolderingTaskTypeCategory.Instance);
                taskTypeCategoryProvider.AddCategory(EISMessagingTaskTypeCategory.Instance);
                // The test category is added only while TasksUtils.TestTasksEnabled is true, after
                // the six standard categories.
                if (TasksUtils.TestTasksEnabled)
                {
                    taskTypeCategoryProvider.AddCategory(TestTaskTypeCategory.Instance);
                }
            }

            workflowModule.TryResolve(out _uiService);
            workflowModule.TryResolve(out _factoryService);
            workflowModule.TryResolve(out _contentTypeProviderService);

            // The provider receives this module, which is what services such as
            // AddOrTransitionItemInfoServiceBase later hold as their ConfigurationModule.
            Register<ITaskTypeProviderService>(new TaskTypeProviderService(Assembly.GetExecutingAssembly(), this));
        }

        public IUIService UIService
        {
            get { return _uiService; }
        }

        public IContentTypeProviderService ContentTypeProviderService
        {
            get { return _contentTypeProviderService; }
        }

        /// <summary>
        /// Returns null instead of throwing when no factory service was resolved; otherwise the
        /// factory's own Create decides the result.
        /// </summary>
        public T Create<T>() where T : class
        {
            if (_factoryService == null) return null;
            return _factoryService.Create<T>();
        }
    }
}
