/*
 * Gives this task type its configuration defaults: it reports support for property bags and writes
 * a one-element default XML, and ConfigurationReportService reuses that same XML when it reads a
 * stored configuration.
 */
using System.Xml;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SendWebRequest;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SendWebRequest
{
    internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
    {
        public ConfigurationService(ConfigurationModule module, Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService)
            : base(module, taskTypeService) { }

        public override bool SupportsPropertyBags
        {
            get { return true; }
        }

        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            args.Configuration.Xml = GetDefaultXml();
        }

        public static string GetDefaultXml()
        {
            // A version 1 root element with a fixed numeric type attribute and no child settings.
            return $"<Config version=\"1\" type=\"{162L}\" />";
        }
    }
}
