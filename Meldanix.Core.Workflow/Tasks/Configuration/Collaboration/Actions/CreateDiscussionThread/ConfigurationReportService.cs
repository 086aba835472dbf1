/*
 * Produces the rows a configuration report shows for the discussion-thread action: the subject and
 * body as name/value pairs, and a checkbox for whether the post is opened for edit. Rows are built
 * lazily as the caller enumerates them.
 */
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;

using Meldanix.Common;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Localization;
using Meldanix.Workflow.DatabaseFlags;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Collaboration.Actions.CreateDiscussionThread
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(
            module, taskTypeService)
        {
        }

        public override IEnumerable<ConfigReportSetting> GetSettingItems(ConfigurationArgs args)
        {
            args.Configuration.TryGetValue(PropertyName.SubjectProperty, out string subject);
            yield return new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_SUBJECT"), subject);

            args.Configuration.TryGetValue(PropertyName.BodyProperty, out string body);
            yield return new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_BODY"), body);

            // The flag word is tested for CreateForDiscussionThreadEditPost; each row is yielded
            // whether or not its key is present, since the TryGetValue results are not checked.
            args.Configuration.TryGetValue(PropertyName.Flags, out long flags);
            yield return new ConfigReportSettingCheckBox(
                Strings.GetString("STR_COLLAB_DISPLAY_POST_FOR_EDIT"),
                flags.IsFlagSet(ActionFlags.CreateForDiscussionThreadEditPost));
        }

    }
}
