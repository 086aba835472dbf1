/*
 * Builds the configuration report for the delete-note action as one note type row. The row's value
 * depends on IsNoteFromProp: either the configured property name, formatted through a localized
 * template, or the name of the fixed note type item looked up in the repository.
 */
using System.Collections.Generic;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.DeleteNote
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        #region Constructor
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService) :
            base(module, taskTypeService)
        {
        }
        #endregion

        #region Overrides
        public override async System.Threading.Tasks.Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            var settingList = new List<ConfigReportSetting>();

            bool isNoteFromProp;
            // The TryGetValue result is ignored, so only the out value picks the branch. The same
            // flag picks between the two settings in ValidationService.
            args.Configuration.TryGetValue("IsNoteFromProp", out isNoteFromProp);

            if (isNoteFromProp)
            {
                string propName;
                args.Configuration.TryGetValue("NotePropertyName", out propName);

                settingList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_NOTETYPE"),
                    Strings.GetString("STR_FROM_PROPERTY_PARAM", propName)));
            }
            else
            {
                // An unresolved note type still produces the row, with an empty value; the row is
                // not dropped.
                var noteType = await GetRepositoryItemFromConfigItemIDAsync(args, "NoteTypeID");

                settingList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_NOTETYPE"),
                    noteType == null ? string.Empty : await noteType.GetNameAsync()));
            }

            return settingList;
        }
        #endregion
    }
}
