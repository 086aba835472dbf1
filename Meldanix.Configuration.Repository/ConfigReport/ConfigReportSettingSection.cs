/*
 * A report setting that groups other settings under a heading. Two sections match only if their
 * child settings match pairwise in the same order, with each child deciding through its own
 * IsSameValue.
 */
using Meldanix.Common.Core.Repository.ConfigReport;
using System.Collections.Generic;

namespace Meldanix.Configuration.Repository.ConfigReport
{
    public class ConfigReportSettingSection : ConfigReportSetting
    {
        public ConfigReportSettingSection(string name)
            : base(SettingType.Section, name)
        {
            Items = new List<ConfigReportSetting>();
        }

        public List<ConfigReportSetting> Items { get; private set; }

        public override bool IsSameValue(ConfigReportSetting other)
        {
            if(other is ConfigReportSettingSection otherSection)
            {
                if(Items.Count != otherSection.Items.Count)
                {
                    return false;
                }

                // Order matters: a section holding [A, B] does not match one holding [B, A], even
                // when the children are equal.
                for(int i = 0; i < Items.Count; i++)
                {
                    if(!(Items[i].IsSameValue(otherSection.Items[i])))
                    {
                        return false;
                    }
                }

                return true;
            }
            return false;
        }
    }
}
