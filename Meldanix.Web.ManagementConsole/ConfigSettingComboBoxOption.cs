namespace Meldanix.Web.ManagementConsole
{
    /// <summary>
    /// An option of a web config setting's combo box: the value written to the configuration and
    /// the name shown for it (the value itself when no name is given).
    /// </summary>
    public class ConfigSettingComboBoxOption : ComboBoxOption<string>
    {
        public ConfigSettingComboBoxOption(string value)
            : this(value, value)
        {
        }

        public ConfigSettingComboBoxOption(string value, string name)
        {
            Value = value;
            Name = name;
        }
    }
}
