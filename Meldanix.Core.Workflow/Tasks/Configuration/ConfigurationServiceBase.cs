/*
 * Base for a task type's configuration service, parameterised by the configuration interface it
 * reports through ConfigurationType. Objects are created through the shared ConfigurationModule,
 * and CreateRelatedTaskConfiguration picks a portfolio or a related-document configuration from
 * the args. Configuration pages come from a UI provider service that is resolved lazily from the
 * module's workflow host and then cached. The task type service's ID is passed so the provider can
 * pick pages for this task type. Overridable members default to no pages, no property bags, no
 * default settings and no pre-save handling.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Meldanix.Common.Core.Studio.Services;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Workflow.Tasks;
using System.Windows.Controls;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration
{
    partial class ConfigurationServiceBase<Tconfig> : ITaskTypeConfigurationService2, IService
        where Tconfig : class, ITaskTypeConfiguration
    {
        private readonly ConfigurationModule _module;
        private readonly ITaskTypeService _tasktypeService;
        private ITaskTypeConfigurationUIProviderService _configurationUIProviderService;
        /// <summary>
        /// Kept apart from the service field because null is a valid cached answer; without this
        /// flag every GetPages call would try to resolve the service again.
        /// </summary>
        private bool _retrievedConfigurationUIProviderService;

        public ConfigurationServiceBase(ConfigurationModule module, ITaskTypeService taskTypeService)
        {
            _module = module;
            _tasktypeService = taskTypeService;
        }

        public ConfigurationModule Module { get { return _module; } }


        public Type ConfigurationType => typeof(Tconfig);

        public T Create<T>()
            where T : class
        {
            return _module.Create<T>();

        }

        /// <summary>
        /// System and Unity life cycle tasks get an IPortfolioTaskConfiguration; every other task
        /// gets an IRelatedDocumentTaskConfiguration.
        /// </summary>
        protected IRelatedTaskConfiguration CreateRelatedTaskConfiguration(ConfigurationArgs args)
        {
            if (args.IsUnityLifeCycleOrSystemTask)
            {
                return Create<IPortfolioTaskConfiguration>();
            }
            else
            {
                return Create<IRelatedDocumentTaskConfiguration>();
            }
        }

        /// <summary>
        /// Looks first in the application base directory, then in each semicolon-separated
        /// RelativeSearchPath entry joined to that directory, and returns the first path that
        /// exists. For example, with a search path of "bin;plugins" it tries base\file, then
        /// base\bin\file, then base\plugins\file. fullPath stays null and false is returned when
        /// none exists.
        /// </summary>
        private static bool TryGetAssemblyFullPath(string assemblyFileName, out string fullPath)
        {
            fullPath = null;

            string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            // Adds the trailing backslash so the plain string concatenation below forms a valid
            // path.
            if (baseDirectory.EndsWith("\\") == false)
            {
                baseDirectory += "\\";
            }
            string expectedPath = $"{baseDirectory}{assemblyFileName}";
            if (File.Exists(expectedPath))
            {
                fullPath = expectedPath;
                return true;
            }

            string rootDir = AppDomain.CurrentDomain.BaseDirectory;
            string relativeSearchPath = AppDomain.CurrentDomain.RelativeSearchPath;

            if (!String.IsNullOrEmpty(relativeSearchPath))
            {
                string[] paths = relativeSearchPath.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string path in paths)
                {
                    string dirPath = Path.Combine(rootDir, path);
                    string filePath = Path.Combine(dirPath, assemblyFileName);
                    if (File.Exists(filePath))
                    {
                        fullPath = filePath;
                        return true;
                    }
                }
            }

            return false;
        }

        public virtual Boolean SupportsPropertyBags { get { return false; } }

        public virtual void SetDefaultConfiguration(ConfigurationArgs args)
        {
        }

        /// <summary>
        /// Runs the synchronous override and returns an already completed task, so a subclass that
        /// overrides only SetDefaultConfiguration also serves async callers.
        /// </summary>
        public virtual Task SetDefaultConfigurationAsync(ConfigurationArgs args)
        {
            SetDefaultConfiguration(args);
            return Task.CompletedTask;
        }

        /// <summary>
        /// The UI provider service is optional: it is asked of the workflow host once, and null is
        /// kept when the host has none.
        /// </summary>
        private ITaskTypeConfigurationUIProviderService GetConfigurationUIProviderService()
        {
            if (!_retrievedConfigurationUIProviderService)
            {
                _module.Workflow.TryResolve(out _configurationUIProviderService);
                _retrievedConfigurationUIProviderService = true;
            }

            return _configurationUIProviderService;
        }

        public virtual IEnumerable<ITaskTypeConfigurationPage> GetPages(ConfigurationArgs args)
        {
            var service = GetConfigurationUIProviderService();
            if (service != null)
            {
                return service.GetPages(_tasktypeService.ID, args);
            }

            // With no UI provider the task type shows no configuration pages.
            return new ITaskTypeConfigurationPage[0];
        }
        public virtual bool OnPreDatabaseSaveConfiguration(PreDatabaseSaveConfigurationArgs args)
        {
            return false;
        }

        /// <summary>
        /// Holds a fixed caption and control; GetControl hands back the same control instance on
        /// every call.
        /// </summary>
        protected class ConfigurationPageInfo : ITaskTypeConfigurationPage
        {
            string _caption;
            System.Windows.Controls.Control _control;

            public ConfigurationPageInfo(string caption, System.Windows.Controls.Control control)
            {
                _caption = caption;
                _control = control;
            }

            public string Caption { get { return _caption; } }

            public System.Windows.Controls.Control GetControl()
            {
                return _control;
            }
        }
    }
}
