/*
 * Supplies the starting settings for a new web service call task. SetDefaultConfiguration sets the
 * WSDL location item to ItemID.None and stores the XML from GetDefaultXml, which the report
 * service also passes when it reads the configuration.
 */
using System.Xml;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow.Tasks.Actions.CallWebService;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CallWebService
{
    internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
    {
        public ConfigurationService(ConfigurationModule module, Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService)
            : base(module, taskTypeService) { }

        public override bool SupportsPropertyBags => true;

        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            args.Configuration.Set("WSDLLocationID", ItemID.None);
            args.Configuration.Xml = GetDefaultXml();
        }

        public static string GetDefaultXml()
        {
            // The default names no protocol and an empty method, so
            // ImportExportXmlService.GetXmlMethod finds no method element and returns null for an
            // untouched configuration.
            return "<Config type=\"167\" version=\"1\"><Settings methodName=\"\" retrievewsdlatexec=\"true\"/><WSDL/><ProtocolList/></Config>";
        }
    }
}
