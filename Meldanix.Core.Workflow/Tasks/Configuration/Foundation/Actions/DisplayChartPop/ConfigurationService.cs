/*
 * Provides the chart-pop action's default configuration on top of the generic base bound to the
 * DisplayMedicalRecordChartPop TaskConfiguration type, and reports property bag support.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Workflow.Tasks;
using System;
using System.Xml;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.DisplayChartPop
{
    class ConfigurationService : Tasks.Configuration.ConfigurationServiceBase<Meldanix.Workflow.Tasks.Actions.DisplayMedicalRecordChartPop.TaskConfiguration>
    {
        #region Constructor
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService) 
            : base(module, taskTypeService)
        {
        }
        #endregion Constructor

        /// <summary>
        /// Template used by SetDefaultConfiguration for new tasks and as the starting document in
        /// Config.GetXmlConfiguration. Its Settings must stay empty, because Config appends its
        /// elements without checking for existing ones.
        /// </summary>
        public static readonly String DEFAULT_XML = @"<Config type=""174"" version=""1""><Settings /></Config>";

        public override bool SupportsPropertyBags
        {
            get { return true; }
        }

        public override void SetDefaultConfiguration(Meldanix.Common.Core.Workflow.Tasks.ConfigurationArgs args)
        {
            // Replaces any existing XML outright; nothing is merged into it.
            args.Configuration.Xml = ConfigurationService.DEFAULT_XML;
        }
    }
}
