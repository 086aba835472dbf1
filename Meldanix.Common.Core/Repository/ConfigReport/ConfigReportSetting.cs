namespace Meldanix.Common.Core.Repository.ConfigReport
{
    /// <summary>
    /// One setting shown in a configuration report: a name and a value whose form the derived
    /// class gives (a check box, a list, a table, ...). Reports that compare two configurations
    /// ask IsSameValue whether two settings show the same value.
    /// </summary>
    public abstract class ConfigReportSetting
    {
        public enum SettingType
        {
            NameValuePair,
            CheckBox,
            List,
            Table,
            Section,
            CustomPlaceholder
        }

        protected ConfigReportSetting(SettingType type, string name)
        {
            Type = type;
            Name = name ?? string.Empty;
        }

        public SettingType Type { get; private set; }

        public string Name { get; private set; }

        public abstract bool IsSameValue(ConfigReportSetting other);
    }
}
