/*
 * Builds the configuration report for the related-item-exists rule from its setting bag. The
 * report has two checkboxes for the related-item options, then a section that says when the rule
 * evaluates to true. With the defaults that the sibling ConfigurationService seeds (Flags 0,
 * ConstantValue 0), that section shows the operator and a constant value of "0".
 */
#nullable enable

using System.Collections.Generic;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Localization;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.RelatedItemExists
{
    internal class ConfigurationReportService
        : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        /// <summary>
        /// This is an iterator, so nothing is read from args until the caller enumerates it, and
        /// each enumeration reads the settings again. It yields exactly three entries, always in
        /// this order.
        /// </summary>
        public override IEnumerable<ConfigReportSetting> GetSettingItems(ConfigurationArgs args)
        {
            args.Configuration.TryGetValue("UseRelatedForTasks",
                                           out bool useRelatedForTasks);
            yield return new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_USE_RELATED_FOR_TASKS"),
                                                         useRelatedForTasks);
            // The user-choice option only counts when related items are used, so it is reported
            // unchecked whenever UseRelatedForTasks is false, whatever value is stored.
            bool allowChooseItem = false;
            if (useRelatedForTasks)
            {
                args.Configuration.TryGetValue("AllowUserChooseItemsForTaskExec",
                                               out allowChooseItem);
            }
            yield return new ConfigReportSettingCheckBox(Strings.GetString("STR_OS_WF_ALLOW_USER_CHOOSEITEM_TASKEXEC"),
                                                         allowChooseItem);

            ConfigReportSettingSection evalToSection =
                new ConfigReportSettingSection(Strings.GetString("STR_EVAL_TO_TRUE_WHEN"));
            // The operator entry always comes first in the section, before the operand it compares
            // against.
            evalToSection.Items.Add(GetConfigReportSettingForOperator(args.Configuration, "Operator"));
            args.Configuration.TryGetValue("Flags",
                                           out long flags);
            // One bit of Flags chooses the operand: when it is set, the rule compares against a
            // named property; when it is clear, against the stored constant. For example, the
            // default Flags of 0 takes the constant branch.
            if ((0x200000L & flags) != 0)
            {
                args.Configuration.TryGetValue("PropertyName", out string? property);
                evalToSection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_PROPERTY"),
                                                                             property));
            }
            else
            {
                // The constant is stored as a number and reported as its text form, so 0 is shown
                // as "0".
                args.Configuration.TryGetValue("ConstantValue", out long constantValue);
                evalToSection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_WF_CONST_VALUE"),
                                                                             constantValue.ToString()));
            }

            yield return evalToSection;
        }
    }
}
