/*
 * Builds the configuration report for the content-type check rule. It reads the stored content
 * type number, looks it up among the module's known content types and yields one name/value row
 * with that type's singular display name.
 */
#region Using Directives

using System.Linq;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Strings = Meldanix.Localization.Strings;

#endregion

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CheckContentType
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module,
            ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }


        public override System.Collections.Generic.IEnumerable<ConfigReportSetting> GetSettingItems(
            ConfigurationArgs args)
        {
            long contentType;
            // The return value of TryGetValue is not checked, so a missing setting still goes on
            // to the lookup below.
            args.Configuration.TryGetValue("ContentType", out contentType);

            // Both sides are cast to int so that the long setting can be compared with each
            // content type's value; when no type matches, the result is null.
            IContentType content = Module.ContentTypeProviderService.ContentTypes.FirstOrDefault(o => (int)o.ContentType == (int)contentType);

            // An unmatched type gives an empty value instead of dropping the row, so the report
            // has exactly one row.
            yield return new ConfigReportSettingNameValuePair(
            Strings.GetString("STR_CONTENT_TYPE"),
            content != null ? content.DisplayNameSingular : string.Empty);
        }
    }
}
